/*
 * Sends the selected record to a GzOrgYbPlug through late-bound calls, and reads a key off the
 * selected record. Each of the two submit handlers first checks that a record is selected. It then
 * calls a method on this view model, named by a string-table lookup, with the patient and the
 * record to build a request. It gets a GzOrgYbPlug from YBService and invokes a second looked-up
 * method on it with that request. Call sites are static, built on first use and reused afterwards,
 * so all instances share them.
 */
namespace RenneZa.His.YiBao.Plug.GuiZhou.GzOrg.Fragments
{
    using Microsoft.CSharp.RuntimeBinder;
    using Newtonsoft.Json;
    using System;
    using System.Runtime.CompilerServices;
    using RenneZa.Common;
    using RenneZa.Common.Fragments;
    using RenneZa.His.Models.Model;
    using RenneZa.His.YiBao.Service;

    public partial class GzOrgListViewModel : ListViewModel<object>
    {
        /// <summary>
        /// Cached dynamic call sites, one per handler step; each stays null until its first use and
        /// is then shared by every instance.
        /// </summary>
        private static CallSite<Func<CallSite, GzOrgListViewModel, object, object, object>> submitBuildSite;
        private static CallSite<Action<CallSite, GzOrgYbPlug, object>> submitSendSite;
        private static CallSite<Func<CallSite, GzOrgListViewModel, object, object, object>> checkedBuildSite;
        private static CallSite<Action<CallSite, GzOrgYbPlug, object>> checkedSendSite;
        private static CallSite<Func<CallSite, object, object>> drugKeySite;

        /// <summary>
        /// Builds a site that invokes the named method with the receiver typed at compile time as
        /// the view model and two dynamically typed arguments, returning the result as object.
        /// </summary>
        private static CallSite<Func<CallSite, GzOrgListViewModel, object, object, object>> CreateBuildSite(string name)
        {
            return CallSite<Func<CallSite, GzOrgListViewModel, object, object, object>>.Create(
                Binder.InvokeMember(CSharpBinderFlags.None, name, null, typeof(GzOrgListViewModel), new[]
                {
                    CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType, null),
                    CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null),
                    CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)
                }));
        }

        /// <summary>
        /// Like CreateBuildSite but for a call on the plug with one dynamic argument whose result
        /// is discarded, so the target method may return void.
        /// </summary>
        private static CallSite<Action<CallSite, GzOrgYbPlug, object>> CreateSendSite(string name)
        {
            return CallSite<Action<CallSite, GzOrgYbPlug, object>>.Create(
                Binder.InvokeMember(CSharpBinderFlags.ResultDiscarded, name, null, typeof(GzOrgListViewModel), new[]
                {
                    CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType, null),
                    CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)
                }));
        }

        private void SubmitRecord(object obj)
        {
            // Without a selected record nothing is built or sent; an error message is shown
            // instead.
            if (SelectedRec == null)
            {
                ShowErrorMsg(StringTable.StringLookup.Lookup(358460), RenneZa.Common.Constant.IconType.Error);
                return;
            }
            object record = SelectedRec;
            object patient = Patient;
            if (submitBuildSite == null)
            {
                // The member name is looked up once, on the first submit; later calls reuse the
                // bound site.
                submitBuildSite = CreateBuildSite(StringTable.StringLookup.Lookup(358492));
            }
            object request = submitBuildSite.Target(submitBuildSite, this, patient, record);
            // A plug is requested from YBService on every submit and cast to GzOrgYbPlug; the cast
            // throws InvalidCastException if Interface holds another type.
            GzOrgYbPlug plug = (GzOrgYbPlug)YBService.New(GzOrgYbPlug.ID, true).Interface;
            if (submitSendSite == null)
            {
                submitSendSite = CreateSendSite(StringTable.StringLookup.Lookup(248432));
            }
            // Exceptions from binding or from the plug call are not caught here and reach the
            // caller.
            submitSendSite.Target(submitSendSite, plug, request);
        }

        /// <summary>
        /// Same build-and-send flow as SubmitRecord, with its own call sites and looked-up names,
        /// but exceptions from building, creating the plug or sending are caught.
        /// </summary>
        private void SubmitRecordCatchingErrors(object obj)
        {
            if (SelectedRec == null)
            {
                ShowErrorMsg(StringTable.StringLookup.Lookup(234606), RenneZa.Common.Constant.IconType.Error);
                return;
            }
            try
            {
                object record = SelectedRec;
                object patient = Patient;
                if (checkedBuildSite == null)
                {
                    checkedBuildSite = CreateBuildSite(StringTable.StringLookup.Lookup(234750));
                }
                object request = checkedBuildSite.Target(checkedBuildSite, this, patient, record);
                GzOrgYbPlug plug = (GzOrgYbPlug)YBService.New(GzOrgYbPlug.ID, true).Interface;
                if (checkedSendSite == null)
                {
                    checkedSendSite = CreateSendSite(StringTable.StringLookup.Lookup(234790));
                }
                checkedSendSite.Target(checkedSendSite, plug, request);
            }
            catch (Exception e)
            {
                // The message shown is a looked-up prefix followed by the exception message.
                ShowErrorMsg(StringTable.StringLookup.Lookup(234812) + e.Message, RenneZa.Common.Constant.IconType.Error);
            }
        }

        /// <summary>
        /// Reads a member of the selected record through a late-bound property get and stores it in
        /// DrugKey; with no selection DrugKey keeps its current value.
        /// </summary>
        private void LoadDrugKey(object obj)
        {
            if (SelectedRec == null)
            {
                return;
            }
            if (drugKeySite == null)
            {
                drugKeySite = CallSite<Func<CallSite, object, object>>.Create(
                    Binder.GetMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(233654), typeof(GzOrgListViewModel), new[]
                    {
                        CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)
                    }));
            }
            dynamic key = drugKeySite.Target(drugKeySite, (object)SelectedRec);
            DrugKey = key;
        }

        /// <summary>
        /// Adds a Remark property stored through the base class's string-keyed GetString and
        /// SetValue under "Remark", and marked JsonProperty so Json.NET serializes it.
        /// </summary>
        public class YfTracingCodeExt : YfTracingCode
        {
            [JsonProperty]
            public string Remark
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get =>
                    base.GetString("Remark");
                [MethodImpl(MethodImplOptions.NoInlining)]
                set => 
                    base.SetValue(value, "Remark");
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public YfTracingCodeExt()
            {
            }
        }
    }
}
