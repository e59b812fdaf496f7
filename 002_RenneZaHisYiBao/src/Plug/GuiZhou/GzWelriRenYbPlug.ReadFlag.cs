/*
 * Reads values from an object by member name at run time, with no compile-time type, for the
 * amount calculator. ReadFlag fetches one member and tests it against four looked-up strings
 * through a static String method, returning true on any match. ReadText joins two members into one
 * string. Both build on GetDynamicMember and InvokeStringStatic, which create a new dynamic call
 * site on every call.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.IO;
using System.Runtime.CompilerServices;
using Microsoft.CSharp.RuntimeBinder;
using RenneZa.Controls;
using RenneZa.His.Common;
using RenneZa.His.Common.Util;
using RenneZa.His.YiBao;
using RenneZa.His.YiBao.Interface;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RenneZa.His.YiBao.Plug.GuiZhou;

namespace RenneZa.His.YiBao.Plug.GuiZhou
{
    public sealed partial class GzWelriRenYbPlug : YBBase
    {
        private sealed partial class AmountCalculator
        {
            /// <summary>
            /// The member is read again for each test, and `||` on a dynamic bool short-circuits,
            /// so the checks after the first true result are skipped.
            /// </summary>
            internal bool ReadFlag(object t)
            {
                string member = StringTable.StringLookup.Lookup(284646);
                dynamic matched = InvokeStringStatic(GetDynamicMember(t, member), StringTable.StringLookup.Lookup(804));
                matched = matched || InvokeStringStatic(GetDynamicMember(t, member), StringTable.StringLookup.Lookup(130800));
                matched = matched || InvokeStringStatic(GetDynamicMember(t, member), StringTable.StringLookup.Lookup(130848));
                matched = matched || InvokeStringStatic(GetDynamicMember(t, member), StringTable.StringLookup.Lookup(132734));
                return matched;
            }

            internal string ReadText(object p)
            {
                // Adding "" forces a string, so a null first member becomes an empty string.
                dynamic text = GetDynamicMember(p, StringTable.StringLookup.Lookup(206450)) + "";
                // A null second member adds nothing, so the result is just the first part.
                return (string)(text + GetDynamicMember(p, StringTable.StringLookup.Lookup(206560)));
            }

            private static dynamic GetDynamicMember(object target, string name)
            {
                // Binding is done in the context of GzWelriRenYbPlug, so that class's access rules
                // apply. A missing member throws RuntimeBinderException.
                var site = CallSite<Func<CallSite, object, object>>.Create(
                    Binder.GetMember(CSharpBinderFlags.None, name, typeof(GzWelriRenYbPlug),
                        new[] { CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null) }));
                return site.Target(site, target);
            }

            private static dynamic InvokeStringStatic(object value, string argument)
            {
                // The IsStaticType flag with typeof(string) makes this a call to a static method
                // on System.String. The overload is chosen at run time from the type of value.
                var site = CallSite<Func<CallSite, Type, object, string, object>>.Create(
                    Binder.InvokeMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(212564), null, typeof(GzWelriRenYbPlug),
                        new[]
                        {
                            CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.IsStaticType, null),
                            CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null),
                            CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.Constant, null)
                        }));
                return site.Target(site, typeof(string), value, argument);
            }
        }
    }
}
