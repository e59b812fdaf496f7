/*
 * Builds and sends the 4101 case-cost upload, then records the upload id and time on the detail
 * object. The upload method copies case fields into a flat form keyed by lowercase names and reads
 * charge-item levels from a JSON property. It maps outpatient diagnoses, diagnoses, fee lines and
 * surgeries into lists of dictionaries. It then calls the service in a retry loop, turns failures
 * into YBException and stores the returned id. BuildCaseCostDetail is a separate check that throws
 * when the detail is null or either of two case fields is blank.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RenneZa.His.Common;
using RenneZa.His.Models.Db;
using RenneZa.His.YiBao.Exceptions;
using RenneZa.His.YiBao.Interface;
using RenneZa.His.YiBao.Model;

namespace RenneZa.His.YiBao.Plug.GuiZhou
{
    public partial class GzOrgYbPlug : YBBase
    {
        /// <summary>
        /// Fills UploadId and UploadTime on success; any failure reaches the caller as a
        /// YBException.
        /// </summary>
        private void UploadCaseCostDetail4101(YBUploadCostDetail uploadCostDetail)
        {
            try
            {
                // Runs before the payload is built, so an exception it throws stops the upload
                // before any service call.
                BuildCaseCostDetail4101(uploadCostDetail);
                // Lowercase field names for the "form" section; each one is looked up in caseInfo
                // under its uppercase form.
                var iteminfOmKeys = new HashSet<string>()
                {
                    "psn_no", "med_type", "ipt_no", "med_amt", "ahsp_medn_amt", "age", "nat_no", "reln_cd",
                    "gend", "m_tei", "ethn_cd", "tch_ltsgn_type_cd", "brdy", "tch_ltsgn_napn_napn_card_no", "tch_ltsgn_name",
                    "titl_cd_name", "tch_ltsgn_clncccc_type_cd", "tch_ltsgn_hosp_lv_idac",
                    "tch_ltsgn_brth_hosp_lv", "hosp_nos", "fist_trt_dept_name", "occp", "opsp_disemdtm",
                    "fist_trt_date", "stas", "dscg_dept_name", "sum_amt",
                    "ysfdm", "dscg_date", "nat_name", "nati_census_name", "rank_name", "indt_ward", "pric", "dept_name",
                    "indv_self_pay_sum_amt",
                    "medins_list_cecate_aprv_sum_amt", "psnl_cash_pay", "prov_item_sum_amt", "end_stas", "begnin_type",
                    "tch_level_age", "twn_tchinc_intg_socity_subs_retr_amt", "new_rual_cips_tchinc_sum_amt", "city_tchinc_sum_amt", "rual_agpop_ret_tchinc_sum_amt",
                    "pub_subsidy", "addtn_med_payamt", "cnsmd_medinsu_opt", "able_flag", "dcla_body_bokt_flag", "recp_elec_flag",
                    "in_supp_dise_flag", "diag_name_cnt", "oprn_oprt_cnt",
                    "mntnc_type", "ccly_rsn", "rmk", "last_updt_time", "etl_time", "dise_drid", "dise_dr_name", "in_type"
                };

                var iteminfo = new Dictionary<string, object>();
                IDictionary<string, object> caseInfo = uploadCostDetail.CaseInfo;
                // Writes the current time into the caller's case dictionary, so the CaseInfo of
                // uploadCostDetail is changed as well.
                caseInfo["flxdfd"] = DateTime.Now.ToString(DateTimeFormat);
                foreach (var item in iteminfOmKeys)
                {
                    // Keys in caseInfo are expected in upper case: "psn_no" is read from "PSN_NO".
                    if (caseInfo.ContainsKey(item.ToUpper()))
                    {
                        iteminfo[item] = caseInfo[item.ToUpper()];
                    }
                    else
                    {
                        // A missing field is sent as an empty string instead of being left out, so
                        // the form always has every key in the set.
                        iteminfo[item] = "";
                    }
                }

                var chrgitmList = new List<Dictionary<string, object>>();
                // Reads property 908001 from the inpatient settlement properties when they exist,
                // otherwise from the outpatient ones.
                var props = uploadCostDetail.ZyYBJieSuanProperties != null
                    ? uploadCostDetail.ZyYBJieSuanProperties.Find(o => o.Code == "908001").Value
                    : uploadCostDetail.MzYBJieSuanProperties.Find(o => o.Code == "908001").Value;
                // A null or empty value leaves chrgitmList empty, so "chrgitmlv_mtd" is sent as an
                // empty array.
                if (!string.IsNullOrEmpty(props))
                {
                    // Only chrgitm_lv and medc_trt_mtd_chrgitm_idac are kept from each JSON
                    // element; other fields are dropped.
                    var chrgitms = JsonConvert.DeserializeObject<JArray>(props);
                    foreach (var chrgitm in chrgitms)
                    {
                        var dictChrgItm = new Dictionary<string, object>();
                        dictChrgItm["chrgitm_lv"] = chrgitm.Value<string>("chrgitm_lv");
                        dictChrgItm["medc_trt_mtd_chrgitm_idac"] = chrgitm.Value<string>("medc_trt_mtd_chrgitm_idac");
                        chrgitmList.Add(dictChrgItm);
                    }
                }

                // Anonymous holder for the four detail lists that are later placed into the
                // payload under other key names.
                var obj = new
                {
                    opspdiseinfo = new List<Dictionary<string, object>>(),
                    diseinfo = new List<Dictionary<string, object>>(),
                    iteminfo = new List<Dictionary<string, object>>(),
                    oprninfo = new List<Dictionary<string, object>>()
                };
                // Elements are handled as dynamic, so a property name that does not exist fails
                // only at run time and is wrapped by the general catch below.
                uploadCostDetail?.OpspDiseInfo.ForEach((dynamic o) =>
                {
#pragma warning disable CS0618 // 类型或成员已过时
                    // A major diagnosis gets sequence "1" and flag "1"; any other gets sequence
                    // "2" and flag "0".
                    obj.opspdiseinfo.Add(new Dictionary<string, object>()
                    {
                        { "man_opsp_dise_seqn", o.IsMajor ? "1" : "2" },
                        { "opsp_dise_type_idac", o.Type },
                        { "maindiag_flag", o.IsMajor ? "1" : "0" },
                        { "diag_srt_no", o.DiagOrder },
                        { "dise_cond", o.Condition },
                        { "dise_dscr", o.Description },
                        { "icd_code", o.Code },
                        { "diag_dept", o.DiagDept },
                        { "dise_dorgname", o.DiagDoctor },
                        { "vali_flag", o.VaildFlag },
                        { "adm_diag_time", o.DiagDateTime.ToString(DateTimeFormat) },
                        { "medinshosp_sbkpnl_idcd", o.DiagnosisCardNo }//	医疗机构就诊诊断证号
                    });
#pragma warning restore CS0618 // 类型或成员已过时
                });
                var diagnosis = uploadCostDetail.Diagnoses;
                // Only MaindiagFlag equal to the string "1" marks the main diagnosis; any other
                // value, null included, gives sequence "2" and flag "0". vali_flag is always "1".
                obj.diseinfo.AddRange(diagnosis.Select(o => new Dictionary<string, object>()
                {
                        { "man_dise_seqn", "1".Equals(o.MaindiagFlag)?"1":"2" },
                        { "opp_flag", o.IsOperation?"1":"0" },
                        { "maindiag_flag", "1".Equals(o.MaindiagFlag)?"1":"0" },
                        { "diag_type", o.Type },
                        { "diag_dept", o.Dept },
                        { "dise_dorgname", o.Doctor },
                        { "vali_flag", "1" },
                        { "diag_srt_no", o.Order },
                        { "diag_time", o.Date.ToString(DateTimeFormat) },
                        { "dise_code", o.ICDCode },
                        { "scty", o.BoneTumors }

                }));

                var cost = uploadCostDetail.CostList;
                // A null CostList is skipped, so "feedetl" goes out as an empty list.
                cost?.ForEach((dynamic o) => obj.iteminfo.Add(new Dictionary<string, object>
                {
                       { "feedetl_sn", o.SerialNumber },
                       { "mdtrt_cert_type", o.MdtrtCertType },
                       { "medfee_sumamt", o.Amount },
                       { "ord_no", o.OrdNo },
                       { "fee_ocur_time", o.Datetime },
                       { "med_list_codg", o.MedListCodg },
                       { "medins_list_codg", o.MedinsListCodg },
                       { "det_item_fee_sumamt", o.DetailAmount },
                       { "bilg_flag", o.BilgFlag },
                       { "medc_serv_amt", o.MedcServAmt },
                       { "medc_insu_fix_amt", o.MedcInsuFixAmt }
                }));
               
                var surgerys = uploadCostDetail.Surgeries;
                // Code fills both opter_code and oprn_code, and UploadDate is sent as
                // opt_indg_name.
                obj.oprninfo.AddRange(surgerys.Select(o => new Dictionary<string, object>()
                {
                       {"opter_name", o.DoctorName },
                       {"opter_titl", o.OprtDocSpec },
                       {"opter_code", o.Code },
                       {"oprt_mtd_name", o.MethodName },
                       {"oprn_oprt_anst_lv", o.AnaesthesiaLevel },
                       {"narc_way", o.AnesthesiaType },
                       {"oprt_asa_anst_lv", o.Grade },
                       {"oper_time", o.OperationTime },
                       {"opt_indg_name", o.UploadDate },
                       {"oprn_code", o.Code},
                       {"oprn_name", o.Name },
                       {"oprn_sn", o.OprnSN },
                       {"oprn_oprt_date", o.Date }
                }).ToList());

                // Counts distinct diagnosis names and replaces the value copied from caseInfo;
                // names A, A and B give 2.
                iteminfo["diag_name_cnt"] = diagnosis.Select(o=>o.Name).Distinct().ToList().Count;

                // Same distinct count for surgery names, so two rows for one operation count once.
                iteminfo["oprn_oprt_cnt"] = surgerys.Select(o => o.Name).Distinct().ToList().Count;

                // Always sent as an empty list.
                var supinfo = new List<Dictionary<string, object>>();

                // The lists from obj are renamed here, for example obj.iteminfo becomes "feedetl"
                // and iteminfo becomes "form".
                var data = new Dictionary<string, object>
                {
                    { "form", iteminfo},
                    { "chrgitmlv_mtd", chrgitmList },
                    { "man_opsp_diseinfo", obj.opspdiseinfo },
                    { "man_diseinfo", obj.diseinfo },
                    { "feedetl", obj.iteminfo },
                    { "man_oprn_info", obj.oprninfo },
                    { "man_supt_oprn_info", supinfo },
                };
                YBException exception = null;
                string result = null;
                var apiCode = "4101";
                bool isLoop = false;
                int n = 0;
                // Repeats the call only while the error text contains the marker checked below.
                // Because n is raised before each call and the loop stops once n exceeds 10000,
                // there are at most 10001 calls.
                while (!isLoop)
                {
                    n++;
                    exception = CallService(context, apiCode, "1101010101", data, ref result, uploadCostDetail.YBProperties["fixmedins_code"].ToString(), false, "", false);
                    if (exception == null || !exception.Message.Contains("相同病例") || n > 10000)
                    {
                        isLoop = true;
                    }
                }
                // After the loop, a remaining exception (other error, or the last retry) is thrown
                // as is.
                if (exception != null)
                {
                    throw exception;
                }
                if (String.IsNullOrEmpty(result))
                {
                    throw new Exception("治疗项目费上传失败：未获取到上传结果");
                }
                
                // The upload id is read from the "akc190" field of the response JSON; if the field
                // is absent, UploadId becomes null.
                string uploadId = JsonConvert.DeserializeObject<JObject>(result).Value<string>("akc190");
                uploadCostDetail.UploadId = uploadId;
                uploadCostDetail.UploadTime = DateTime.Now;
            }
            catch (YBException)
            {
                // Rethrown without wrapping so the context it already carries is kept.
                throw;
            }
            catch (Exception ex)
            {
                // Stores the original exception on the shared context before wrapping its message
                // in a YBException.
                context.Exception = ex;
                throw new YBException(ex.Message, context);
            }
        }

        /// <summary>
        /// Throws a plain Exception when detail is null or when either case field is blank.
        /// </summary>
        public override void BuildCaseCostDetail(YBUploadCostDetail detail)
        {
            if(detail == null)
            {
                throw new Exception("详细信息为空");
            }
            IDictionary<string, object> caseInfo = detail.CaseInfo;
            // A null value becomes "" and fails the check. A key absent from caseInfo fails
            // earlier in the indexer, with the dictionary's own exception.
            if (string.IsNullOrWhiteSpace(caseInfo["tchh_idac"]?.ToString() ?? ""))
            {
              throw new Exception("请设置本次就诊入院途径机构级别（1-急诊入院 2- 门诊转住院 3- 其他医疗机构转入 4- 本医疗机构当天急诊后留观24小时内入院（当日入院））  (PC_HT_CBDZYFS)");
            }
            // Shows the same message as the check above, so the message alone does not say which
            // of the two fields is blank.
            if (string.IsNullOrWhiteSpace(caseInfo["tchh_wdida"]?.ToString() ?? ""))
            {
                throw new Exception("请设置本次就诊入院途径机构级别（1-急诊入院 2- 门诊转住院 3- 其他医疗机构转入 4- 本医疗机构当天急诊后留观24小时内入院（当日入院））  (PC_HT_CBDZYFS)");
            }
        }
    }
}
