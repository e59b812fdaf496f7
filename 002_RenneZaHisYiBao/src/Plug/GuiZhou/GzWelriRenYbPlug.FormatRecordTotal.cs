using System;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using Microsoft.CSharp.RuntimeBinder;
using RenneZa.His.YiBao.Interface;
using RenneZa.His.Models;
using RenneZa.Common.Util;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RenneZa.His.Common;

namespace RenneZa.His.YiBao.Plug.GuiZhou
{
    public sealed partial class GzWelriRenYbPlug : YBBase
    {
        private sealed partial class AmountCalculator
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal string FormatRecord2(object d)
            {
                // The format's placeholders are filled by position, so the order of args below
                // must match it: four fields, the total at index 4, then two more.
                string format = StringTable.StringLookup.Lookup(427180);
                object[] args = new object[7];
                args[0] = GetDynamicMember(d, StringTable.StringLookup.Lookup(284454));
                args[1] = GetDynamicMember(d, StringTable.StringLookup.Lookup(284436));
                args[2] = GetDynamicMember(d, StringTable.StringLookup.Lookup(206532));
                args[3] = GetDynamicMember(d, StringTable.StringLookup.Lookup(206700));

                // Each amount goes through NumberUtil before adding, because dynamic + on two
                // strings would concatenate them rather than sum them.
                object total = InvokeNumberUtil(GetDynamicMember(d, StringTable.StringLookup.Lookup(206720)));
                total = AddDynamic(total, InvokeNumberUtil(GetDynamicMember(d, StringTable.StringLookup.Lookup(284282))));
                total = AddDynamic(total, InvokeNumberUtil(GetDynamicMember(d, StringTable.StringLookup.Lookup(206778))));
                total = AddDynamic(total, InvokeNumberUtil(GetDynamicMember(d, StringTable.StringLookup.Lookup(284298))));
                total = AddDynamic(total, InvokeNumberUtil(GetDynamicMember(d, StringTable.StringLookup.Lookup(284350))));
                args[4] = total;

                args[5] = GetDynamicMember(d, StringTable.StringLookup.Lookup(206806));
                args[6] = GetDynamicMember(d, StringTable.StringLookup.Lookup(219760));
                return string.Format(format, args);
            }

#if false // repeat: GetDynamicMember0 is built from GzWelriRenYbPlug.ReadFlag.cs
            private static object GetDynamicMember(object target, string name)
            {
                // A new call site is built on every call, so no binding is reused between records,
                // and a name the record cannot resolve fails only at run time.
                CallSite<Func<CallSite, object, object>> site = CallSite<Func<CallSite, object, object>>.Create(
                    Binder.GetMember(CSharpBinderFlags.None, name, typeof(GzWelriRenYbPlug),
                        new CSharpArgumentInfo[] { CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null) }));
                return site.Target(site, target);
            }
#endif

            private static object InvokeNumberUtil(object value)
            {
                // IsStaticType on the first argument binds the call as a static method on
                // NumberUtil, which is passed as a Type.
                CallSite<Func<CallSite, Type, object, object>> site = CallSite<Func<CallSite, Type, object, object>>.Create(
                    Binder.InvokeMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(195506), null, typeof(GzWelriRenYbPlug),
                        new CSharpArgumentInfo[]
                        {
                            CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.IsStaticType, null),
                            CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)
                        }));
                return site.Target(site, typeof(NumberUtil), value);
            }

            private static object AddDynamic(object left, object right)
            {
                // The addition is chosen from the operands' runtime types.
                CallSite<Func<CallSite, object, object, object>> site = CallSite<Func<CallSite, object, object, object>>.Create(
                    Binder.BinaryOperation(CSharpBinderFlags.None, ExpressionType.Add, typeof(GzWelriRenYbPlug),
                        new CSharpArgumentInfo[]
                        {
                            CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null),
                            CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)
                        }));
                return site.Target(site, left, right);
            }
        }
    }
}
