/*
 * Overrides four outpatient operations of GzOrgYbPlug so that patients for whom IsYdPatient
 * returns true take a separate service path, while all others are handed to the base
 * implementation. MenZhenJieSuan is the main flow. For area type 2 it first posts every fee item
 * as JSON through CallService with code 3203 and keeps the per-item replies. For a real (non-pre)
 * settlement it then makes a CallService call with code 3204. Finally it builds one XML request of
 * patient, diagnosis and fee rows, sends it through CallServiceYD and maps the XML reply into a
 * YBMenZhenJieSuan. The refund and undo overrides send short follow-up requests through
 * CallServiceYD, printing hands the settlement id to ReportHelper, and two private helpers use the
 * C# runtime binder to read members of untyped objects and to call a method on this instance by
 * name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Xml.Linq;
using Microsoft.CSharp.RuntimeBinder;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RenneZa.Common.Util;
using RenneZa.His.Common.Helper;
using RenneZa.His.Models.Db;
using RenneZa.His.YiBao.Exceptions;
using RenneZa.His.YiBao.Model;
using RenneZa.His.YiBao.Util;

namespace RenneZa.His.YiBao.Plug.GuiZhou
{
    /// <summary>
    /// Builds on GzOrgYbPlug's context, CallService, CallServiceYD and lookup helpers; each of the
    /// four public overrides first asks IsYdPatient and defers to the base method when it returns
    /// false.
    /// </summary>
    public class GzOrgYbMzYdPlug : GzOrgYbPlug
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override YBMenZhenJieSuan MenZhenJieSuan(YBMenZhenPatient patient, bool isYuJieSuan, List<YBMenZhenChuFang> chuFangList)
        {
            // InitBuss runs before the IsYdPatient check, so both the base path and the path below
            // see it; it receives the area type and null.
            InitBuss(patient.YBPatientInfo.AreaType, null);

            var areaType = patient.YBPatientInfo.AreaType;
            // IsYdPatient takes the area type as a string, e.g. 2 becomes "2"; a false result
            // hands the whole call, pre-settlement included, to the base class.
            if (!IsYdPatient(areaType.ToString())) {
                return base.MenZhenJieSuan(patient, isYuJieSuan, chuFangList);
            }


            YBException exception = null;
            string respXml = null;
            // ReSharper disable once RedundantAssignment
            string busType = "";
            Dictionary<string, object> param = null;
            Dictionary<string, object> otherArgs = null;
            // Filled only by the area-type-2 upload below; the XML fee rows later look up each
            // item's serial number here, and the list becomes CostDetailList on the result.
            List<YBMenZhenUploadCostDetailReturn> ybUploadCostInfoList = new List<YBMenZhenUploadCostDetailReturn>();
            // Created up front and returned untouched if the reply has no result elements; all of
            // its fields are set inside the reply loop further down.
            YBMenZhenJieSuan jiesuan = new YBMenZhenJieSuan();
            // Only area type 2 runs the detail upload; other patients on this path go straight to
            // the optional 3204 call and the XML request.
            if (patient.YBPatientInfo.AreaType == 2)
            {
                param = new Dictionary<string, object>();
                param["psn_no"] = patient.GeRenCode;
                param["insutype"] = patient.InsureType;

                // YdPsnTypeToBaseLine maps the person type first, and then one pair is overridden:
                // a mapped D2005 with insurance type 310 becomes C2025, while D2005 with any other
                // insurance type, say 390, is sent unchanged.
                var psnType = YdPsnTypeToBaseLine(patient.YBPatientInfo.PsnType);
                if (psnType == "D2005" && patient.InsureType == "310")
                {
                    psnType = "C2025";
                }
                param["psn_type"] = psnType;
                // Read through the patient's string indexer; a missing value becomes an empty
                // string.
                param["cvlserv_flag"] = patient["cvlserv_flag"]?.ToString() ?? "";
                param["hsorg_name"] = "";
                param["phar_type"] = "";
                param["phar_sn"] = "";
                param["phar_name"] = "";
                param[StringTable.StringLookup.Lookup(131624)] = "";
                param[StringTable.StringLookup.Lookup(126502)] = "";
                param["insu_admdvs"] = patient.YBPatientInfo.CenterCode;
                // Inside this branch the area type is always 2, so the conditional yields 4.
                param["in_outp_flag"] = patient.YBPatientInfo.AreaType == 1 ? 3 : 4;
                // Organisation code, name and level come from the global His instance, cast to its
                // concrete type each time it is read.
                param["catg_org_id"] = ((RenneZa.His.Common.His)RenneZa.His.Common.His.his).PointOrgCode;
                param["catg_org_name"] = ((RenneZa.His.Common.His)RenneZa.His.Common.His.his).PointOrgName;
                param["hosp_lv"] = GetYbLevel(((RenneZa.His.Common.His)RenneZa.His.Common.His.his).YBLevel);
                param["lmtpric_hosp_lv"] = GetLmtpricHospLv();
                param["dedc_hosp_lv"] = GetDedcHospLv(((RenneZa.His.Common.His)RenneZa.His.Common.His.his).YBLevel);
                param["pay_loc"] = patient.YBPayType;
                param["fixmedins_bchno"] = "";
                param["atddr_no"] = "";
                param["special_disease_code"] = patient.ChronicDiseaseCode;
                param["special_disease_name"] = patient.ChronicDiseaseName;

                otherArgs = new Dictionary<string, object>();
                // The header fields travel under the key data; the per-item rows are added under
                // detailData once they are built.
                otherArgs["data"] = param;


                // One id for the whole upload, carried by every detail row as mdtrt_id; it is
                // separate from msgId, which is created later for the XML request.
                string msgIds = SnowflakeTool.NextId().ToString();
                List<Dictionary<string, object>> chargeDetail = new List<Dictionary<string, object>>();
                string PsnType = StringTable.StringLookup.Lookup(804);
                foreach (var cf in chuFangList)
                {
                    // A prescription with no items aborts the whole settlement before anything is
                    // sent; the XML loop repeats this check for patients who skip this block.
                    if (cf.ChuFangItemDetails == null || cf.ChuFangItemDetails.Count == 0)
                    {
                        throw new YBException(@"门诊费用明细(处方列表)无内容，无法上传，处方号：" + cf.ChuFangNo + " 上传失败", context);
                    }
                    foreach (var itemDetail in cf.ChuFangItemDetails)
                    {

                        // Every item needs a non-blank YBItemCode; the first item without one
                        // throws, so no rows are uploaded.
                        if (string.IsNullOrWhiteSpace(itemDetail.YBItemCode))
                        {
                            throw new YBException(@"费用(" + itemDetail.HisItemName + @")没有维护医保编码,不允许保存", context);
                        }
                        Dictionary<string, object> param1 = new Dictionary<string, object>();
                        param1["feedetl_sn"] = itemDetail.ItemSerialNumber;
                        param1["psn_no"] = patient.GeRenCode;
                        param1["mdtrt_id"] = msgIds;
                        param1["psn_setlway"] = PsnType;
                        param1["chrg_bchno"] = patient.ChronicDiseaseCode ?? "";
                        param1["mdtrt_sn"] = cf.ChuFangNo;
                        param1["dlt_flag"] = StringTable.StringLookup.Lookup(798);
                        // Formatted with GzOrgYbPlug.DateTimeFormat; the value is null when
                        // KaiDanDate has none.
                        param1[StringTable.StringLookup.Lookup(195626)] = cf.KaiDanDate?.ToString(GzOrgYbPlug.DateTimeFormat);
                        param1[StringTable.StringLookup.Lookup(195656)] = itemDetail.YBItemCode;
                        param1[StringTable.StringLookup.Lookup(195686)] = itemDetail.HisItemCode;
                        param1["det_item_fee_sumamt"] = itemDetail.TotalAmount;
                        param1["cnt"] = itemDetail.Quantity;
                        param1["pric"] = itemDetail.UnitPrice;
                        param1[StringTable.StringLookup.Lookup(198154)] = itemDetail.JiXing;
                        param1[StringTable.StringLookup.Lookup(198198)] = itemDetail.PinCi;
                        param1[StringTable.StringLookup.Lookup(198242)] = itemDetail.ZhiXingTianShu;
                        param1[StringTable.StringLookup.Lookup(198278)] = itemDetail.YongFa;
                        // Department codes for both the ordering and the executing department come
                        // from FindDeptYBCodeById, given the department id.
                        param1["drord_dept_code"] = FindDeptYBCodeById(cf.KaiDanDeptId);
                        param1["drord_dept_name"] = cf.KaiDanDeptName;
                        param1["drord_psn_code"] = cf.KaiDanDoctorYBCode;
                        param1["drord_psn_name"] = cf.KaiDanDoctorName;
                        param1["exe_dept_code"] = FindDeptYBCodeById(cf.JieDanDeptId);
                        param1["exe_dept_name"] = cf.JieDanDeptName;
                        param1["exe_psn_code"] = cf.KaiDanDoctorYBCode;
                        param1["exe_psn_name"] = cf.KaiDanDoctorName;
                        // Reads the second ParamArr entry, so each item's ParamArr needs at least
                        // two entries here; a blank entry is replaced by the lookup 804 value.
                        param1["list_type"] = string.IsNullOrWhiteSpace(itemDetail.ParamArr[1]) ? StringTable.StringLookup.Lookup(804) : itemDetail.ParamArr[1];
                        param1["med_use_way"] = itemDetail.ZhongYaoUseMode;
                        param1["med_type"] = "";
                        param1["detl_use_flag"] = "";
                        param1["use_rstr_spec_drug_flag"] = itemDetail.ChuYuanDaiYaoFlag;
                        param1["addupflag"] = "";

                        chargeDetail.Add(param1);
                    }
                }
                otherArgs["detailData"] = chargeDetail;

                exception = null;
                busType = StringTable.StringLookup.Lookup(238864);
                // Code 3203 posts the detail rows; a returned YBException is thrown, so no
                // settlement request follows a failed upload.
                exception = GzOrgYbPlug.CallService(context, busType, 3203.ToString(), otherArgs, ref respXml, patient.YBPatientInfo.CenterCode);
                if (exception != null)
                    throw exception;


                // The reply is read as JSON despite the variable name; its data array holds the
                // per-item entries, which the fee rows later match to local items by feedetl_sn.
                JToken jsonObj = JsonConvert.DeserializeObject<JObject>(respXml);
                JArray jsonArr = jsonObj.Value<JArray>("data");
                foreach (var p in jsonArr)
                {

                    // One return record per reply entry, so the count follows the reply, not the
                    // local item count.
                    YBMenZhenUploadCostDetailReturn detailReturn = new YBMenZhenUploadCostDetailReturn();
                    detailReturn.ItemSerialNumber = p.Value<string>("feedetl_sn");
                    // Numeric fields are read as decimal? so an absent field gives null instead of
                    // throwing, and are then passed through NumberUtil.ToDecimal.
                    detailReturn.Total_Amount = NumberUtil.ToDecimal(p.Value<decimal?>("det_item_fee_sumamt"));
                    detailReturn.Quantity = NumberUtil.ToDecimal(p.Value<decimal?>("cnt"));
                    detailReturn.Pric = NumberUtil.ToDecimal(p.Value<decimal?>("pric"));
                    detailReturn.Pric_Uplmt_Amt = NumberUtil.ToDecimal(p.Value<decimal?>("pric_uplmt_amt"));
                    detailReturn.Selfpay_Prop = NumberUtil.ToDecimal(p.Value<decimal?>("selfpay_prop"));
                    detailReturn.Fulamt_Ownpay_Amt = NumberUtil.ToDecimal(p.Value<decimal?>("fulamt_ownpay_amt"));
                    detailReturn.Overlmt_Amt = NumberUtil.ToDecimal(p.Value<decimal?>("overlmt_amt"));
                    detailReturn.Preselfpay_Amt = NumberUtil.ToDecimal(p.Value<decimal?>("preselfpay_amt"));
                    detailReturn.Inscp_Scp_Amt = NumberUtil.ToDecimal(p.Value<decimal?>("inscp_scp_amt"));
                    detailReturn.Chrgitm_Lv = p.Value<string>("chrgitm_lv");
                    detailReturn.Med_Chrgitm_Type = p.Value<string>("med_chrgitm_type");
                    detailReturn.Bas_Medn_Flag = p.Value<string>("bas_medn_flag");
                    detailReturn.Hi_Nego_Drug_Flag = p.Value<string>("hi_nego_drug_flag");
                    detailReturn.Chld_Medc_Flag = p.Value<string>("chld_medc_flag");
                    detailReturn.List_Sp_Item_Flag = p.Value<string>("list_sp_item_flag");
                    detailReturn.Lmt_Used_Flag = p.Value<string>("lmt_used_flag");
                    detailReturn.Drt_Reim_Flag = p.Value<string>("drt_reim_flag");
                    detailReturn.Memo = p.Value<string>("memo");
                    ybUploadCostInfoList.Add(detailReturn);
                }
            }



            // The 3204 call runs only for a real settlement; a pre-settlement sends just the XML
            // request below.
            if (!isYuJieSuan)
            {
                param = new Dictionary<string, object>();
                // Each entry copies the patient value under the same lookup key, except the two
                // set under keys 207410 and 207378, which reuse the values stored under keys
                // 127676 and 191304.
                param[StringTable.StringLookup.Lookup(131560)] = patient[StringTable.StringLookup.Lookup(131560)];
                param[StringTable.StringLookup.Lookup(192648)] = patient[StringTable.StringLookup.Lookup(192648)];
                param[StringTable.StringLookup.Lookup(191236)] = patient[StringTable.StringLookup.Lookup(191236)];
                param[StringTable.StringLookup.Lookup(192678)] = patient[StringTable.StringLookup.Lookup(192678)];
                param[StringTable.StringLookup.Lookup(127676)] = patient[StringTable.StringLookup.Lookup(127676)];
                param[StringTable.StringLookup.Lookup(191304)] = patient[StringTable.StringLookup.Lookup(191304)];
                param[StringTable.StringLookup.Lookup(207410)] = patient[StringTable.StringLookup.Lookup(127676)];
                param[StringTable.StringLookup.Lookup(207378)] = patient[StringTable.StringLookup.Lookup(191304)];
                param[StringTable.StringLookup.Lookup(191320)] = patient[StringTable.StringLookup.Lookup(191320)];
                otherArgs = new Dictionary<string, object>();
                // Unlike the 3203 call, these parameters go flat, without a data wrapper; the
                // dictionary created on the line above is replaced at once.
                otherArgs = param;
                busType = StringTable.StringLookup.Lookup(265114);
                // The center code comes from the patient value under lookup 191254, and ToString
                // is called on it directly, so that value must be present; the area code is
                // AREA_YD_CODE only for area type 2 and empty otherwise.
                exception = GzOrgYbPlug.CallService(context, busType, 3204.ToString(), otherArgs, ref respXml, patient[StringTable.StringLookup.Lookup(191254)].ToString(), false, patient.YBPatientInfo.AreaType == 2 ? AREA_YD_CODE : "", true);
                if (exception != null)
                    throw exception;
            }

            // The card serial number defaults to the patient value under lookup 127676 and is
            // replaced by a fixed lookup value when the value under lookup 131560 equals lookup
            // 127808.
            var cardSn = patient[StringTable.StringLookup.Lookup(127676)];
            if (StringTable.StringLookup.Lookup(127808).Equals(patient[StringTable.StringLookup.Lookup(131560)]))
            {
                cardSn = StringTable.StringLookup.Lookup(128080);
            }
            // Sent inside the request and stored on the result as YiBaoDengJiId.
            var msgId = SnowflakeTool.NextId().ToString();

            //上传时
            StringBuilder requestXmlSb = new StringBuilder();
            // The request is assembled by hand as nested data, input and data elements, and values
            // are appended as they are unless noted otherwise.
            requestXmlSb.AppendLine("<data>");
            requestXmlSb.AppendLine("<input>");
            requestXmlSb.AppendLine("<data>");
            requestXmlSb.Append("<MDTRT_CERT_NO>").Append(patient[StringTable.StringLookup.Lookup(131560)]).AppendLine("</MDTRT_CERT_NO>");
            requestXmlSb.Append("<MDTRT_CERT_TYPE>").Append(patient[StringTable.StringLookup.Lookup(192648)]).AppendLine("</MDTRT_CERT_TYPE>");
            requestXmlSb.Append("<CARD_SN>").Append(cardSn).AppendLine("</CARD_SN>");
            requestXmlSb.Append("<BEGNTIME>").Append(patient[StringTable.StringLookup.Lookup(191304)]).AppendLine("</BEGNTIME>");
            requestXmlSb.Append("<CERTNO>").Append(patient.YBPatientInfo.CardCode).AppendLine("</CERTNO>");
            requestXmlSb.Append("<PSN_NAME>").Append(patient.Name).AppendLine("</PSN_NAME>");
            requestXmlSb.Append(StringTable.StringLookup.Lookup(261236)).Append(msgId).AppendLine(StringTable.StringLookup.Lookup(261262));
            // TRT_TYPE is 13 for a pre-settlement and 12 for a real one.
            requestXmlSb.Append("<TRT_TYPE>").Append(isYuJieSuan ? "13" : "12").AppendLine("</TRT_TYPE>");
            requestXmlSb.Append("<MED_TYPE>").Append(patient.YBPayType).AppendLine("</MED_TYPE>");
            requestXmlSb.Append("<CHRGBCHNO>").Append("").AppendLine("</CHRGBCHNO>");
            requestXmlSb.Append("<INSUTYPE>").Append(patient["psn_type"]).AppendLine("</INSUTYPE>");
            requestXmlSb.Append("<INSUPLC_ADMDVS>").Append(patient.InsureType).AppendLine("</INSUPLC_ADMDVS>");
            requestXmlSb.Append("<ICD_CODE>").Append(patient.ZhenDuanCode).AppendLine("</ICD_CODE>");
            requestXmlSb.Append("<ICD_NAME>").Append(patient.ZhenDuanName).AppendLine("</ICD_NAME>");
            // chuFangList[0] supplies the admitting department, doctor and date, so the list must
            // hold at least one prescription; an empty list throws here.
            requestXmlSb.Append(StringTable.StringLookup.Lookup(261752)).Append(FindDeptYBCodeById(chuFangList[0].KaiDanDeptId)).AppendLine(StringTable.StringLookup.Lookup(261774));
            requestXmlSb.Append("<ADM_DEPT_NAME>").Append(chuFangList[0].KaiDanDeptName).AppendLine("</ADM_DEPT_NAME>");
            requestXmlSb.Append(StringTable.StringLookup.Lookup(261852)).Append(chuFangList[0].KaiDanDoctorYBCode).AppendLine(StringTable.StringLookup.Lookup(261886));
            // Calls the method named by lookup 200690 on this instance through InvokeOwnMember,
            // passing the member named by lookup 200502 of the first diagnosis, or null when
            // DiagList is null; a non-null but empty DiagList throws.
            requestXmlSb.Append(StringTable.StringLookup.Lookup(261922)).Append(InvokeOwnMember(StringTable.StringLookup.Lookup(200690), patient.DiagList == null ? null : GetDynamicMember(patient.DiagList[0], StringTable.StringLookup.Lookup(200502)))).AppendLine(StringTable.StringLookup.Lookup(261952));
            requestXmlSb.Append("<CHIEF_COMPL_DESC>").Append(patient.ZhuSu).AppendLine("</CHIEF_COMPL_DESC>");
            requestXmlSb.Append("<ADM_DATE>").Append(chuFangList[0].KaiDanDate?.ToString("yyyy-MM-dd hh:mm:ss")).AppendLine("</ADM_DATE>");
            // Overwrites patient.TotalAmount with the sum of the prescription totals, e.g. 120.50
            // and 30 give 150.50; this value also feeds Cost, FundPaymentCost and YBTotalPay on
            // the result.
            patient.TotalAmount = chuFangList.Sum(c => c.TotalAmount);
            requestXmlSb.Append("<PRE_PAY>").Append(patient.TotalAmount).AppendLine("</PRE_PAY>");
            requestXmlSb.Append("<ACD_HOSP_CD>").Append(patient[StringTable.StringLookup.Lookup(174192)]).AppendLine("</ACD_HOSP_CD>");
            // Empty for a pre-settlement; a real settlement sends the current local time.
            requestXmlSb.Append("<OEPADM_DIRCT_TIME>").Append(isYuJieSuan ? "" : DateTime.Now.ToString("yyyy-MM-dd hh:mm:ss")).AppendLine("</OEPADM_DIRCT_TIME>");
            requestXmlSb.Append("<OPERATOR>").Append(((RenneZa.His.Common.His)RenneZa.His.Common.His.his).UserName).AppendLine("</OPERATOR>");

            StringBuilder zdxx = new StringBuilder();
            // Diagnosis entries are dynamically typed, so each field is read by name through
            // GetDynamicMember.
            if (patient.DiagList != null)
            {
                string noNull = "";
                foreach (var d in patient.DiagList)
                {
                    // Entries whose member under lookup 200424, turned into a string, equals
                    // lookup 804 are skipped entirely: neither written nor checked.
                    if ((GetDynamicMember(d, StringTable.StringLookup.Lookup(200424)) + "") == StringTable.StringLookup.Lookup(804))
                    {
                        continue;
                    }
                    zdxx.AppendLine("<ROW>");
                    // The code member goes through NumberUtil.ToLong before it is written.
                    zdxx.Append("<DIAG_DOCT_CODG>").Append(NumberUtil.ToLong(GetDynamicMember(d, StringTable.StringLookup.Lookup(200424)))).AppendLine("</DIAG_DOCT_CODG>");
                    zdxx.Append("<DIAG_DOCT_NAME>").Append(GetDynamicMember(d, StringTable.StringLookup.Lookup(200438))).AppendLine("</DIAG_DOCT_NAME>");
                    zdxx.Append("<DIAG_TIME>").Append(GetDynamicMember(d, StringTable.StringLookup.Lookup(200450))).AppendLine("</DIAG_TIME>");
                    zdxx.AppendLine("</ROW>");

                    // A row whose member under lookup 200438 is null or empty is still appended,
                    // but its member under lookup 200450 is collected. The collected values are
                    // joined with no separator, so entries X and Y give XY in the message thrown
                    // after the loop, before any request is sent.
                    if (string.IsNullOrEmpty(GetDynamicMember(d, StringTable.StringLookup.Lookup(200438)))) {
                        noNull += string.Format(@"{0}", (object)GetDynamicMember(d, StringTable.StringLookup.Lookup(200450)));
                    }
                }

                if (!string.IsNullOrWhiteSpace(noNull)) {
                    throw new Exception(@"错误的诊断信息：" + noNull);
                }
            }

            // All diagnosis rows are wrapped in one element, which is empty when DiagList is null.
            requestXmlSb.Append("<MATEBINFOLIST>").Append(zdxx.ToString()).AppendLine("</MATEBINFOLIST>");
            requestXmlSb.Append("<REFLVL_DIAGRET_CASE_FLAG>").Append("").AppendLine("</REFLVL_DIAGRET_CASE_FLAG>");
            requestXmlSb.Append("<VISIT_CODE>").Append("").AppendLine("</VISIT_CODE>");
            requestXmlSb.Append("<ACT_SCHNAME_CODE>").Append("").AppendLine("</ACT_SCHNAME_CODE>");
            requestXmlSb.Append("<HOSP_EXP_NO>").Append(patient.MenZhenNo).AppendLine("</HOSP_EXP_NO>");

            // The chronic disease code is sent only when YBPayType equals lookup 127012, and then
            // it must be non-blank or the call throws with the lookup 265638 message; for any
            // other pay type the element stays empty.
            string opspdiseCode = "";
            if (patient.YBPayType == StringTable.StringLookup.Lookup(127012))
            {
                opspdiseCode = patient.ChronicDiseaseCode;
                if (string.IsNullOrWhiteSpace(opspdiseCode))
                {
                    throw new Exception(StringTable.StringLookup.Lookup(265638));
                }
            }
            requestXmlSb.Append("<OPSPDISE_CODG>").Append(opspdiseCode).AppendLine("</OPSPDISE_CODG>");
            requestXmlSb.Append("<OPSPDISE_DBCAT_CODG>").Append("").AppendLine("</OPSPDISE_DBCAT_CODG>");
            requestXmlSb.Append("<OPSPDISE_HNDLMETH_SCODG>").Append("").AppendLine("</OPSPDISE_HNDLMETH_SCODG>");
            requestXmlSb.Append("<OPSPDISE_TOKN>").Append("").AppendLine("</OPSPDISE_TOKN>");


            // Second pass over the prescriptions that builds the XML fee rows; it repeats the
            // empty-list and YBItemCode checks because patients other than area type 2 never ran
            // the upload loop.
            StringBuilder fkdaxx = new StringBuilder();
            foreach (var c in chuFangList)
            {
                if (c.ChuFangItemDetails == null || c.ChuFangItemDetails.Count == 0)
                {
                    throw new YBException(@"门诊费用明细(处方列表)无内容，无法上传，处方号：" + c.ChuFangNo + " 上传失败", context);
                }
                foreach (var itemDetail in c.ChuFangItemDetails)
                {

                    if (string.IsNullOrWhiteSpace(itemDetail.YBItemCode))
                    {
                        throw new YBException(@"费用(" + itemDetail.HisItemName + @")没有维护医保编码,不允许保存", context);
                    }
                    // CountryYBCode is required only here, not in the JSON upload.
                    if (string.IsNullOrWhiteSpace(itemDetail.CountryYBCode))
                    {
                        throw new YBException(@"费用(" + itemDetail.HisItemName + @")没有维护国家准出编码,不允许保存", context);
                    }
                    fkdaxx.AppendLine("<ROW>");
                    fkdaxx.Append(@"<FEEDETL_SN>").Append(itemDetail.ItemSerialNumber).Append("</FEEDETL_SN>").AppendLine();
                    fkdaxx.Append(@"<MED_LIST_CODG>").Append(itemDetail.HisItemCode).Append("</MED_LIST_CODG>").AppendLine();
                    fkdaxx.Append(@"<MEDINS_LIST_CODG>").Append(itemDetail.HisItemName).Append("</MEDINS_LIST_CODG>").AppendLine();
                    fkdaxx.Append(@"<ORI_MEDINS_LIST_CODG>").Append(itemDetail.YBItemCode).Append("</ORI_MEDINS_LIST_CODG>").AppendLine();
                    // Only the item name goes through SecurityElement.Escape, which turns
                    // less-than, greater-than, ampersand and both quote characters into entities;
                    // the other values in a row are appended as they are.
                    fkdaxx.Append(@"<ORI_MEDINS_LIST_CODG_NAME>").Append(System.Security.SecurityElement.Escape(itemDetail.YBItemName)).Append("</ORI_MEDINS_LIST_CODG_NAME>").AppendLine();
                    fkdaxx.Append(@"<UPLOADEND_ITEMCODE>").Append(itemDetail.HilistType).Append("</UPLOADEND_ITEMCODE>").AppendLine();
                    // GetMedInvoItemType maps YBType to a fee category; a blank result throws, and
                    // the partly built row is never sent because the exception ends the call.
                    var itemType = GetMedInvoItemType(itemDetail.YBType);
                    if (string.IsNullOrWhiteSpace(itemType))
                    {
                        throw new YBException(@"费用(" + itemDetail.HisItemName + @")没有维护费用大类,不允许保存", context);
                    }
                    fkdaxx.Append(@"<MED_CHRGITM_TYPE>").Append(itemType).Append("</MED_CHRGITM_TYPE>").AppendLine();
                    fkdaxx.Append(@"<PRIC>").Append(itemDetail.UnitPrice).Append("</PRIC>").AppendLine();
                    fkdaxx.Append(@"<CNT>").Append(itemDetail.Quantity).Append("</CNT>").AppendLine();
                    // The line total comes from NumberUtil.GetTotalAmount, given unit price,
                    // quantity and 2, not from the item's own TotalAmount.
                    fkdaxx.Append(@"<DET_ITEM_FEE_SUMAMT>").Append(NumberUtil.GetTotalAmount(itemDetail.UnitPrice, itemDetail.Quantity, 2)).Append("</DET_ITEM_FEE_SUMAMT>").AppendLine();
                    fkdaxx.Append(@"<MEDC_USE_FRQU_CODG>").Append(itemDetail.JiXing).Append("</MEDC_USE_FRQU_CODG>").AppendLine();
                    fkdaxx.Append(@"<MEDC_USED_FRQU_NAME>").Append("").Append("</MEDC_USED_FRQU_NAME>").AppendLine();
                    fkdaxx.Append(@"<ONCE_DCTAMT>").Append("").Append("</ONCE_DCTAMT>").AppendLine();
                    fkdaxx.Append(@"<MEDC_USE_DOSCOND_DCMP>").Append(itemDetail.GuiGe).Append("</MEDC_USE_DOSCOND_DCMP>").AppendLine();
                    fkdaxx.Append(@"<GEAR>").Append(itemDetail.Company).Append("</GEAR>").AppendLine();
                    fkdaxx.Append(@"<MEMO>").Append("").Append("</MEMO>").AppendLine();
                    fkdaxx.Append(@"<FEEDETL_OCUR_TIME>").Append(c.KaiDanDate?.ToString("yyyy-MM-dd hh:mm:ss")).Append("</FEEDETL_OCUR_TIME>").AppendLine();
                    fkdaxx.Append(StringTable.StringLookup.Lookup(261752)).Append(FindDeptYBCodeById(c.KaiDanDeptId)).Append(StringTable.StringLookup.Lookup(261774)).AppendLine();
                    fkdaxx.Append(StringTable.StringLookup.Lookup(261852)).Append(c.KaiDanDoctorYBCode).Append(StringTable.StringLookup.Lookup(261886)).AppendLine();
                    fkdaxx.Append(StringTable.StringLookup.Lookup(261922)).Append(c.KaiDanDoctorYBCode).Append(StringTable.StringLookup.Lookup(261952)).AppendLine();
                    fkdaxx.Append(@"<OPERATOR>").Append(context.GetInput(InputProperty.UserName)).Append("</OPERATOR>").AppendLine();
                    fkdaxx.Append(StringTable.StringLookup.Lookup(266738)).Append(DateTime.Now.ToString("yyyy-MM-dd hh:mm:ss")).Append(StringTable.StringLookup.Lookup(266762)).AppendLine();

                    // Area type 2 rows take their pricing fields from the 3203 reply; other rows
                    // carry department, doctor, list type and approval fields taken straight from
                    // the prescription and item.
                    if (patient.YBPatientInfo.AreaType == 2)
                    {
                        // string.Equals is an exact, case-sensitive match and the first matching
                        // reply is used; an item missing from the reply throws rather than
                        // producing a row without pricing.
                        var zyItemResp = ybUploadCostInfoList.FirstOrDefault(t => string.Equals(t.ItemSerialNumber, itemDetail.ItemSerialNumber));
                        if (zyItemResp == null)
                        {
                            throw new YBException(@"费用(" + itemDetail.HisItemName + @")在医保端没查询到费用信息", context);
                        }
                        // Math.Round on a decimal rounds half to even by default, so 12.345
                        // becomes 12.34 and 12.355 becomes 12.36.
                        fkdaxx.Append(@"<PRIC_UPLMT_AMT>").Append(Math.Round(zyItemResp.Pric_Uplmt_Amt, 2)).Append("</PRIC_UPLMT_AMT>").AppendLine();
                        fkdaxx.Append(@"<SELFPAY_PROP>").Append(zyItemResp.Selfpay_Prop).Append("</SELFPAY_PROP>").AppendLine();
                        fkdaxx.Append(@"<INSCP_SCP_AMT>").Append(zyItemResp.Inscp_Scp_Amt).Append("</INSCP_SCP_AMT>").AppendLine();
                        fkdaxx.Append(@"<PRESELFPAY_AMT>").Append(zyItemResp.Preselfpay_Amt).Append("</PRESELFPAY_AMT>").AppendLine();
                        // The fund amount is the item total minus Inscp_Scp_Amt, Preselfpay_Amt
                        // and Overlmt_Amt, e.g. 100 − 20 − 10 − 5 gives 65.
                        decimal FundPaymentSumamt2 = zyItemResp.Total_Amount - zyItemResp.Inscp_Scp_Amt - zyItemResp.Preselfpay_Amt - zyItemResp.Overlmt_Amt;
                        fkdaxx.Append(@"<FUND_PAYSUMAMT>").Append(FundPaymentSumamt2).Append("</FUND_PAYSUMAMT>").AppendLine();
                        fkdaxx.Append(@"<OVERLMT_SELFPAY>").Append(zyItemResp.Overlmt_Amt).Append("</OVERLMT_SELFPAY>").AppendLine();
                        fkdaxx.Append(@"<LVL>").Append(NumberUtil.ToInt(zyItemResp.Chrgitm_Lv, 0)).Append("</LVL>").AppendLine();
                    }
                    else
                    {
                        // These rows send the department ids as stored, not the codes from
                        // FindDeptYBCodeById that the shared elements above use.
                        fkdaxx.Append(@"<DRORD_DEPT_CODE>").Append(c.KaiDanDeptId).Append("</DRORD_DEPT_CODE>").AppendLine();
                        fkdaxx.Append(@"<DRORD_DEPT_NAME>").Append(c.KaiDanDeptName).Append("</DRORD_DEPT_NAME>").AppendLine();
                        fkdaxx.Append(@"<DRORD_PSN_CODE>").Append(c.KaiDanDoctorYBCode).Append("</DRORD_PSN_CODE>").AppendLine();
                        fkdaxx.Append(@"<DRORD_PSN_NAME>").Append(c.KaiDanDoctorName).Append("</DRORD_PSN_NAME>").AppendLine();

                        fkdaxx.Append(@"<EXE_DEPT_CODE>").Append(c.JieDanDeptId).Append("</EXE_DEPT_CODE>").AppendLine();
                        fkdaxx.Append(@"<EXE_DEPT_NAME>").Append(c.JieDanDeptName).Append("</EXE_DEPT_NAME>").AppendLine();
                        fkdaxx.Append(@"<EXE_PSN_CODE>").Append(c.JieDanDoctorId).Append("</EXE_PSN_CODE>").AppendLine();
                        fkdaxx.Append(@"<EXE_PSN_NAME>").Append(c.JieDanDoctorName).Append("</EXE_PSN_NAME>").AppendLine();

                        // Reads the first ParamArr entry here, whereas the JSON upload reads the
                        // second; a blank value falls back to lookup 804.
                        fkdaxx.Append(@"<LIST_TYPE>").Append(string.IsNullOrWhiteSpace(itemDetail.ParamArr[0]) ? StringTable.StringLookup.Lookup(804) : itemDetail.ParamArr[0]).Append("</LIST_TYPE>").AppendLine();
                        fkdaxx.Append(@"<PRSC_DR_CERTNO>").Append(c.KaiDanDoctorIdNo).Append("</PRSC_DR_CERTNO>").AppendLine();
                        fkdaxx.Append(@"<LMT_USED_FLAG>").Append(itemDetail.ShenPiFalg).Append("</LMT_USED_FLAG>").AppendLine();
                    }
                    fkdaxx.AppendLine("</ROW>");
                }
            }
            // After the fee rows the elements are fixed: empty, or lookup constants, except the
            // one chosen by pay type.
            requestXmlSb.Append("<FEEDETAILS>").Append(fkdaxx.ToString()).AppendLine("</FEEDETAILS>");
            requestXmlSb.Append(StringTable.StringLookup.Lookup(263062)).Append("").AppendLine(StringTable.StringLookup.Lookup(263088));
            requestXmlSb.Append(StringTable.StringLookup.Lookup(263116)).Append("").AppendLine(StringTable.StringLookup.Lookup(263142));
            requestXmlSb.Append(StringTable.StringLookup.Lookup(263170)).Append(StringTable.StringLookup.Lookup(804)).AppendLine(StringTable.StringLookup.Lookup(263208));
            requestXmlSb.Append(StringTable.StringLookup.Lookup(263248)).Append(StringTable.StringLookup.Lookup(804)).AppendLine(StringTable.StringLookup.Lookup(263290));
            requestXmlSb.Append(StringTable.StringLookup.Lookup(263334)).Append(StringTable.StringLookup.Lookup(125596)).AppendLine(StringTable.StringLookup.Lookup(263370));
            requestXmlSb.Append(StringTable.StringLookup.Lookup(263408)).Append("").AppendLine(StringTable.StringLookup.Lookup(263452));
            requestXmlSb.Append(StringTable.StringLookup.Lookup(263498)).Append(StringTable.StringLookup.Lookup(798)).AppendLine(StringTable.StringLookup.Lookup(263532));
            requestXmlSb.Append(StringTable.StringLookup.Lookup(263568)).Append("").AppendLine(StringTable.StringLookup.Lookup(263604));
            // Holds lookup 804 for the same pay type that requires a chronic disease code above,
            // and lookup 798 for any other.
            requestXmlSb.Append(StringTable.StringLookup.Lookup(263642)).Append(patient.YBPayType == StringTable.StringLookup.Lookup(127012) ? StringTable.StringLookup.Lookup(804) : StringTable.StringLookup.Lookup(798)).AppendLine(StringTable.StringLookup.Lookup(263696));
            requestXmlSb.Append(StringTable.StringLookup.Lookup(263752)).Append("").AppendLine(StringTable.StringLookup.Lookup(263778));
            requestXmlSb.Append(StringTable.StringLookup.Lookup(263806)).Append("").AppendLine(StringTable.StringLookup.Lookup(263838));
            // Area type 1 adds a further block of elements, all of them empty.
            if (patient.YBPatientInfo.AreaType == 1)
            {
                requestXmlSb.Append(StringTable.StringLookup.Lookup(263872)).Append("").AppendLine(StringTable.StringLookup.Lookup(263912));
                requestXmlSb.Append(StringTable.StringLookup.Lookup(263954)).Append("").AppendLine(StringTable.StringLookup.Lookup(263992));
                requestXmlSb.Append(StringTable.StringLookup.Lookup(264032)).Append("").AppendLine(StringTable.StringLookup.Lookup(264068));
                requestXmlSb.Append(StringTable.StringLookup.Lookup(264106)).Append("").AppendLine(StringTable.StringLookup.Lookup(264146));
                requestXmlSb.Append(StringTable.StringLookup.Lookup(264188)).Append("").AppendLine(StringTable.StringLookup.Lookup(264238));
                requestXmlSb.Append(StringTable.StringLookup.Lookup(264290)).Append("").AppendLine(StringTable.StringLookup.Lookup(264344));
                requestXmlSb.Append(StringTable.StringLookup.Lookup(264400)).Append("").AppendLine(StringTable.StringLookup.Lookup(264440));
                requestXmlSb.Append(StringTable.StringLookup.Lookup(264482)).Append("").AppendLine(StringTable.StringLookup.Lookup(264530));
                requestXmlSb.Append(StringTable.StringLookup.Lookup(264580)).Append("").AppendLine(StringTable.StringLookup.Lookup(264616));
                requestXmlSb.Append(StringTable.StringLookup.Lookup(264654)).Append("").AppendLine(StringTable.StringLookup.Lookup(264694));
                requestXmlSb.Append(StringTable.StringLookup.Lookup(264736)).Append("").AppendLine(StringTable.StringLookup.Lookup(264784));
            }
            requestXmlSb.AppendLine("</data>");
            requestXmlSb.AppendLine("</input>");
            requestXmlSb.AppendLine("</data>");

            exception = null;
            // The business type depends on pre-settlement; lookup 264834, used for a real
            // settlement, is the value MenZhenJieSuanUndo later compares against.
            busType = isYuJieSuan ? StringTable.StringLookup.Lookup(264846) : StringTable.StringLookup.Lookup(264834);
            respXml = null;

            // The personal number travels as a header entry rather than inside the XML body.
            Dictionary<string, object> prm = new Dictionary<string, object>();
            prm["psn_no"] = patient.GeRenCode;

           string reqXml = requestXmlSb.ToString();
           // Both text replacements run on the finished string after every value has been
           // appended, so they also act on matching text inside patient or item values.
           reqXml=reqXml.Replace("OEPADM_DIRCT_TIME", "OEPADM_DIRCT_TIME type=\"date\"");

           reqXml = reqXml.Replace("STRUCT_BODY", "");

            // The service code is lookup 224854 for a pre-settlement and lookup 224868 otherwise;
            // a returned exception is thrown before the reply is parsed.
            exception = CallServiceYD(context, busType, isYuJieSuan ? StringTable.StringLookup.Lookup(224854) : StringTable.StringLookup.Lookup(224868),
                reqXml, ref respXml, patient.YBPatientInfo.CenterCode, headerDict: prm);
                if (exception != null)
                    throw exception;

                // The reply is XML, and each child of SOURCE_DATA is mapped onto the same result
                // object, so with several children the last one's values, properties and
                // Jsxx01List remain.
                XElement resultNode = XElement.Parse(respXml).Element("SOURCE_DATA");
                foreach (var inputNode in resultNode?.Elements())
                {
            //支付
            jiesuan.YiBaoDengJiId = msgId;
            jiesuan.GeRenCode = patient.GeRenCode;
            // GetXElementValue reads a child by name and is given an empty default; amount fields
            // are then passed through NumberUtil.ToDecimal.
            jiesuan.Name = GetXElementValue(inputNode, "psn_name", "");
            jiesuan.IDType = patient.YBPatientInfo.IDType;
            jiesuan.IDNo = GetXElementValue(inputNode, "certno", "");
            jiesuan.InsureType = GetXElementValue(inputNode, "insutype", "");
            jiesuan.XianZhong = GetXElementValue(inputNode, "psn_type", "");
            jiesuan.SetlTime = GetXElementValue(inputNode, "act_setl_microsdatetime_valu", "");

            // Pay type and total come from the request side, not from the reply.
            jiesuan.YBPayType = patient.YBPayType;
            jiesuan.Cost = patient.TotalAmount;
            jiesuan.YBTongChouCost = NumberUtil.ToDecimal(GetXElementValue(inputNode, "fund_pay_sumamt", ""));
            jiesuan.YBBigCost = NumberUtil.ToDecimal(GetXElementValue(inputNode, "hifp_pay", ""));
            jiesuan.YBOtherCost = NumberUtil.ToDecimal(GetXElementValue(inputNode, "oth_gdn_item_codg", ""));
            jiesuan.YBGeRenCost = NumberUtil.ToDecimal(GetXElementValue(inputNode, "acct_pay", ""));//个人医保账户支出合计
            jiesuan.GeRenCash = NumberUtil.ToDecimal(GetXElementValue(inputNode, "psn_cash_pay", ""));
            jiesuan.GeRenBalance = NumberUtil.ToDecimal(GetXElementValue(inputNode, "acct_mulaid_pay", ""));//个人账户共济支付总额


            // RNArray is positional, so readers depend on each index keeping its reply field;
            // medfee_sumamt fills slots 0, 12 and 19, and overlmt_selfpay fills 10 and 13.
            jiesuan.RNArray[0] = NumberUtil.ToDecimal(GetXElementValue(inputNode, "medfee_sumamt", ""));
            jiesuan.RNArray[1] = NumberUtil.ToDecimal(GetXElementValue(inputNode, "fund_pay_sumamt", ""));
            jiesuan.RNArray[2] = NumberUtil.ToDecimal(GetXElementValue(inputNode, "acct_pay", ""));
            // hifp_pay goes into slot 3 or slot 4 by insurance type: for 310, 390 or 590, slot 3
            // is 0 and slot 4 holds it; for any other type, e.g. 391, slot 3 holds it and slot 4
            // is 0.
            jiesuan.RNArray[3] = @"310,390,590".Split(',').Contains(jiesuan.InsureType) ? 0 : NumberUtil.ToDecimal(GetXElementValue(inputNode, "hifp_pay", ""));
            jiesuan.RNArray[4] = @"310,390,590".Split(',').Contains(jiesuan.InsureType) ? NumberUtil.ToDecimal(GetXElementValue(inputNode, "hifp_pay", "")) : 0;
            jiesuan.RNArray[5] = NumberUtil.ToDecimal(GetXElementValue(inputNode, StringTable.StringLookup.Lookup(259078), ""));
            jiesuan.RNArray[6] = NumberUtil.ToDecimal(GetXElementValue(inputNode, "fund_pay_type", ""));
            // The child list named by lookup 259140 is optional; when it is absent or empty, slot
            // 7 stays unset and otherFundPayItems stays empty, which serialises to [].
            IEnumerable<XElement> acctInfoList = inputNode.Element(StringTable.StringLookup.Lookup(259140))?.Elements();
            List<Dictionary<string, object>> otherFundPayItems = new List<Dictionary<string, object>>();
            if (acctInfoList != null && acctInfoList.Count() > 0)
            {
                foreach (XElement childNode in acctInfoList)
                {
                    // Slot 7 is set only from a child whose type field equals lookup 115288; when
                    // several match, the last one wins.
                    if (string.Equals(GetXElementValue(childNode, StringTable.StringLookup.Lookup(259162), ""), StringTable.StringLookup.Lookup(115288)))
                    {
                        jiesuan.RNArray[7] = NumberUtil.ToDecimal(GetXElementValue(childNode, StringTable.StringLookup.Lookup(259202), ""));
                    }
                    string fundPayType = GetXElementValue(childNode, StringTable.StringLookup.Lookup(259162), "");
                    string fundPaySum = GetXElementValue(childNode, StringTable.StringLookup.Lookup(259228), "");
                    string fundPayBalance = GetXElementValue(childNode, StringTable.StringLookup.Lookup(259268), "");
                    string fundPayAcct = GetXElementValue(childNode, StringTable.StringLookup.Lookup(259202), "");
                    // Every child, matching or not, adds one dictionary of four string values,
                    // serialised to JSON further down.
                    otherFundPayItems.Add(new Dictionary<string, object>
                    {
                        { StringTable.StringLookup.Lookup(259162), fundPayType },
                        { StringTable.StringLookup.Lookup(259228), fundPaySum },
                        { StringTable.StringLookup.Lookup(259268), fundPayBalance },
                        { StringTable.StringLookup.Lookup(259202), fundPayAcct }
                    });
                }
            }
            jiesuan.RNArray[8] = NumberUtil.ToDecimal(GetXElementValue(inputNode, "inscp_scp_amt", ""));
            jiesuan.RNArray[9] = NumberUtil.ToDecimal(GetXElementValue(inputNode, "preselfpay_amt", ""));
            jiesuan.RNArray[10] = NumberUtil.ToDecimal(GetXElementValue(inputNode, "overlmt_selfpay", ""));
            jiesuan.RNArray[11] = NumberUtil.ToDecimal(GetXElementValue(inputNode, StringTable.StringLookup.Lookup(259500), ""));
            // Total medical fee minus YBGeRenCost, e.g. 300 − 50 gives 250; this depends on
            // YBGeRenCost having been assigned above.
            jiesuan.RNArray[12] = NumberUtil.ToDecimal(GetXElementValue(inputNode, "medfee_sumamt", "")) - jiesuan.YBGeRenCost;
            jiesuan.RNArray[13] = NumberUtil.ToDecimal(GetXElementValue(inputNode, "overlmt_selfpay", ""));
            jiesuan.RNArray[14] = 0;
            jiesuan.RNArray[15] = NumberUtil.ToDecimal(GetXElementValue(inputNode, "part_rule_distb_amt", ""));
            jiesuan.RNArray[16] = 0;
            jiesuan.RNArray[17] = NumberUtil.ToDecimal(GetXElementValue(inputNode, "retamt", ""));
            jiesuan.RNArray[18] = NumberUtil.ToDecimal(GetXElementValue(inputNode, StringTable.StringLookup.Lookup(259500), ""));
            jiesuan.RNArray[19] = NumberUtil.ToDecimal(GetXElementValue(inputNode, "medfee_sumamt", ""));
            // Patient values use ?. and ??, so a missing entry becomes an empty string in RCArray.
            jiesuan.RCArray[0] = patient["ZhuYuanHao"]?.ToString() ?? "";
            jiesuan.RCArray[1] = "3";
            jiesuan.RCArray[2] = GetXElementValue(inputNode, "psn_type", "");
            jiesuan.RCArray[3] = patient["cvlserv_flag"]?.ToString() ?? "";
            jiesuan.RCArray[4] = patient[StringTable.StringLookup.Lookup(131560)]?.ToString() ?? "";
            jiesuan.RCArray[5] = "";
            jiesuan.RCArray[6] = "";
            jiesuan.RCArray[7] = patient[StringTable.StringLookup.Lookup(174192)]?.ToString() ?? "";
            jiesuan.RCArray[8] = GetXElementValue(inputNode, "ipt_medcasno", "");
            jiesuan.RCArray[9] = patient[StringTable.StringLookup.Lookup(192648)]?.ToString() ?? "";
            jiesuan.RCArray[10] = patient[StringTable.StringLookup.Lookup(191236)]?.ToString() ?? "";
            jiesuan.RCArray[11] = GetXElementValue(inputNode, "oupamt_acmlt_bal", "");
            jiesuan.RCArray[12] = GetXElementValue(inputNode, "psn_pay_limit", "");
            jiesuan.RCArray[14] = patient.YBPatientInfo.AreaType.ToString() ?? "";
            jiesuan.RCArray[15] = patient.YBPatientInfo.CenterCode;
            // TotalAmount minus the reply's psn_cash_pay, e.g. 150.50 − 40.50 gives 110.00;
            // YBTotalPay below subtracts GeRenCash from Cost, which hold the same two inputs, so
            // both fields end with the same value.
            jiesuan.FundPaymentCost = patient.TotalAmount - NumberUtil.ToDecimal(GetXElementValue(inputNode, "psn_cash_pay", ""));
            jiesuan.HospitalPay = NumberUtil.ToDecimal(GetXElementValue(inputNode, StringTable.StringLookup.Lookup(259078), ""));
            jiesuan.YBTotalPay = jiesuan.Cost - jiesuan.GeRenCash;

            //调用医保的成功后，写医保结算信息
            string ybJieSuanId = GetXElementValue(inputNode, "setl_id", "");
            // setl_id is written back into the patient's indexer, onto the result and as the
            // property group id.
            patient["ybJieSuanId"] = ybJieSuanId;
            jiesuan.YBJieSuanId = ybJieSuanId;
            jiesuan.YiBaoDengJiId = msgId;
            jiesuan.Properties = new List<YBJieSuanPropertyGroup>();
            YBJieSuanPropertyGroup group = new YBJieSuanPropertyGroup();
            group.Id = ybJieSuanId;
            group.Name = "结算信息";
            // Every child of the result node becomes a property named after the element;
            // XElement.Value joins the text of all descendants, so a nested element is stored as
            // its concatenated text.
            foreach (var child in inputNode.Elements())
            {
                AddGroupProperty<YBProperty>(group, child.Name.ToString(), child.Value);
            }
            // The fund items gathered above are serialised once and stored both in RCArray slot 13
            // and as an extra property named media_val_det.
            string media_val_det = Newtonsoft.Json.JsonConvert.SerializeObject(otherFundPayItems);
            jiesuan.RCArray[13] = media_val_det;
            AddGroupProperty<YBProperty>(group, "media_val_det", media_val_det);
            jiesuan.Properties.Add(group);

            // Holds the 3203 reply entries, so it is empty for patients other than area type 2.
            jiesuan.CostDetailList = ybUploadCostInfoList;

            //写入门诊结算表
            jiesuan.Jsxx01List = new List<YbMzJsxx01>();
            // GetMzJs01 receives the finished result, so it has to run after every field above is
            // set; it also gets this plug's ID, the visit number and the pay type.
            var jiesuan_Jsxx01 = YBCommUtil.GetMzJs01(GzOrgYbPlug.ID.ToString(), patient.MenZhenNo, patient.YBPayType, jiesuan);
            jiesuan.Jsxx01List.Add(jiesuan_Jsxx01);
            }

            // On success the filled result is returned; every failure above leaves by an exception
            // instead.
            return jiesuan;
        }
        /// <summary>
        /// 门诊退收费
        /// </summary>
        /// <param name="patient"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override List<YbMzJsxx01> MenZhenJieSuanRefund(YBMenZhenPatient patient)
        {
            // Non-Yd patients go to the base refund, whose return value is discarded; this method
            // returns null on both paths.
            if (!IsYdPatient(patient.AreaType.ToString()))
            {
                base.MenZhenJieSuanRefund(patient);
                return null;
            }

            //上传的xml
            StringBuilder requestXmlSb = new StringBuilder();
            // The body carries the settlement id and registration id from the patient, plus the
            // operator name from the global His instance.
            requestXmlSb.AppendLine("<data>");
            requestXmlSb.AppendLine("<input>");
            requestXmlSb.AppendLine("<data>");
            requestXmlSb.Append("<setl_id>").Append(patient.YBJieSuanId).AppendLine("</setl_id>");
            requestXmlSb.Append(StringTable.StringLookup.Lookup(261236)).Append(patient.YiBaoDjId).AppendLine(StringTable.StringLookup.Lookup(261262));
            requestXmlSb.Append("<OPERATOR>").Append(((RenneZa.His.Common.His)RenneZa.His.Common.His.his).UserName).AppendLine("</OPERATOR>");
            requestXmlSb.AppendLine("</data>");
            requestXmlSb.AppendLine("</input>");
            requestXmlSb.AppendLine("</data>");
            string busType = StringTable.StringLookup.Lookup(127354), respXml = "";

            Dictionary<string, object> prm = new Dictionary<string, object>();
            prm["psn_no"] = patient.GeRenCode;

            // The personal number again goes as a header; a returned exception is thrown,
            // otherwise null is returned.
            var exception = CallServiceYD(context, busType, StringTable.StringLookup.Lookup(268132), requestXmlSb.ToString(), ref respXml, patient.YBCenterCode, headerDict: prm);
            if (exception != null)
                throw exception;


            return null;
        }

        /// <summary>
        /// 费用录入撤销
        /// </summary>
        /// <param name="patient"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void MenZhenJieSuanUndo(YBMenZhenPatient patient)
        {
          // InitBuss runs before the check, so it applies on both the base path and the path
          // below.
          InitBuss(patient.YBPatientInfo.AreaType, null);
          if (!IsYdPatient(patient.YBPatientInfo.AreaType.ToString()))
          {
              base.MenZhenJieSuanUndo(patient);
              return;
          }

          string grbm = patient.GeRenCode;
          // Two values are read from context under lookup keys; the first decides whether anything
          // is sent.
          object fykd = context[StringTable.StringLookup.Lookup(264914)];
          object kzbz = context[StringTable.StringLookup.Lookup(264938)];
          // The undo service is called only when the first value equals lookup 264834, the
          // business type MenZhenJieSuan uses for a real settlement; any other value, null
          // included, leaves this method with nothing to do for Yd patients.
          if (object.Equals(fykd, StringTable.StringLookup.Lookup(264834)))
          {
              //使用结算撤销
              Dictionary<string, object> extra = new Dictionary<string, object>()
              {
                  {StringTable.StringLookup.Lookup(264914), fykd},
                  {StringTable.StringLookup.Lookup(264938), kzbz},
                  {"psn_no",grbm} //个人编号
              };
              YBException exception = null;
              string respXml = null;
              string busType = StringTable.StringLookup.Lookup(129820);
              exception = GzOrgYbPlug.CallServiceYD(context, busType, StringTable.StringLookup.Lookup(268148), "", ref respXml, patient.YBCenterCode, headerDict: extra);
              if (exception != null)
                  throw exception;
          }
        }
        /// <summary>
        ///     【门诊结算单打印】
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void PrintJieSuanDan(YBMenZhenPatient patient)
        {
            if (!IsYdPatient(patient.AreaType.ToString()))
            {
                base.PrintJieSuanDan(patient);
                return;
            }

            // Report parameters are the settlement id, print type 1, the center code, and a region
            // name from GetInsuplcAdmdvsName, which receives an empty string when the center code
            // is null.
            Dictionary<string, object> param = new Dictionary<string, object>();
            param["yBSettleld"] = patient.YBJieSuanId;
            param["PrintType"] = 1;
            param["areaCode"] = patient.YBCenterCode;
            param["region"] = GetInsuplcAdmdvsName(patient.YBCenterCode??"");
            ReportHelper.Print(StringTable.StringLookup.Lookup(268168), param, true);
        }

        /// <summary>
        /// Reads a member by name from an object whose type is known only at run time, using the C#
        /// runtime binder with this class as the access context. A new call site is built on every
        /// call, so no binding is cached between calls, and the dynamic result is converted by
        /// callers with NumberUtil or string concatenation.
        /// </summary>
        private static dynamic GetDynamicMember(object target, string memberName)
        {
            var site = CallSite<Func<CallSite, object, object>>.Create(
                Microsoft.CSharp.RuntimeBinder.Binder.GetMember(CSharpBinderFlags.None, memberName, typeof(GzOrgYbMzYdPlug),
                    new[] { CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null) }));
            return site.Target(site, target);
        }

        /// <summary>
        /// Calls a method by name on this instance with one argument through the runtime binder.
        /// The instance is bound by its compile-time type and the argument by its runtime type, so
        /// overload choice follows what the argument actually is; a null argument, as the request
        /// builder passes when DiagList is null, still goes through the binder.
        /// </summary>
        private dynamic InvokeOwnMember(string memberName, object argument)
        {
            var site = CallSite<Func<CallSite, GzOrgYbMzYdPlug, object, object>>.Create(
                Microsoft.CSharp.RuntimeBinder.Binder.InvokeMember(CSharpBinderFlags.None, memberName, null, typeof(GzOrgYbMzYdPlug),
                    new[]
                    {
                        CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType, null),
                        CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)
                    }));
            return site.Target(site, this, argument);
        }
    }
}
