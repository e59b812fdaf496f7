/*
 * Helpers for the GzOrgYbPlug plugin that test cost-detail quantities, match settlement records by
 * name, pull codes from diagnoses and surgeries, and read or format members of dynamically typed
 * objects. Dynamic access goes through call sites built with the C# runtime binder: each method
 * creates its sites the first time it runs, stores them in static fields on the CallSiteCache
 * classes, and reuses them on later calls. Member and method names come from
 * StringTable.StringLookup, and the conversion methods share ToDecimalViaNumberUtil to run a read,
 * NumberUtil, convert chain.
 */
using System;
using System.Windows.Controls;
using RenneZa.His.YiBao.Interface;
using RenneZa.His.YiBao;
using System.Text;
using log4net;
using RenneZa.His.YiBao.Util;
using System.Windows;
using System.IO;
using System.Linq;
using RenneZa.His.Models.Db;
using Newtonsoft.Json;
using RenneZa.Common.Util;
using System.Web.Services;
using RenneZa.His.YiBao.Model;
using System.Web.Services.Protocols;
using System.Runtime.CompilerServices;
using Microsoft.CSharp.RuntimeBinder;
using RuntimeBinder = Microsoft.CSharp.RuntimeBinder.Binder;

namespace RenneZa.His.YiBao.Plug.GuiZhou
{
    public partial class GzOrgYbPlug : YBBase
    {
        private sealed partial class DelegateCache
        {
            /// <summary>
            /// True only for a strictly positive quantity. A zero quantity fails both this test and
            /// IsNegativeQuantity, so splitting items with the pair drops zero-quantity rows.
            /// </summary>
            internal bool IsPositiveQuantity(YBZhuYuanCostDetailItem c)
            {
                return c.Quantity > decimal.Zero;
            }

            internal bool IsNegativeQuantity(YBZhuYuanCostDetailItem c)
            {
                return c.Quantity < decimal.Zero;
            }

            /// <summary>
            /// Each site is built only when its cache field is still null, so the binder's rules
            /// are reused across calls. The value goes through three steps: read a member of c,
            /// pass it to a static method on string, then convert the result to bool implicitly. A
            /// result that cannot convert to bool throws RuntimeBinderException.
            /// </summary>
            internal bool ToBoolValue(object c)
            {
                if (CallSiteCache7.PrimaryTestCall004 == null) CallSiteCache7.PrimaryTestCall004 = CreateConvertSite<bool>(CSharpBinderFlags.None);
                if (CallSiteCache7.PrimaryTypeCall005 == null) CallSiteCache7.PrimaryTypeCall005 = CreateStaticCallSite(StringTable.StringLookup.Lookup(199342));
                if (CallSiteCache7.PrimaryUnaryCall007 == null) CallSiteCache7.PrimaryUnaryCall007 = CreateMemberGetSite(StringTable.StringLookup.Lookup(129296));

                var getSite = CallSiteCache7.PrimaryUnaryCall007;
                var invokeSite = CallSiteCache7.PrimaryTypeCall005;
                var convertSite = CallSiteCache7.PrimaryTestCall004;
                object value = getSite.Target(getSite, c);
                object result = invokeSite.Target(invokeSite, typeof(string), value);
                return convertSite.Target(convertSite, result);
            }

            /// <summary>
            /// Puts the same looked-up string on both sides of t. A null t concatenates as empty,
            /// so the result is just the two copies.
            /// </summary>
            internal string QuoteText(string t)
            {
                string quote = StringTable.StringLookup.Lookup(401766);
                return quote + t + quote;
            }

            /// <summary>
            /// Reads one member of t, then calls a method with no arguments on that member's value.
            /// The method's name is looked up at first use and bound at run time.
            /// </summary>
            internal object ResolveDynamicValue(object t)
            {
                if (CallSiteCache8.PaymentUnaryCall012 == null) CallSiteCache8.PaymentUnaryCall012 = CreateMethodCallSite(StringTable.StringLookup.Lookup(212942));
                if (CallSiteCache8.PaymentUnaryCall011 == null) CallSiteCache8.PaymentUnaryCall011 = CreateMemberGetSite(StringTable.StringLookup.Lookup(401772));

                var callSite = CallSiteCache8.PaymentUnaryCall012;
                var getSite = CallSiteCache8.PaymentUnaryCall011;
                object member = getSite.Target(getSite, t);
                return callSite.Target(callSite, member);
            }

            internal object PassThroughObject(object t)
            {
                return t;
            }

            /// <summary>
            /// Compares by calling Equals on the looked-up string, so a null Name returns false
            /// instead of throwing. The three methods below run the identical comparison on their
            /// own record types.
            /// </summary>
            internal bool MatchesInpatientRecord(YbZyJsxx02 p)
            {
                return StringTable.StringLookup.Lookup(197748).Equals(p.Name);
            }

            internal bool MatchesOutpatientRecord(YbMzJsxx02 p)
            {
                return StringTable.StringLookup.Lookup(197748).Equals(p.Name);
            }

            internal bool MatchesInpatientRecordByName(YbZyJsxx02 p)
            {
                return StringTable.StringLookup.Lookup(197748).Equals(p.Name);
            }

            internal bool MatchesOutpatientRecordByName(YbMzJsxx02 p)
            {
                return StringTable.StringLookup.Lookup(197748).Equals(p.Name);
            }

            internal string GetIcdCode(YBDiagnosis d)
            {
                return d.ICDCode;
            }

            internal string GetSurgeryCode(YBSurgery s)
            {
                return s.Code;
            }

            /// <summary>
            /// Builds a seven-argument string.Format call. The format string must reference only
            /// indexes 0 to 6, or string.Format throws FormatException. A member missing on d
            /// throws RuntimeBinderException when its site runs.
            /// </summary>
            internal string FormatCostSummary(object d)
            {
                string format = StringTable.StringLookup.Lookup(427180);
                object[] args = new object[7];

                if (CallSiteCache.UnarySite101 == null) CallSiteCache.UnarySite101 = CreateMemberGetSite(StringTable.StringLookup.Lookup(197798));
                args[0] = ReadMember(CallSiteCache.UnarySite101, d);

                if (CallSiteCache.UnarySite102 == null) CallSiteCache.UnarySite102 = CreateMemberGetSite(StringTable.StringLookup.Lookup(193748));
                args[1] = ReadMember(CallSiteCache.UnarySite102, d);

                if (CallSiteCache.UnarySite103 == null) CallSiteCache.UnarySite103 = CreateMemberGetSite(StringTable.StringLookup.Lookup(193098));
                args[2] = ReadMember(CallSiteCache.UnarySite103, d);

                if (CallSiteCache.UnarySite104 == null) CallSiteCache.UnarySite104 = CreateMemberGetSite(StringTable.StringLookup.Lookup(196776));
                args[3] = ReadMember(CallSiteCache.UnarySite104, d);

                // args[4] does not take the raw member: the value goes through the same NumberUtil
                // static method that the decimal conversions below use.
                if (CallSiteCache.TypeGetSite106 == null) CallSiteCache.TypeGetSite106 = CreateStaticCallSite(StringTable.StringLookup.Lookup(195506));
                // This member name comes from the same lookup key that ConvertNumberToDecimal
                // reads.
                if (CallSiteCache.UnarySite105 == null) CallSiteCache.UnarySite105 = CreateMemberGetSite(StringTable.StringLookup.Lookup(197422));
                var numberSite = CallSiteCache.TypeGetSite106;
                args[4] = numberSite.Target(numberSite, typeof(NumberUtil), ReadMember(CallSiteCache.UnarySite105, d));

                if (CallSiteCache.UnarySite107 == null) CallSiteCache.UnarySite107 = CreateMemberGetSite(StringTable.StringLookup.Lookup(197328));
                args[5] = ReadMember(CallSiteCache.UnarySite107, d);

                // The last argument is a fixed looked-up string rather than a value read from d.
                args[6] = StringTable.StringLookup.Lookup(798);
                return string.Format(format, args);
            }

            /// <summary>
            /// Reads the member whose name comes from the same lookup key as args[3] in
            /// FormatCostSummary, passes it through NumberUtil, then casts explicitly to decimal.
            /// </summary>
            internal decimal ConvertToDecimal(object d)
            {
                if (CallSiteCache.ToDecimalSite110 == null) CallSiteCache.ToDecimalSite110 = CreateConvertSite<decimal>(CSharpBinderFlags.ConvertExplicit);
                if (CallSiteCache.TypeGetSite109 == null) CallSiteCache.TypeGetSite109 = CreateStaticCallSite(StringTable.StringLookup.Lookup(195506));
                if (CallSiteCache.UnarySite108 == null) CallSiteCache.UnarySite108 = CreateMemberGetSite(StringTable.StringLookup.Lookup(196776));
                return ToDecimalViaNumberUtil(CallSiteCache.UnarySite108, CallSiteCache.TypeGetSite109, CallSiteCache.ToDecimalSite110, d);
            }

            /// <summary>
            /// Returns the decimal it is given.
            /// </summary>
            internal decimal PassThroughDecimal(decimal d)
            {
                return d;
            }

            /// <summary>
            /// Same chain as ConvertToDecimal, but reads the member whose name key also feeds
            /// args[4] of FormatCostSummary.
            /// </summary>
            internal decimal ConvertNumberToDecimal(object d)
            {
                if (CallSiteCache.ToDecimalSite113 == null) CallSiteCache.ToDecimalSite113 = CreateConvertSite<decimal>(CSharpBinderFlags.ConvertExplicit);
                if (CallSiteCache.TypeGetSite112 == null) CallSiteCache.TypeGetSite112 = CreateStaticCallSite(StringTable.StringLookup.Lookup(195506));
                if (CallSiteCache.UnarySite111 == null) CallSiteCache.UnarySite111 = CreateMemberGetSite(StringTable.StringLookup.Lookup(197422));
                return ToDecimalViaNumberUtil(CallSiteCache.UnarySite111, CallSiteCache.TypeGetSite112, CallSiteCache.ToDecimalSite113, d);
            }

            internal decimal PassThroughDecimalValue(decimal d)
            {
                return d;
            }

            /// <summary>
            /// Same chain again, reading the member looked up with its own key.
            /// </summary>
            internal decimal ConvertRoundedDecimal(object d)
            {
                if (CallSiteCache.ToDecimalSite116 == null) CallSiteCache.ToDecimalSite116 = CreateConvertSite<decimal>(CSharpBinderFlags.ConvertExplicit);
                if (CallSiteCache.TypeGetSite115 == null) CallSiteCache.TypeGetSite115 = CreateStaticCallSite(StringTable.StringLookup.Lookup(195506));
                if (CallSiteCache.UnarySite114 == null) CallSiteCache.UnarySite114 = CreateMemberGetSite(StringTable.StringLookup.Lookup(214296));
                return ToDecimalViaNumberUtil(CallSiteCache.UnarySite114, CallSiteCache.TypeGetSite115, CallSiteCache.ToDecimalSite116, d);
            }

            internal decimal PassThroughDecimalAmount(decimal d)
            {
                return d;
            }

            /// <summary>
            /// The three sites must come in order: the member read gives the argument for the
            /// NumberUtil call, and that call's result is cast. The explicit-conversion flag used
            /// by the callers allows narrowing casts such as double to decimal, which an implicit
            /// conversion would reject.
            /// </summary>
            private static decimal ToDecimalViaNumberUtil(
                CallSite<Func<CallSite, object, object>> getSite,
                CallSite<Func<CallSite, Type, object, object>> invokeSite,
                CallSite<Func<CallSite, object, decimal>> convertSite,
                object d)
            {
                object member = getSite.Target(getSite, d);
                object number = invokeSite.Target(invokeSite, typeof(NumberUtil), member);
                return convertSite.Target(convertSite, number);
            }

            private static object ReadMember(CallSite<Func<CallSite, object, object>> site, object target)
            {
                return site.Target(site, target);
            }

            /// <summary>
            /// The binding context is typeof(GzOrgYbPlug), so only members reachable from that
            /// class can be bound. The one argument info stands for the receiver object.
            /// </summary>
            private static CallSite<Func<CallSite, object, object>> CreateMemberGetSite(string name)
            {
                return CallSite<Func<CallSite, object, object>>.Create(RuntimeBinder.GetMember(
                    CSharpBinderFlags.None, name, typeof(GzOrgYbPlug),
                    new[] { CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null) }));
            }

            /// <summary>
            /// With no type-argument list and only the receiver's argument info, the site calls an
            /// instance method that takes no parameters.
            /// </summary>
            private static CallSite<Func<CallSite, object, object>> CreateMethodCallSite(string name)
            {
                return CallSite<Func<CallSite, object, object>>.Create(RuntimeBinder.InvokeMember(
                    CSharpBinderFlags.None, name, null, typeof(GzOrgYbPlug),
                    new[] { CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null) }));
            }

            /// <summary>
            /// Flagging the first argument UseCompileTimeType and IsStaticType makes the Type
            /// passed at call time the class whose static method is called, as in
            /// NumberUtil.X(arg). The second argument is bound by its run-time type.
            /// </summary>
            private static CallSite<Func<CallSite, Type, object, object>> CreateStaticCallSite(string name)
            {
                return CallSite<Func<CallSite, Type, object, object>>.Create(RuntimeBinder.InvokeMember(
                    CSharpBinderFlags.None, name, null, typeof(GzOrgYbPlug),
                    new[]
                    {
                        CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.IsStaticType, null),
                        CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)
                    }));
            }

            /// <summary>
            /// CSharpBinderFlags.None gives an implicit conversion, and ConvertExplicit gives a
            /// cast. The site's return type T is the conversion target.
            /// </summary>
            private static CallSite<Func<CallSite, object, T>> CreateConvertSite<T>(CSharpBinderFlags flags)
            {
                return CallSite<Func<CallSite, object, T>>.Create(RuntimeBinder.Convert(flags, typeof(T), typeof(GzOrgYbPlug)));
            }
        }
    }
}
