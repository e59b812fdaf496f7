/*
 * Small helpers for a list view model that read members and call methods late-bound through the C#
 * runtime binder, with every member name looked up from a string table by integer key. The filter
 * and progress classes use them to test items and to build the loading-panel text for a running
 * batch, each reading its list, template or process text from public fields and reaching the panel
 * through Owner.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Microsoft.CSharp.RuntimeBinder;
using RenneZa.Common.Fragments;

namespace RenneZa.His.YiBao.Plug.LiaoNing.Fragments
{
    public partial class LiaoNingListViewModel : ListViewModel<object>
    {
        private static dynamic GetDynamicMember(object target, int nameKey)
        {
            // A new call site is built on every call, with this class as the binding context; an
            // absent member fails at run time with RuntimeBinderException.
            var site = CallSite<Func<CallSite, object, object>>.Create(Binder.GetMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(nameKey), typeof(LiaoNingListViewModel), new[] { CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null) }));
            return site.Target(site, target);
        }

        private static dynamic InvokeDynamicMember(string target, int nameKey, object argument)
        {
            // The first argument is marked compile-time-typed and constant, so the binder treats
            // the target as a plain string and binds one dynamic argument.
            var site = CallSite<Func<CallSite, string, object, object>>.Create(Binder.InvokeMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(nameKey), null, typeof(LiaoNingListViewModel), new[] { CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.Constant, null), CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null) }));
            return site.Target(site, target, argument);
        }

        private sealed partial class FilterHelper
        {
            // item: built once in LiaoNingListViewModel.ajc.cs

            internal bool IsMatch(object t)
            {
                dynamic matched = InvokeDynamicMember(StringTable.StringLookup.Lookup(412578), 212564, GetDynamicMember(t, 411252));
                // With dynamic operands, && skips the comparison when matched is false; appending
                // "" makes the right side its string form before == is resolved at run time.
                return matched && GetDynamicMember(t, 209280) == GetDynamicMember(item, 411454) + "";
            }
        }

        private sealed class ItemsEnumerable
        {
            public object Template;
            public List<object> recList;
            public LiaoNingListViewModel Owner;

            internal void ShowProgress(int index, object rec)
            {
                // Position is zero-based, so index 0 of 5 records reads "第1人共5人"; nothing is shown
                // when Loading is null.
                Owner.MgrPanelVm.Loading?.Show($"{GetDynamicMember(Template, 217474)}：指定就诊医生：第{index + 1}人共{recList.Count}人");
            }
        }

        private sealed class ItemReporter
        {
            public List<object> recList;
            public LiaoNingListViewModel Owner;

            internal void ReportItem(int index, object rec)
            {
                // Same one-based count as above, but the text layout comes from the string table.
                Owner.MgrPanelVm.Loading?.Show(string.Format(StringTable.StringLookup.Lookup(412920), index + 1, recList.Count));
            }
        }

        private sealed class ItemShower
        {
            public string process;
            public LiaoNingListViewModel Owner;

            internal void ShowItem(int index, object t)
            {
                Owner.MgrPanelVm.Loading?.Show(string.Format(StringTable.StringLookup.Lookup(412946), process, GetDynamicMember(t, 234492), GetDynamicMember(t, 233654)));
            }
        }

        private sealed partial class AsyncRunner
        {
            public List<object> list;
            public string Code;
            public object rec;
            public LiaoNingListViewModel Owner;
        }
    }
}
