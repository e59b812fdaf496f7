/*
 * Sets DrugKey from a member of the selected record, reading it through a runtime-bound member
 * lookup whose name comes from the string table.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using Microsoft.CSharp.RuntimeBinder;

using RenneZa.Common.Fragments;

using RenneZa.Api.V2;
using RenneZa.His.Common;
using RenneZa.Controls;

namespace RenneZa.His.YiBao.Plug.LiaoNing.Fragments
{
    public partial class LiaoNingListViewModel : ListViewModel<object>
    {
        /// <summary>
        /// Static, so one binding is shared by every instance; it is built on first use and reused
        /// afterwards.
        /// </summary>
        private static CallSite<Func<CallSite, object, object>> drugKeySite;

        private void UpdateDrugKey(object obj)
        {
            // With no selected record, DrugKey keeps its previous value.
            if ((dynamic)SelectedRec == null)
            {
                return;
            }

            if (drugKeySite == null)
            {
                drugKeySite = CallSite<Func<CallSite, object, object>>.Create(
                    Microsoft.CSharp.RuntimeBinder.Binder.GetMember(
                        CSharpBinderFlags.None,
                        StringTable.StringLookup.Lookup(233654),
                        typeof(LiaoNingListViewModel),
                        new[] { CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null) }));
            }

            // The member's value must be a string or null, or the runtime conversion throws.
            DrugKey = (string)(dynamic)drugKeySite.Target(drugKeySite, SelectedRec);
        }
    }
}
