/*
 * Filters lists of in-hospital patient query results by a search key, using late-bound calls on
 * each patient's ResultData. For each patient, a matcher reads up to three members of ResultData,
 * calls one method on each member's value with the key, and combines the results with a
 * short-circuit OR. The dynamic call sites are built lazily and cached in static slots passed by
 * ref. PatientKeyFilter and KeyFilterState draw on one group of slots, and PatientKeyMatcher on
 * another, so the matchers never share cached sites.
 */
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using RenneZa.Api.V2;
using RenneZa.Common;
using RenneZa.His.Common;
using RenneZa.His.Models;
using RenneZa.His.YiBao.Model;
using System.Reflection;
using RenneZa.His.YiBao.Interface;
using System.Windows.Controls;
using System.IO.Compression;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using Microsoft.CSharp.RuntimeBinder;
using DynamicBinder = Microsoft.CSharp.RuntimeBinder.Binder;

namespace RenneZa.His.YiBao.Plug.GuiZhou
{
    public partial class GzOrgYbPlug : YBBase
    {
        private sealed partial class PatientKeyFilter
        {
            /// <summary>
            /// Gives true when any of three member checks on ResultData succeeds. The checks run in
            /// order, and each later check runs only if the earlier result is not already true.
            /// </summary>
            internal bool IsMatch(YBZhuYuanPatientQueryPatient p)
            {
                object first = InvokeKeyOnMember(ref PatientMatchCallSites.GetNamedMemberOne3, ref PatientMatchCallSites.ConvertObjectOne3, 193098, (object)p.ResultData, key);
                // The second check sits in a lambda so that it is evaluated only when the first
                // result tests false.
                object firstOrSecond = LogicalOr(ref PatientMatchCallSites.TestObjectOne3, ref PatientMatchCallSites.ApplyBinaryOne, first,
                    () => InvokeKeyOnMember(ref PatientMatchCallSites.GetNamedMemberTwo3, ref PatientMatchCallSites.ConvertObjectTwo3, 191320, (object)p.ResultData, key));
                object any = LogicalOr(ref PatientMatchCallSites.TestObjectTwo3, ref PatientMatchCallSites.ApplyBinaryTwo, firstOrSecond,
                    () => InvokeKeyOnMember(ref PatientMatchCallSites.GetNamedMemberThree3, ref PatientMatchCallSites.ConvertObjectThree3, 193748, (object)p.ResultData, key));
                // Turns the combined dynamic result into a bool. If that result cannot convert
                // implicitly to bool, the runtime binder throws.
                CallSite<Func<CallSite, object, bool>> toBool = EnsureCallSite(ref PatientMatchCallSites.TestObjectThree3, CreateToBoolBinder);
                return toBool.Target(toBool, any);
            }
        }

        private sealed class PatientFilter
        {
            public List<YBZhuYuanPatientQueryPatient> patients;

            /// <summary>
            /// A null or empty key returns the same list instance, not a copy. A null list gives
            /// null through the ?. operator. Otherwise FindAll returns a new list that keeps the
            /// original order.
            /// </summary>
            internal List<YBZhuYuanPatientQueryPatient> FilterPatients(string key)
            {
                PatientKeyMatcher matcher = new PatientKeyMatcher();
                matcher.key = key;
                if (string.IsNullOrEmpty(matcher.key))
                {
                    return patients;
                }
                return patients?.FindAll(new Predicate<YBZhuYuanPatientQueryPatient>(matcher.IsKeyMatch));
            }
        }

        private sealed class PatientKeyMatcher
        {
            public string key;

            internal bool IsKeyMatch(YBZhuYuanPatientQueryPatient p)
            {
                // Same logic as PatientKeyFilter.IsMatch, but it caches its sites in
                // BinaryOperatorCalls rather than PatientMatchCallSites.
                object first = InvokeKeyOnMember(ref BinaryOperatorCalls.GetNamedMemberOne4, ref BinaryOperatorCalls.ConvertObjectOne4, 193098, (object)p.ResultData, key);
                object firstOrSecond = LogicalOr(ref BinaryOperatorCalls.TestObjectOne4, ref BinaryOperatorCalls.ApplyBinaryOne4, first,
                    () => InvokeKeyOnMember(ref BinaryOperatorCalls.GetNamedMemberTwo4, ref BinaryOperatorCalls.ConvertObjectTwo4, 191320, (object)p.ResultData, key));
                object any = LogicalOr(ref BinaryOperatorCalls.TestObjectTwo4, ref BinaryOperatorCalls.ApplyBinaryTwo4, firstOrSecond,
                    () => InvokeKeyOnMember(ref BinaryOperatorCalls.GetNamedMemberThree4, ref BinaryOperatorCalls.ConvertObjectThree4, 193748, (object)p.ResultData, key));
                CallSite<Func<CallSite, object, bool>> toBool = EnsureCallSite(ref BinaryOperatorCalls.TestObjectThree4, CreateToBoolBinder);
                return toBool.Target(toBool, any);
            }
        }

        private sealed class PatientListFilter2
        {
            public List<YBZhuYuanPatientQueryPatient> patients;

            /// <summary>
            /// Follows the same empty-key and null-list rules as FilterPatients, with
            /// KeyFilterState.IsMatch as the predicate.
            /// </summary>
            internal List<YBZhuYuanPatientQueryPatient> FilterPatientsByKey(string key)
            {
                KeyFilterState state = new KeyFilterState();
                state.key = key;
                if (string.IsNullOrEmpty(state.key))
                {
                    return patients;
                }
                return patients?.FindAll(new Predicate<YBZhuYuanPatientQueryPatient>(state.IsMatch));
            }
        }

        private sealed partial class KeyFilterState
        {
            public string key;
        }

        /// <summary>
        /// Creates the call site only when the slot is null, so each slot pays the cost of building
        /// its binder once. Every later call reuses that stored site.
        /// </summary>
        private static CallSite<T> EnsureCallSite<T>(ref CallSite<T> site, Func<CallSiteBinder> createBinder) where T : class
        {
            if (site == null)
            {
                site = CallSite<T>.Create(createBinder());
            }
            return site;
        }

        /// <summary>
        /// Reads the member named by memberNameId from data. It then calls the method named by
        /// string id 234472 on that member's value, passing key, and returns whatever that call
        /// returns.
        /// </summary>
        private static object InvokeKeyOnMember(ref CallSite<Func<CallSite, object, string, object>> invokeSite, ref CallSite<Func<CallSite, object, object>> memberSite, int memberNameId, object data, string key)
        {
            CallSite<Func<CallSite, object, string, object>> invoke = EnsureCallSite(ref invokeSite, CreateInvokeWithKeyBinder);
            // The lambda captures memberNameId only when the slot is first filled. A later call
            // that uses the same slot with a different id still reads the first member, so each
            // slot must always be paired with one id.
            CallSite<Func<CallSite, object, object>> member = EnsureCallSite(ref memberSite, () => CreateGetMemberBinder(memberNameId));
            return invoke.Target(invoke, member.Target(member, data), key);
        }

        /// <summary>
        /// Reproduces C# || on dynamic operands. If left tests true, it is returned as is and right
        /// is never called. For example, with left false and right true, right() runs and the
        /// logical Or gives true.
        /// </summary>
        private static object LogicalOr(ref CallSite<Func<CallSite, object, bool>> testSite, ref CallSite<Func<CallSite, object, object, object>> orSite, object left, Func<object> right)
        {
            CallSite<Func<CallSite, object, bool>> isTrue = EnsureCallSite(ref testSite, CreateIsTrueBinder);
            if (isTrue.Target(isTrue, left))
            {
                return left;
            }
            CallSite<Func<CallSite, object, object, object>> or = EnsureCallSite(ref orSite, CreateOrBinder);
            return or.Target(or, left, right());
        }

        private static CallSiteBinder CreateGetMemberBinder(int memberNameId)
        {
            // The argument info describes only the receiver, because the member read takes no
            // other operands.
            return DynamicBinder.GetMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(memberNameId), typeof(GzOrgYbPlug),
                new CSharpArgumentInfo[] { CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null) });
        }

        private static CallSiteBinder CreateInvokeWithKeyBinder()
        {
            // UseCompileTimeType binds the key by its static type, string, so a null key still
            // resolves to a string parameter.
            return DynamicBinder.InvokeMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(234472), null, typeof(GzOrgYbPlug),
                new CSharpArgumentInfo[]
                {
                    CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null),
                    CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType, null)
                });
        }

        private static CallSiteBinder CreateIsTrueBinder()
        {
            // Binds the IsTrue test that LogicalOr uses to decide whether to short-circuit.
            return DynamicBinder.UnaryOperation(CSharpBinderFlags.None, ExpressionType.IsTrue, typeof(GzOrgYbPlug),
                new CSharpArgumentInfo[] { CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null) });
        }

        private static CallSiteBinder CreateOrBinder()
        {
            // BinaryOperationLogical marks this Or as the second half of a dynamic || and not as a
            // bitwise |.
            return DynamicBinder.BinaryOperation(CSharpBinderFlags.BinaryOperationLogical, ExpressionType.Or, typeof(GzOrgYbPlug),
                new CSharpArgumentInfo[]
                {
                    CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null),
                    CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)
                });
        }

        private static CallSiteBinder CreateToBoolBinder()
        {
            // Builds an implicit conversion to bool. A result that is not a bool, or not
            // implicitly convertible to one, fails when it is bound.
            return DynamicBinder.Convert(CSharpBinderFlags.None, typeof(bool), typeof(GzOrgYbPlug));
        }
    }
}
