/*
 * Builds the claim record's diagnosis, operation-diagnosis and cost-item lists by turning each
 * source object into a string-keyed dictionary and appending it to the matching collection. Keys
 * and member names come from the shared string table by number. Typed diagnoses are read directly.
 * Operation diagnoses and cost items are read late-bound through the private call-site helpers.
 * Those helpers resolve members on the runtime type, so any object carrying the looked-up members
 * can be passed in.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RenneZa.His.YiBao.Interface;
using RenneZa.His.YiBao.Model;
using RenneZa.Common;
using System.Net.Http.Headers;
using System.Net.Http;
using RenneZa.His.Models;
using Newtonsoft.Json.Linq;
using RenneZa.Api.V2;
using System.Web;
using System.Data.Common;
using System.Windows;
using Newtonsoft.Json;
using System.Security.Cryptography;
using System.Transactions;
using Transaction = System.Transactions.Transaction;
using RenneZa.Controls;
using System.Runtime.CompilerServices;
using Microsoft.CSharp.RuntimeBinder;

namespace RenneZa.His.YiBao.Plug.HeiLongJiang
{
    public partial class RaldaVioYbPlug : YBBase
    {
        private sealed partial class ClaimInfoCollector
        {
            //手术诊断信息
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal void AddOperationDisease(object diag)
            {
                // Four values are copied unchanged from members of the late-bound diagnosis
                // object, keeping whatever runtime type each member has.
                Dictionary<string, object> diagDic = new Dictionary<string, object>();
                diagDic[StringTable.StringLookup.Lookup(196512)] = GetMember(diag, StringTable.StringLookup.Lookup(422922));
                diagDic[StringTable.StringLookup.Lookup(196534)] = GetMember(diag, StringTable.StringLookup.Lookup(422948));
                diagDic[StringTable.StringLookup.Lookup(194356)] = GetMember(diag, StringTable.StringLookup.Lookup(402944));
                diagDic[StringTable.StringLookup.Lookup(194324)] = GetMember(diag, StringTable.StringLookup.Lookup(402976));
                // Reads one member, then calls a parameterless method on that member's value to
                // get the text that decides the main-diagnosis flag.
                object typeText = InvokeMember(GetMember(diag, StringTable.StringLookup.Lookup(422984)), StringTable.StringLookup.Lookup(212942));
                // Calls a two-argument static string method with a looked-up constant and that
                // text. The result is returned as an object.
                object isMain = InvokeStatic(typeof(string), StringTable.StringLookup.Lookup(212564), StringTable.StringLookup.Lookup(804), typeText);
                // The dynamic cast makes the binder convert the result to bool at run time, so a
                // non-boolean result throws rather than picking a branch.
                diagDic[StringTable.StringLookup.Lookup(134170)] = (dynamic)isMain ? StringTable.StringLookup.Lookup(804) : StringTable.StringLookup.Lookup(798);
                opspdiseinfo.Add(diagDic);
            }

            //诊断信息
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal void AddDisease(YBDiagnosis diag)
            {
                // Unlike the other two builders, this one takes a typed diagnosis, so its members
                // are bound at compile time.
                Dictionary<string, object> dic = new Dictionary<string, object>();
                dic[StringTable.StringLookup.Lookup(133206)] = diag.Type;
                dic[StringTable.StringLookup.Lookup(196512)] = diag.ICDCode;
                dic[StringTable.StringLookup.Lookup(196534)] = diag.Name;
                // A null InStatus is stored as an empty string so the key always holds a string.
                dic[StringTable.StringLookup.Lookup(170282)] = diag.InStatus ?? "";
                // Equals is called on the looked-up constant rather than on diag.Type, so a null
                // Type gives the second value instead of throwing.
                dic[StringTable.StringLookup.Lookup(134170)] = StringTable.StringLookup.Lookup(804).Equals(diag.Type) ? StringTable.StringLookup.Lookup(804) : StringTable.StringLookup.Lookup(798);
                diseinfo.Add(dic);
            }

            //费用项目信息
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal void AddItem(object cost)
            {
                // Each of the six values is concatenated with an empty string, so it is stored in
                // its string form rather than its original type.
                Dictionary<string, object> dic = new Dictionary<string, object>();
                dic[StringTable.StringLookup.Lookup(422994)] = (dynamic)GetMember(cost, StringTable.StringLookup.Lookup(399286)) + "";
                dic[StringTable.StringLookup.Lookup(423020)] = (dynamic)GetMember(cost, StringTable.StringLookup.Lookup(399336)) + "";
                dic[StringTable.StringLookup.Lookup(423030)] = (dynamic)GetMember(cost, StringTable.StringLookup.Lookup(399372)) + "";
                dic[StringTable.StringLookup.Lookup(423056)] = (dynamic)GetMember(cost, StringTable.StringLookup.Lookup(399424)) + "";
                dic[StringTable.StringLookup.Lookup(196806)] = (dynamic)GetMember(cost, StringTable.StringLookup.Lookup(243580)) + "";
                dic[StringTable.StringLookup.Lookup(423076)] = (dynamic)GetMember(cost, StringTable.StringLookup.Lookup(399500)) + "";
                iteminfo.Add(dic);
            }

            /// <summary>
            /// Reads a named property or field late-bound on the target's runtime type. If the
            /// member is absent, the runtime binder throws.
            /// </summary>
            private static object GetMember(object target, string name)
            {
                // A new call site is built on every call, so nothing is cached between records.
                // Member access is checked as if from RaldaVioYbPlug.
                CallSite<Func<CallSite, object, object>> site = CallSite<Func<CallSite, object, object>>.Create(
                    Binder.GetMember(CSharpBinderFlags.None, name, typeof(RaldaVioYbPlug),
                        new[] { CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null) }));
                return site.Target(site, target);
            }

            /// <summary>
            /// Calls a parameterless instance method named by name, binding on the target's runtime
            /// type, and returns its result boxed as object.
            /// </summary>
            private static object InvokeMember(object target, string name)
            {
                CallSite<Func<CallSite, object, object>> site = CallSite<Func<CallSite, object, object>>.Create(
                    Binder.InvokeMember(CSharpBinderFlags.None, name, null, typeof(RaldaVioYbPlug),
                        new[] { CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null) }));
                return site.Target(site, target);
            }

            /// <summary>
            /// IsStaticType makes the Type argument name the class whose static method is called,
            /// not an instance of Type. The string argument is bound as a compile-time constant,
            /// and only value is resolved by its runtime type.
            /// </summary>
            private static object InvokeStatic(Type type, string name, string argument, object value)
            {
                CallSite<Func<CallSite, Type, string, object, object>> site = CallSite<Func<CallSite, Type, string, object, object>>.Create(
                    Binder.InvokeMember(CSharpBinderFlags.None, name, null, typeof(RaldaVioYbPlug),
                        new[]
                        {
                            CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.IsStaticType, null),
                            CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.Constant, null),
                            CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)
                        }));
                return site.Target(site, type, argument, value);
            }
        }
    }
}
