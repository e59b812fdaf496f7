/*
 * Nested closure classes that filter and read dynamic rows through cached C# runtime-binder call
 * sites, resolving every member and method name at run time through ol99ukmDA. Each call site is a
 * static field created the first time its method runs and then reused by every instance of its
 * class. The filter closures read fields that must be set before Matches runs: type, yzRow or
 * detailInfo. Matches reads a member from the row passed in, compares it with that captured value,
 * and converts the dynamic result to bool so it can serve as a predicate.
 */
namespace RenneZa.His.ZhuYuan.Fragments.DoctorsAdvice
{
    using Microsoft.CSharp.RuntimeBinder;
    using System;
    using System.Dynamic;
    using System.Linq.Expressions;
    using System.Runtime.CompilerServices;
    using RenneZa.Common.Fragments;
    using RenneZa.His.Models.View;

    public partial class YiZhuTemplateViewModel : ListViewModel<ExpandoObject>
    {
        [Serializable]
        private sealed partial class CachedLambdas
        {
            /// <summary>
            /// These sites are static, so every instance shares them, and each is bound against
            /// YiZhuTemplateViewModel as its access context.
            /// </summary>
            private static CallSite<Func<CallSite, object, object>> invokeKeySite;
            private static CallSite<Func<CallSite, object, object>> keyMemberSite;
            private static CallSite<Func<CallSite, object, object>> valueMemberSite;

            /// <summary>
            /// Reads the member named by ol99ukmDA(23650) from k, then calls the method named by
            /// ol99ukmDA(11840) with no arguments on that member's value and returns the result.
            /// The Frequence and Detail filters read the same member.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal object InvokeOnKey(object k)
            {
                if (invokeKeySite == null)
                {
                    invokeKeySite = CallSite<Func<CallSite, object, object>>.Create(Binder.InvokeMember(CSharpBinderFlags.None, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(11840), null, typeof(YiZhuTemplateViewModel), new CSharpArgumentInfo[]{CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)}));
                }
                if (keyMemberSite == null)
                {
                    keyMemberSite = CallSite<Func<CallSite, object, object>>.Create(Binder.GetMember(CSharpBinderFlags.None, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(23650), typeof(YiZhuTemplateViewModel), new CSharpArgumentInfo[]{CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)}));
                }
                object member = keyMemberSite.Target(keyMemberSite, k);
                // The member read must come first, because its result is the object the method is
                // invoked on.
                return invokeKeySite.Target(invokeKeySite, member);
            }

            /// <summary>
            /// Reads the single member named by ol99ukmDA(1324) from v dynamically. If v has no
            /// such member, binding fails at run time rather than returning null.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal object GetValue(object v)
            {
                if (valueMemberSite == null)
                {
                    valueMemberSite = CallSite<Func<CallSite, object, object>>.Create(Binder.GetMember(CSharpBinderFlags.None, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(1324), typeof(YiZhuTemplateViewModel), new CSharpArgumentInfo[]{CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)}));
                }
                return valueMemberSite.Target(valueMemberSite, v);
            }
        }

        /// <summary>
        /// Predicate that matches a row when a static string method agrees with the captured type,
        /// or when type equals one fixed string.
        /// </summary>
        private sealed class TypeFilterClosure
        {
            /// <summary>
            /// Captured comparison value, set by the creator before Matches is called. It is passed
            /// as the third argument to the string method and also checked against the fixed
            /// string.
            /// </summary>
            public string type;

            private static CallSite<Func<CallSite, object, bool>> toBoolSite;
            private static CallSite<Func<CallSite, Type, object, string, object>> compareSite;
            private static CallSite<Func<CallSite, object, object>> memberSite;
            private static CallSite<Func<CallSite, object, bool>> isTrueSite;
            private static CallSite<Func<CallSite, object, bool, object>> orSite;

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal bool Matches(object a)
            {
                if (toBoolSite == null)
                {
                    toBoolSite = CallSite<Func<CallSite, object, bool>>.Create(Binder.Convert(CSharpBinderFlags.None, typeof(bool), typeof(YiZhuTemplateViewModel)));
                }
                if (compareSite == null)
                {
                    // The first argument uses IsStaticType with typeof(string), so this calls the
                    // static method named by ol99ukmDA(13008) on System.String, not a method on an
                    // instance.
                    compareSite = CallSite<Func<CallSite, Type, object, string, object>>.Create(Binder.InvokeMember(CSharpBinderFlags.None, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(13008), null, typeof(YiZhuTemplateViewModel), new CSharpArgumentInfo[]{CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.IsStaticType, null), CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null), CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType, null)}));
                }
                if (memberSite == null)
                {
                    memberSite = CallSite<Func<CallSite, object, object>>.Create(Binder.GetMember(CSharpBinderFlags.None, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(23486), typeof(YiZhuTemplateViewModel), new CSharpArgumentInfo[]{CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)}));
                }
                // The row's member, read through memberSite, and the captured type are passed to
                // that static method, and its result stays dynamic.
                object matched = compareSite.Target(compareSite, typeof(string), memberSite.Target(memberSite, a), type);
                if (isTrueSite == null)
                {
                    isTrueSite = CallSite<Func<CallSite, object, bool>>.Create(Binder.UnaryOperation(CSharpBinderFlags.None, ExpressionType.IsTrue, typeof(YiZhuTemplateViewModel), new CSharpArgumentInfo[]{CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)}));
                }
                object result;
                // This reproduces a short-circuit "||". If matched is already true it is returned
                // unchanged, so the fixed-string check is skipped. For example, if matched is
                // false and type equals the ol99ukmDA(35214) string, the OR gives true.
                if (isTrueSite.Target(isTrueSite, matched))
                {
                    result = matched;
                }
                else
                {
                    if (orSite == null)
                    {
                        orSite = CallSite<Func<CallSite, object, bool, object>>.Create(Binder.BinaryOperation(CSharpBinderFlags.BinaryOperationLogical, ExpressionType.Or, typeof(YiZhuTemplateViewModel), new CSharpArgumentInfo[]{CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null), CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType, null)}));
                    }
                    // The fixed string is the receiver of Equals, so a null type yields false here
                    // instead of throwing.
                    result = orSite.Target(orSite, matched, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(35214).Equals(type));
                }
                // The final dynamic value is converted to bool. A result that cannot convert to
                // bool fails at run time.
                return toBoolSite.Target(toBoolSite, result);
            }
        }

        /// <summary>
        /// Predicate that matches a row whose member named by ol99ukmDA(23650) equals the frequency
        /// code of the captured yzRow.
        /// </summary>
        private sealed class FrequenceFilterClosure
        {
            /// <summary>
            /// The record whose FrequenceCode every row is compared with. It is read on each call,
            /// so a change to its code affects later matches.
            /// </summary>
            public PatientYiZhuRec yzRow;

            private static CallSite<Func<CallSite, object, bool>> toBoolSite;
            private static CallSite<Func<CallSite, object, string, object>> equalSite;
            private static CallSite<Func<CallSite, object, object>> memberSite;

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal bool Matches(object a)
            {
                if (toBoolSite == null)
                {
                    toBoolSite = CallSite<Func<CallSite, object, bool>>.Create(Binder.Convert(CSharpBinderFlags.None, typeof(bool), typeof(YiZhuTemplateViewModel)));
                }
                if (equalSite == null)
                {
                    // A dynamic "==" with the right side typed as string. For a string member this
                    // compares text, so "A" matches "A" but not "a".
                    equalSite = CallSite<Func<CallSite, object, string, object>>.Create(Binder.BinaryOperation(CSharpBinderFlags.None, ExpressionType.Equal, typeof(YiZhuTemplateViewModel), new CSharpArgumentInfo[]{CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null), CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType, null)}));
                }
                if (memberSite == null)
                {
                    memberSite = CallSite<Func<CallSite, object, object>>.Create(Binder.GetMember(CSharpBinderFlags.None, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(23650), typeof(YiZhuTemplateViewModel), new CSharpArgumentInfo[]{CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)}));
                }
                object member = memberSite.Target(memberSite, a);
                return toBoolSite.Target(toBoolSite, equalSite.Target(equalSite, member, yzRow.FrequenceCode));
            }
        }

        /// <summary>
        /// Predicate that passes the row's member and a member of the captured detailInfo to the
        /// same static string method used by the type filter.
        /// </summary>
        private sealed class DetailFilterClosure
        {
            /// <summary>
            /// Any object exposing the member named by ol99ukmDA(28228). It is read dynamically on
            /// every call.
            /// </summary>
            public object detailInfo;

            private static CallSite<Func<CallSite, object, bool>> toBoolSite;
            private static CallSite<Func<CallSite, Type, object, object, object>> compareSite;
            private static CallSite<Func<CallSite, object, object>> memberSite;
            private static CallSite<Func<CallSite, object, object>> detailMemberSite;

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal bool Matches(object a)
            {
                if (toBoolSite == null)
                {
                    toBoolSite = CallSite<Func<CallSite, object, bool>>.Create(Binder.Convert(CSharpBinderFlags.None, typeof(bool), typeof(YiZhuTemplateViewModel)));
                }
                if (compareSite == null)
                {
                    // Unlike the type filter, both value arguments are dynamic here, so the
                    // overload is chosen from the runtime types of the two values.
                    compareSite = CallSite<Func<CallSite, Type, object, object, object>>.Create(Binder.InvokeMember(CSharpBinderFlags.None, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(13008), null, typeof(YiZhuTemplateViewModel), new CSharpArgumentInfo[]{CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.IsStaticType, null), CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null), CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)}));
                }
                if (memberSite == null)
                {
                    memberSite = CallSite<Func<CallSite, object, object>>.Create(Binder.GetMember(CSharpBinderFlags.None, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(23650), typeof(YiZhuTemplateViewModel), new CSharpArgumentInfo[]{CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)}));
                }
                object member = memberSite.Target(memberSite, a);
                if (detailMemberSite == null)
                {
                    detailMemberSite = CallSite<Func<CallSite, object, object>>.Create(Binder.GetMember(CSharpBinderFlags.None, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(28228), typeof(YiZhuTemplateViewModel), new CSharpArgumentInfo[]{CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)}));
                }
                // The detail member is re-read on each call instead of being cached, so a new
                // detailInfo or a changed member is seen by the next match.
                object detailValue = detailMemberSite.Target(detailMemberSite, detailInfo);
                return toBoolSite.Target(toBoolSite, compareSite.Target(compareSite, typeof(string), member, detailValue));
            }
        }

        private sealed partial class ItemClosure
        {
            /// <summary>
            /// Captured object carried by this closure instance.
            /// </summary>
            public object item;
        }
    }
}
