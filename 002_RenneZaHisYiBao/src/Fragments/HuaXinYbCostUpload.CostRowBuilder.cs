/*
 * Builds the rows and checks for the cost detail upload by reading members of loosely typed
 * objects at run time. Column keys and member names come from a string table through LookupText.
 * The three binder helpers do member reads and one-argument method calls through the C# runtime
 * binder, using this class as the access context. CostRowBuilder copies source members into a new
 * row of cost and adds it. The filter and context classes turn late-bound calls into bool tests,
 * and DiagnosisMapper converts patient diagnoses into YBDiagnosis entries.
 */
#nullable enable
#pragma warning disable
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using Microsoft.CSharp.RuntimeBinder;
using RenneZa.His.Common.HisCache;
using RenneZa.His.Models.Db;
using RenneZa.His.YiBao.Model;

namespace RenneZa.His.YiBao.Fragments
{
    /// <summary>
    /// 医保费用明细上传
    /// </summary>
    public partial class HuaXinYbCostUpload : IUploadYbCostDetailInterface
    {
        /// <summary>
        /// Resolves every column key and member name used below, so no literal names appear
        /// elsewhere in these classes.
        /// </summary>
        private static string LookupText(int id)
        {
            return StringTable.StringLookup.Lookup(id);
        }

        private static object GetDynamicMember(object target, string name)
        {
            // A new call site is built on every call rather than kept in a field. Binding uses
            // this class as the access context, so any member visible from inside it can be read.
            var site = CallSite<Func<CallSite, object, object>>.Create(
                Binder.GetMember(CSharpBinderFlags.None, name, typeof(HuaXinYbCostUpload),
                    new[] { CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null) }));
            return site.Target(site, target);
        }

        private static object InvokeDynamicMember<T>(T target, string name, object arg)
        {
            // UseCompileTimeType on the receiver makes the binder treat it by its static type T,
            // while the argument binds by its runtime type.
            var site = CallSite<Func<CallSite, T, object, object>>.Create(
                Binder.InvokeMember(CSharpBinderFlags.None, name, null, typeof(HuaXinYbCostUpload),
                    new[]
                    {
                        CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType, null),
                        CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)
                    }));
            return site.Target(site, target, arg);
        }

        private static object InvokeDynamicMemberWith<T>(object target, string name, T arg)
        {
            // This mirrors InvokeDynamicMember with the flags swapped: the receiver binds by its
            // runtime type and the argument by its static type T.
            var site = CallSite<Func<CallSite, object, T, object>>.Create(
                Binder.InvokeMember(CSharpBinderFlags.None, name, null, typeof(HuaXinYbCostUpload),
                    new[]
                    {
                        CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null),
                        CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType, null)
                    }));
            return site.Target(site, target, arg);
        }

        private sealed partial class CostRowBuilder
        {
            internal void FillRow(object s)
            {
                var row = cost.NewRow();
                // The same source member feeds this column and the mapped column below, where it
                // is read up to twice more. For a value v, if the looked-up method on CostMap
                // returns true, CostMap[v] is written, otherwise v itself.
                row[LookupText(422994)] = GetDynamicMember(s, LookupText(399286));
                //费用类别映射
                row[LookupText(434380)] = (dynamic)InvokeDynamicMember(HuaXinYbCostUpload.CostMap, LookupText(402618), GetDynamicMember(s, LookupText(399286)))
                    ? (object)HuaXinYbCostUpload.CostMap[(dynamic)GetDynamicMember(s, LookupText(399286))]
                    : GetDynamicMember(s, LookupText(399286));
                row[LookupText(423020)] = GetDynamicMember(s, LookupText(399336));
                row[LookupText(423030)] = GetDynamicMember(s, LookupText(399372));
                row[LookupText(423056)] = GetDynamicMember(s, LookupText(399424));
                row[LookupText(196806)] = GetDynamicMember(s, LookupText(243580));
                row[LookupText(423076)] = GetDynamicMember(s, LookupText(399500));
                // The row is added only after every column is set.
                cost.Rows.Add(row);
            }
        }

        private sealed class CostMapEntryFilter
        {
            public KeyValuePair<string, string> Condition;

            internal bool Matches(object c)
            {
                // Calls a looked-up method on the condition's key, bound as a string, with the
                // candidate's member value. The result is cast to bool, so a non-bool return
                // throws at run time.
                return (bool)(dynamic)InvokeDynamicMember(Condition.Key, LookupText(212564), GetDynamicMember(c, LookupText(399286)));
            }
        }

        private sealed class CostPropertyContext
        {
            public object patient;
            public Dictionary<string, string> ybCostProperties;
            public List<CachedDoctor> hospDoctorList;

            internal bool MatchesGroup(YbZyJsxx02 p)
            {
                // Reads a member of patient and calls a looked-up method on it with the entry's
                // GroupId, which binds by its static type.
                return (bool)(dynamic)InvokeDynamicMemberWith(GetDynamicMember(patient, LookupText(210812)), LookupText(212564), p.GroupId);
            }

            internal void AddCostProperty(YbZyJsxx02 p)
            {
                // Assigns through the indexer, so a repeated Code overwrites the earlier ValueCode
                // instead of throwing.
                ybCostProperties[p.Code] = p.ValueCode;
            }
        }

        private sealed class DiagnosisMapper
        {
            public List<YBDiagnosis> diagnoses;

            internal void MapDiagnosis(YbPatientDiag zd)
            {
                // Appends one entry per call and copies the fields one-to-one, so diagnoses must
                // be set before the first call.
                diagnoses.Add(new YBDiagnosis
                {
                    Type = zd.DiagType,
                    Name = zd.DiagName,
                    ICDCode = zd.DiagCode,
                    InStatus = zd.AdmCondType,
                    Date = zd.DiagDate,
                    MaindiagFlag = zd.MaindiagFlag
                });
            }
        }

        private sealed partial class DiagnosisBuilder
        {
            public List<YBDiagnosis> diagnoses;
            public string zdError;
        }
    }
}
