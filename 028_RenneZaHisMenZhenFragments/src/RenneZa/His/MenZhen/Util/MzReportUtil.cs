/*
 * Builds parameter dictionaries for outpatient reports and passes them to ReportHelper together
 * with a report id that HisModule.HisReport resolves from a module id and a report name. The
 * registration slip, fee invoice and fee voucher methods copy fields from a caller dictionary into
 * a new one, turning sex codes into names and fee strings into decimals. They also add values from
 * HisModule.HisParam system parameters. The prescription, document and settlement methods instead
 * write extra keys into the caller's own dictionary before printing. GetMzTyReportParam prints
 * nothing and returns a dictionary built from visit and case records.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading.Tasks;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.His.Common.Helper;
using RenneZa.His.Common.Util;
using RenneZa.His.MenZhen.Fragments;
using RenneZa.His.MenZhen.Fragments.DoctorWorkstation;
using RenneZa.His.Models.Db;
using RenneZa.His.YiBao.Util;

namespace RenneZa.His.MenZhen.Util
{
    /// <summary>
    /// Static helpers with no fields, so every call depends only on its arguments and the current
    /// HIS configuration.
    /// </summary>
    public class MzReportUtil
    {
        /// <summary>
        /// Reads eight keys from paramDict: name, cardNo, patientId, sex, ages, lableTotal,
        /// presonInfo and gname. Each must exist or the indexer throws KeyNotFoundException. Null
        /// values become "", except name and cardNo, which are passed through unchanged.
        /// </summary>
        public static void MzGhXiaoPiaoPrint(Dictionary<String, Object> paramDict, bool isShowPreview = false)
        {
            var reportParam = new Dictionary<String, Object>();
            reportParam.Add("name", paramDict["name"]);
            // The report key codeChina is filled from the caller's cardNo key; the dictionary has
            // no codeChina input key.
            reportParam.Add("codeChina", paramDict["cardNo"]); // 医保代码	文本		显示医保病人TB_PA_MASTER_INFO_[YB医疗类别]的CodeChina字段	SELECT CodeChina FROM TB_PA_MASTER_INFO_[YB医疗类别] WHERE CardNo = PatientId
            reportParam.Add("patientId", paramDict["patientId"] == null ? "" : paramDict["patientId"].ToString()); // 登记号	文本		TB_GH_GUAHAO_INFO_[年月].PatientId	SELECT PatientId FROM TB_GH_GUAHAO_INFO_[年月] WHERE Id=RegisterId
            String sexName = "";
            // Object.Equals matches only the strings "0" and "1". A boxed integer 0 or any other
            // value leaves sexName as "".
            if (Object.Equals(paramDict["sex"], "0"))
            {
                sexName = "女";
            }
            else if (Object.Equals(paramDict["sex"], "1"))
            {
                sexName = "男";
            }
            reportParam.Add("sex", sexName); // 性别	文本		转换TB_GH_GUAHAO_INFO_[年月].Sex	1为男，0为女
            reportParam.Add("ages", paramDict["ages"] == null ? "" : paramDict["ages"].ToString()); // 年龄	文本		显示病人年龄	TB_GH_GUAHAO_INFO_[年月].Age
            // ghTime, qrCode and chk are always sent empty, whatever the caller passed.
            reportParam.Add("ghTime", ""); // 挂号时间	文本		显示挂号时间	TB_GH_GUAHAO_INFO_[年月].RegisterTime
            reportParam.Add("lableTotal", paramDict["lableTotal"] == null ? "" : paramDict["lableTotal"].ToString()); //发票号	文本		TB_GH_GUAHAO_INFO_[年月].LabelNum
            reportParam.Add("qrCode", ""); // 二维码信息	二维码		二维码转换图片
            reportParam.Add("presonInfo", paramDict["presonInfo"] == null ? "" : paramDict["presonInfo"].ToString());           // 操作员姓名	文本		TB_OP_PERSON_[年月].UserName	TB_PI_DOCTOR_[年月].Id=== TB_GH_GUAHAO_INFO_[年月].DoctorId
            reportParam.Add("gname", paramDict["gname"] == null ? "" : paramDict["gname"].ToString()); //挂号单名称	文本		TB_OP_REGISTER_[年月].RegisterName
            reportParam.Add("chk", ""); // 凭证号	文本		TB_PI_FEE_[年月].ChkNo

            // Set through the indexer rather than Add, so it cannot collide with a key added
            // above.
            reportParam[":fyCount"] = 0;

            // Uses the registration module's "MzGhxp" report and the default printer, and forwards
            // isShowPreview.
            ReportHelper.Print(
                HisModule.HisReport(MenZhenGuaHaoFragment.MODULE_ID, "MzGhxp"), reportParam, isShowPreview
                );
        }

        /// <summary>
        /// Every key read here except MedicalType and presonInfo must exist, or the indexer throws
        /// KeyNotFoundException. Values that are converted with ToString() must also be non-null.
        /// </summary>
        public static void MzFyFaPiaoPrint(Dictionary<String, Object> paramDict, bool isShowPreview = false)
        {
            var reportParam = new Dictionary<String, Object>();
            reportParam.Add("sfxmmc", paramDict["sfxmmc"]);    //收费项目名称
            reportParam.Add("hospitalCode", Common.His.his.HospitalCode);
            reportParam.Add("patientId", paramDict["patientId"]);    //病人Id
            reportParam.Add("sex", HisUtils.GetSexName(paramDict["sex"].ToString()));      //性别
            reportParam.Add("ages", paramDict["ages"]);  //年龄
            // Each fee goes through ToString() before NumberUtil.ToDecimal, so a null value throws
            // NullReferenceException before any conversion happens.
            reportParam.Add("prescriptCount", NumberUtil.ToDecimal(paramDict["prescriptCount"].ToString(), 0));  //总数量
            reportParam.Add("totalFee", NumberUtil.ToDecimal(paramDict["totalFee"].ToString(), 0));  //总价格
            reportParam.Add("accountedFee", NumberUtil.ToDecimal(paramDict["accountedFee"].ToString(), 0));  //记账费用合计
            reportParam.Add("cashTotalFee", NumberUtil.ToDecimal(paramDict["cashTotalFee"].ToString(), 0));  //现金费用合计
            reportParam.Add("cardTotalFee", NumberUtil.ToDecimal(paramDict["cardTotalFee"].ToString(), 0));  //卡支付总额合计
            reportParam.Add("medicalInsuranceTotalFee", NumberUtil.ToDecimal(paramDict["medicalInsuranceTotalFee"].ToString(), 0));  //医保支付总额
            reportParam.Add("ybCode", paramDict["ybCode"] == null ? "" : paramDict["ybCode"].ToString());  //医保号
            // Falls back to the logged-in user's name only when the key is absent. A key that is
            // present with a null value stays null.
            reportParam.Add("presonInfo", paramDict.ContainsKey("presonInfo") ? paramDict["presonInfo"] : RenneZa.His.Common.His.his.UserName);  //收费人员
            reportParam.Add("patientKindCode", paramDict["patientKindCode"]);  //患者级别
            // The null-conditional operator sends null for a null gname; MzShouFeiPingZhengPrint
            // calls ToString() directly and would throw instead.
            reportParam.Add("gname", paramDict["gname"]?.ToString()); //单据名称
            reportParam.Add("disName", paramDict["disName"]); //病人科室

            // Besides presonInfo, MedicalType is the only optional key here; it becomes "" when absent.
            reportParam.Add("MedicalType", paramDict.ContainsKey("MedicalType") ? paramDict["MedicalType"] : "");
            reportParam.Add("bookno", paramDict["bookno"].ToString());

            reportParam.Add("bookcode", paramDict["bookcode"].ToString()); //发票代码
            reportParam.Add("WsjCode", Common.His.his.WsjCode); //物生价代码
            // gbktotal is filled from the caller's key total, not from a key named gbktotal.
            reportParam.Add("gbktotal", paramDict["total"]);//发票784批次号
            // String concatenation treats null as empty, so a null chk gives just the label
            // "凭证号：".
            reportParam.Add("chk", "凭证号：" + paramDict["chk"]?.ToString()); //凭证号

            // Unlike the decimal totalFee above, this is the raw string, so its formatting is
            // kept; an input of "12.50" stays "12.50".
            reportParam[":total"] = paramDict["totalFee"].ToString();//合计金额
            reportParam[":ypMedicalInsuranceTotalFee"] = paramDict["ypMedicalInsuranceTotalFee"].ToString();//合计的医保支付总额
            // Only a value that converts to a positive number produces the label; 1024 gives
            // "业务号为：1024". Zero or negative gives "".
            reportParam.Add(":selectParam", NumberUtil.ToDecimal(paramDict["selectParam"]) > 0 ? string.Format("业务号为：{0}", paramDict["selectParam"]) : "");//重打的参数
            // The print count comes from system parameter SYS_PA_100129 of the registration
            // module, converted with NumberUtil.ToInt.
            reportParam.Add(":printCount", NumberUtil.ToInt(HisModule.HisParam(MenZhenGuaHaoFragment.MODULE_ID, HisSysParam.SYS_PA_100129, "", false), 0));
            // When isYbType is exactly "0" the flag is the integer 0. Any other value gets the raw
            // string of SYS_PA_100077, so the report receives two different types. isYbType must
            // exist and be non-null.
            if (paramDict["isYbType"].ToString().Equals("0"))
            {
                reportParam.Add(":isYbPatientPrint", 0);
            }
            else
            {
                reportParam.Add(":isYbPatientPrint", HisModule.HisParam(MenZhenGuaHaoFragment.MODULE_ID, HisSysParam.SYS_PA_100077, "", false));
            }
            //加一个打印时间
            reportParam.Add(":printTime", DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss"));
            //加一个门诊日志统计打印门诊发票
            reportParam[":flowNo"] = "";
            // int.Parse throws FormatException unless patientKindCode is an integer string, so a
            // bad code stops the method before anything is printed.
            int jzIsYBCode = int.Parse(paramDict["patientKindCode"].ToString());
            YBCommUtil.IsYbPatient(jzIsYBCode);//门诊发票，是否显示添加统筹支付金额的判断

            // A report id configured in SYS_PA_100013 wins. A blank or whitespace value falls back
            // to the module's "MzShoufei" report, and the printer comes from config key
            // MzShoufei.Printer.
            String reportId = HisModule.HisParam(MenZhenGuaHaoFragment.MODULE_ID, HisSysParam.SYS_PA_100013, "", false);
            if (string.IsNullOrWhiteSpace(reportId)) reportId = HisModule.HisReport(MenZhenGuaHaoFragment.MODULE_ID, "MzShoufei");
            ReportHelper.Print(reportId, reportParam, isShowPreview, null, HisConfiguration.GetConfig("MzShoufei.Printer", ""));
        }

        /// <summary>
        /// 门诊收费-处方的打印
        /// </summary>
        /// <param name="reportName"></param>
        /// <param name="reportParam"></param>
        /// <param name="isShowPreview"></param>
        public static bool MzChuFangPrint(String reportName, Dictionary<String, Object> reportParam, bool isShowPreview)
        {
            // Adds isNewHb only when the caller has not set it. The value is "0" only when
            // SYS_PA_100026 equals "0" exactly; any other value, including "", gives "1". The
            // caller's dictionary is changed, so a later call with the same dictionary keeps this
            // value.
            bool isPrinted = false;
            //判断是不是需要走新型农合系统
            if (!reportParam.ContainsKey("isNewHb"))
            {
                if (string.Equals(HisModule.HisParam(MzPrintChuFangDan.MODULE_ID, HisSysParam.SYS_PA_100026, "", false), "0"))
                {
                    reportParam.Add("isNewHb", "0");
                }
                else
                {
                    reportParam.Add("isNewHb", "1");
                }
            }

            // PrintThrow lets print failures arrive here as exceptions. Any exception is shown to
            // the user as an alert and the method returns false instead of rethrowing.
            try
            {
                ReportHelper.PrintThrow(reportName, reportParam, isShowPreview);
                isPrinted = true;
            }
            catch (Exception ex)
            {
                isPrinted = false;
                WdWinUtils.Alert(ex.Message, "信息提示");
            }
            return isPrinted;
        }

        /// <summary>
        /// Adds the table to the caller's dictionary with Add, so a second call with the same
        /// dictionary and a non-null dt throws ArgumentException. A null dt leaves the dictionary
        /// untouched.
        /// </summary>
        public async static Task MzDanJuPrint(String reportName, Dictionary<String, Object> reportParam, DataTable dt, bool isShowPreview)
        {
            if (dt != null)
            {
                reportParam.Add(":dataSource", dt);
            }
            await ReportHelper.PrintAsync(reportName, reportParam, isShowPreview);
        }

        public static Dictionary<String, Object> GetMzTyReportParam(MzJzRec jzRec, MzCaseRec caseRec, List<MzDiagRecord> diagRecordList)
        {
            var reportDict = new Dictionary<String, Object>();

            // A null visit or case record yields an empty dictionary, not an exception, so callers
            // must handle missing keys.
            if (jzRec == null)
            {
                return reportDict;
            }

            if (caseRec == null)
            {
                return reportDict;
            }

            String diag = "";
            // Without diagnosis records, the text starts from MzDiagnosis and appends each
            // '&'-separated part of MzQtDiag after "、". For example, "A" with "B&C" gives "A、B、C".
            // A null MzDiagnosis concatenates as empty, giving "、B、C".
            if (diagRecordList == null || diagRecordList.Count == 0)
            {
                //诊断
                diag = caseRec.MzDiagnosis;
                if (!string.IsNullOrEmpty(caseRec.MzQtDiag))
                {
                    string[] diags = caseRec.MzQtDiag.Split('&');
                    foreach (string d in diags)
                    {
                        diag += "、" + d;
                    }
                }
            }
            else
            {
                // Each IcdName is followed by "、", then the last character is removed: [X, Y]
                // becomes "X、Y、" and then "X、Y". This branch runs only for a non-empty list, so at
                // least one character exists to remove.
                diagRecordList.ForEach(c => diag += c.IcdName + "、");
                diag = diag.Remove(diag.Length - 1);
            }

            reportDict.Add(":flowNo", jzRec.FlowNo);                                //处方笺流水号
            reportDict.Add(":gbkMzNo", jzRec.MzNo);                                 //门诊号
            reportDict.Add(":jzNo", jzRec.RegisterId);                              //就诊号
            reportDict.Add(":name", jzRec.SickName);                                //姓名
            reportDict.Add(":hospitalName", Common.His.his.HospitalName);           //医院名称
            // The medical type name is stored twice, under ":MedicalType" and under the plain key
            // patientKindCode, which has no colon.
            string identifyCode = HisUtils.FindMedicalTypeName(jzRec.MedicalTypeCode);
            reportDict.Add(":MedicalType", identifyCode);                           //医疗类别
            reportDict.Add("patientKindCode", identifyCode);
            reportDict.Add(":sex", HisUtils.GetSexName(jzRec.Sex));                    //性别
			reportDict.Add(":visName",CommUtil.GetVisNameByCode(jzRec.VisCode));
            reportDict.Add(":disName", HisUtils.FindDeptNameById(jzRec.DeptId + ""));         //科室
            // Age is cast explicitly to int before HisUtils.GetAge combines it with AgeType.
            reportDict.Add(":ages", HisUtils.GetAge((int)jzRec.Age, jzRec.AgeType));          //年龄
            reportDict.Add(":telPhone", jzRec.TelPhone);                            //电话号码
            reportDict.Add(":receiveDocName", HisUtils.FindDoctorNameById(jzRec.JzDoctorId.ToString()));                 //医生
            reportDict.Add(":bookno", jzRec.IdentifyCode);                          //证件号
            reportDict.Add(":identifyType", HisUtils.GetDictNameById("1", jzRec.IdentifyType));           //证件类型
            reportDict.Add(":address", jzRec.Address);                               //家庭住址
            reportDict.Add(":workUnit", jzRec.WorkUnit);                              //工作单位
            reportDict.Add(":hisNarration", caseRec.Narration);                         //主诉
            reportDict.Add(":diag", diag);                                   //诊断
            reportDict.Add(":gmHistory", caseRec.AllergyHistory);                   //过敏史
            reportDict.Add(":mxBingZhong", caseRec.IsCrb ? "是" : "否");               //慢性病
            reportDict.Add(":isGm", caseRec.IsGm ? "是" : "否");                                  //传染病
            reportDict.Add(":jzDate", jzRec.JzDate);                              //日期
            reportDict.Add(":ybCard", jzRec.YbCard);                                //医保卡号
            // A null ApplyZyDeptCode passes null to FindDeptNameById instead of throwing.
            reportDict.Add(":applyZyDeptCode", HisUtils.FindDeptNameById(jzRec.ApplyZyDeptCode?.ToString()));    //住院科室
            reportDict.Add(":linkMan", jzRec.LinkMan);                               //联系人
            reportDict.Add(":physicalExam", caseRec.PhysicalExam);               //体检
            reportDict.Add(":heBingShi", caseRec.MedicalHistory);                  //病史
            reportDict.Add(":jiWangShi", caseRec.JiWangShi);                        //既往史
            // IdentifyCode fills both ":kind" and ":bookno".
            reportDict.Add(":kind", jzRec.IdentifyCode);                          //病种

            return reportDict;
        }

        /**
         * 门诊收费 - 票据打印
         */
        public static void MzShouFeiPingZhengPrint(Dictionary<String, Object> paramDict, bool isShowPreview = false)
        {
            // Follows MzFyFaPiaoPrint key for key, with the same requirement that every key is
            // present, but differs in four ways. gname must be non-null. The insurance total goes
            // to ":selfPayment". It reads no isYbType and adds no ":isYbPatientPrint". It always
            // uses the "YaPingZheng" report on the default printer.
            Dictionary<String, Object> reportParam = new Dictionary<String, Object>();
            reportParam.Add("sfxmmc", paramDict["sfxmmc"]);    //收费项目名称
            reportParam.Add("hospitalCode", Common.His.his.HospitalCode);
            reportParam.Add("patientId", paramDict["patientId"]);    //病人Id
            reportParam.Add("sex", HisUtils.GetSexName(paramDict["sex"].ToString()));      //性别
            reportParam.Add("ages", paramDict["ages"]);  //年龄
            reportParam.Add("prescriptCount", NumberUtil.ToDecimal(paramDict["prescriptCount"].ToString(), 0));  //总数量
            reportParam.Add("totalFee", NumberUtil.ToDecimal(paramDict["totalFee"].ToString(), 0));  //总价格
            reportParam.Add("accountedFee", NumberUtil.ToDecimal(paramDict["accountedFee"].ToString(), 0));  //记账费用合计
            reportParam.Add("cashTotalFee", NumberUtil.ToDecimal(paramDict["cashTotalFee"].ToString(), 0));  //现金费用合计
            reportParam.Add("cardTotalFee", NumberUtil.ToDecimal(paramDict["cardTotalFee"].ToString(), 0));  //卡支付总额合计
            reportParam.Add("medicalInsuranceTotalFee", NumberUtil.ToDecimal(paramDict["medicalInsuranceTotalFee"].ToString(), 0));  //医保支付总额
            reportParam.Add("ybCode", paramDict["ybCode"] == null ? "" : paramDict["ybCode"].ToString());  //医保号
            reportParam.Add("presonInfo", paramDict.ContainsKey("presonInfo") ? paramDict["presonInfo"] : RenneZa.His.Common.His.his.UserName);  //收费人员
            reportParam.Add("patientKindCode", paramDict["patientKindCode"]);  //患者级别
            reportParam.Add("gname", paramDict["gname"].ToString()); //单据名称
            reportParam.Add("disName", paramDict["disName"]); //病人科室

            reportParam.Add("MedicalType", paramDict.ContainsKey("MedicalType") ? paramDict["MedicalType"] : "");
            reportParam.Add("bookno", paramDict["bookno"].ToString());

            reportParam.Add("bookcode", paramDict["bookcode"].ToString()); //发票代码
            reportParam.Add("WsjCode", Common.His.his.WsjCode); //物生价代码
            reportParam.Add("gbktotal", paramDict["total"]);//发票784批次号
            reportParam.Add("chk", "凭证号：" + paramDict["chk"]?.ToString()); //凭证号

            reportParam[":total"] = paramDict["totalFee"].ToString();//合计金额
            // Filled from the caller's ypMedicalInsuranceTotalFee key under a different report key
            // than the invoice uses.
            reportParam[":selfPayment"] = paramDict["ypMedicalInsuranceTotalFee"].ToString();//合计的医保支付总额
            reportParam.Add(":selectParam", NumberUtil.ToDecimal(paramDict["selectParam"]) > 0 ? string.Format("业务号为：{0}", paramDict["selectParam"]) : "");//重打的参数
            reportParam.Add(":printCount", NumberUtil.ToInt(HisModule.HisParam(MenZhenGuaHaoFragment.MODULE_ID, HisSysParam.SYS_PA_100129, "", false), 0));
            //加一个打印时间
            reportParam.Add(":printTime", DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss"));
            //加一个门诊日志统计打印门诊发票
            reportParam[":flowNo"] = "";

            // As in the invoice method, a non-integer patientKindCode throws here and nothing is
            // printed.
            int jzIsYBCode = int.Parse(paramDict["patientKindCode"].ToString());
            YBCommUtil.IsYbPatient(jzIsYBCode);//门诊发票，是否显示添加统筹支付金额的判断

            ReportHelper.Print(HisModule.HisReport(MenZhenGuaHaoFragment.MODULE_ID, "YaPingZheng"),
                    reportParam, isShowPreview);
        }

        /// <summary>
        /// 门诊收退费--处方的打印
        /// </summary>
        /// <param name="reportParam"></param>
        /// <param name="isShowPreview"></param>
        public static void MZShouFeiChuFangPrint(Dictionary<String, Object> reportParam, bool isShowPreview)
        {
            //加这个参数判断是不是走新型农合系统了                    
            if (!string.Equals(HisModule.HisParam(MenZhenZongHeGuangLiFragment.MODULE_ID,
                HisSysParam.SYS_PA_100026, "", false), "0"))
            {
                // Uses Add, so unlike MzChuFangPrint this throws ArgumentException if the caller
                // already set isNewHb. Any SYS_PA_100026 value other than "0" gives "1".
                reportParam.Add("isNewHb", "1");
            }
            else
            {
                reportParam.Add("isNewHb", "0");
            }
            // The indexer overwrites any invoiceCount the caller supplied with the SYS_PA_100024
            // value.
            reportParam["invoiceCount"] = HisModule.HisParam(MenZhenZongHeGuangLiFragment.MODULE_ID,
                    HisSysParam.SYS_PA_100024, "", false);
            // MedicalType must exist and be non-null. This value and SYS_PA_100087 together pick
            // one of four reports. A value other than "0" with the parameter "0" gives
            // MzChuFangSingle, and with any other parameter gives MzChuFang.
            if (!string.Equals(reportParam["MedicalType"].ToString(), "0"))
            {
                //判断是否启用一单一印
                if (string.Equals(HisModule.HisParam(MenZhenZongHeGuangLiFragment.MODULE_ID, HisSysParam.SYS_PA_100087, "", false), "0"))
                {
                    //一单一印的单据
                    ReportHelper.Print(HisModule.HisReport(MenZhenZongHeGuangLiFragment.MODULE_ID, "MzChuFangSingle"), reportParam, isShowPreview);
                }
                else
                {
                    //非一单一印的单据
                    ReportHelper.Print(HisModule.HisReport(MenZhenZongHeGuangLiFragment.MODULE_ID, "MzChuFang"), reportParam, isShowPreview);
                }
            }
            else
            {
                // When MedicalType is "0", the "ONe" variants are used: MzChuFangSingleONe when
                // SYS_PA_100087 is "0", otherwise MzChuFangONe.
                if (string.Equals(HisModule.HisParam(MenZhenZongHeGuangLiFragment.MODULE_ID, HisSysParam.SYS_PA_100087, "", false), "0"))
                {
                    //一单一印的单据
                    ReportHelper.Print(HisModule.HisReport(MenZhenZongHeGuangLiFragment.MODULE_ID, "MzChuFangSingleONe"), reportParam, isShowPreview);
                }
                else
                {
                    //非一单一印的单据
                    ReportHelper.Print(HisModule.HisReport(MenZhenZongHeGuangLiFragment.MODULE_ID, "MzChuFangONe"), reportParam, isShowPreview);
                }
            }
        }

        /// <summary>
        /// 门诊收退费--结算清单的打印
        /// </summary>
        /// <param name="reportParam"></param>
        /// <param name="isShowPreview"></param>
        public static void MZJieSuanQingDanPrint(Dictionary<String, Object> reportParam, bool isShowPreview)
        {
            // Both keys are written through the indexer, so existing values in the caller's
            // dictionary are overwritten rather than causing duplicate-key exceptions.
            reportParam["AdmCounty"] = Common.His.his.YBHospitalCode; //县编码
            reportParam["invoiceCount"] = HisModule.HisParam(MenZhenZongHeGuangLiFragment.MODULE_ID,
                HisSysParam.SYS_PA_100024, "", false);
            // Always prints the "MzJsDan" report of the comprehensive-management module on the
            // default printer.
            ReportHelper.Print(HisModule.HisReport(MenZhenZongHeGuangLiFragment.MODULE_ID, "MzJsDan"), reportParam, isShowPreview);

        }
    }
}
