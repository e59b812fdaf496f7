/*
 * Routes Guizhou inpatient insurance operations by patient type. For settlement undo, refund and
 * settlement-sheet printing, a patient whose AreaType fails IsYdPatient gets the inherited
 * behaviour, and every other patient goes through the YD service path built here. Cost-detail
 * upload switches on the context's mdtrt_cert_type value. The request helpers send either a
 * concatenated XML fragment through CallServiceYD or a nested dictionary through CallService. They
 * throw any YBException the call returns, so callers see failures as exceptions rather than return
 * values.
 */
using log4net;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Data;
using System.Runtime.CompilerServices;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.His.Common.Helper;
using RenneZa.His.YiBao.Exceptions;
using RenneZa.His.YiBao.Model;
using RenneZa.His.YiBao.Util;

namespace RenneZa.His.YiBao.Plug.GuiZhou
{
    public partial class GuiZhouInpatientPlug : GzOrgYbPlug
    {

        /// <summary>
        /// For YD patients, undoing a settlement is handled exactly as a refund; everyone else gets
        /// the base undo.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void ZhuYuanJieSuanUndo(YBZhuYuanPatient patient)
        {
            if (!IsYdPatient(patient.AreaType.ToString()))
            {
                base.ZhuYuanJieSuanUndo(patient);
                return;
            }
            ZhuYuanJieSuanRefund(patient);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void ZhuYuanJieSuanRefund(YBZhuYuanPatient patient)
        {

            // The type check is repeated here because the refund can also be called directly, not
            // only through ZhuYuanJieSuanUndo.
            if (!IsYdPatient(patient.AreaType.ToString()))
            {
                base.ZhuYuanJieSuanRefund(patient);
                return;
            }
            // Builds the setl_id, psn_no and opter_name elements from the stored settlement id,
            // the insurance person id and the logged-in HIS user; BuildDataInputsInputXml then
            // wraps the fragment into the full input document.
            string input = "";
            input += "<setl_id>" + patient.YBJieSuanId + "</setl_id>";
            input += "<psn_no>" + patient.YiBaoId + "</psn_no>";
            input += "<opter_name>" + Common.His.his.UserName + "</opter_name>";
            input = BuildDataInputsInputXml(input);
            YBException ybError = null;
            string respXml = null;
            string sBody = "";
            ybError = null;
            respXml = null;
            sBody = "1502";
            // Sent as infno "1502" with the "write" info name, routed by the patient's
            // insured-place division code, with YiBaoPatientId passed as extra data.
            ybError = GzOrgYbPlug.CallServiceYD(context: base.context, infno: sBody, infoName: "write", input_xml: input, result: ref respXml, patient.InsuplcAdmdvs, false, "", false, new Dictionary<string, object> {
        {
            "YiBaoPatientId",
            patient.YiBaoPatientId
        }
    });
            // The error is thrown before any local change, so if the remote refund fails, the
            // discharge state and stored cost details stay as they were.
            if (ybError != null)
            {
                throw ybError;
            }
            string.IsNullOrEmpty(GetOutputXmlOne(respXml).Element("setlinfo")?.Value);
            // Only after the remote refund succeeds is the discharge undone locally and the
            // uploaded cost details deleted, in that order.
            ChuYuanUndo(patient);
            DeleteZhuYuanCostDetail(patient);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void UploadCaseCostDetail(YBUploadCostDetail uploadCostDetail)
        {
            // The null-conditional means a null mdtrt_cert_type value falls through to the base
            // upload instead of throwing.
            if ("1609A".Equals(base.context["mdtrt_cert_type"]?.ToString()))
            {
                UploadCaseCostDetail1609A(uploadCostDetail);
                return;
            }
            base.UploadCaseCostDetail(uploadCostDetail);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void PrintZhuYuanJieSuanDan(YBZhuYuanPatient patient)
        {
            if (!IsYdPatient(patient.AreaType.ToString()))
            {
                base.PrintZhuYuanJieSuanDan(patient);
                return;
            }
            // The report gets the settlement id, the stay length computed by BuildRuYuanDays from
            // the parsed admission time and the discharge date, both raw times and the
            // insured-place division.
            Dictionary<string, object> reportParams = new Dictionary<string, object>();
            reportParams["setl_id"] = patient.YBJieSuanId;
            reportParams["days"] = HisUtils.BuildRuYuanDays(DateTimeUtil.GetDateTime(patient.RuYuanDateTime), patient.ChuYuanDate);
            reportParams["ryTime"] = patient.RuYuanDateTime;
            reportParams["cyTime"] = patient.ChuYuanDate;
            reportParams["admdvs"] = patient.InsuplcAdmdvs;
            // The lookup receives an empty string when the division is null, while the admdvs
            // parameter above keeps the raw value.
            reportParams["admdvsName"] = GetInsuplcAdmdvsName(patient.InsuplcAdmdvs ?? "");
            ReportHelper.Print("INJBZhuYuanJieSuanDan_GZ", reportParams, true, null, null, null, 1);
        }


        #region 通用服务
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string Request1401(YBContext context, YBPatient ybPatient)
        {
            // Each value is read through the patient's indexer, so a null entry becomes empty
            // element content: concatenating null yields "". card_info is always sent empty.
            string input = "";
            input += "<mdtrt_cert_type>" + ybPatient["MdtrtCertType"]?.ToString() + "</mdtrt_cert_type>";
            input += "<mdtrt_cert_no>" + ybPatient["MdtrtCertNo"]?.ToString() + "</mdtrt_cert_no>";
            input += "<card_info></card_info>";
            input += "<mdtrt_id>" + ybPatient["MdtrtId"]?.ToString() + "</mdtrt_id>";
            input += "<psn_no>" + ybPatient["PsnNo"]?.ToString() + "</psn_no>";
            input += "<begntime>" + ybPatient["Begntime"]?.ToString() + "</begntime>";
            input += "<med_type>" + ybPatient["MedType"]?.ToString() + "</med_type>";
            input = BuildDataInputsInputXml(input);
            YBException ybError = null;
            string respXml = null;
            string sBody = "1401";
            // A "read" call routed by the patient's CenterCode; the raw response XML is returned
            // unparsed, and parsing is left to the caller.
            ybError = GzOrgYbPlug.CallServiceYD(context: context, infno: sBody, infoName: "read", input_xml: input, result: ref respXml, ybPatient.CenterCode, false, "", false, new Dictionary<string, object> {
        {
            "YiBaoPatientId",
            ybPatient.Id
        }
    });
            if (ybError != null)
            {
                throw ybError;
            }
            return respXml;
        }
        #endregion

        #region 诊间结算

        [MethodImpl(MethodImplOptions.NoInlining)]
        private JArray Request2361(YBZhuYuanPatient patient, List<YBZhuYuanCostDetailItem> detailList)
        {
            YBException ybError = null;
            string result = null;
            string sMdtrt_cert_type = "";
            string sMedType = patient["MedType"]?.ToString();
            // The YD medical type is first mapped to its baseline value. A mapped "21" combined
            // with insure type "340" becomes "11"; every other combination is sent as mapped.
            sMedType = YdPsnTypeToBaseLine(sMedType);
            if ("21".Equals(sMedType) && patient.InsureType == "340")
            {
                sMedType = "11";
            }
            Dictionary<string, object> data = new Dictionary<string, object>();
            data["psn_no"] = patient.YiBaoPatientId;
            data["insutype"] = patient.InsureType;
            data["MedType"] = sMedType;
            data["PsnNo"] = (patient["PsnNo"]?.ToString() ?? "");
            data["certno"] = "";
            data["psn_setlway"] = "";
            data["mdtrt_cert_type"] = "";
            data["mdtrt_cert_no"] = "";
            data["card_sn"] = "";
            data["begntime"] = "";
            data["insuplc_admdvs"] = patient.InsuplcAdmdvs;
            // AreaType 1 sends flag 3 and any other area type sends 4, e.g. AreaType 2 gives 4.
            data["iphosp_med_flag"] = ((patient.AreaType == 1) ? 3 : 4);
            data["fixmedins_code"] = Common.His.his.PointOrgCode;
            data["hsorg_name"] = Common.His.his.PointOrgName;
            data["hsorg_lv"] = GetYbLevel(Common.His.his.YBLevel);
            data["lmtpric_hosp_lv"] = GetLmtpricHospLv();
            data["dedc_hosp_lv"] = GetDedcHospLv(Common.His.his.YBLevel);
            data["hosp_lv"] = patient.YiLiaoType;
            data["out_diag_dise_name"] = patient.ChuYuanZhenDuan;
            data["out_diag_dise_code"] = patient.ChuYuanZhenDuanCode;
            data["diag_code"] = patient.BingZhongCode;
            data["diag_name"] = patient.BingZhongName;
            Dictionary<string, object> request = new Dictionary<string, object>();
            request["setlinfo"] = data;
            // One snowflake id is generated per call and reused as mdtrt_id on every detail row,
            // tying the whole batch to a single id.
            string billNo = SnowflakeTool.NextId().ToString();
            List<Dictionary<string, object>> feeDetails = new List<Dictionary<string, object>>();
            foreach (YBZhuYuanCostDetailItem item in detailList)
            {
                // A single item without an insurance code aborts the whole request before anything
                // is sent, so no partial batch reaches the service.
                if (string.IsNullOrWhiteSpace(item.YBItemCode))
                {
                    throw new YBException("药品/诊疗项目 " + item.HisItemName + " 编码不完整，无法上传医保", context);
                }
                Dictionary<string, object> detail = new Dictionary<string, object>();
                detail["itemseqno"] = item.ItemSerialNumber;
                detail["psn_no"] = patient.YiBaoPatientId;
                detail["mdtrt_id"] = billNo;
                detail["med_type"] = "1609A";
                detail["diag_code"] = (patient.BingZhongCode ?? "");
                detail["med_list_codg"] = item["YBItemCode"];
                detail["item_type"] = "0";
                // DateTime.Parse throws on a null or unparseable prescription date, which also
                // aborts the batch; parsed dates are re-formatted with DateTimeFormat.
                detail["fee_ocur_time"] = DateTime.Parse(item.ChuFangDate).ToString(DateTimeFormat);
                detail["medins_list_codg"] = item.YBItemCode;
                detail["rxno"] = item.HisItemCode;
                detail["dscg_tkdrug_flag"] = item.ChuYuanDaiYaoFlag;
                detail["det_item_fee_sumamt"] = item.TotalAmount;
                detail["pric"] = item.UnitPrice;
                detail["medc_way_name"] = item.JiXing;
                detail["medc_frqu_name"] = item.PinCi;
                detail["medc_day"] = item.ZhiXingTianShu;
                detail["medc_way"] = item.YongFa;
                // Department codes are resolved from stored ids through FindYdDeptYBCodeById; the
                // ordering doctor's code comes from FindYBCodeById using the doctor id together
                // with YzOrderPhyFlag.
                detail["pres_doc_name"] = FindYdDeptYBCodeById(item["PresPhyId"]?.ToString());
                detail["pres_chrono"] = item["YzCreateTime"];
                detail["orders_dr_name"] = item["YzOrderPhyFlag"];
                detail["inhosp_time"] = item["YzCreateTime"];
                detail["dept_code"] = FindYdDeptYBCodeById(item["DoctCureAdvDeptId"]?.ToString());
                detail["exec_dept"] = item["LogOrderCreaStaffTime"];
                detail["orders_dr_code"] = FindYBCodeById(item["DoctCureAdvPhysId"]?.ToString(), item["YzOrderPhyFlag"]?.ToString());
                detail["phaac_ent_code"] = item["PhacId"];
                // An empty or missing OrderDoctorId is replaced by the literal "1609A"; otherwise
                // the stored id is sent.
                detail["orders_dr_id"] = (string.IsNullOrEmpty(item["OrderDoctorId"]?.ToString()) ? "1609A" : item["OrderDoctorId"].ToString());
                detail["pickmet_flag"] = item.ZhongYaoUseMode;
                detail["vali_flag"] = "";
                detail["medins_list_name"] = "";
                detail["mind_medc_flag"] = item.ChuYuanDaiYaoFlag;
                detail["ins_avic_rece_id"] = "";
                feeDetails.Add(detail);
            }
            request["feedetail"] = feeDetails;
            ybError = null;
            result = null;
            sMdtrt_cert_type = "2361";
            // Unlike the XML helpers, this call passes the nested dictionary (setlinfo plus
            // feedetail list) to CallService as infno "2361", and the response comes back as JSON
            // text.
            ybError = GzOrgYbPlug.CallService(context: base.context, infno: sMdtrt_cert_type, infoName: "interface_intf_zyjsp_002", request, ref result, patient.InsuplcAdmdvs, false, "", false);
            if (ybError != null)
            {
                throw ybError;
            }
            // Returns the setlinfo array from the JSON response for the caller to read per-row
            // settlement results.
            return JsonConvert.DeserializeObject<JObject>(result).Value<JArray>("setlinfo");
        }
        #endregion

        #region 撤销联网药店慢病门诊记录

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void Request1301(string psn_no, string insuplc_admdvs = "", string mdtrtarea_admvs = "")
        {
            // Aka130 and Aab301 are taken from the current context and sent with the person number
            // as extra data; the XML input is left empty, so the dictionary carries the whole
            // request.
            object objAka130 = context["Aka130"];
            object objAab301 = context["Aab301"];
            Dictionary<string, object> dataIn = new Dictionary<string, object> {
                {
                    "Aka130",
                    objAka130
                },
                {
                    "Aab301",
                    objAab301
                },
                {
                    "YiBaoPatientId",
                    psn_no
                }
            };
            YBException ybError = null;
            string respXml = null;
            string sBody = "1301";
            // mdtrtarea_admvs is passed through to the call alongside the insured-place code; both
            // default to empty strings when omitted.
            ybError = GzOrgYbPlug.CallServiceYD(context: context, infno: sBody, infoName: "batchoutpdjs", input_xml: "", result: ref respXml, insuplc_admdvs, false, mdtrtarea_admvs, false, dataIn);
            if (ybError != null)
            {
                throw ybError;
            }
        }



        /// <summary>
        /// Wraps the original message id, person number, original infno and the institution code
        /// under "infolist" and sends it as infno "2660"; the response is not read, and only a
        /// returned error has any effect.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Request2660(string psn_no, string omsgid, string oinfno, string insuplc_admdvs = "")
        {
            YBException ybError = null;
            string respXml = null;
            string sMdtrt_cert_type = "";
            Dictionary<string, object> setlinfo = new Dictionary<string, object>();
            setlinfo["omsgid"] = omsgid;
            setlinfo["psn_no"] = psn_no;
            setlinfo["oinfno"] = oinfno;
            setlinfo["fixmedins_code"] = Common.His.his.PointOrgCode;
            Dictionary<string, object> data = new Dictionary<string, object>();
            data["infolist"] = setlinfo;
            ybError = null;
            respXml = null;
            sMdtrt_cert_type = "2660";
            ybError = GzOrgYbPlug.CallService(context: base.context, infno: sMdtrt_cert_type, infoName: "interface_intf_zyrygl_wdyy001", data, ref respXml, insuplc_admdvs, false, "", false);
            if (ybError != null)
            {
                throw ybError;
            }
        }
        #endregion
    }
}
