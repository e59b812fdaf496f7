using System;
using System.Linq;
using System.IO;
using System.Net.Sockets;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Resources;
using System.Runtime.CompilerServices;
using Microsoft.CSharp.RuntimeBinder;

using RenneZa.Api.V2;


using RenneZa.His.Common;
using RenneZa.Common.Util;
using RenneZa.His.YiBao;
using RenneZa.His.YiBao.Interface;
using RenneZa.His.YiBao.Util;
using RenneZa.His.Models;
using BribeFen;

namespace RenneZa.His.YiBao.Plug.GuiZhou
{
    public sealed partial class GzWelriRenYbPlug:YBBase
    {
        private sealed partial class AmountCalculator
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal string FormatRecord3(object d)
            {
                string format = StringTable.StringLookup.Lookup(427180);
                // The format string must hold placeholders for exactly these seven slots, in this
                // order; a placeholder index above 6 makes string.Format throw FormatException.
                object[] args = new object[7];
                args[0] = GetValue(d, StringTable.StringLookup.Lookup(206450));
                args[1] = GetValue(d, StringTable.StringLookup.Lookup(206560));
                args[2] = GetValue(d, StringTable.StringLookup.Lookup(206532));
                args[3] = GetValue(d, StringTable.StringLookup.Lookup(206700));

                // The sum is dynamic, so its type and the meaning of + are decided at run time by
                // what NumberUtil returns. Five values of 1.5 each give args[4] = 7.5.
                dynamic total = ToNumber(GetValue(d, StringTable.StringLookup.Lookup(206720)));
                total = total + ToNumber(GetValue(d, StringTable.StringLookup.Lookup(284282)));
                total = total + ToNumber(GetValue(d, StringTable.StringLookup.Lookup(206778)));
                total = total + ToNumber(GetValue(d, StringTable.StringLookup.Lookup(284298)));
                total = total + ToNumber(GetValue(d, StringTable.StringLookup.Lookup(284350)));
                args[4] = total;

                args[5] = GetValue(d, StringTable.StringLookup.Lookup(206806));
                args[6] = GetValue(d, StringTable.StringLookup.Lookup(219760));
                return string.Format(format, args);
            }

            /// <summary>
            /// Reads the member by name at run time. If the object has no such member, a
            /// RuntimeBinderException is thrown instead of a null being returned.
            /// </summary>
            private static object GetValue(object target, string memberName)
            {
                CallSite<Func<CallSite, object, object>> site = CallSite<Func<CallSite, object, object>>.Create(
                    Microsoft.CSharp.RuntimeBinder.Binder.GetMember(CSharpBinderFlags.None, memberName, typeof(GzWelriRenYbPlug),
                        new CSharpArgumentInfo[] { CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null) }));
                return site.Target(site, target);
            }

#if false // repeat: ToNumber0 is built from GzWelriRenYbPlug.SumAmounts.cs
            private static object ToNumber(object value)
            {
                // IsStaticType makes the first argument the NumberUtil type rather than an
                // instance, so a static method is called. The overload is chosen from the runtime
                // type of value.
                CallSite<Func<CallSite, Type, object, object>> site = CallSite<Func<CallSite, Type, object, object>>.Create(
                    Microsoft.CSharp.RuntimeBinder.Binder.InvokeMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(195506), null, typeof(GzWelriRenYbPlug),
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
