using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using Microsoft.CSharp.RuntimeBinder;
using RenneZa.His.YiBao.Interface;
using RenneZa.His.YiBao.Model;
using RenneZa.His.YiBao.Exceptions;

namespace RenneZa.His.YiBao.Plug.GuiZhou
{
    public partial class GzOrgYbPlug : YBBase
    {
        /// <summary>
        /// Binds a member read at run time with a new call site on each call. If the member is
        /// missing, this throws RuntimeBinderException instead of failing at compile time.
        /// </summary>
        private static object GetDynamicMember(object target, string memberName)
        {
            CallSite<Func<CallSite, object, object>> site = CallSite<Func<CallSite, object, object>>.Create(
                Binder.GetMember(CSharpBinderFlags.None, memberName, typeof(GzOrgYbPlug),
                    new CSharpArgumentInfo[] { CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null) }));
            return site.Target(site, target);
        }

        private static object InvokeDynamicMember(object target, string memberName)
        {
            CallSite<Func<CallSite, object, object>> site = CallSite<Func<CallSite, object, object>>.Create(
                Binder.InvokeMember(CSharpBinderFlags.None, memberName, null, typeof(GzOrgYbPlug),
                    new CSharpArgumentInfo[] { CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null) }));
            return site.Target(site, target);
        }

        /// <summary>
        /// Calls a static string method with a constant first argument. The second argument is
        /// bound by its runtime type.
        /// </summary>
        private static object InvokeStringMethod(string methodName, string constant, object argument)
        {
            CallSite<Func<CallSite, Type, string, object, object>> site = CallSite<Func<CallSite, Type, string, object, object>>.Create(
                Binder.InvokeMember(CSharpBinderFlags.None, methodName, null, typeof(GzOrgYbPlug),
                    new CSharpArgumentInfo[]
                    {
                        CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.IsStaticType, null),
                        CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.Constant, null),
                        CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)
                    }));
            return site.Target(site, typeof(string), constant, argument);
        }

        /// <summary>
        /// Applies the C# true operator to a dynamic result. This makes a dynamically returned bool
        /// usable in a conditional.
        /// </summary>
        private static bool IsDynamicTrue(object value)
        {
            CallSite<Func<CallSite, object, bool>> site = CallSite<Func<CallSite, object, bool>>.Create(
                Binder.UnaryOperation(CSharpBinderFlags.None, ExpressionType.IsTrue, typeof(GzOrgYbPlug),
                    new CSharpArgumentInfo[] { CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null) }));
            return site.Target(site, value);
        }

        private sealed partial class AreaMapContext
        {
            internal void DeleteMappingInAreas(YBXiangMuMapping xm)
            {
                Dictionary<string, object> input = new Dictionary<string, object>();
                Dictionary<string, object> data = new Dictionary<string, object>();
                data["hosp_code"] = RenneZa.His.Common.His.his.YBHospitalCode;
                data["codg_code"] = xm.Code;
                data["hi_item_type"] = xm.YBType;
                // Disposable medical materials ("一次性医用材料") report YBCode, and every other class
                // reports CountryYBCode. Calling Equals on the literal means a null YBClass falls
                // through to CountryYBCode.
                data["hi_item"] = "一次性医用材料".Equals(xm.YBClass) ? xm.YBCode : xm.CountryYBCode;
                input["infmtinfo"] = data;

                YBException err0 = null;
                string ret = null;
                string fn = "3401301";
                // Every area gets the same input dictionary. A failure in one area is recorded and
                // does not stop the remaining areas.
                foreach (string area in areaMap)
                {
                    err0 = CallService(Owner.context, fn, "3401301.01", input,
                        ref ret, "", false, area, false);
                    if (err0 != null)
                    {
                        // Failures are added to err one per line, so callers get every failed area
                        // instead of only the last one.
                        err += "同步业务域项目：" + xm.Name + "[" + xm.Code + "]失败：" + err0.Message + System.Environment.NewLine;
                    }
                    else
                    {
                        // xm is added to deleted once for each area that succeeds, so it can
                        // appear more than once. Status stays "1" even if a later area fails.
                        xm.Status = "1";
                        deleted.Add(xm);
                    }
                }
            }
        }

        /// <summary>
        /// All four lists must be assigned before any Add method is called, because these methods
        /// never create them.
        /// </summary>
        private sealed class ReportPayload
        {
            public List<Dictionary<string, object>> opspdiseinfo;
            public List<Dictionary<string, object>> diseinfo;
            public List<Dictionary<string, object>> iteminfo;
            public List<Dictionary<string, object>> oprninfo;

            internal void AddSpecialDiseaseInfo(object diag)
            {
                Dictionary<string, object> info = new Dictionary<string, object>();
                info[StringTable.StringLookup.Lookup(196512)] = GetDynamicMember(diag, StringTable.StringLookup.Lookup(422922));
                info[StringTable.StringLookup.Lookup(196534)] = GetDynamicMember(diag, StringTable.StringLookup.Lookup(422948));
                info[StringTable.StringLookup.Lookup(194356)] = GetDynamicMember(diag, StringTable.StringLookup.Lookup(402944));
                info[StringTable.StringLookup.Lookup(194324)] = GetDynamicMember(diag, StringTable.StringLookup.Lookup(402976));
                // Reads a member of diag and then invokes a method on it. A null member makes this
                // call throw.
                object typeText = InvokeDynamicMember(GetDynamicMember(diag, StringTable.StringLookup.Lookup(422984)), StringTable.StringLookup.Lookup(212942));
                // The output field repeats the compared constant when the string check holds. Any
                // other result, including a non-matching type, falls back to the alternative
                // constant.
                info[StringTable.StringLookup.Lookup(134170)] = IsDynamicTrue(InvokeStringMethod(StringTable.StringLookup.Lookup(212564), StringTable.StringLookup.Lookup(804), typeText))
                    ? StringTable.StringLookup.Lookup(804)
                    : StringTable.StringLookup.Lookup(798);
                opspdiseinfo.Add(info);
            }

            internal void AddDiagnosisInfo(YBDiagnosis diag)
            {
                Dictionary<string, object> info = new Dictionary<string, object>();
                info[StringTable.StringLookup.Lookup(133206)] = diag.Type;
                info[StringTable.StringLookup.Lookup(196512)] = diag.ICDCode;
                info[StringTable.StringLookup.Lookup(196534)] = diag.Name;
                info[StringTable.StringLookup.Lookup(170282)] = diag.InStatus;
                // Comparing on the constant means a null diag.Type gets the alternative value
                // instead of throwing.
                info[StringTable.StringLookup.Lookup(134170)] = StringTable.StringLookup.Lookup(804).Equals(diag.Type)
                    ? StringTable.StringLookup.Lookup(804)
                    : StringTable.StringLookup.Lookup(798);
                diseinfo.Add(info);
            }

            internal void AddItemInfo(object cost)
            {
                Dictionary<string, object> info = new Dictionary<string, object>();
                info[StringTable.StringLookup.Lookup(422994)] = GetDynamicMember(cost, StringTable.StringLookup.Lookup(399286));
                info[StringTable.StringLookup.Lookup(423020)] = GetDynamicMember(cost, StringTable.StringLookup.Lookup(399336));
                info[StringTable.StringLookup.Lookup(423030)] = GetDynamicMember(cost, StringTable.StringLookup.Lookup(399372));
                info[StringTable.StringLookup.Lookup(423056)] = GetDynamicMember(cost, StringTable.StringLookup.Lookup(399424));
                info[StringTable.StringLookup.Lookup(196806)] = GetDynamicMember(cost, StringTable.StringLookup.Lookup(243580));
                info[StringTable.StringLookup.Lookup(423076)] = GetDynamicMember(cost, StringTable.StringLookup.Lookup(399500));
                iteminfo.Add(info);
            }

            internal void AddOperationInfo(YBSurgery surgery)
            {
                Dictionary<string, object> info = new Dictionary<string, object>();
                info[StringTable.StringLookup.Lookup(171368)] = surgery.Type;
                info[StringTable.StringLookup.Lookup(194356)] = surgery.Name;
                info[StringTable.StringLookup.Lookup(194324)] = surgery.Code;
                // Surgery.Date is sent as text in DateFormat, so the format must match what the
                // service expects.
                info[StringTable.StringLookup.Lookup(423094)] = surgery.Date.ToString(DateFormat);
                info[StringTable.StringLookup.Lookup(403008)] = surgery.AnesthesiaType;
                info[StringTable.StringLookup.Lookup(423126)] = surgery.DoctorName;
                info[StringTable.StringLookup.Lookup(403028)] = surgery.DoctorId;
                info[StringTable.StringLookup.Lookup(230376)] = surgery.AnesthesiaDoctorName;
                info[StringTable.StringLookup.Lookup(403056)] = surgery.AnesthesiaDoctorId;
                oprninfo.Add(info);
            }
        }

        private sealed partial class CaseCostAccumulator
        {
            public List<Dictionary<string, object>> opspdiseinfo;
#if false // repeat: mainFound is built from GzOrgYbPlug.CaseCostAccumulator.cs
            public bool mainFound;
#endif
#if false // repeat: diseinfo is built from GzOrgYbPlug.CaseCostAccumulator.cs
            public List<Dictionary<string, object>> diseinfo;
#endif
#if false // repeat: oprninfo is built from GzOrgYbPlug.CaseCostAccumulator.cs
            public List<Dictionary<string, object>> oprninfo;
#endif

            /// <summary>
            /// Unlike AddSpecialDiseaseInfo, this adds only the two name and code fields to
            /// opspdiseinfo.
            /// </summary>
            internal void AddSpecialDiseaseEntry(object diag)
            {
                Dictionary<string, object> info = new Dictionary<string, object>();
                info[StringTable.StringLookup.Lookup(194356)] = GetDynamicMember(diag, StringTable.StringLookup.Lookup(402944));
                info[StringTable.StringLookup.Lookup(194324)] = GetDynamicMember(diag, StringTable.StringLookup.Lookup(402976));
                opspdiseinfo.Add(info);
            }
        }
    }
}
