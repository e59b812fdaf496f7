/*
 * Turns one dynamic record into a string-keyed dictionary and appends it to the bundle's diseinfo
 * list, using late-bound member reads and method calls whose names come from StringTable lookups.
 * AppendRecord picks a category code by testing one member of the record against three codes, then
 * fills a fixed set of keys. Some values are copied only for certain categories and left empty
 * otherwise. The shared main flag and Index counter change after each append, so records must be
 * appended in the order they should be numbered.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using Microsoft.CSharp.RuntimeBinder;
using RenneZa.Common.Fragments;

namespace RenneZa.His.YiBao.Plug.HeiLongJiang.Fragments
{
    public partial class UploadListViewModel : ListViewModel<object>
    {
        private sealed partial class CaseInfoBundle
        {
            internal void AppendRecord(object zd)
            {
                // Default category, kept when none of the three tests below succeeds; the same
                // code is also stored under the first key of every record.
                string a = Text(125596);
                // The tests run in order and the first match wins, so a record that would match
                // more than one code takes the earliest.
                if (Matches(Text(125178), Text(212564), GetValue(zd, Text(361968))))
                {
                    a = Text(125652);
                }
                else if (Matches(Text(127738), Text(212564), GetValue(zd, Text(361968))))
                {
                    a = Text(125668);
                }
                else if (Matches(Text(804), Text(212564), GetValue(zd, Text(361968))))
                {
                    a = Text(804);
                }

                Dictionary<string, object> dic = new Dictionary<string, object>();
                dic.Add(Text(133148), Text(125596));
                // Only the first Text(804)-category record appended while main is false gets
                // Text(804) here; every other record gets Text(798). Main is set only after the
                // dictionary is added, so that first record is the only one marked.
                dic.Add(Text(134170), Text(804).Equals(a) && !main ? Text(804) : Text(798));
                // Index is read before the increment at the end of this method, so successive
                // records get consecutive numbers.
                dic.Add(Text(405696), Index.ToString());
                Put(dic, Text(199400), Text(196634), GetValue(zd, Text(405716)));
                // These two values are filled only for the default and Text(804) categories. The
                // next two Put calls read the same two source members only for the other two
                // categories, so each record has one pair filled and the other pair empty.
                Put(dic, Text(199400), Text(405738),
                    Equals(Text(804), a) || Equals(Text(125596), a) ? GetValue(zd, Text(405766)) : "");
                Put(dic, Text(199400), Text(405778),
                    Equals(Text(804), a) || Equals(Text(125596), a) ? GetValue(zd, Text(206488)) : "");
                Put(dic, Text(199400), Text(203714),
                    Equals(Text(125652), a) || Equals(Text(125668), a) ? GetValue(zd, Text(405766)) : "");
                Put(dic, Text(199400), Text(405806),
                    Equals(Text(125652), a) || Equals(Text(125668), a) ? GetValue(zd, Text(206488)) : "");
                // These two keys are always present with empty values.
                dic.Add(Text(405836), "");
                dic.Add(Text(405864), "");
                dic.Add(Text(131424), Text(804));
                diseinfo.Add(dic);

                if (Text(804).Equals(a) && !main)
                {
                    main = true;
                }
                Index++;
            }

            private static string Text(int id)
            {
                return StringTable.StringLookup.Lookup(id);
            }

            /// <summary>
            /// Resolves the member by name at run time through the C# runtime binder; a member the
            /// record lacks throws RuntimeBinderException here rather than failing at compile time.
            /// </summary>
            private static object GetValue(object target, string name)
            {
                CallSite<Func<CallSite, object, object>> site = CallSite<Func<CallSite, object, object>>.Create(
                    Binder.GetMember(CSharpBinderFlags.None, name, typeof(UploadListViewModel),
                        new[] { CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null) }));
                return site.Target(site, target);
            }

            /// <summary>
            /// Calls the named method on text with value as the argument, then applies the dynamic
            /// truth test, so the call's result must be usable as a boolean.
            /// </summary>
            private static bool Matches(string text, string method, object value)
            {
                CallSite<Func<CallSite, string, object, object>> call = CallSite<Func<CallSite, string, object, object>>.Create(
                    Binder.InvokeMember(CSharpBinderFlags.None, method, null, typeof(UploadListViewModel),
                        new[]
                        {
                            CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.Constant, null),
                            CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)
                        }));
                CallSite<Func<CallSite, object, bool>> test = CallSite<Func<CallSite, object, bool>>.Create(
                    Binder.UnaryOperation(CSharpBinderFlags.None, ExpressionType.IsTrue, typeof(UploadListViewModel),
                        new[] { CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null) }));
                return test.Target(test, call.Target(call, text, value));
            }

            /// <summary>
            /// Calls the named method on the dictionary with key and value, discarding any result.
            /// </summary>
            private static void Put(Dictionary<string, object> record, string method, string key, object value)
            {
                CallSite<Action<CallSite, Dictionary<string, object>, string, object>> site = CallSite<Action<CallSite, Dictionary<string, object>, string, object>>.Create(
                    Binder.InvokeMember(CSharpBinderFlags.ResultDiscarded, method, null, typeof(UploadListViewModel),
                        new[]
                        {
                            CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType, null),
                            CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.Constant, null),
                            CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)
                        }));
                site.Target(site, record, key, value);
            }
        }
    }
}
