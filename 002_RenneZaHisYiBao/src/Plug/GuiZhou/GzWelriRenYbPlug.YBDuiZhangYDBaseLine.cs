/*
 * Builds a text request from a list of dynamic cost-detail rows, sends it through
 * GzOrgYbPlug.CallServiceYD, and turns the XML reply into a list of ExpandoObject rows. Most tags,
 * member names, method names and formats come from StringTable.StringLookup.Lookup by numeric id.
 * Because of that, members and methods are reached through C# runtime binder call sites rather
 * than direct calls. The static dictionaries cache one call site per name, or per type and name.
 * The private helpers below create a site on first use and reuse it afterwards.
 */
namespace RenneZa.His.YiBao.Plug.GuiZhou
{
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Dynamic;
    using System.Runtime.CompilerServices;
    using System.Text;
    using System.Xml.Linq;
    using Microsoft.CSharp.RuntimeBinder;
    using RenneZa.Common.Util;
    using RenneZa.His.YiBao.Exceptions;
    using RenneZa.His.YiBao.Interface;
    using RenneZa.His.YiBao.Model;
    using RenneZa.His.YiBao.Service;

    public sealed partial class GzWelriRenYbPlug : YBBase
    {
        /// <summary>
        /// Keyed by member name only; the binder's context type is GzWelriRenYbPlug, so one site
        /// serves any target type and dispatches on the runtime type of each target.
        /// </summary>
        private static readonly ConcurrentDictionary<string, CallSite<Func<CallSite, object, object>>> DynamicGetSites =
            new ConcurrentDictionary<string, CallSite<Func<CallSite, object, object>>>();

        /// <summary>
        /// Set-member sites keyed by member name; the value a site returns is ignored by
        /// DynamicSet.
        /// </summary>
        private static readonly ConcurrentDictionary<string, CallSite<Func<CallSite, object, object, object>>> DynamicSetSites =
            new ConcurrentDictionary<string, CallSite<Func<CallSite, object, object, object>>>();

        /// <summary>
        /// Zero-argument method-call sites, kept apart from the one-argument sites because their
        /// delegate signatures differ.
        /// </summary>
        private static readonly ConcurrentDictionary<string, CallSite<Func<CallSite, object, object>>> DynamicCallSites =
            new ConcurrentDictionary<string, CallSite<Func<CallSite, object, object>>>();

        private static readonly ConcurrentDictionary<string, CallSite<Func<CallSite, object, object, object>>> DynamicCallArgSites =
            new ConcurrentDictionary<string, CallSite<Func<CallSite, object, object, object>>>();

        /// <summary>
        /// Sites bound with ResultDiscarded, so a name can be invoked as a void call without
        /// clashing with the value-returning sites in DynamicCallArgSites.
        /// </summary>
        private static readonly ConcurrentDictionary<string, CallSite<Action<CallSite, object, object>>> DynamicVoidCallSites =
            new ConcurrentDictionary<string, CallSite<Action<CallSite, object, object>>>();

        /// <summary>
        /// Keyed by the pair of type and method name, so the same method name on two types gets two
        /// sites.
        /// </summary>
        private static readonly ConcurrentDictionary<Tuple<Type, string>, CallSite<Func<CallSite, Type, object, object>>> DynamicStaticSites =
            new ConcurrentDictionary<Tuple<Type, string>, CallSite<Func<CallSite, Type, object, object>>>();

        /// <summary>
        /// Same keying as DynamicStaticSites, but for two-argument static calls; a pair may appear
        /// in both dictionaries.
        /// </summary>
        private static readonly ConcurrentDictionary<Tuple<Type, string>, CallSite<Func<CallSite, Type, object, object, object>>> DynamicStaticArgSites =
            new ConcurrentDictionary<Tuple<Type, string>, CallSite<Func<CallSite, Type, object, object, object>>>();

        /// <summary>
        /// 异地对账：上传费用明细并取回对账结果
        /// </summary>
        /// <param name="param"></param>
        /// <param name="hisCostDetail"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<object> YBDuiZhangYDBaseLine(YBDuiZhangParam param, List<object> hisCostDetail)
        {
            // Created on the first call and then reused by this instance. It is set before the try
            // so the catch block can read baseLineService.Context.
            if (baseLineService == null)
            {
                baseLineService = YBService.New(GzOrgYbPlug.ID, true);
            }
            try
            {
                // Resolves numeric ids to text; every tag and name passed to the dynamic helpers
                // below comes from here.
                Func<int, string> text = StringTable.StringLookup.Lookup;
                // Method names are looked up once and reused as call-site keys throughout the
                // loop.
                string appendMethod = text(265324);
                string appendLineMethod = text(265300);
                string roundMethod = text(195506);
                string dateMethod = text(284390);
                string toStringMethod = text(212942);
                string amountFormat = text(284376);
                Func<object, int, object> memberValue = (row, id) => DynamicGet(row, text(id));
                // Reads a member and passes it to the NumberUtil static method named by
                // roundMethod; the result is dynamic, so the additions below are bound at run
                // time.
                Func<object, int, dynamic> roundedValue = (row, id) => DynamicCallStatic(typeof(NumberUtil), roundMethod, DynamicGet(row, text(id)));

                // Holds two header lines, then for each item an opening line, the field lines and
                // a closing line, then two trailer lines.
                StringBuilder mxStr = new StringBuilder();
                mxStr.AppendLine(text(259928));
                mxStr.AppendLine(text(259944));
                // An empty list sends only the header and trailer lines; a null list throws here
                // and is rewrapped by the catch block.
                foreach (object item in hisCostDetail)
                {
                    mxStr.AppendLine(text(259964));
                    // IsYbData selects which member ids are read from each row and which
                    // organization code is written; both branches write fields in the same order
                    // with the same surrounding text.
                    if (param.IsYbData)
                    {
                        decimal amount = (decimal)roundedValue(item, 297774);
                        // Each of the eight members is rounded before it is added, so the total is
                        // a sum of rounded values.
                        decimal summedAmount = (decimal)(roundedValue(item, 297888)
                            + roundedValue(item, 297928)
                            + roundedValue(item, 297964)
                            + roundedValue(item, 308098)
                            + roundedValue(item, 308126)
                            + roundedValue(item, 308154)
                            + roundedValue(item, 308182)
                            + roundedValue(item, 297722));
                        // Each DynamicCall returns the StringBuilder from Append, which lets the
                        // chain go on: opening text, member value, closing text, then AppendLine
                        // with no argument to end the line.
                        DynamicCall(DynamicCall(DynamicCall(mxStr.Append(text(269928)), appendMethod, memberValue(item, 298018)), appendMethod, text(269968)), appendLineMethod);
                        DynamicCall(DynamicCall(DynamicCall(mxStr.Append(text(269854)), appendMethod, memberValue(item, 308210)), appendMethod, text(269890)), appendLineMethod);
                        // The organization code is taken from the global His instance, not from
                        // the row.
                        mxStr.Append(text(270966)).Append(((RenneZa.His.Common.His)RenneZa.His.Common.His.his).YBHospitalCode).Append(text(270998)).AppendLine();
                        DynamicCall(DynamicCall(DynamicCall(mxStr.Append(text(271032)), appendMethod, memberValue(item, 297706)), appendMethod, text(271052)), appendLineMethod);
                        // Both amounts use the same format text, so the two lines are formatted
                        // alike.
                        mxStr.Append(text(262088)).Append(amount.ToString(amountFormat)).Append(text(262122)).AppendLine();
                        mxStr.Append(text(284064)).Append(summedAmount.ToString(amountFormat)).Append(text(284106)).AppendLine();
                        // The date member is converted by a DateTimeUtil static method and then
                        // formatted by a ToString-style call on the result before it is appended.
                        DynamicCall(DynamicCall(DynamicCall(mxStr.Append(text(284150)), appendMethod,
                            DynamicCall(DynamicCallStatic(typeof(DateTimeUtil), dateMethod, memberValue(item, 297758)), toStringMethod, text(124606))),
                            appendMethod, text(284188)), appendLineMethod);
                        // The fixed text between the tags is the same lookup (804) that the reply
                        // parsing below compares against.
                        mxStr.Append(text(284228)).Append(text(804)).Append(text(284254)).AppendLine();
                        DynamicCall(DynamicCall(DynamicCall(mxStr.Append(text(261236)), appendMethod, memberValue(item, 302686)), appendMethod, text(261262)), appendLineMethod);
                        DynamicCall(DynamicCall(DynamicCall(mxStr.Append(text(265150)), appendMethod, memberValue(item, 308024)), appendMethod, text(265172)), appendLineMethod);
                    }
                    else
                    {
                        // A null, empty or whitespace name falls back to a second member; the
                        // string cast throws if either member holds a non-string value.
                        string name = (string)memberValue(item, 206672);
                        if (string.IsNullOrWhiteSpace(name))
                        {
                            name = (string)memberValue(item, 309046);
                        }
                        decimal amount = (decimal)roundedValue(item, 206700);
                        // This branch sums nine rounded members, where the other branch sums
                        // eight.
                        decimal summedAmount = (decimal)(roundedValue(item, 206720)
                            + roundedValue(item, 284282)
                            + roundedValue(item, 206778)
                            + roundedValue(item, 284298)
                            + roundedValue(item, 284310)
                            + roundedValue(item, 284322)
                            + roundedValue(item, 284334)
                            + roundedValue(item, 284350)
                            + roundedValue(item, 206806));
                        // Append(x).AppendLine(y) here writes the same characters as
                        // Append(x).Append(y).AppendLine() in the other branch.
                        mxStr.Append(text(269928)).Append(name).AppendLine(text(269968));
                        DynamicCall(DynamicCall(mxStr.Append(text(269854)), appendMethod, memberValue(item, 284362)), appendLineMethod, text(269890));
                        // This branch writes PointOrgCode where the other branch writes
                        // YBHospitalCode.
                        mxStr.Append(text(270966)).Append(((RenneZa.His.Common.His)RenneZa.His.Common.His.his).PointOrgCode).AppendLine(text(270998));
                        DynamicCall(DynamicCall(mxStr.Append(text(271032)), appendMethod, memberValue(item, 206532)), appendLineMethod, text(271052));
                        mxStr.Append(text(262088)).Append(amount.ToString(amountFormat)).AppendLine(text(262122));
                        mxStr.Append(text(284064)).Append(summedAmount.ToString(amountFormat)).AppendLine(text(284106));
                        DynamicCall(DynamicCall(mxStr.Append(text(284150)), appendMethod,
                            DynamicCall(DynamicCallStatic(typeof(DateTimeUtil), dateMethod, memberValue(item, 284416)), toStringMethod, text(124606))),
                            appendLineMethod, text(284188));
                        mxStr.Append(text(284228)).Append(text(804)).AppendLine(text(284254));
                        DynamicCall(DynamicCall(mxStr.Append(text(261236)), appendMethod, memberValue(item, 284436)), appendLineMethod, text(261262));
                        DynamicCall(DynamicCall(mxStr.Append(text(265150)), appendMethod, memberValue(item, 284454)), appendLineMethod, text(265172));
                    }
                    // Closes the block opened for this item at the top of the loop.
                    mxStr.AppendLine(text(260388));
                }
                mxStr.AppendLine(text(260408));
                mxStr.AppendLine(text(260430));

                // A non-null value returned from CallServiceYD signals failure; the reply text
                // arrives through the ref parameter Outdata.
                YBException b = null;
                string Outdata = null;
                string svrCode = text(160094);
                b = GzOrgYbPlug.CallServiceYD(baseLineService.Context, svrCode, text(284472), mxStr.ToString(), ref Outdata, "", false, "", false, null);
                if (b != null)
                {
                    // Thrown inside the try, so the catch block rewraps it like any other
                    // exception.
                    throw b;
                }
                // XElement.Parse throws on null or malformed reply text. If the named element is
                // absent, ?. yields null and the foreach below throws; both cases end in the catch
                // block.
                IEnumerable<XElement> students = XElement.Parse(Outdata).Element(text(258798))?.Elements();
                List<object> items = new List<object>();
                foreach (XElement el in students)
                {
                    // An ExpandoObject lets each value be stored under a member name that is known
                    // only at run time.
                    object row = new ExpandoObject();
                    DynamicSet(row, text(284522), GetXElementValue(el, text(270832), ""));
                    // The second field depends on the first. A static string method receives the
                    // first field and the 804 text and returns a bool. When it is true, a fixed
                    // text is stored; otherwise the value of another child element is stored.
                    DynamicSet(row, text(284534), (bool)DynamicCallStatic(typeof(string), text(212564), DynamicGet(row, text(284522)), text(804))
                        ? text(216712)
                        : GetXElementValue(el, text(269772), ""));
                    DynamicSet(row, text(284550), GetXElementValue(el, text(218346), ""));
                    DynamicSet(row, text(284568), GetXElementValue(el, text(223032), ""));
                    DynamicSet(row, text(284586), GetXElementValue(el, text(279590), ""));
                    DynamicSet(row, text(122150), GetXElementValue(el, text(204574), ""));
                    DynamicSet(row, text(284606), GetXElementValue(el, text(273966), ""));
                    DynamicSet(row, text(284626), GetXElementValue(el, text(259594), ""));
                    // Adds the row to the list through a method resolved by name with its result
                    // discarded, so rows keep the order of the reply's child elements.
                    DynamicCallVoid(items, text(199400), row);
                }

                // Returns an empty list when the reply element has no children.
                return items;
            }
            catch (Exception ex)
            {
                // Every exception, including one thrown by CallServiceYD, is rewrapped. Only its
                // message is kept, with the service context attached.
                throw new YBException(ex.Message, baseLineService.Context);
            }

        }

        /// <summary>
        /// Uses a GetMember binder. On an ExpandoObject it reads the stored value; a missing member
        /// raises RuntimeBinderException.
        /// </summary>
        private static object DynamicGet(object target, string name)
        {
            // Under contention GetOrAdd may run the factory more than once, but only one site is
            // kept and used.
            CallSite<Func<CallSite, object, object>> site = DynamicGetSites.GetOrAdd(name, key =>
                CallSite<Func<CallSite, object, object>>.Create(Binder.GetMember(CSharpBinderFlags.None, key, typeof(GzWelriRenYbPlug),
                    new[] { CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null) })));
            return site.Target(site, target);
        }

        /// <summary>
        /// On an ExpandoObject this adds the member, or replaces it if the member already exists.
        /// </summary>
        private static void DynamicSet(object target, string name, object value)
        {
            CallSite<Func<CallSite, object, object, object>> site = DynamicSetSites.GetOrAdd(name, key =>
                CallSite<Func<CallSite, object, object, object>>.Create(Binder.SetMember(CSharpBinderFlags.None, key, typeof(GzWelriRenYbPlug),
                    new[] { CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null), CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null) })));
            site.Target(site, target, value);
        }

        private static object DynamicCall(object target, string name)
        {
            CallSite<Func<CallSite, object, object>> site = DynamicCallSites.GetOrAdd(name, key =>
                CallSite<Func<CallSite, object, object>>.Create(Binder.InvokeMember(CSharpBinderFlags.None, key, null, typeof(GzWelriRenYbPlug),
                    new[] { CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null) })));
            return site.Target(site, target);
        }

        /// <summary>
        /// Returns the call's result so that calls can be chained, for example on the StringBuilder
        /// that Append returns.
        /// </summary>
        private static object DynamicCall(object target, string name, object arg)
        {
            CallSite<Func<CallSite, object, object, object>> site = DynamicCallArgSites.GetOrAdd(name, key =>
                CallSite<Func<CallSite, object, object, object>>.Create(Binder.InvokeMember(CSharpBinderFlags.None, key, null, typeof(GzWelriRenYbPlug),
                    new[] { CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null), CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null) })));
            return site.Target(site, target, arg);
        }

        /// <summary>
        /// Used where the invoked method's return value is not needed.
        /// </summary>
        private static void DynamicCallVoid(object target, string name, object arg)
        {
            CallSite<Action<CallSite, object, object>> site = DynamicVoidCallSites.GetOrAdd(name, key =>
                CallSite<Action<CallSite, object, object>>.Create(Binder.InvokeMember(CSharpBinderFlags.ResultDiscarded, key, null, typeof(GzWelriRenYbPlug),
                    new[] { CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null), CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null) })));
            site.Target(site, target, arg);
        }

        /// <summary>
        /// The first argument is flagged UseCompileTimeType and IsStaticType, so the Type value is
        /// treated as the static type whose method is invoked.
        /// </summary>
        private static object DynamicCallStatic(Type type, string name, object arg)
        {
            CallSite<Func<CallSite, Type, object, object>> site = DynamicStaticSites.GetOrAdd(Tuple.Create(type, name), key =>
                CallSite<Func<CallSite, Type, object, object>>.Create(Binder.InvokeMember(CSharpBinderFlags.None, key.Item2, null, typeof(GzWelriRenYbPlug),
                    new[]
                    {
                        CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.IsStaticType, null),
                        CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)
                    })));
            return site.Target(site, type, arg);
        }

        /// <summary>
        /// The same static binding as the one-argument overload, with a second argument; it uses
        /// its own cache because its delegate signature differs.
        /// </summary>
        private static object DynamicCallStatic(Type type, string name, object arg1, object arg2)
        {
            CallSite<Func<CallSite, Type, object, object, object>> site = DynamicStaticArgSites.GetOrAdd(Tuple.Create(type, name), key =>
                CallSite<Func<CallSite, Type, object, object, object>>.Create(Binder.InvokeMember(CSharpBinderFlags.None, key.Item2, null, typeof(GzWelriRenYbPlug),
                    new[]
                    {
                        CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.IsStaticType, null),
                        CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null),
                        CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)
                    })));
            return site.Target(site, type, arg1, arg2);
        }
    }

}
