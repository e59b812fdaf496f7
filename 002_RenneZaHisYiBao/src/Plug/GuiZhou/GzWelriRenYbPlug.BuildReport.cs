/*
 * Builds one formatted text line from a row object whose members are read by dynamic binding.
 * BuildReport reads members by names looked up in a string table, passes seven of them through a
 * static NumberUtil method, sums those results, and hands six values to string.Format. GetMember,
 * ToNumber and Add each create their call site on first use and write it back through the ref
 * argument into a static field of GzWelriRenYbPlug.CallSiteCache6, so later calls reuse the bound
 * site.
 */
using System;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using Microsoft.CSharp.RuntimeBinder;
using RenneZa.Common.Util;
using RenneZa.His.YiBao.Interface;

namespace RenneZa.His.YiBao.Plug.GuiZhou
{
    public sealed partial class GzWelriRenYbPlug : YBBase
    {
        private sealed partial class AmountCalculator
        {
            /// <summary>
            /// The row can be any object that exposes the named members. Binding happens at run
            /// time, so a missing member or an unsupported operand throws from the call site
            /// instead of failing at compile time.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal string BuildReport(object row)
            {
                string format = StringTable.StringLookup.Lookup(430012);
                // string.Format fills placeholder {n} from slot n, so the order of these six
                // assignments decides where each value appears. Slot 4 holds the computed sum.
                object[] values = new object[6];
                values[0] = GetMember(ref GzWelriRenYbPlug.CallSiteCache6.DynamicUnaryObject12, row, 308024);
                values[1] = GetMember(ref GzWelriRenYbPlug.CallSiteCache6.DynamicUnaryObject13, row, 302686);
                values[2] = GetMember(ref GzWelriRenYbPlug.CallSiteCache6.DynamicUnaryObject14, row, 297706);
                values[3] = GetMember(ref GzWelriRenYbPlug.CallSiteCache6.DynamicUnaryObject15, row, 297774);

                // Seven members are each passed through ToNumber and combined left to right with
                // dynamic addition. For example, if the conversions return 1, 2, 3, 0, 0, 0 and 4,
                // slot 4 becomes 10.
                object total = ToNumber(ref GzWelriRenYbPlug.CallSiteCache6.DynamicTypeConvert11,
                    GetMember(ref GzWelriRenYbPlug.CallSiteCache6.DynamicUnaryObject16, row, 297888));
                total = Add(ref GzWelriRenYbPlug.CallSiteCache6.DynamicBinaryObject07, total,
                    ToNumber(ref GzWelriRenYbPlug.CallSiteCache6.DynamicTypeConvert12,
                        GetMember(ref GzWelriRenYbPlug.CallSiteCache6.DynamicUnaryObject17, row, 297928)));
                total = Add(ref GzWelriRenYbPlug.CallSiteCache6.DynamicBinaryObject08, total,
                    ToNumber(ref GzWelriRenYbPlug.CallSiteCache6.DynamicTypeConvert13,
                        GetMember(ref GzWelriRenYbPlug.CallSiteCache6.DynamicUnaryObject18, row, 297964)));
                total = Add(ref GzWelriRenYbPlug.CallSiteCache6.DynamicBinaryObject09, total,
                    ToNumber(ref GzWelriRenYbPlug.CallSiteCache6.DynamicTypeConvert14,
                        GetMember(ref GzWelriRenYbPlug.CallSiteCache6.DynamicUnaryObject19, row, 308098)));
                total = Add(ref GzWelriRenYbPlug.CallSiteCache6.DynamicBinaryObject10, total,
                    ToNumber(ref GzWelriRenYbPlug.CallSiteCache6.DynamicTypeConvert15,
                        GetMember(ref GzWelriRenYbPlug.CallSiteCache6.DynamicUnaryObject20, row, 308126)));
                total = Add(ref GzWelriRenYbPlug.CallSiteCache6.DynamicBinaryObject11, total,
                    ToNumber(ref GzWelriRenYbPlug.CallSiteCache6.DynamicTypeConvert16,
                        GetMember(ref GzWelriRenYbPlug.CallSiteCache6.DynamicUnaryObject21, row, 308154)));
                total = Add(ref GzWelriRenYbPlug.CallSiteCache6.DynamicBinaryObject12, total,
                    ToNumber(ref GzWelriRenYbPlug.CallSiteCache6.DynamicTypeConvert17,
                        GetMember(ref GzWelriRenYbPlug.CallSiteCache6.DynamicUnaryObject22, row, 308182)));
                values[4] = total;

                // This member is read after the sum is built and goes into the output unconverted.
                values[5] = GetMember(ref GzWelriRenYbPlug.CallSiteCache6.DynamicUnaryObject23, row, 297722);
                return string.Format(format, values);
            }

            /// <summary>
            /// The member name is resolved from nameKey only when the site is first created. After
            /// that nameKey is ignored, so each cache field must always be passed with the same
            /// key.
            /// </summary>
            private static object GetMember(ref CallSite<Func<CallSite, object, object>> site, object target, int nameKey)
            {
                if (site == null)
                {
                    // Member access is checked as if from GzWelriRenYbPlug.
                    site = CallSite<Func<CallSite, object, object>>.Create(Binder.GetMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(nameKey), typeof(GzWelriRenYbPlug), new CSharpArgumentInfo[]
                    {
                        CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)
                    }));
                }
                return site.Target(site, target);
            }

            /// <summary>
            /// Invokes a static method on NumberUtil, named through string-table key 195506, with
            /// the value as its only argument. The IsStaticType flag makes the first argument a
            /// type rather than an instance.
            /// </summary>
            private static object ToNumber(ref CallSite<Func<CallSite, Type, object, object>> site, object value)
            {
                if (site == null)
                {
                    site = CallSite<Func<CallSite, Type, object, object>>.Create(Binder.InvokeMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(195506), null, typeof(GzWelriRenYbPlug), new CSharpArgumentInfo[]
                    {
                        CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.IsStaticType, null),
                        CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)
                    }));
                }
                // typeof(NumberUtil) is the receiver that the first argument info marks as a
                // static type.
                return site.Target(site, typeof(NumberUtil), value);
            }

            /// <summary>
            /// Applies C# addition chosen from the runtime types of both operands, so numbers are
            /// summed, while a string operand leads to concatenation.
            /// </summary>
            private static object Add(ref CallSite<Func<CallSite, object, object, object>> site, object left, object right)
            {
                if (site == null)
                {
                    site = CallSite<Func<CallSite, object, object, object>>.Create(Binder.BinaryOperation(CSharpBinderFlags.None, ExpressionType.Add, typeof(GzWelriRenYbPlug), new CSharpArgumentInfo[]
                    {
                        CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null),
                        CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)
                    }));
                }
                // The boxed result becomes the left operand of BuildReport's next addition.
                return site.Target(site, left, right);
            }
        }
    }
}
