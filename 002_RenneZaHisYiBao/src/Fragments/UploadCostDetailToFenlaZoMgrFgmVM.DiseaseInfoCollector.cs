/*
 * Turns one late-bound diagnosis object into a keyed row and appends it to `diseinfo`. BuildRow
 * picks a kind by running three text tests against a member of the object, then fills the row's
 * fields from that kind. The collector's `i` counter numbers the rows, and its `main` flag marks
 * the first row of one kind. The three static helpers do all the dynamic member reads and method
 * calls through new C# runtime-binder call sites.
 */
#pragma warning disable 1591

namespace RenneZa.His.YiBao.Fragments
{
    using Microsoft.CSharp.RuntimeBinder;
    using System;
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;
    using RenneZa.Common.Fragments;
    using RenneZa.His.YiBao.Model;

    public partial class UploadCostDetailToFenlaZoMgrFgmVM : ListViewModel<object>, IYbProcessMessage
    {
        private sealed partial class DiseaseInfoCollector
        {
            internal void BuildRow(dynamic zd)
            {
                // This is the default kind, kept when none of the three tests below matches.
                string kind = StringTable.StringLookup.Lookup(125596);
                // Each test calls the method named by lookup 212564 on a fixed text, passing the
                // object's member, and converts the dynamic result to bool at run time. The tests
                // run in order and the first match wins.
                if (InvokeOnText(StringTable.StringLookup.Lookup(125178), StringTable.StringLookup.Lookup(212564), GetMember(zd, StringTable.StringLookup.Lookup(361968))))
                {
                    kind = StringTable.StringLookup.Lookup(125652);
                }
                else if (InvokeOnText(StringTable.StringLookup.Lookup(127738), StringTable.StringLookup.Lookup(212564), GetMember(zd, StringTable.StringLookup.Lookup(361968))))
                {
                    kind = StringTable.StringLookup.Lookup(125668);
                }
                else if (InvokeOnText(StringTable.StringLookup.Lookup(804), StringTable.StringLookup.Lookup(212564), GetMember(zd, StringTable.StringLookup.Lookup(361968))))
                {
                    kind = StringTable.StringLookup.Lookup(804);
                }

                // Every possible kind falls into exactly one group: the third-branch kind and the
                // default go to the first group, and the first two branches go to the second.
                bool firstGroup = object.Equals(StringTable.StringLookup.Lookup(804), kind) || object.Equals(StringTable.StringLookup.Lookup(125596), kind);
                bool secondGroup = object.Equals(StringTable.StringLookup.Lookup(125652), kind) || object.Equals(StringTable.StringLookup.Lookup(125668), kind);

                // Add throws if two lookups below return the same key.
                Dictionary<string, dynamic> dictionary = new Dictionary<string, dynamic>();
                dictionary.Add(StringTable.StringLookup.Lookup(133148), StringTable.StringLookup.Lookup(125596));
                // The first row of kind 804 seen while `main` is false gets 804, and every other
                // row gets 798. For two rows of that kind, the first gets 804 and the second gets
                // 798.
                dictionary.Add(StringTable.StringLookup.Lookup(134170), StringTable.StringLookup.Lookup(804).Equals(kind) && !main ? StringTable.StringLookup.Lookup(804) : StringTable.StringLookup.Lookup(798));
                // This is the current number before the increment at the end, so consecutive rows
                // get consecutive numbers.
                dictionary.Add(StringTable.StringLookup.Lookup(405696), i.ToString());
                dictionary.Add(StringTable.StringLookup.Lookup(196634), InvokeWithText(GetMember(zd, StringTable.StringLookup.Lookup(405716)), StringTable.StringLookup.Lookup(212942), StringTable.StringLookup.Lookup(123026)));
                // Both groups read the same two members of the object (405766 and 206488) but
                // store them under different keys. The other group's keys are set to an empty
                // string.
                dictionary.Add(StringTable.StringLookup.Lookup(405738), !firstGroup ? "" : GetMember(zd, StringTable.StringLookup.Lookup(405766)));
                dictionary.Add(StringTable.StringLookup.Lookup(405778), !firstGroup ? "" : GetMember(zd, StringTable.StringLookup.Lookup(206488)));
                dictionary.Add(StringTable.StringLookup.Lookup(203714), !secondGroup ? "" : GetMember(zd, StringTable.StringLookup.Lookup(405766)));
                dictionary.Add(StringTable.StringLookup.Lookup(405806), !secondGroup ? "" : GetMember(zd, StringTable.StringLookup.Lookup(206488)));
                dictionary.Add(StringTable.StringLookup.Lookup(405836), "");
                dictionary.Add(StringTable.StringLookup.Lookup(405864), "");
                dictionary.Add(StringTable.StringLookup.Lookup(131424), StringTable.StringLookup.Lookup(804));
                diseinfo.Add(dictionary);

                // Once set, `main` never resets here, so only one row is ever marked this way.
                if (StringTable.StringLookup.Lookup(804).Equals(kind) && !main)
                {
                    main = true;
                }
                i++;
            }

            /// <summary>
            /// The call site is built with the outer view model as context for member access. A
            /// missing member throws a RuntimeBinderException.
            /// </summary>
            private static dynamic GetMember(object target, string name)
            {
                var site = CallSite<Func<CallSite, object, object>>.Create(Binder.GetMember(CSharpBinderFlags.None, name, typeof(UploadCostDetailToFenlaZoMgrFgmVM), new[] { CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null) }));
                return site.Target(site, target);
            }

            private static dynamic InvokeOnText(string text, string name, object argument)
            {
                // The text is flagged as a compile-time constant of type string, so only the
                // second argument is resolved dynamically.
                var site = CallSite<Func<CallSite, string, object, object>>.Create(Binder.InvokeMember(CSharpBinderFlags.None, name, null, typeof(UploadCostDetailToFenlaZoMgrFgmVM), new[] { CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.Constant, null), CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null) }));
                return site.Target(site, text, argument);
            }

            private static dynamic InvokeWithText(object target, string name, string argument)
            {
                // Here the target is dynamic and the text argument is bound as a constant of type
                // string.
                var site = CallSite<Func<CallSite, object, string, object>>.Create(Binder.InvokeMember(CSharpBinderFlags.None, name, null, typeof(UploadCostDetailToFenlaZoMgrFgmVM), new[] { CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null), CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.Constant, null) }));
                return site.Target(site, target, argument);
            }
        }
    }
}
