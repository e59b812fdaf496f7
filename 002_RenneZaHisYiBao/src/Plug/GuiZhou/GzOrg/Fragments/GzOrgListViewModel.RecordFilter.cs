/*
 * Evaluates loaded records through late-bound C# runtime binder calls, with every member and
 * method name fetched from StringTable by integer key. The three private helpers build one call
 * site each. GetMember reads a property. InvokeOnString calls an instance method on a fixed
 * string. InvokeOnStringType calls a static method on string. The internal predicates combine
 * these results with dynamic && and !.
 */
using System;
using System.Runtime.CompilerServices;
using Microsoft.CSharp.RuntimeBinder;
using RenneZa.Common.Fragments;

namespace RenneZa.His.YiBao.Plug.GuiZhou.GzOrg.Fragments
{
    public partial class GzOrgListViewModel : ListViewModel<object>
    {
        private sealed partial class RecordFilter
        {
            internal bool MatchesFilter(object rec)
            {
                // Concatenating with "" turns a null member into an empty string, so the string
                // method gets a string.
                dynamic field = GetMember(rec, 411202);
                object fieldText = field + "";
                dynamic result = InvokeOnString(StringTable.StringLookup.Lookup(804), 212564, fieldText);
                // Dynamic && on boolean results short-circuits, so the later lookups run only
                // while result is still true.
                result = result && InvokeOnString(StringTable.StringLookup.Lookup(412578), 212564, GetMember(rec, 411252));
                result = result && !(dynamic)GetMember(rec, 234448);
                return result;
            }

            internal bool ContainsText(object rec)
            {
                // Both checks call the same static string method, once negated and once on the
                // stringified second member.
                dynamic result = !(dynamic)InvokeOnStringType(199342, GetMember(rec, 204574));
                result = result && InvokeOnStringType(199342, (object)((dynamic)GetMember(rec, 204556) + ""));
                return result;
            }

            internal object ReadField(object tt)
            {
                return GetMember(tt, 412844);
            }

            internal bool IsActive(object rec)
            {
                // A member value that is not a bool throws a RuntimeBinderException during the
                // implicit conversion.
                return (dynamic)GetMember(rec, 234558);
            }

            private static object GetMember(object target, int nameKey)
            {
                // A new call site is created on every call, so nothing is cached between records.
                // The binding context typeof(GzOrgListViewModel) decides which members are
                // accessible.
                var site = CallSite<Func<CallSite, object, object>>.Create(
                    Binder.GetMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(nameKey), typeof(GzOrgListViewModel),
                        new[] { CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null) }));
                return site.Target(site, target);
            }

            private static object InvokeOnString(string receiver, int nameKey, object argument)
            {
                var site = CallSite<Func<CallSite, string, object, object>>.Create(
                    Binder.InvokeMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(nameKey), null, typeof(GzOrgListViewModel),
                        new[]
                        {
                            CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.Constant, null),
                            CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)
                        }));
                return site.Target(site, receiver, argument);
            }

            private static object InvokeOnStringType(int nameKey, object argument)
            {
                // IsStaticType makes the binder resolve the name as a static method on string, not
                // on the Type instance passed in.
                var site = CallSite<Func<CallSite, Type, object, object>>.Create(
                    Binder.InvokeMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(nameKey), null, typeof(GzOrgListViewModel),
                        new[]
                        {
                            CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.IsStaticType, null),
                            CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)
                        }));
                return site.Target(site, typeof(string), argument);
            }
        }
    }
}
