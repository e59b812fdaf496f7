using Microsoft.CSharp.RuntimeBinder;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Windows;
using RenneZa.Api.V2;
using RenneZa.Common.Util;
using RenneZa.His.Models;
using RenneZa.His.YiBao.Interface;

namespace RenneZa.His.YiBao.Plug.GuiZhou
{
    public partial class GzOrgYbPlug : YBBase
    {
        private sealed partial class DelegateCache
        {
            internal string FormatRecord(object d)
            {
                string format = StringTable.StringLookup.Lookup(427180);
                object[] args = new object[7];
                args[0] = GetMember(d, StringTable.StringLookup.Lookup(284454));
                args[1] = GetMember(d, StringTable.StringLookup.Lookup(284436));
                args[2] = GetMember(d, StringTable.StringLookup.Lookup(206532));
                args[3] = GetMember(d, StringTable.StringLookup.Lookup(206700));
                // All six amounts are summed with dynamic addition, so the result type depends on
                // what ToNumber returns. Every amount must convert, or the whole line fails.
                dynamic total = ToNumber(GetMember(d, StringTable.StringLookup.Lookup(206720)));
                total = total + ToNumber(GetMember(d, StringTable.StringLookup.Lookup(284282)));
                total = total + ToNumber(GetMember(d, StringTable.StringLookup.Lookup(206778)));
                total = total + ToNumber(GetMember(d, StringTable.StringLookup.Lookup(284298)));
                total = total + ToNumber(GetMember(d, StringTable.StringLookup.Lookup(284322)));
                total = total + ToNumber(GetMember(d, StringTable.StringLookup.Lookup(284350)));
                args[4] = total;
                args[5] = GetMember(d, StringTable.StringLookup.Lookup(206806));
                args[6] = GetMember(d, StringTable.StringLookup.Lookup(219760));
                // The format string must use only indexes 0 to 6, or string.Format throws
                // FormatException.
                return string.Format(format, args);
            }

            private static dynamic GetMember(object target, string name)
            {
                // A new call site is built on every call, so nothing is cached between reads. A
                // missing member throws RuntimeBinderException, and accessibility is checked as if
                // from GzOrgYbPlug.
                CallSite<Func<CallSite, object, object>> site = CallSite<Func<CallSite, object, object>>.Create(
                    Microsoft.CSharp.RuntimeBinder.Binder.GetMember(CSharpBinderFlags.None, name, typeof(GzOrgYbPlug),
                        new CSharpArgumentInfo[] { CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null) }));
                return site.Target(site, target);
            }

#if false // repeat: ToNumber0 is built from GzOrgYbPlug.CalculateAmount.cs
            private static dynamic ToNumber(object value)
            {
                // Binds a call to a NumberUtil static method named by the string table.
                // IsStaticType marks the first argument as the type itself, not an instance, so
                // typeof(NumberUtil) is passed as the receiver.
                CallSite<Func<CallSite, Type, object, object>> site = CallSite<Func<CallSite, Type, object, object>>.Create(
                    Microsoft.CSharp.RuntimeBinder.Binder.InvokeMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(195506), null, typeof(GzOrgYbPlug),
                        new CSharpArgumentInfo[]
                        {
                            CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.IsStaticType, null),
                            CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)
                        }));
                return site.Target(site, typeof(NumberUtil), value);
            }
#endif
        }
    }
}
