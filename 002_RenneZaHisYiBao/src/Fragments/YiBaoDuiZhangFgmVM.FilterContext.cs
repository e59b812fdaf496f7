/*
 * Holds helper types for this partial view model. Two of them test objects whose shape is only
 * known at run time: they read members and call a static string method through cached dynamic call
 * sites. A third builds a panel from a list of ids and installs it in the owning fragment. Each
 * call site is a static field created once per type and reused, with binding resolved against the
 * accessibility of YiBaoDuiZhangFgmVM. FilterContext needs its value field set before
 * MatchesFilter runs, and DispatchContext needs Owner and ids set before ShowYbPanel.
 */
using Microsoft.CSharp.RuntimeBinder;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Windows;
using RenneZa.Api.V2;
using RenneZa.Common;
using RenneZa.Common.Fragments;
using RenneZa.Controls;
using RenneZa.Emr.Models;
using RenneZa.His.Common;
using RenneZa.His.Models;
using RenneZa.His.YiBao.Service;
using CSharpBinder = Microsoft.CSharp.RuntimeBinder.Binder;

namespace RenneZa.His.YiBao.Fragments
{
    /// <summary>
    /// 与医保核对
    /// </summary>
    public partial class YiBaoDuiZhangFgmVM : ModalViewModel
    {
        private sealed partial class AmountCalculator
        {
            /// <summary>
            /// Reads one named member from the tested object, with the name taken from the string
            /// table and bound against the argument's runtime type.
            /// </summary>
            private static readonly CallSite<Func<CallSite, object, object>> NotMatchMemberSite =
                CallSite<Func<CallSite, object, object>>.Create(CSharpBinder.GetMember(
                    CSharpBinderFlags.None,
                    StringTable.StringLookup.Lookup(284646),
                    typeof(YiBaoDuiZhangFgmVM),
                    new[] { CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null) }));

            /// <summary>
            /// Calls a static method of string with the member read above and a string constant.
            /// The first argument's flags make typeof(string) the static receiver rather than a
            /// passed value.
            /// </summary>
            private static readonly CallSite<Func<CallSite, Type, object, string, object>> NotMatchCompareSite =
                CallSite<Func<CallSite, Type, object, string, object>>.Create(CSharpBinder.InvokeMember(
                    CSharpBinderFlags.None,
                    StringTable.StringLookup.Lookup(212564),
                    null,
                    typeof(YiBaoDuiZhangFgmVM),
                    new[]
                    {
                        CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.IsStaticType, null),
                        CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null),
                        CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.Constant, null)
                    }));

            /// <summary>
            /// Applies logical not to whatever the comparison returned, using the operator that the
            /// result's runtime type supplies.
            /// </summary>
            private static readonly CallSite<Func<CallSite, object, object>> NotMatchNegateSite =
                CallSite<Func<CallSite, object, object>>.Create(CSharpBinder.UnaryOperation(
                    CSharpBinderFlags.None,
                    ExpressionType.Not,
                    typeof(YiBaoDuiZhangFgmVM),
                    new[] { CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null) }));

            /// <summary>
            /// Turns the negated result into a bool; a result with no conversion to bool makes this
            /// throw RuntimeBinderException.
            /// </summary>
            private static readonly CallSite<Func<CallSite, object, bool>> NotMatchToBoolSite =
                CallSite<Func<CallSite, object, bool>>.Create(CSharpBinder.Convert(
                    CSharpBinderFlags.None,
                    typeof(bool),
                    typeof(YiBaoDuiZhangFgmVM)));

            /// <summary>
            /// Each of the three entry points forwards to IsNotMatch unchanged, so all of them give
            /// the same answer for the same object.
            /// </summary>
            internal bool IsNotMatchPrimary(object x)
            {
                return IsNotMatch(x);
            }

            internal bool IsNotMatchSecondary(object x)
            {
                return IsNotMatch(x);
            }

            internal bool IsNotMatchTertiary(object x)
            {
                return IsNotMatch(x);
            }

            /// <summary>
            /// Reads the member, compares it with the looked-up constant, negates the result and
            /// converts it to bool. It returns true when the comparison yields false, and a missing
            /// member makes binding throw instead of returning.
            /// </summary>
            private static bool IsNotMatch(object x)
            {
                object member = NotMatchMemberSite.Target(NotMatchMemberSite, x);
                object matched = NotMatchCompareSite.Target(NotMatchCompareSite, typeof(string), member, StringTable.StringLookup.Lookup(798));
                object negated = NotMatchNegateSite.Target(NotMatchNegateSite, matched);
                return NotMatchToBoolSite.Target(NotMatchToBoolSite, negated);
            }
        }

        /// <summary>
        /// Carries the owner view model and the id list into ShowYbPanel; a null Owner fails at the
        /// YBPanelVM assignment.
        /// </summary>
        private sealed class DispatchContext
        {
            public YiBaoDuiZhangFgmVM Owner;
            public List<int> ids;

            internal void ShowYbPanel()
            {
                // The second argument is passed as null, and the panel's Model becomes the owner's
                // YBPanelVM so the view model and the shown panel stay paired.
                YBContextPanel p = YBService.CreateYbContextPanel(ids, null);
                Owner.YBPanelVM = p.Model;
                // Clearing before adding leaves exactly one child in ybPanel after every call,
                // however often it repeats.
                Owner.Fragment.ybPanel.Children.Clear();
                Owner.Fragment.ybPanel.Children.Add(p);
            }
        }

        /// <summary>
        /// Matches a record against the object in value by comparing two member pairs joined with
        /// short-circuit and semantics.
        /// </summary>
        private sealed class FilterContext
        {
            /// <summary>
            /// The filter object whose two members supply the values each record is compared with;
            /// it must be set before MatchesFilter is called.
            /// </summary>
            public object value;

            /// <summary>
            /// Item sites read from the record and value sites read from value, with each key
            /// choosing a member name from the string table.
            /// </summary>
            private static readonly CallSite<Func<CallSite, object, object>> FirstItemSite = CreateMemberSite(206532);
            private static readonly CallSite<Func<CallSite, object, object>> FirstValueSite = CreateMemberSite(122150);
            private static readonly CallSite<Func<CallSite, object, object>> SecondItemSite = CreateMemberSite(284454);
            private static readonly CallSite<Func<CallSite, object, object>> SecondValueSite = CreateMemberSite(284626);

            /// <summary>
            /// Uses the same static string method as AmountCalculator, but both compared values are
            /// dynamic, so the last argument carries no constant flag.
            /// </summary>
            private static readonly CallSite<Func<CallSite, Type, object, object, object>> CompareSite =
                CallSite<Func<CallSite, Type, object, object, object>>.Create(CSharpBinder.InvokeMember(
                    CSharpBinderFlags.None,
                    StringTable.StringLookup.Lookup(212564),
                    null,
                    typeof(YiBaoDuiZhangFgmVM),
                    new[]
                    {
                        CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.IsStaticType, null),
                        CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null),
                        CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)
                    }));

            /// <summary>
            /// Checks the first result with IsFalse so that a false result can decide the outcome
            /// on its own, as a left operand of &amp;&amp; would.
            /// </summary>
            private static readonly CallSite<Func<CallSite, object, bool>> IsFalseSite =
                CallSite<Func<CallSite, object, bool>>.Create(CSharpBinder.UnaryOperation(
                    CSharpBinderFlags.None,
                    ExpressionType.IsFalse,
                    typeof(YiBaoDuiZhangFgmVM),
                    new[] { CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null) }));

            /// <summary>
            /// The logical flag makes this the right-hand half of a dynamic &amp;&amp;, reached
            /// only when the first result was not false.
            /// </summary>
            private static readonly CallSite<Func<CallSite, object, object, object>> AndSite =
                CallSite<Func<CallSite, object, object, object>>.Create(CSharpBinder.BinaryOperation(
                    CSharpBinderFlags.BinaryOperationLogical,
                    ExpressionType.And,
                    typeof(YiBaoDuiZhangFgmVM),
                    new[]
                    {
                        CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null),
                        CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)
                    }));

            private static readonly CallSite<Func<CallSite, object, bool>> ToBoolSite =
                CallSite<Func<CallSite, object, bool>>.Create(CSharpBinder.Convert(
                    CSharpBinderFlags.None,
                    typeof(bool),
                    typeof(YiBaoDuiZhangFgmVM)));

            /// <summary>
            /// Builds a get-member site for the string-table name at key; the four member fields
            /// above use it.
            /// </summary>
            private static CallSite<Func<CallSite, object, object>> CreateMemberSite(int key)
            {
                return CallSite<Func<CallSite, object, object>>.Create(CSharpBinder.GetMember(
                    CSharpBinderFlags.None,
                    StringTable.StringLookup.Lookup(key),
                    typeof(YiBaoDuiZhangFgmVM),
                    new[] { CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null) }));
            }

            internal bool MatchesFilter(object d)
            {
                object itemFirst = FirstItemSite.Target(FirstItemSite, d);
                object first = CompareSite.Target(CompareSite, typeof(string), itemFirst, FirstValueSite.Target(FirstValueSite, value));

                object result;
                // For example, if the first pair compares false, the second pair is never read, so
                // a record without the second member still yields false instead of throwing.
                if (IsFalseSite.Target(IsFalseSite, first))
                {
                    result = first;
                }
                else
                {
                    object itemSecond = SecondItemSite.Target(SecondItemSite, d);
                    object second = CompareSite.Target(CompareSite, typeof(string), itemSecond, SecondValueSite.Target(SecondValueSite, value));
                    // The And combines both comparison results, so the record matches only when
                    // each pair compared true.
                    result = AndSite.Target(AndSite, first, second);
                }
                // The combined result must convert to bool; otherwise the binder throws here.
                return ToBoolSite.Target(ToBoolSite, result);
            }
        }

        private sealed partial class GsSelectionClosure
        {
            /// <summary>
            /// Single value slot and the only member declared in this part of the class.
            /// </summary>
            public object value;
        }
    }
}
