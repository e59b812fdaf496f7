using System;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Text;
using System.IO;

using Microsoft.CSharp.RuntimeBinder;

using RenneZa.Common.Fragments;

namespace RenneZa.His.YiBao.Fragments
{
    public partial class YiBaoDuiZhangGZFgm2VM : ModalViewModel
    {
        [Serializable]
        private sealed partial class AmountCalculator
        {
            /// <summary>
            /// The member names come from lookup keys. These sites are static, so each is bound
            /// once and its cache is shared by every record tested.
            /// </summary>
            private static readonly CallSite<Func<CallSite, object, object>> CodeMemberSite = CreateMemberSite(298460);
            private static readonly CallSite<Func<CallSite, object, object>> FirstPrefixMemberSite = CreateMemberSite(308210);
            private static readonly CallSite<Func<CallSite, object, object>> SecondPrefixMemberSite = CreateMemberSite(298018);

            /// <summary>
            /// The first argument is the type whose static member is invoked. The third is bound as
            /// a compile-time constant string.
            /// </summary>
            private static readonly CallSite<Func<CallSite, Type, object, string, object>> EqualsConstantSite =
                CallSite<Func<CallSite, Type, object, string, object>>.Create(Binder.InvokeMember(
                    CSharpBinderFlags.None,
                    StringTable.StringLookup.Lookup(212564),
                    null,
                    typeof(YiBaoDuiZhangGZFgm2VM),
                    new[]
                    {
                        Arg(CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.IsStaticType),
                        Arg(CSharpArgumentInfoFlags.None),
                        Arg(CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.Constant)
                    }));

            private static readonly CallSite<Func<CallSite, Type, object, object, object>> EqualsSite =
                CallSite<Func<CallSite, Type, object, object, object>>.Create(Binder.InvokeMember(
                    CSharpBinderFlags.None,
                    StringTable.StringLookup.Lookup(212564),
                    null,
                    typeof(YiBaoDuiZhangGZFgm2VM),
                    new[]
                    {
                        Arg(CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.IsStaticType),
                        Arg(CSharpArgumentInfoFlags.None),
                        Arg(CSharpArgumentInfoFlags.None)
                    }));

            private static readonly CallSite<Func<CallSite, object, int, int, object>> SubstringSite =
                CallSite<Func<CallSite, object, int, int, object>>.Create(Binder.InvokeMember(
                    CSharpBinderFlags.None,
                    StringTable.StringLookup.Lookup(404208),
                    null,
                    typeof(YiBaoDuiZhangGZFgm2VM),
                    new[]
                    {
                        Arg(CSharpArgumentInfoFlags.None),
                        Arg(CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.Constant),
                        Arg(CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.Constant)
                    }));

            private static readonly CallSite<Func<CallSite, object, bool>> IsFalseSite =
                CallSite<Func<CallSite, object, bool>>.Create(Binder.UnaryOperation(
                    CSharpBinderFlags.None,
                    ExpressionType.IsFalse,
                    typeof(YiBaoDuiZhangGZFgm2VM),
                    new[] { Arg(CSharpArgumentInfoFlags.None) }));

            private static readonly CallSite<Func<CallSite, object, object, object>> AndSite =
                CallSite<Func<CallSite, object, object, object>>.Create(Binder.BinaryOperation(
                    CSharpBinderFlags.BinaryOperationLogical,
                    ExpressionType.And,
                    typeof(YiBaoDuiZhangGZFgm2VM),
                    new[] { Arg(CSharpArgumentInfoFlags.None), Arg(CSharpArgumentInfoFlags.None) }));

            private static readonly CallSite<Func<CallSite, object, bool>> ToBoolSite =
                CallSite<Func<CallSite, object, bool>>.Create(Binder.Convert(
                    CSharpBinderFlags.None,
                    typeof(bool),
                    typeof(YiBaoDuiZhangGZFgm2VM)));

            /// <summary>
            /// Keeps records whose code member equals a fixed string and whose two other members
            /// agree in their first four characters. t may be any object exposing those members; a
            /// missing member throws RuntimeBinderException when the call is bound.
            /// </summary>
            internal bool IsPrefixMatch(object t)
            {
                object codeValue = CodeMemberSite.Target(CodeMemberSite, t);
                object matched = EqualsConstantSite.Target(EqualsConstantSite, typeof(string), codeValue, StringTable.StringLookup.Lookup(125668));

                object result;
                // If the code does not match, the prefixes are never read. Records with short or
                // null prefix fields are then filtered out instead of throwing.
                if (IsFalseSite.Target(IsFalseSite, matched))
                {
                    result = matched;
                }
                else
                {
                    // For a string value, Substring(0, 4) turns "ABCD123" into "ABCD". A string
                    // shorter than four characters throws ArgumentOutOfRangeException.
                    object firstPrefix = SubstringSite.Target(SubstringSite, FirstPrefixMemberSite.Target(FirstPrefixMemberSite, t), 0, 4);
                    object secondPrefix = SubstringSite.Target(SubstringSite, SecondPrefixMemberSite.Target(SecondPrefixMemberSite, t), 0, 4);
                    object prefixesEqual = EqualsSite.Target(EqualsSite, typeof(string), firstPrefix, secondPrefix);
                    // Here matched is already true, so result equals prefixesEqual.
                    result = AndSite.Target(AndSite, matched, prefixesEqual);
                }

                // The dynamic result must be convertible to bool, or this throws at run time.
                return ToBoolSite.Target(ToBoolSite, result);
            }

            /// <summary>
            /// Each call makes a new, unbound site. It is called only from the static initializers,
            /// so each member gets its own cache.
            /// </summary>
            private static CallSite<Func<CallSite, object, object>> CreateMemberSite(int nameKey)
            {
                return CallSite<Func<CallSite, object, object>>.Create(Binder.GetMember(
                    CSharpBinderFlags.None,
                    StringTable.StringLookup.Lookup(nameKey),
                    typeof(YiBaoDuiZhangGZFgm2VM),
                    new[] { Arg(CSharpArgumentInfoFlags.None) }));
            }

#if false // repeat: Arg0 is built from YiBaoDuiZhangGZFgm2VM.AmountCalculator.cs
            private static CSharpArgumentInfo Arg(CSharpArgumentInfoFlags flags)
            {
                return CSharpArgumentInfo.Create(flags, null);
            }
#endif
        }
    }
}
