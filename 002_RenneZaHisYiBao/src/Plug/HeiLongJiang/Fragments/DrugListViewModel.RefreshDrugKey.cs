/*
 * Copies one member of the selected record into DrugKey through runtime binding, taking the member
 * name from a string table and building the binding site once for reuse.
 */
using System;
using System.Runtime.CompilerServices;
using Microsoft.CSharp.RuntimeBinder;
using RenneZa.Common.Fragments;

namespace RenneZa.His.YiBao.Plug.HeiLongJiang.Fragments
{
    public partial class DrugListViewModel : ListViewModel<object>
    {
        /// <summary>
        /// Shared by every instance and created on first use.
        /// </summary>
        private static CallSite<Func<CallSite, object, object>> drugKeySite;

        private void RefreshDrugKey(object obj)
        {
            // With no selection, DrugKey keeps its previous value.
            if (SelectedRec == null) return;
            if (drugKeySite == null)
            {
                drugKeySite = CallSite<Func<CallSite, object, object>>.Create(
                    Binder.GetMember(
                        CSharpBinderFlags.None,
                        StringTable.StringLookup.Lookup(233654),
                        typeof(DrugListViewModel),
                        new[] { CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null) }));
            }
            // The member lookup is resolved against the record's runtime type on each call.
            dynamic drugKey = drugKeySite.Target(drugKeySite, SelectedRec);
            DrugKey = drugKey;
        }
    }
}
