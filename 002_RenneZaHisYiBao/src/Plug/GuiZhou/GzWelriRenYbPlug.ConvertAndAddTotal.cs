using System;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows;
using Microsoft.CSharp.RuntimeBinder;
using RenneZa.His.YiBao.Util;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.His.Models;
using RenneZa.His.YiBao.Interface;

namespace RenneZa.His.YiBao.Plug.GuiZhou
{
    public sealed partial class GzWelriRenYbPlug : YBBase
    {       
        private sealed partial class AmountCalculator
        {
            private const int NumberUtilMethodKey = 195506;

            /// <summary>
            /// Converts a single member of d to a decimal. It uses its own cache fields, separate
            /// from those of the other readers.
            /// </summary>
            internal decimal ToDecimalValue(object d)
            {
                object value = ReadNumber(ref CallSiteCache7.ConvertSite66, ref CallSiteCache7.MemberSite65, d, 206700);
                return ToDecimal(ref CallSiteCache7.DecimalSite67, value);
            }

            /// <summary>
            /// Gives back its argument unchanged.
            /// </summary>
            internal decimal PassThroughFirst(decimal d)
            {
                return d;
            }

            /// <summary>
            /// Adds five members of d, left to right.
            /// </summary>
            internal decimal ConvertAndAddTotal(object d)
            {
                object total = ReadNumber(ref CallSiteCache7.ConvertSite69, ref CallSiteCache7.MemberSite68, d, 206720);
                // The dynamic + works on whatever NumberUtil returned, so the sum's type follows
                // those values until the decimal conversion at the end.
                total = Add(ref CallSiteCache7.BinarySite72, total, ReadNumber(ref CallSiteCache7.ConvertSite71, ref CallSiteCache7.MemberSite70, d, 284282));
                total = Add(ref CallSiteCache7.BinarySite75, total, ReadNumber(ref CallSiteCache7.ConvertSite74, ref CallSiteCache7.MemberSite73, d, 206778));
                total = Add(ref CallSiteCache7.BinarySite78, total, ReadNumber(ref CallSiteCache7.ConvertSite77, ref CallSiteCache7.MemberSite76, d, 284298));
                total = Add(ref CallSiteCache7.BinarySite81, total, ReadNumber(ref CallSiteCache7.ConvertSite80, ref CallSiteCache7.MemberSite79, d, 284350));
                return ToDecimal(ref CallSiteCache7.DecimalSite82, total);
            }

            internal decimal PassThroughSecond(decimal d)
            {
                return d;
            }

            internal decimal ConvertAndAddAmount(object d)
            {
                object value = ReadNumber(ref CallSiteCache7.ConvertSite84, ref CallSiteCache7.MemberSite83, d, 206806);
                return ToDecimal(ref CallSiteCache7.DecimalSite85, value);
            }

            internal decimal PassThroughThird(decimal d)
            {
                return d;
            }

            /// <summary>
            /// Reads one member of d by name, then passes it to a static NumberUtil method, both
            /// bound at run time. A missing member or method throws RuntimeBinderException only
            /// when this runs.
            /// </summary>
            private static object ReadNumber(ref CallSite<Func<CallSite, Type, object, object>> invokeSite, ref CallSite<Func<CallSite, object, object>> memberSite, object d, int memberKey)
            {
                if (invokeSite == null)
                {
                    invokeSite = CallSite<Func<CallSite, Type, object, object>>.Create(Binder.InvokeMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(NumberUtilMethodKey), null, typeof(GzWelriRenYbPlug), new CSharpArgumentInfo[]
                    {
                        CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.IsStaticType, null),
                        CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)
                    }));
                }
                // A site is built only while its cache field is null and keeps the name it was
                // built with. Each memberKey therefore needs its own cache field, or a later call
                // reads the first member again.
                if (memberSite == null)
                {
                    memberSite = CallSite<Func<CallSite, object, object>>.Create(Binder.GetMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(memberKey), typeof(GzWelriRenYbPlug), new CSharpArgumentInfo[]
                    {
                        CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)
                    }));
                }
                object member = memberSite.Target(memberSite, d);
                return invokeSite.Target(invokeSite, typeof(NumberUtil), member);
            }

#if false // repeat: Add0 is built from GzWelriRenYbPlug.BuildReport.cs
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
                return site.Target(site, left, right);
            }
#endif

            private static decimal ToDecimal(ref CallSite<Func<CallSite, object, decimal>> site, object value)
            {
                if (site == null)
                {
                    // Explicit conversion, so a result that cannot become a decimal throws at run
                    // time rather than giving zero.
                    site = CallSite<Func<CallSite, object, decimal>>.Create(Binder.Convert(CSharpBinderFlags.ConvertExplicit, typeof(decimal), typeof(GzWelriRenYbPlug)));
                }
                return site.Target(site, value);
            }
        }
    }
}
