/*
 * Runs an outpatient settlement against the medical insurance service and turns the reply into a
 * YBMenZhenJieSuan. On a pre-settlement (isYuJieSuan true), it first asks the user for a personal
 * settlement category and whether to use the personal account. It then registers the visit to get
 * mdtrt_id, submits the diagnoses and uploads every prescription item as fee lines, keeping the
 * per-line results. Both modes then call the settlement service and map setlinfo and selinfs into
 * the result. The patient indexer is the shared state: pre-settlement writes mdtrt_id, Rec_Sn, the
 * dialog choices and four reply amounts, and a final settlement reads them back, so it relies on
 * those keys being filled first.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using RenneZa.Common;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.His.Common.HisCache;
using RenneZa.His.Models.Db;
using RenneZa.His.YiBao.Exceptions;
using RenneZa.His.YiBao.Interface;
using RenneZa.His.YiBao.Model;
using RenneZa.His.YiBao.Plug.HeiLongJiang.Fragments;
using RenneZa.His.YiBao.Util;

namespace RenneZa.His.YiBao.Plug.HeiLongJiang
{
    public partial class RaldaVioYbPlug : YBBase
    {
        /// <summary>
        /// 门诊结算
        /// </summary>
        /// <param name="patient">病人信息</param>
        /// <param name="isYuJieSuan">是否预结算</param>
        /// <param name="chuFangList">處方信息</param>
        /// <returns></returns>
        public override YBMenZhenJieSuan MenZhenJieSuan(YBMenZhenPatient patient, bool isYuJieSuan, List<YBMenZhenChuFang> chuFangList)
        {
            // Every exception in the body other than YBException, including index or null errors
            // from missing input, is recorded on context and rethrown as a YBException by the
            // catch blocks at the end, so callers only ever see YBException.
            try
            {
                // ex, output and jsonStr are reused by every CallService step below; each step
                // resets them first, so a result from an earlier step cannot carry into the next.
                YBException ex = null;
                string output = null;
                string jsonStr = "";

                // Built only in the pre-settlement branch and stays null on final settlement.
                Dictionary<string, object> dicMenZhenDengJiInputs = null;
                Dictionary<string, object> submitData = null;

                // Filled only by the fee upload in the pre-settlement branch; on final settlement
                // it stays empty, so CostDetailList is returned as an empty list rather than null.
                List<YBMenZhenUploadCostDetailReturn> uploadCostDetailReturnList = new List<YBMenZhenUploadCostDetailReturn>();

                //门诊登记上传处方及明细
                if (isYuJieSuan)
                {
                    //取登记时间可以早的一个
                    DateTime dengJiDate = chuFangList[0].KaiDanDate.Value;
                    // The start value needs a non-empty list and a KaiDanDate on the first
                    // prescription, since .Value throws otherwise. The loop then keeps the
                    // earliest date, and a prescription without a date compares as the current
                    // time. For example, 09:30 and 08:15 give 08:15.
                    foreach (var cf in chuFangList)
                    {
                        var k = cf.KaiDanDate ?? DateTime.Now;
                        if (DateTime.Compare(dengJiDate, k) > 0)
                        {
                            dengJiDate = k;
                        }
                    }

                    // These are the dialog's starting values, an empty category with account use
                    // on, and they are replaced by whatever the user confirms.
                    string geRenJieSuanType = "";
                    bool isUseGeRen = true;

                    // The category choices shown in the dialog come from the lookup that
                    // GetMapByField returns for field YB_DONGR_GERENJSLB.
                    var fragment = new RaldaVioJieSuanFgm
                    {
                        Model =
                        {
                            //个人结算类别
                            GeRenJieSuanTypeMap = GetMapByField("YB_DONGR_GERENJSLB"),
                            GeRenJieSuanType = geRenJieSuanType,
                            IsUseGeRen = isUseGeRen
                        }
                    };
                    FragmentDialogWindow window = new FragmentDialogWindow(fragment, null);

                    // ShowDialog returns bool?, so both false and null count as cancel. Nothing
                    // has been sent to the service yet, and the IsCancel exception passes through
                    // the outer catch unchanged, letting the caller tell a cancel from a failure.
                    if (window.ShowDialog() != true)
                    {
                        throw new YBException("取消结算", context) { IsCancel = true };
                    }
                    geRenJieSuanType = fragment.Model.GeRenJieSuanType;
                    isUseGeRen = fragment.Model.IsUseGeRen;

                    // The choices are stored on the patient because the main settlement input
                    // below reads them from there, with the account flag encoded as "1" or "0".
                    patient["YB_DONGR_GERENJSLB"] = geRenJieSuanType;
                    patient["YB_DONGR_ISUSEGERENZHANGHU"] = isUseGeRen ? "1" : "0";

                    dicMenZhenDengJiInputs = new Dictionary<string, object>();
                    dicMenZhenDengJiInputs["grbh"] = patient.GeRenCode;
                    dicMenZhenDengJiInputs["insutype"] = patient.InsureType;
                    dicMenZhenDengJiInputs["birthdate"] = dengJiDate.AddMinutes(-10).ToString(DateTimeFormat);
                    dicMenZhenDengJiInputs["mdtrt_cert_type"] = patient["mdtrt_cert_type"];
                    dicMenZhenDengJiInputs["mdtrt_cert_no"] = patient["mdtrt_cert_no"];
                    dicMenZhenDengJiInputs["ipt_otp_no"] = patient.MenZhenNo;
                    // Doctor and department for the registration come from the first prescription
                    // only, even when several prescriptions are settled together.
                    dicMenZhenDengJiInputs["chfpdr_ibs_code"] = chuFangList[0].KaiDanDoctorYBCode;
                    dicMenZhenDengJiInputs["chfpdr_name"] = chuFangList[0].KaiDanDoctorName;
                    dicMenZhenDengJiInputs["chfpdr_deptcode"] = FindDeptYBCodeById(chuFangList[0].KaiDanDeptId);
                    dicMenZhenDengJiInputs["chfpdr_deptname"] = chuFangList[0].KaiDanDeptName;
                    dicMenZhenDengJiInputs["disease_coding"] = FindDeptYBCodeById(chuFangList[0].KaiDanDeptId);

                    submitData = new Dictionary<string, object>();
                    submitData["mzdjxxInput"] = dicMenZhenDengJiInputs;

                    ex = null;
                    output = null;
                    // jsonStr names the step and is passed to CallService together with the
                    // service template name.
                    jsonStr = "MenZhenDengJi";
                    var menZhenDengJi = "";

                    #region  门诊登记
                    /*
                     * grbh：个人编号
                     * insutype：险种类型
                     * birthdate:参保日期
                     * mdtrt_cert_type：就诊凭证类型
                     * mdtrt_cert_no：就诊凭证编号
                     * ipt_otp_no：门诊号
                     * chfpdr_ibs_code：开方医师医保编码
                     * chfpdr_name：开方医师名称
                     * chfpdr_deptcode：结算科室医保编码
                     * chfpdr_deptname：结算科室名称
                     * disease_coding：疾病编码
                     */
                    ex = CallService(context, jsonStr, "TemplateMedicalTreatmentRegister", submitData, ref output, patient.YBPatientInfo.CenterCode, false, "");
                    // A non-null result means the call failed. It is thrown as is and passes
                    // through the YBException catch unchanged.
                    if (ex != null)
                    {
                        throw ex;
                    }
                    // If the reply has no mzdjxxInput object, Value returns null and the next line
                    // fails with a null reference, which the outer catch wraps.
                    var jsonFromDengJi = JsonConvert.DeserializeObject<JObject>(output).Value<JObject>("mzdjxxInput");

                    // mdtrt_id is the visit id from registration. It is used in the case submit
                    // and in every fee line, and it is kept on the patient because the settlement
                    // input reads it from there.
                    menZhenDengJi = jsonFromDengJi.Value<string>("mdtrt_id");
                    patient["mdtrt_id"] = menZhenDengJi;

                    #endregion

                    // Case submission input, sent together with the diagnosis list under opspInput
                    // and diseInput.
                    Dictionary<string, object> dicUploadInfoInputs = new Dictionary<string, object>();
                    dicUploadInfoInputs["mdtrt_id"] = menZhenDengJi;
                    dicUploadInfoInputs["grbh"] = patient.GeRenCode;
                    dicUploadInfoInputs["med_type"] = patient.YBPayType;
                    dicUploadInfoInputs["birthdate"] = dengJiDate.AddMinutes(-10).ToString(DateTimeFormat);
                    dicUploadInfoInputs["opsp_ill_codg"] = patient.ZhuSu;

                    // When the patient has a chronic disease code, it replaces the ordinary
                    // diagnosis as both the code and the name sent.
                    if (string.IsNullOrWhiteSpace(patient.ChronicDiseaseCode))
                    {
                        dicUploadInfoInputs["opsp_diag_codg"] = patient.ZhenDuanCode;
                        dicUploadInfoInputs["opsp_diag_name"] = patient.ZhenDuanName;
                    }
                    else
                    {
                        dicUploadInfoInputs["opsp_diag_codg"] = patient.ChronicDiseaseCode;
                        dicUploadInfoInputs["opsp_diag_name"] = patient.ChronicDiseaseName;
                    }

                    //诊断编码
                    //诊断名称
                    dicUploadInfoInputs["opsp_dise_codg"] = "";
                    // Sent as empty strings.
                    dicUploadInfoInputs["mkscrdise2_name"] = "";

                    // Stays empty when DiagList is null, so the case submit then sends an empty
                    // diseInput list.
                    List<Dictionary<string, object>> diagDic = new List<Dictionary<string, object>>();

                    if (patient.DiagList != null)
                    {
                        // Messages for every diagnosis without diag_srt_no are collected, so one
                        // exception names all of them instead of stopping at the first.
                        string jianChaYiXue = "";

                        foreach (var item in patient.DiagList)
                        {
                            Dictionary<string, object> diag = new Dictionary<string, object>();
                            diag["diag_type"] = item.diag_type;
                            diag["maindiag_flag"] = item.maindiag_flag;
                            diag["diag_srt_no"] = item.diag_srt_no;
                            diag["diag_code"] = item.diag_code;
                            // The name passes through GetDiagName, and the diagnosis department id
                            // is resolved to both an insurance code and a name.
                            diag["diag_name"] = GetDiagName(item.diag_name);
                            diag["diag_dept"] = FindDeptYBCodeById(item.diag_dept);
                            diag["diag_dept_name"] = FindDeptNameById(item.diag_dept);
                            diag["dise_codg"] = item.dise_codg;
                            // Every diagnosis is sent flagged as valid with "1".
                            diag["vali_flag"] = "1";

                            if (string.IsNullOrWhiteSpace(item.diag_srt_no))
                            {
                                jianChaYiXue += string.Format("诊断【{0}】需要输入检查医学", item.diag_code);
                            }

                            diagDic.Add(diag);
                        }

                        if (!string.IsNullOrWhiteSpace(jianChaYiXue))
                        {
                            // This is a plain Exception, so the outer catch records it on context
                            // and rethrows it as a YBException with this message. The visit has
                            // already been registered at this point.
                            throw new Exception("检查医学 " + jianChaYiXue);
                        }
                    }

                    submitData = new Dictionary<string, object>();
                    submitData["opspInput"] = dicUploadInfoInputs;
                    submitData["diseInput"] = diagDic;

                    ex = null;
                    output = null;
                    jsonStr = "UploadInfoSettlementPrepare";
                    // This call and every later one pass patient["ipt_otp_no"] where registration
                    // passed the center code. That key must be present on the patient, or ToString
                    // fails.
                    ex = CallService(context, jsonStr, "TemplateMedicalCaseSubmit", submitData, ref output, patient["ipt_otp_no"].ToString(), false, "");
                    if (ex != null)
                    {
                        throw ex;
                    }

                    List<Dictionary<string, object>> inputDetailList = new List<Dictionary<string, object>>();

                    // All fee lines in this upload share record number "1". It is also saved on
                    // the patient for the settlement input.
                    string recSn = "1";
                    patient["Rec_Sn"] = recSn;
                    // TotalAmount is reset and then summed over all prescriptions, for example
                    // 12.50 + 30.00 = 42.50. This total is sent as medfee_sumamt.
                    patient.TotalAmount = 0;
                    foreach (var cf in chuFangList)
                    {
                        patient.TotalAmount += cf.TotalAmount;
                    }

                    //循环上传诊疗信息
                    foreach (var kf in chuFangList)
                    {
                        // The fee lines are sent in one call only after both loops finish, so an
                        // empty prescription or an item without an insurance code stops the upload
                        // before any fee is sent.
                        if (kf.ChuFangItemDetails == null || kf.ChuFangItemDetails.Count == 0)
                        {
                            throw new YBException("处方" + kf.ChuFangNo + "\r\n没有内容，不能上传", context);
                        }

                        foreach (var item in kf.ChuFangItemDetails)
                        {
                            if (string.IsNullOrWhiteSpace(item.YBItemCode))
                            {
                                throw new YBException("项目\r\n" + item.HisItemName + "\r\n没有找到医保项目编码", context);
                            }

                            Dictionary<string, object> inputDetail = new Dictionary<string, object>();

                            inputDetail["fee_ocur_time"] = item.ItemSerialNumber;
                            inputDetail["mdtrt_id"] = menZhenDengJi;
                            inputDetail["grbh"] = patient.GeRenCode;
                            inputDetail["Rec_Sn"] = recSn;
                            // A missing chronic disease code is sent as an empty string.
                            inputDetail["opsp_diag_codg"] = patient.ChronicDiseaseCode ?? "";
                            inputDetail["chrg_bchno"] = kf.ChuFangNo;
                            inputDetail["ipt_otp_no_acount_part"] = "0";
                            // Null when the prescription has no KaiDanDate.
                            inputDetail["kaidan_date"] = kf.KaiDanDate?.ToString(DateTimeFormat);

                            inputDetail["med_list_codg"] = item.YBItemCode;
                            inputDetail["his_item_code"] = item.HisItemCode;
                            inputDetail["tot"] = item.TotalAmount;
                            inputDetail["cnt"] = item.Quantity;
                            inputDetail["pric"] = item.UnitPrice;
                            inputDetail["jixing"] = item.JiXing;
                            inputDetail["pinci"] = item.PinCi;
                            inputDetail["zhixing_tianshu"] = item.ZhiXingTianShu;
                            inputDetail["yongfa"] = item.YongFa;

                            inputDetail["bilg_dept_codg"] = FindDeptYBCodeById(kf.KaiDanDeptId);
                            inputDetail["bilg_dept_name"] = kf.KaiDanDeptName;
                            inputDetail["bilg_dr_codg"] = kf.KaiDanDoctorYBCode;
                            inputDetail["bilg_dr_name"] = kf.KaiDanDoctorName;
                            inputDetail["biladmdept_codg"] = FindDeptYBCodeById(kf.JieDanDeptId);
                            inputDetail["biladmdept_name"] = kf.JieDanDeptName;
                            inputDetail["birctrl_type"] = kf.KaiDanDoctorYBCode;
                            inputDetail["birctrl_name"] = kf.KaiDanDoctorName;

                            // ParamArr needs at least one element. A blank first entry is sent as
                            // "1".
                            inputDetail["bas_medn_conn_mark"] = string.IsNullOrWhiteSpace(item.ParamArr[0]) ? "1" : item.ParamArr[0];

                            inputDetail["bas_medn_exp_type"] = item.ZhongYaoUseMode;
                            inputDetail["hosp_apprvno"] = "";
                            inputDetail["exp_cont"] = "";
                            inputDetail["dscg_maindrug_flag"] = item.ChuYuanDaiYaoFlag;
                            inputDetail["matn_fee_flag"] = "";
                            // Holds one entry per item across all prescriptions, and all of them
                            // go to the service in a single call.
                            inputDetailList.Add(inputDetail);
                        }
                    }

                    submitData = new Dictionary<string, object>();
                    submitData["opfeedetl_inputs"] = inputDetailList;

                    ex = null;
                    output = null;
                    jsonStr = "UploadCostDetailSettlementPrepare";

                    ex = CallService(context, jsonStr, "TemplateSettlementCostDetailSubmit", submitData, ref output, patient["ipt_otp_no"].ToString(), false, "");
                    if (ex != null)
                    {
                        throw ex;
                    }

                    // Each element of opfeedetl_results becomes one return record. Numeric fields
                    // missing from an element reach NumberUtil.ToDecimal as null, and a reply
                    // without the array makes the loop fail, which the outer catch wraps.
                    var uploadCostDetailReturnListArry = JsonConvert.DeserializeObject<JObject>(output).Value<JArray>("opfeedetl_results");
                    foreach (var details in uploadCostDetailReturnListArry)
                    {
                        YBMenZhenUploadCostDetailReturn uploadCostDetailReturn = new YBMenZhenUploadCostDetailReturn();
                        uploadCostDetailReturn.ItemSerialNumber = details.Value<string>("fee_ocur_time");          //                  费用发生时间
                        uploadCostDetailReturn.Total_Amount = NumberUtil.ToDecimal(details.Value<decimal?>("tot"));   //           总金额
                        uploadCostDetailReturn.Quantity = NumberUtil.ToDecimal(details.Value<decimal?>("cnt"));       //               数量
                        uploadCostDetailReturn.Pric = NumberUtil.ToDecimal(details.Value<decimal?>("pric"));          //价格
                        uploadCostDetailReturn.Pric_Uplmt_Amt = NumberUtil.ToDecimal(details.Value<decimal?>("pric_uplmt_amt"));//     最高限价金额,医保支付标准金额
                        uploadCostDetailReturn.Selfpay_Prop = NumberUtil.ToDecimal(details.Value<decimal?>("selfpay_prop"));//         自付比例
                        // Fulamt_Ownpay_Amt is filled from the reply's Individual_Self_pay key.
                        uploadCostDetailReturn.Fulamt_Ownpay_Amt = NumberUtil.ToDecimal(details.Value<decimal?>("Individual_Self_pay"));//  全自费金额,自费
                        uploadCostDetailReturn.Overlmt_Amt = NumberUtil.ToDecimal(details.Value<decimal?>("overlmt_amt"));//           超限价金额,医保自付
                        uploadCostDetailReturn.Preselfpay_Amt = NumberUtil.ToDecimal(details.Value<decimal?>("preselfpay_amt"));//先行自付金额
                        uploadCostDetailReturn.Inscp_Scp_Amt = NumberUtil.ToDecimal(details.Value<decimal?>("inscp_scp_amt"));//       符合政策范围金额,医保报销
                        uploadCostDetailReturn.Chrgitm_Lv = details.Value<string>("chrgitm_lv");     //                               收费项目等级
                        uploadCostDetailReturn.Med_Chrgitm_Type = details.Value<string>("med_chrgitm_type");  //                       医疗收费项目类别
                        uploadCostDetailReturn.Bas_Medn_Flag = details.Value<string>("bas_medn_flag");  //                              基本药物标志
                        uploadCostDetailReturn.Hi_Nego_Drug_Flag = details.Value<string>("hi_nego_drug_flag");
                        uploadCostDetailReturn.Chld_Medc_Flag = details.Value<string>("chld_medc_flag");   //儿童用药标志
                        uploadCostDetailReturn.List_Sp_Item_Flag = details.Value<string>("list_sp_item_flag"); //列入特殊项目标志
                        uploadCostDetailReturn.Lmt_Used_Flag = details.Value<string>("lmt_used_flag");   //      限制使用标志
                        uploadCostDetailReturn.Drt_Reim_Flag = details.Value<string>("drt_reim_flag");   //    直报标志
                        uploadCostDetailReturn.Memo = details.Value<string>("memo");     //    备注
                        uploadCostDetailReturnList.Add(uploadCostDetailReturn);
                    }
                }

                // Both counts are only computed and sent on final settlement.
                int zhongChengYiCnt = 0;
                int zhongChengErCnt = 0;

                //主要参数集合
                Dictionary<string, object> dicMainInputs = new Dictionary<string, object>();
                // This input is shared by both modes. Apart from the InsureType, YBPayType and
                // GeRenCode properties, its values are read from patient keys, which are filled by
                // the pre-settlement branch.
                dicMainInputs["grbh"] = patient.GeRenCode;
                dicMainInputs["mdtrt_cert_type"] = patient["mdtrt_cert_type"];
                dicMainInputs["mdtrt_cert_no"] = patient["mdtrt_cert_no"];
                dicMainInputs["med_type"] = patient.YBPayType;
                // On final settlement TotalAmount is not recomputed, so it sends whatever the
                // patient object already holds, such as the sum from an earlier pre-settlement.
                dicMainInputs["medfee_sumamt"] = patient.TotalAmount;
                dicMainInputs["YB_DONGR_GERENJSLB"] = patient["YB_DONGR_GERENJSLB"];
                dicMainInputs["mdtrt_id"] = patient["mdtrt_id"];
                dicMainInputs["Rec_Sn"] = patient["Rec_Sn"];
                dicMainInputs["YB_DONGR_ISUSEGERENZHANGHU"] = patient["YB_DONGR_ISUSEGERENZHANGHU"];
                dicMainInputs["insutype"] = patient.InsureType;

                if (!isYuJieSuan)
                {
                    // Always sent empty.
                    dicMainInputs["Count_RedXCost102"] = "";
                    dicMainInputs["Individual_Self_pay"] = patient["Individual_Self_pay"];
                    dicMainInputs["Individual_Self_pay1"] = patient["Individual_Self_pay1"];
                    dicMainInputs["preselfpay_amt"] = patient["preselfpay_amt"];
                    dicMainInputs["inscp_scp_amt"] = patient["inscp_scp_amt"];

                    List<string> ids = new List<string>();


                    foreach (var kf in chuFangList)
                    {
                        foreach (var item in kf.ChuFangItemDetails)
                        {
                            if (!item.HilistType.Equals("LimitedTime"))
                            {
                                ids.Add(item.HisItemCode);
                            }
                        }
                    }

                    if (ids.Count > 0)
                    {
                        // Each code has its single quotes doubled and null becomes empty before
                        // the codes are joined into the IN list. For example, A1 and B'2 give
                        // in('A1','B''2'). The hospital code is passed separately through
                        // sqlWhere.
                        var sql = "select hilist_code, standard_num from YB_DONGR_FEE_CODE_MAP where hospcode={0} and hilist_code in('" + string.Join("','", ids.Select(s => (s ?? "").Replace("'", "''"))) + "')";
                        Dictionary<string, object> sqlWhere = new Dictionary<string, object>();
                        sqlWhere.Add("hospcode", RenneZa.His.Common.His.his.HospitalCode);
                        // Rows are keyed by HILIST_CODE. A code that appears in two rows makes
                        // ToDictionary throw, and the outer catch wraps that.
                        var maps = ((List<dynamic>)HisLocalCacheUtil.QueryDatas(sql, sqlWhere, "")).ToDictionary(k => k.HILIST_CODE, v => v);
                        foreach (var kf in chuFangList ?? Enumerable.Empty<YBMenZhenChuFang>())
                        {
                            foreach (var item in kf.ChuFangItemDetails ?? Enumerable.Empty<YBMenZhenChuFangDetails>())
                            {
                                // Items whose HisItemCode has no mapped row are skipped and add
                                // nothing to either count.
                                if (maps.TryGetValue(item.HisItemCode, out var mapping))
                                {
                                    decimal standardNum = NumberUtil.ToDecimal(mapping.STANDARD_NUM);
                                    // A zero standard number is skipped, which avoids dividing by
                                    // zero. Otherwise each item rounds up on its own: Quantity 7
                                    // with standardNum 3 gives 2.33, counted as 3.
                                    if (standardNum != 0)
                                    {
                                        // Type "1" is counted into Count_RedXCost201 and type
                                        // "ZCYI" into Count_RedXCost202. Mapped items of any other
                                        // type are not counted.
                                        if (item.HilistType.Equals("1"))
                                        {
                                            zhongChengYiCnt += (int)Math.Ceiling(item.Quantity / standardNum);
                                        }
                                        else if (item.HilistType.Equals("ZCYI"))
                                        {
                                            zhongChengErCnt += (int)Math.Ceiling(item.Quantity / standardNum);
                                        }
                                    }
                                }
                            }
                        }
                    }

                    dicMainInputs["Count_RedXCost201"] = zhongChengYiCnt;
                    dicMainInputs["Count_RedXCost202"] = zhongChengErCnt;
                }

                submitData = new Dictionary<string, object>();
                submitData["mzdjxxInput"] = dicMainInputs;

                ex = null;
                output = null;
                // The step name and service template are chosen by mode: pre-settlement or final
                // outpatient settlement.
                jsonStr = isYuJieSuan ? "PreSettlement" : "MasterSettlementMedicalTreatment";
                ex = CallService(context, jsonStr, isYuJieSuan ? "TemplateSettlementSettlePrepare" : "TemplateSettlementOutpatientSubmit", submitData, ref output, patient["ipt_otp_no"].ToString(), false, "");
                if (ex != null)
                {
                    throw ex;
                }

                // The reply must contain setlinfo, or the reads below fail on null and the outer
                // catch wraps the error.
                var json = JsonConvert.DeserializeObject<JObject>(output);

                var setlinfo = json.Value<JObject>("setlinfo");

                YBMenZhenJieSuan jieSuan = new YBMenZhenJieSuan();
                jieSuan.YiBaoDengJiId = setlinfo.Value<string>("mdtrt_id"); //                     定点医药机构就诊流水号
                jieSuan.GeRenCode = setlinfo.Value<string>("grbh");
                jieSuan.Name = setlinfo.Value<string>("psn_name");        //                 姓名
                jieSuan.IDType = setlinfo.Value<string>("certno");
                jieSuan.IDNo = setlinfo.Value<string>("psn_cert_no"); //            身份证号
                jieSuan.InsureType = setlinfo.Value<string>("insutype");        //    险种名称
                jieSuan.SetlTime = setlinfo.Value<string>("setl_time");      //          结算时间
                jieSuan.YBPayType = setlinfo.Value<string>("med_type");        //        就医方式
                jieSuan.Cost = NumberUtil.ToDecimal(setlinfo.Value<decimal?>("medfee_sumamt"));      //        总费用
                patient["Individual_Self_pay"] = NumberUtil.ToDecimal(setlinfo.Value<decimal?>("Individual_Self_pay"));
                patient["Individual_Self_pay1"] = NumberUtil.ToDecimal(setlinfo.Value<decimal?>("Individual_Self_pay1"));
                patient["preselfpay_amt"] = NumberUtil.ToDecimal(setlinfo.Value<decimal?>("preselfpay_amt"));
                patient["inscp_scp_amt"] = NumberUtil.ToDecimal(setlinfo.Value<decimal?>("inscp_scp_amt"));
                jieSuan.YBTongChouCost = NumberUtil.ToDecimal(setlinfo.Value<decimal?>("hifp_pay")); //医保统筹基金支付金额
                jieSuan.YBBigCost = NumberUtil.ToDecimal(setlinfo.Value<decimal?>("hifmi_pay")); //医保大病基金支付金额
                jieSuan.YBOtherCost = NumberUtil.ToDecimal(setlinfo.Value<decimal?>("hifob_pay")); //医疗救助基金支付金额
                jieSuan.YBGeRenCost = NumberUtil.ToDecimal(setlinfo.Value<decimal?>("acct_pay"));         //          账户支付金额
                jieSuan.GeRenCash = NumberUtil.ToDecimal(setlinfo.Value<decimal?>("psn_cash_pay"));          //          现金支付金额
                jieSuan.GeRenBalance = NumberUtil.ToDecimal(setlinfo.Value<decimal?>("balc"));              //          个人结算账户余额

                //报销数据源：
                jieSuan.RNArray[0] = NumberUtil.ToDecimal(setlinfo.Value<decimal?>("hifp_pay"));
                // RNArray holds the reimbursement amounts by slot. Slots 7 and 17 are filled from
                // selinfs below, and hifmi_pay is written into both slot 2 and slot 16.
                jieSuan.RNArray[1] = NumberUtil.ToDecimal(setlinfo.Value<decimal?>("hifob_pay"));
                jieSuan.RNArray[2] = NumberUtil.ToDecimal(setlinfo.Value<decimal?>("hifmi_pay"));
                jieSuan.RNArray[3] = NumberUtil.ToDecimal(setlinfo.Value<decimal?>("pool_prop_selfpay"));
                jieSuan.RNArray[4] = NumberUtil.ToDecimal(setlinfo.Value<decimal?>("acct_pay"));
                jieSuan.RNArray[5] = NumberUtil.ToDecimal(setlinfo.Value<decimal?>("cvlserv_pay"));
                jieSuan.RNArray[6] = NumberUtil.ToDecimal(setlinfo.Value<decimal?>("hifes_pay"));
                jieSuan.RNArray[8] = NumberUtil.ToDecimal(setlinfo.Value<decimal?>("hsorg_ivchrgpayamt"));
                jieSuan.RNArray[9] = NumberUtil.ToDecimal(setlinfo.Value<decimal?>("inscp_scp_amt"));
                jieSuan.RNArray[10] = NumberUtil.ToDecimal(setlinfo.Value<decimal?>("Individual_Self_pay"));
                jieSuan.RNArray[11] = NumberUtil.ToDecimal(setlinfo.Value<decimal?>("preselfpay_amt"));
                jieSuan.RNArray[12] = NumberUtil.ToDecimal(setlinfo.Value<decimal?>("overlmt_selfpay"));
                jieSuan.RNArray[13] = NumberUtil.ToDecimal(setlinfo.Value<decimal?>("Individual_Self_pay1"));
                jieSuan.RNArray[14] = NumberUtil.ToDecimal(setlinfo.Value<decimal?>("spec_servamt"));
                jieSuan.RNArray[15] = NumberUtil.ToDecimal(setlinfo.Value<decimal?>("cshare_reglmt_fulamt"));
                jieSuan.RNArray[16] = NumberUtil.ToDecimal(setlinfo.Value<decimal?>("hifmi_pay"));

                // RCArray mixes values stored on the patient earlier with strings from setlinfo.
                // Patient values that are missing become empty strings.
                jieSuan.RCArray[0] = patient["YB_DONGR_GERENJSLB"]?.ToString() ?? "";
                jieSuan.RCArray[1] = patient["YB_DONGR_ISUSEGERENZHANGHU"]?.ToString() ?? "";
                jieSuan.RCArray[2] = setlinfo.Value<string>("clr_optins");
                jieSuan.RCArray[3] = setlinfo.Value<string>("setl_optins");
                jieSuan.RCArray[4] = setlinfo.Value<string>("mdtrt_cert_type");
                jieSuan.RCArray[5] = setlinfo.Value<string>("act_ipt_days");
                jieSuan.RCArray[6] = setlinfo.Value<string>("medisp_fp_no");
                jieSuan.RCArray[7] = setlinfo.Value<string>("medfee_sumamt");
                jieSuan.RCArray[8] = setlinfo.Value<string>("refd_setl_flag");
                jieSuan.RCArray[9] = patient["mdtrt_cert_no"]?.ToString() ?? "";
                jieSuan.RCArray[10] = patient["Ref_Org_Code"]?.ToString() ?? "";
                jieSuan.RCArray[11] = setlinfo.Value<string>("comb_flag");

                jieSuan.FundPaymentCost = NumberUtil.ToDecimal(setlinfo.Value<decimal?>("hsorg_ivchrgpayamt"));
                jieSuan.HospitalPay = NumberUtil.ToDecimal(setlinfo.Value<decimal?>("cvlserv_pay"));

                // The insurance share is the total minus the cash paid, for example 42.50 - 10.00
                // = 32.50.
                jieSuan.YBTotalPay = jieSuan.Cost - jieSuan.GeRenCash;

                // selinfs may be absent. Entry 101 fills RNArray[7] and entry 402 fills
                // RNArray[17]; other ids are ignored, and a later matching entry overwrites an
                // earlier one.
                var selInfs = json.Value<JArray>("selinfs");
                if (selInfs != null && selInfs.Count > 0)
                {
                    foreach (var infs in selInfs)
                    {
                        if (string.Equals(infs.Value<string>("certinf_id"), "101"))
                        {
                            jieSuan.RNArray[7] = NumberUtil.ToDecimal(infs.Value<decimal?>("certinf_val"));
                        }
                        else if (string.Equals(infs.Value<string>("certinf_id"), "402"))
                        {
                            jieSuan.RNArray[17] = NumberUtil.ToDecimal(infs.Value<decimal?>("certinf_val"));
                        }
                    }
                }

                // clr_optins serves as the settlement id. It is saved on the patient and also used
                // as the id of the property group.
                var jiesuanid = setlinfo.Value<string>("clr_optins");
                patient["clr_optins"] = jiesuanid;
                jieSuan.YBJieSuanId = jiesuanid;

                jieSuan.Properties = new List<YBJieSuanPropertyGroup>();
                var group = new YBJieSuanPropertyGroup();
                group.Id = jiesuanid;
                group.Name = "基本信息";

                // Each top-level key of setlinfo becomes one property in the basic information
                // group, in reply order.
                foreach (var item in setlinfo)
                {
                    AddGroupProperty<YBProperty>(group, item.Key, item.Value.Value<string>());
                }

                // Like the check above, selinfs is optional in the reply. Without it an empty
                // value is recorded.
                AddGroupProperty<YBProperty>(group, "selinfs", ((object)json.Value<JArray>("selinfs"))?.ToString() ?? "");
                // This is the only property group added to the result.
                jieSuan.Properties.Add(group);
                // Holds the fee upload results on pre-settlement and an empty list on final
                // settlement.
                jieSuan.CostDetailList = uploadCostDetailReturnList;

                jieSuan.Jsxx01List = new List<YbMzJsxx01>();
                // Built from the finished jieSuan, so it must run after every field above is set.
                // It also uses this plug's ID and the patient's outpatient number and pay type.
                var js01 = YBCommUtil.GetMzJs01(ID.ToString(), patient.MenZhenNo, patient.YBPayType, jieSuan);
                jieSuan.Jsxx01List.Add(js01);

                return jieSuan;
            }
            catch (YBException)
            {
                // Rethrown unchanged, which keeps the IsCancel flag and the exceptions returned by
                // CallService intact.
                throw;
            }
            catch (Exception ex)
            {
                // The original exception is kept on context, while the new YBException carries
                // only its message.
                context.Exception = ex;
                throw new YBException(ex.Message, context);
            }
        }
    }
}
