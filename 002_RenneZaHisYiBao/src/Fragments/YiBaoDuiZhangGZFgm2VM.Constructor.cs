using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using Microsoft.CSharp.RuntimeBinder;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.His.Models;

namespace RenneZa.His.YiBao.Fragments
{
    public partial class YiBaoDuiZhangGZFgm2VM : ModalViewModel
    {
#if false // repeat: ctor() is built from YiBaoDuiZhangGZFgm2VM.cs
        public YiBaoDuiZhangGZFgm2VM()
        {

        }
#endif

#if false // belongs to a platform-file export the program does not have (SftlbmFilter, PrintCommand, HisApp, MessageCenter2); SearchCommand is a command, not dates
        public YiBaoDuiZhangGZFgm2VM(string filePath, string sftlbm, string beginDate, string endDate)
        {
            SftlbmFilter = sftlbm;

            // Convert.ToDateTime throws FormatException on text it cannot parse, and turns null
            // into DateTime.MinValue.
            SearchCommand = new DateTime[] 
            {
                Convert.ToDateTime(beginDate),
                Convert.ToDateTime(endDate)
            };

            if (GetContext().Pager.Total != 0)
            {
                // The path is assigned before PrintCommand starts.
                printFilePath = filePath;
                // The export runs through HisApp.AsyncHandleException, and its error messages go
                // to the same channel and key as the empty-data notice.
                HisApp.AsyncHandleException(() => PrintCommand(), (msg) => MessageCenter2.Publish("YiBaoDuiZhangGZFgm", "YiBaoDuiZhangGZFgm.SearchCommand", msg));
            }
            else
            {
                // When no records are found, only this message is published, and PrintCommand is
                // never called.
                MessageCenter2.Publish("YiBaoDuiZhangGZFgm", "YiBaoDuiZhangGZFgm.SearchCommand", "数据为空，不产生平台文件!");
            }


        }
#endif

        private sealed partial class AmountCalculator
        {
            private static readonly ConcurrentDictionary<int, CallSite<Func<CallSite, object, object>>> memberSites =
                new ConcurrentDictionary<int, CallSite<Func<CallSite, object, object>>>();

            private static CallSite<Func<CallSite, Type, object, object>> numberSite;

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal decimal SumAmounts(object d)
            {
                // Five members are read by late binding, and each goes through NumberUtil before
                // adding. A missing member throws RuntimeBinderException when the call runs.
                dynamic total = ToNumber(GetMember(d, 297888));
                total = total + ToNumber(GetMember(d, 297928));
                total = total + ToNumber(GetMember(d, 297964));
                total = total + ToNumber(GetMember(d, 308182));
                total = total + ToNumber(GetMember(d, 308098));
                return (decimal)total;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal decimal IdentityAmount(decimal d)
            {
                return d;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal decimal ReadAmount(object d)
            {
                dynamic amount = ToNumber(GetMember(d, 297722));
                return (decimal)amount;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal decimal IdentityDecimal(decimal d)
            {
                return d;
            }

            private static object GetMember(object target, int nameKey)
            {
                // Each name key gets one member call site, which is then reused for every record.
                CallSite<Func<CallSite, object, object>> site = memberSites.GetOrAdd(nameKey, key =>
                    CallSite<Func<CallSite, object, object>>.Create(
                        Binder.GetMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(key), typeof(YiBaoDuiZhangGZFgm2VM),
                            new[] { CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null) })));
                return site.Target(site, target);
            }

            private static object ToNumber(object value)
            {
                if (numberSite == null)
                {
                    // The site is built on first use and then reused. The IsStaticType flag makes
                    // the first argument the NumberUtil type, so the member is called statically
                    // on it.
                    numberSite = CallSite<Func<CallSite, Type, object, object>>.Create(
                        Binder.InvokeMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(195506), null, typeof(YiBaoDuiZhangGZFgm2VM),
                            new[]
                            {
                                CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.IsStaticType, null),
                                CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)
                            }));
                }
                return numberSite.Target(numberSite, typeof(NumberUtil), value);
            }
        }
    }
}
