/*
 * Runs a status-update command on the current patient and ends in one member call bound at run
 * time. The command argument selects the path. One path reads a value from the patient and asks
 * for confirmation. The other path first checks the patient, then runs a text check, then asks for
 * confirmation. Both paths pass the patient and three looked-up strings to the same call. Three
 * helpers build call sites with the C# runtime binder: one reads a member, one invokes a member on
 * a string, and one invokes a member on this view model.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows;

using Microsoft.CSharp.RuntimeBinder;

using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;

using RenneZa.His.Common;

using RenneZa.His.YiBao.Util;

namespace RenneZa.His.YiBao.Plug.GuiZhou.Fragments.Case
{
    /// <summary>
    /// 医保病案管理
    /// </summary>
    public partial class UploadCaseHomeToYBMgrFgmVM : ListViewModel<object>
    {
        /// <summary>
        /// Any answer other than Yes to either confirmation returns before the final call.
        /// </summary>
        private async void ExecuteUpdateStatus(object obj)
        {
            // These are defaults for the final call. The first branch overwrites all three, and
            // the else branch keeps them.
            string first = StringTable.StringLookup.Lookup(798);
            string second = StringTable.StringLookup.Lookup(804);
            string third = StringTable.StringLookup.Lookup(125668);

            // Equals runs on the looked-up string, so a null obj goes to the else branch.
            if (StringTable.StringLookup.Lookup(437226).Equals(obj))
            {
                first = GetDynamicMember((object)this.Patient, StringTable.StringLookup.Lookup(437238));
                second = StringTable.StringLookup.Lookup(798);
                third = StringTable.StringLookup.Lookup(804);

                if (WdWinUtils.AskYesNo(StringTable.StringLookup.Lookup(437268), StringTable.StringLookup.Lookup(122024)) != MessageBoxResult.Yes)
                    return;
            }
            else
            {
                // The null test short-circuits, so the dynamic read runs only on a patient. The
                // value read must convert to int at run time.
                if (this.Patient == null || YBCommUtil.IsZiFei((int)GetDynamicMember((object)this.Patient, StringTable.StringLookup.Lookup(384460))))
                {
                    ShowErrorMsg(StringTable.StringLookup.Lookup(250992), IconType.Warning);
                    return;
                }

                object memberValue = GetDynamicMember((object)this.Patient, StringTable.StringLookup.Lookup(437238));
                // The dynamic result is used as a bool, so the invoked member must return
                // something convertible to bool.
                if (!InvokeTextMember(StringTable.StringLookup.Lookup(804), StringTable.StringLookup.Lookup(212564), memberValue))
                {
                    ShowErrorMsg(StringTable.StringLookup.Lookup(437298), IconType.Warning);
                    return;
                }

                if (WdWinUtils.AskYesNo(StringTable.StringLookup.Lookup(437346), StringTable.StringLookup.Lookup(122024)) != MessageBoxResult.Yes)
                    return;
            }

            // Await binds at run time to whatever the named member returns.
            await InvokeOwnMember(StringTable.StringLookup.Lookup(437420), (object)this.Patient, first, second, third);
        }

        /// <summary>
        /// Binds a member read by name, with this class as the access context. A new call site is
        /// created on every call.
        /// </summary>
        private static dynamic GetDynamicMember(object target, string memberName)
        {
            var site = CallSite<Func<CallSite, object, object>>.Create(Binder.GetMember(
                CSharpBinderFlags.None, memberName, typeof(UploadCaseHomeToYBMgrFgmVM),
                new[] { CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null) }));
            return site.Target(site, target);
        }

        private static dynamic InvokeTextMember(string text, string memberName, object arg)
        {
            // The string argument is bound as a constant of its compile-time type. The second
            // argument is bound by its runtime type.
            var site = CallSite<Func<CallSite, string, object, object>>.Create(Binder.InvokeMember(
                CSharpBinderFlags.None, memberName, null, typeof(UploadCaseHomeToYBMgrFgmVM),
                new[]
                {
                    CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.Constant, null),
                    CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)
                }));
            return site.Target(site, text, arg);
        }

        private dynamic InvokeOwnMember(string memberName, object patient, string first, string second, string third)
        {
            // Only the patient argument is bound by its runtime type, so the overload chosen
            // depends on it.
            var site = CallSite<Func<CallSite, UploadCaseHomeToYBMgrFgmVM, object, string, string, string, object>>.Create(Binder.InvokeMember(
                CSharpBinderFlags.None, memberName, null, typeof(UploadCaseHomeToYBMgrFgmVM),
                new[]
                {
                    CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType, null),
                    CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null),
                    CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType, null),
                    CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType, null),
                    CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType, null)
                }));
            return site.Target(site, this, patient, first, second, third);
        }
    }
}
