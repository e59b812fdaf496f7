using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Microsoft.CSharp.RuntimeBinder;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.His.YiBao.Service;

namespace RenneZa.His.YiBao.Fragments
{

    public partial class YiBaoDuiZhangGZFgm2VM : ModalViewModel
    {
        /// <summary>
        /// Reads settlement-record members through dynamic binding and turns them into decimals or
        /// flag results. Every call site is static, so all instances share them.
        /// </summary>
        private sealed partial class AmountCalculator
        {
            private static readonly object SiteLock = new object();
            private static readonly Dictionary<int, CallSite<Func<CallSite, object, object>>> MemberSites = new Dictionary<int, CallSite<Func<CallSite, object, object>>>();
#if false // repeat: numberSite is built from YiBaoDuiZhangGZFgm2VM.Constructor.cs
            private static CallSite<Func<CallSite, Type, object, object>> numberSite;
#endif
            private static CallSite<Func<CallSite, object, decimal>> decimalSite;
            private static CallSite<Func<CallSite, Type, object, string, object>> stringSite;
            private static CallSite<Func<CallSite, object, object>> notSite;
            private static CallSite<Func<CallSite, object, bool>> boolSite;

            private static object ReadMember(object source, int nameKey)
            {
                CallSite<Func<CallSite, object, object>> site;
                // The lock covers only finding or creating a site. The site is invoked after the
                // lock is released.
                lock (SiteLock)
                {
                    if (!MemberSites.TryGetValue(nameKey, out site))
                    {
                        // Each key gets one site, built on first use and reused after that.
                        // Binding resolves in the context of the outer view model.
                        site = CallSite<Func<CallSite, object, object>>.Create(Binder.GetMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(nameKey), typeof(YiBaoDuiZhangGZFgm2VM),
                            new[] { CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null) }));
                        MemberSites.Add(nameKey, site);
                    }
                }
                return site.Target(site, source);
            }

            private static decimal ToDecimal(object value)
            {
                lock (SiteLock)
                {
                    if (numberSite == null)
                    {
                        numberSite = CallSite<Func<CallSite, Type, object, object>>.Create(Binder.InvokeMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(195506), null, typeof(YiBaoDuiZhangGZFgm2VM),
                            new[]
                            {
                                CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.IsStaticType, null),
                                CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)
                            }));
                    }
                    if (decimalSite == null)
                    {
                        decimalSite = CallSite<Func<CallSite, object, decimal>>.Create(Binder.Convert(CSharpBinderFlags.ConvertExplicit, typeof(decimal), typeof(YiBaoDuiZhangGZFgm2VM)));
                    }
                }
                // The value goes first through a static NumberUtil member and is then explicitly
                // converted to decimal. If that result is null or cannot be converted, the binder
                // throws at runtime.
                return decimalSite.Target(decimalSite, numberSite.Target(numberSite, typeof(NumberUtil), value));
            }

            private static bool IsFlagOff(object x)
            {
                object value = ReadMember(x, 284646);
                lock (SiteLock)
                {
                    if (stringSite == null)
                    {
                        stringSite = CallSite<Func<CallSite, Type, object, string, object>>.Create(Binder.InvokeMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(212564), null, typeof(YiBaoDuiZhangGZFgm2VM),
                            new[]
                            {
                                CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.IsStaticType, null),
                                CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null),
                                CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.Constant, null)
                            }));
                    }
                    if (notSite == null)
                    {
                        notSite = CallSite<Func<CallSite, object, object>>.Create(Binder.UnaryOperation(CSharpBinderFlags.None, System.Linq.Expressions.ExpressionType.Not, typeof(YiBaoDuiZhangGZFgm2VM),
                            new[] { CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null) }));
                    }
                    if (boolSite == null)
                    {
                        // This is an implicit conversion, so the negated result must already be a
                        // bool or the call throws.
                        boolSite = CallSite<Func<CallSite, object, bool>>.Create(Binder.Convert(CSharpBinderFlags.None, typeof(bool), typeof(YiBaoDuiZhangGZFgm2VM)));
                    }
                }
                // Runs a static string member on the read value with a constant second argument.
                // The flag counts as off only when that result negates to true.
                object matched = stringSite.Target(stringSite, typeof(string), value, StringTable.StringLookup.Lookup(798));
                return boolSite.Target(boolSite, notSite.Target(notSite, matched));
            }

            /// <summary>
            /// Reads a member chosen by key and converts it. If the member is absent on the object,
            /// the binder throws.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal decimal ConvertFirstObjectToDecimal(object d) => ToDecimal(ReadMember(d, 197242));
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal decimal KeepFirstDecimal(decimal d) => d;

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal decimal ConvertSecondObjectToDecimal(object d) => ToDecimal(ReadMember(d, 197264));
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal decimal KeepSecondDecimal(decimal d) => d;

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal decimal ConvertThirdObjectToDecimal(object d) => ToDecimal(ReadMember(d, 197172));
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal decimal KeepThirdDecimal(decimal d) => d;

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal decimal ConvertFourthObjectToDecimal(object d) => ToDecimal(ReadMember(d, 197328));
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal decimal KeepFourthDecimal(decimal d) => d;

            /// <summary>
            /// Both flag checks run the same test on the same member, so for one object they always
            /// agree.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal bool IsFirstFlagOff(object x) => IsFlagOff(x);
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal bool IsSecondFlagOff(object x) => IsFlagOff(x);
        }

        private sealed class PanelLoader
        {
            public YiBaoDuiZhangGZFgm2VM OwnerViewModel;
            /// <summary>
            /// Both fields must be set before ShowContextPanel runs, or it fails on null.
            /// </summary>
            public List<int> ids;

            internal void ShowContextPanel()
            {
                YBContextPanel ybCtxPanel = YBService.CreateYbContextPanel(ids, null);
                OwnerViewModel.YBPanelVM = ybCtxPanel.Model;
                // The container is cleared first so that each call replaces the panel instead of
                // stacking another one.
                OwnerViewModel.Fragment.ybPanel.Children.Clear();
                OwnerViewModel.Fragment.ybPanel.Children.Add(ybCtxPanel);
            }
        }
    }
}
