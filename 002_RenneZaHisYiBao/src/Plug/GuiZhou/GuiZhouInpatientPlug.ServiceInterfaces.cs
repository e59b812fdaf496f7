/*
 * Supplies the Guizhou inpatient plug's medical-insurance service entry points and a helper that
 * writes cost records into request text. Nearly every override passes its InterfaceOption straight
 * to GzOrgYbPlug. QueryDrugChemical instead calls an external service, logs the request and the
 * reply, and wraps the reply in a ServiceResult. CostRequestWriter reads named properties from a
 * cost object through late-bound call sites and appends them, wrapped in table text, to
 * requestBuilder. Those call sites are static: each is built lazily under one shared lock and then
 * reused by every writer.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Web.Script.Serialization;
using System.Windows;
using Microsoft.CSharp.RuntimeBinder;
using RenneZa.Common.Model;
using RenneZa.Controls;
using RenneZa.His.Models;

namespace RenneZa.His.YiBao.Plug.GuiZhou
{
    public partial class GuiZhouInpatientPlug : GzOrgYbPlug
    {
        #region 医保方法

        /// <summary>
        /// Apart from QueryDrugChemical, the overrides in this region return the base result
        /// unchanged, so these services behave exactly as GzOrgYbPlug does. Guizhou-inpatient
        /// changes belong here, in place of the base call.
        /// </summary>
        public override  ServiceResult WifhCheckinInterface(InterfaceOption option)
        {
            return base.WifhCheckinInterface(option);
        }

        /// <summary>
        /// 获取医保人员信息
        /// </summary>
        /// <param name="option"></param>
        /// <returns></returns>
        public override ServiceResult GetMedicalInfo(InterfaceOption option)
        {
            return base.GetMedicalInfo(option);
        }

        public override ServiceResult QueryMedicalInfo(InterfaceOption option)
        {
            return base.QueryMedicalInfo(option);
        }

        public override ServiceResult UploadSettlementInfo(InterfaceOption option)
        {
            return base.UploadSettlementInfo(option);
        }

        public override ServiceResult SetAuditInfo(InterfaceOption option)
        {
            return base.SetAuditInfo(option);
        }

        public override ServiceResult QueryHospital_Zyyd(InterfaceOption option)
        {
            return base.QueryHospital_Zyyd(option);
        }

        public override ServiceResult UploadHospital_Zyyd(InterfaceOption option)
        {
            return base.UploadHospital_Zyyd(option);
        }

        public override ServiceResult UploadChildHospital(InterfaceOption option)
        {
            return base.UploadChildHospital(option);
        }

        public override ServiceResult Mb_UploadChildHospital(InterfaceOption option)
        {
            return base.Mb_UploadChildHospital(option);
        }

        /// <summary>
        /// 获取就诊登记信息
        /// </summary>
        /// <param name="option"></param>
        /// <returns></returns>
        public override ServiceResult QueryMedicalRecord(InterfaceOption option)
        {
            return base.QueryMedicalRecord(option);
        }

        public override ServiceResult SetClinicRecord(InterfaceOption option)
        {
            return base.SetClinicRecord(option);
        }

        public override ServiceResult SetReimbursementInfo(InterfaceOption option)
        {
            return base.SetReimbursementInfo(option);
        }

        public override ServiceResult SetClinicRecord_Zyyd(InterfaceOption option)
        {
            return base.SetClinicRecord_Zyyd(option);
        }

        public override ServiceResult CreateClinicPresInterface(InterfaceOption option)
        {
            return base.CreateClinicPresInterface(option);
        }

        public override ServiceResult PreUploadClinicRecordInterface(InterfaceOption option)
        {
            return base.PreUploadClinicRecordInterface(option);
        }

        public override ServiceResult PreSetChildHospital(InterfaceOption option)
        {
            return base.PreSetChildHospital(option);
        }

        public override ServiceResult Mb_PreSetChildHospital(InterfaceOption option)
        {
            return base.Mb_PreSetChildHospital(option);
        }

        public override ServiceResult SubmitClinicRecordInterface(InterfaceOption option)
        {
            return base.SubmitClinicRecordInterface(option);
        }

        public override ServiceResult CancelClinicRecordInterface(InterfaceOption option)
        {
            return base.CancelClinicRecordInterface(option);
        }

        public override ServiceResult UploadEnclosure(InterfaceOption option)
        {
            return base.UploadEnclosure(option);
        }

        public override ServiceResult UploadEnclosure_Zyyd(InterfaceOption option)
        {
            return base.UploadEnclosure_Zyyd(option);
        }

        public override ServiceResult QueryMedicalInsurDire(InterfaceOption option)
        {
            return base.QueryMedicalInsurDire(option);
        }

        public override ServiceResult QueryDrugChemical(InterfaceOption option)
        {
            // Every path below assigns this, whether through the non-null branch, the null branch
            // or the catch, so the method never returns null.
            ServiceResult ReturnValue = null;
            try
            {
                #region 请求参数
                // The request is logged before the call, so the query date and raw InPams payload
                // are recorded even if the call throws.
                string strReqPrams = " CurTime : " + option.QueryDate + "    " + " In_DrugInfo : " + option.InPams + Environment.NewLine + "" + "  ";
                LogRecord.Info("查询国家医保目录", strReqPrams);
                #endregion
                #region 响应参数
                // Calls the named service for option.User, passing the database helper, query date
                // and InPams in that order and asking for a string result. Any exception from here
                // goes to the catch below.
                object objOutput = READER_LOADER_API_V3.CallService("FocusDetailYear", option.User, new object[] { option.DbHelper, option.QueryDate, option.InPams }, typeof(string));

                LogRecord.Info("查询国家医保目录", Environment.NewLine + " Out_DrugRecord : " + objOutput as string + "   " + "  ");
                #endregion
                #region 返回结果数据
                // A non-null reply is stored as text in ResultInfo.Value and returned as the
                // result data. A null reply still yields success (true), with Description set to a
                // no-return-value message, so callers must check the data and not only the flag.
                if (objOutput != null)
                {
                    this.ResultInfo.Value = objOutput.ToString();
                    ReturnValue = new ServiceResult(true, this.ResultInfo.Description, objOutput);
                }
                else
                {
                    this.ResultInfo.Description = "没有返回值";
                    ReturnValue = new ServiceResult(true, this.ResultInfo.Description, objOutput);
                }
                #endregion
            }
            catch (Exception e)
            {
                LogRecord.Info(e.StackTrace);
                // The failure result puts the current ResultInfo.Description in front of the
                // exception message; only the stack trace is logged.
                ReturnValue = new ServiceResult(false, this.ResultInfo.Description + ":" + e.Message);
            }
            return ReturnValue;
        }

        public override ServiceResult QueryMedicalInfo_CardNo(InterfaceOption option)
        {
            return base.QueryMedicalInfo_CardNo(option);
        }

        public override ServiceResult SetChargeDetailInfo(InterfaceOption option)
        {
            return base.SetChargeDetailInfo(option);
        }

        public override ServiceResult SetChargeDetailInfo_Zyyd(InterfaceOption option)
        {
            return base.SetChargeDetailInfo_Zyyd(option);
        }

        public override ServiceResult QueryAccountBalance(InterfaceOption option)
        {
            return base.QueryAccountBalance(option);
        }

        public override ServiceResult QueryAccountBalance_CardNo(InterfaceOption option)
        {
            return base.QueryAccountBalance_CardNo(option);
        }

        public override ServiceResult Update_U_Card(InterfaceOption option)
        {
            return base.Update_U_Card(option);
        }

        public override ServiceResult QueryYbOrderByPatientNo(InterfaceOption option)
        {
            return base.QueryYbOrderByPatientNo(option);
        }

        public override ServiceResult QuerySlBillNo(InterfaceOption option)
        {
            return base.QuerySlBillNo(option);
        }

        public override ServiceResult UploadReinfo(InterfaceOption option)
        {
            return base.UploadReinfo(option);
        }

        public override ServiceResult QueryInsuInfo(InterfaceOption option)
        {
            return base.QueryInsuInfo(option);
        }

        public override ServiceResult DownloadFiles(InterfaceOption option)
        {
            return base.DownloadFiles(option);
        }

        public override ServiceResult UploadFiles(InterfaceOption option)
        {
            return base.UploadFiles(option);
        }

        public override ServiceResult querySpecialTreatmentRecord(InterfaceOption option)
        {
            return base.querySpecialTreatmentRecord(option);
        }

        public override ServiceResult ApplyForSpecialCharacter(InterfaceOption option)
        {
            return base.ApplyForSpecialCharacter(option);
        }

        public override ServiceResult ReturnYdSpecialTreatmentRecordInfo(InterfaceOption option)
        {
            return base.ReturnYdSpecialTreatmentRecordInfo(option);
        }

        public override ServiceResult YbCancelSpecialApproval(InterfaceOption option)
        {
            return base.YbCancelSpecialApproval(option);
        }

        public override ServiceResult GetMedicalRecord(InterfaceOption option)
        {
            return base.GetMedicalRecord(option);
        }

        public override ServiceResult GetPrintInfo(InterfaceOption option)
        {
            return base.GetPrintInfo(option);
        }


        
        #endregion


        #region

        /// <summary>
        /// These two overrides are declared with fully qualified ServiceResult and InterfaceOption
        /// names. Like the two overrides after them, they only pass the call to the base.
        /// </summary>
        public override RenneZa.WsPlug.Common.ServiceResult UploadClinicInfo(RenneZa.ServicePub.InterfaceOption.InterfaceOption option)
        {
            return base.UploadClinicInfo(option);
        }

        public override RenneZa.WsPlug.Common.ServiceResult UploadItemDetailsInfo(RenneZa.ServicePub.InterfaceOption.InterfaceOption option)
        {
            return base.UploadItemDetailsInfo(option);
        }

        public override ServiceResult UploadPatientRecipeInfo(InterfaceOption option)
        {
            return base.UploadPatientRecipeInfo(option);
        }

        public override ServiceResult CancelPatientRecipeInfo(InterfaceOption option)
        {
            return base.CancelPatientRecipeInfo(option);
        }
        #endregion

        private sealed partial class CostRequestWriter
        {
            /// <summary>
            /// One lock guards the creation of every cached call site below, and it is shared by
            /// all writer instances.
            /// </summary>
            private static readonly object siteLock = new object();
            /// <summary>
            /// Property-read sites are keyed by property name, so each distinct name is bound only
            /// once.
            /// </summary>
            private static readonly Dictionary<string, CallSite<Func<CallSite, object, object>>> propertySites = new Dictionary<string, CallSite<Func<CallSite, object, object>>>();
            /// <summary>
            /// These are lazily created sites for the three member calls AppendField makes on
            /// requestBuilder and on the results it returns. Each stays null until first use.
            /// </summary>
            private static CallSite<Func<CallSite, StringBuilder, object, object>> appendValueSite;
            private static CallSite<Func<CallSite, object, string, object>> appendTextSite;
            private static CallSite<Action<CallSite, object>> appendLineSite;

            /// <summary>
            /// Writes one cost record: an opening line from the string table, five field lines,
            /// then a closing line. Fields one and three read the same property id, as do fields
            /// two and four, each with its own prefix and suffix text.
            /// </summary>
            internal void AppendCost(object cost)
            {
                requestBuilder.Append(StringTable.StringLookup.Lookup(265340)).AppendLine();
                AppendField(cost, 426382, 426416, 426446);
                AppendField(cost, 426544, 426316, 426578);
                AppendField(cost, 426614, 426416, 426658);
                AppendField(cost, 426704, 426316, 426748);
                AppendField(cost, 426482, 259202, 426512);
                requestBuilder.Append(StringTable.StringLookup.Lookup(265622)).AppendLine();
            }

            /// <summary>
            /// Builds one line: prefix text, the named property of cost, suffix text, then a final
            /// member call with no arguments. Each dynamic call receives the previous call's
            /// result, so the steps must stay in this order. If cost is null or lacks the property,
            /// the binder throws RuntimeBinderException and nothing after the prefix is appended.
            /// </summary>
            private void AppendField(object cost, int prefixId, int propertyId, int suffixId)
            {
                StringBuilder prefixed = requestBuilder.Append(StringTable.StringLookup.Lookup(prefixId));
                // GetPropertySite is called twice with the same name, but both calls return the
                // same cached site, so the property is bound only once per name.
                object value = GetPropertySite(StringTable.StringLookup.Lookup(propertyId)).Target(GetPropertySite(StringTable.StringLookup.Lookup(propertyId)), cost);

                CallSite<Func<CallSite, StringBuilder, object, object>> valueSite = GetAppendValueSite();
                // The receiver is bound as its static StringBuilder type while the value is bound
                // by its runtime type, so the overload chosen follows the property's actual type.
                object afterValue = valueSite.Target(valueSite, prefixed, value);

                CallSite<Func<CallSite, object, string, object>> textSite = GetAppendTextSite();
                // Here the receiver is the previous result, typed as object, so it is bound by its
                // runtime type. The suffix is passed as a compile-time string constant.
                object afterText = textSite.Target(textSite, afterValue, StringTable.StringLookup.Lookup(suffixId));

                CallSite<Action<CallSite, object>> lineSite = GetAppendLineSite();
                // This site is bound with ResultDiscarded and only a receiver argument, so the
                // member is invoked with no arguments and its return value is dropped.
                lineSite.Target(lineSite, afterText);
            }

            /// <summary>
            /// Returns the cached read site for propertyName, creating and storing it under the
            /// lock on first request. The binder uses GuiZhouInpatientPlug as the access context
            /// when it looks up the member.
            /// </summary>
            private static CallSite<Func<CallSite, object, object>> GetPropertySite(string propertyName)
            {
                lock (siteLock)
                {
                    CallSite<Func<CallSite, object, object>> site;
                    if (!propertySites.TryGetValue(propertyName, out site))
                    {
                        site = CallSite<Func<CallSite, object, object>>.Create(Binder.GetMember(CSharpBinderFlags.None, propertyName, typeof(GuiZhouInpatientPlug), new CSharpArgumentInfo[] { CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null) }));
                        propertySites[propertyName] = site;
                    }
                    return site;
                }
            }

            private static CallSite<Func<CallSite, StringBuilder, object, object>> GetAppendValueSite()
            {
                lock (siteLock)
                {
                    // The null check sits inside the lock so two threads cannot both create the
                    // site and overwrite each other's.
                    if (appendValueSite == null)
                    {
                        appendValueSite = CallSite<Func<CallSite, StringBuilder, object, object>>.Create(Binder.InvokeMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(265324), null, typeof(GuiZhouInpatientPlug), new CSharpArgumentInfo[] { CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType, null), CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null) }));
                    }
                    return appendValueSite;
                }
            }

            private static CallSite<Func<CallSite, object, string, object>> GetAppendTextSite()
            {
                lock (siteLock)
                {
                    if (appendTextSite == null)
                    {
                        // This uses the same member name as the value site but a different
                        // argument shape, so it needs a site of its own.
                        appendTextSite = CallSite<Func<CallSite, object, string, object>>.Create(Binder.InvokeMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(265324), null, typeof(GuiZhouInpatientPlug), new CSharpArgumentInfo[] { CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null), CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.Constant, null) }));
                    }
                    return appendTextSite;
                }
            }

            private static CallSite<Action<CallSite, object>> GetAppendLineSite()
            {
                lock (siteLock)
                {
                    if (appendLineSite == null)
                    {
                        // The member name comes from a different table entry than the one used by
                        // the two sites above.
                        appendLineSite = CallSite<Action<CallSite, object>>.Create(Binder.InvokeMember(CSharpBinderFlags.ResultDiscarded, StringTable.StringLookup.Lookup(265300), null, typeof(GuiZhouInpatientPlug), new CSharpArgumentInfo[] { CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null) }));
                    }
                    return appendLineSite;
                }
            }
        }
    }
}
