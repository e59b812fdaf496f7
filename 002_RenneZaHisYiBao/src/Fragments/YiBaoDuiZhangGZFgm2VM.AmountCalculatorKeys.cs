#region ļ

using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Web.UI;
using System.Windows;
using Microsoft.CSharp.RuntimeBinder;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using RenneZa.Api.V2;
using RenneZa.Api.V2.Messages;
using RenneZa.Common;
using RenneZa.Common.Controls;
using RenneZa.Common.Fragments;
using RenneZa.Emr.Models;
using RenneZa.His.Common;
using RenneZa.His.Common.Fragments;
using RenneZa.His.Models;
using log4net;

#endregion

namespace RenneZa.His.YiBao.Fragments
{
    public partial class YiBaoDuiZhangGZFgm2VM : ModalViewModel
    {
        private sealed partial class AmountCalculator
        {
            /// <summary>
            /// Negated form of MatchesSecondKey. For the same t it returns the opposite result,
            /// because both methods read the same two members and make the same call with 0 and 4
            /// on each. If binding fails (t null, member missing, member value null), an exception
            /// is thrown rather than false returned.
            /// </summary>
            internal bool MatchesFirstKey(object t)
            {
                // Each site is created on first use and kept in a static field, so later calls
                // reuse the bindings it has cached per runtime argument type.
                var toBool = CallSiteCache2.BoolSite75 ?? (CallSiteCache2.BoolSite75 = CreateBoolConvert());
                var negate = CallSiteCache2.ConvertSite74 ?? (CallSiteCache2.ConvertSite74 = CreateNot());
                var compare = CallSiteCache2.StaticBinarySite73 ?? (CallSiteCache2.StaticBinarySite73 = CreateStringCompare());
                var firstPrefix = CallSiteCache2.IntPairSite70 ?? (CallSiteCache2.IntPairSite70 = CreatePrefixCall());
                var firstGet = CallSiteCache2.ConvertSite69 ?? (CallSiteCache2.ConvertSite69 = CreateMemberGet(308210));
                object first = firstPrefix.Target(firstPrefix, firstGet.Target(firstGet, t), 0, 4);

                var secondPrefix = CallSiteCache2.IntPairSite72 ?? (CallSiteCache2.IntPairSite72 = CreatePrefixCall());
                var secondGet = CallSiteCache2.ConvertSite71 ?? (CallSiteCache2.ConvertSite71 = CreateMemberGet(298018));
                object second = secondPrefix.Target(secondPrefix, secondGet.Target(secondGet, t), 0, 4);

                // Not is bound at run time, so the comparison result must support unary !. The
                // outer Convert then needs a value convertible to bool, or the binder throws.
                return toBool.Target(toBool, negate.Target(negate, compare.Target(compare, typeof(string), first, second)));
            }

            /// <summary>
            /// Matching form: true only when the comparison of the two derived values yields true.
            /// </summary>
            internal bool MatchesSecondKey(object t)
            {
                // These sites are separate from MatchesFirstKey's, so each method keeps its own
                // binding cache.
                var toBool = CallSiteCache2.BoolSite95 ?? (CallSiteCache2.BoolSite95 = CreateBoolConvert());
                var compare = CallSiteCache2.StaticBinarySite94 ?? (CallSiteCache2.StaticBinarySite94 = CreateStringCompare());
                var firstPrefix = CallSiteCache2.IntPairSite91 ?? (CallSiteCache2.IntPairSite91 = CreatePrefixCall());
                var firstGet = CallSiteCache2.ConvertSite90 ?? (CallSiteCache2.ConvertSite90 = CreateMemberGet(308210));
                object first = firstPrefix.Target(firstPrefix, firstGet.Target(firstGet, t), 0, 4);

                var secondPrefix = CallSiteCache2.IntPairSite93 ?? (CallSiteCache2.IntPairSite93 = CreatePrefixCall());
                var secondGet = CallSiteCache2.ConvertSite92 ?? (CallSiteCache2.ConvertSite92 = CreateMemberGet(298018));
                object second = secondPrefix.Target(secondPrefix, secondGet.Target(secondGet, t), 0, 4);

                return toBool.Target(toBool, compare.Target(compare, typeof(string), first, second));
            }

#if false // repeat: Arg0 is built from YiBaoDuiZhangGZFgm2VM.AmountCalculator.cs
            private static CSharpArgumentInfo Arg(CSharpArgumentInfoFlags flags)
            {
                // A null name makes the argument positional.
                return CSharpArgumentInfo.Create(flags, null);
            }
#endif

            private static CallSite<Func<CallSite, object, bool>> CreateBoolConvert()
            {
                // The context type decides which members the binder treats as accessible.
                return CallSite<Func<CallSite, object, bool>>.Create(
                    Microsoft.CSharp.RuntimeBinder.Binder.Convert(CSharpBinderFlags.None, typeof(bool), typeof(YiBaoDuiZhangGZFgm2VM)));
            }

            private static CallSite<Func<CallSite, object, object>> CreateNot()
            {
                return CallSite<Func<CallSite, object, object>>.Create(
                    Microsoft.CSharp.RuntimeBinder.Binder.UnaryOperation(CSharpBinderFlags.None, System.Linq.Expressions.ExpressionType.Not, typeof(YiBaoDuiZhangGZFgm2VM),
                        new[] { Arg(CSharpArgumentInfoFlags.None) }));
            }

            private static CallSite<Func<CallSite, Type, object, object, object>> CreateStringCompare()
            {
                // IsStaticType with UseCompileTimeType makes typeof(string) the receiver type, so
                // the call binds to a static member of string, not to a method of System.Type.
                return CallSite<Func<CallSite, Type, object, object, object>>.Create(
                    Microsoft.CSharp.RuntimeBinder.Binder.InvokeMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(212564), null, typeof(YiBaoDuiZhangGZFgm2VM),
                        new[]
                        {
                            Arg(CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.IsStaticType),
                            Arg(CSharpArgumentInfoFlags.None),
                            Arg(CSharpArgumentInfoFlags.None)
                        }));
            }

            private static CallSite<Func<CallSite, object, int, int, object>> CreatePrefixCall()
            {
                // Constant marks 0 and 4 as compile-time int constants, so the binder may apply
                // constant conversions when choosing an overload.
                return CallSite<Func<CallSite, object, int, int, object>>.Create(
                    Microsoft.CSharp.RuntimeBinder.Binder.InvokeMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(404208), null, typeof(YiBaoDuiZhangGZFgm2VM),
                        new[]
                        {
                            Arg(CSharpArgumentInfoFlags.None),
                            Arg(CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.Constant),
                            Arg(CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.Constant)
                        }));
            }

            private static CallSite<Func<CallSite, object, object>> CreateMemberGet(int nameKey)
            {
                return CallSite<Func<CallSite, object, object>>.Create(
                    Microsoft.CSharp.RuntimeBinder.Binder.GetMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(nameKey), typeof(YiBaoDuiZhangGZFgm2VM),
                        new[] { Arg(CSharpArgumentInfoFlags.None) }));
            }
        }
    }

}
