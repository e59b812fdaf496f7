/*
 * Settles an outpatient visit against the remote insurance service, and runs in one of two modes
 * chosen by isYuJieSuan. Pre-settlement makes four CallService calls in order: 3201 (fee detail
 * upload), 3202 (pre-settlement with diagnoses), 3208 (item review), then 3211. The 3201 call
 * returns setl_list_id, and the item review's price caps may make the user confirm or abort.
 * Formal settlement calls 3204 and then 3209, reading values that an earlier pre-settlement run
 * wrote onto the same patient object, such as setl_list_id, TotalAmount and fwzlj_zfy. Both modes
 * map the final response into a YBMenZhenJieSuan, write some amounts back onto the patient and
 * return it.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System;
using System.Linq;
using RenneZa.His.YiBao.Interface;
using RenneZa.His.YiBao.Model;
using RenneZa.His.Models.Db;
using RenneZa.His.YiBao.Exceptions;
using System.Security.Cryptography;
using System.Text;
using System.Windows;
using RenneZa.His.YiBao.Util;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.His.YiBao.Plug.GuiZhou;

namespace RenneZa.His.YiBao.Plug.GuiZhou
{
    /// <summary>
    /// 门诊-贵州组织机构-医保业务
    /// </summary>
    public partial class GzOrgYbPlug : YBBase
    {

        /// <summary>
        /// 门诊结算
        /// </summary>
        /// <param name="patient"></param>
        /// <param name="isYuJieSuan">true:预结算  false:正式结算</param>
        /// <param name="chuFangList"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override YBMenZhenJieSuan MenZhenJieSuan(YBMenZhenPatient patient, bool isYuJieSuan, List<YBMenZhenChuFang> chuFangList)
        {
            // A YBException from any step is rethrown unchanged by the first catch. Any other
            // exception, including index, parse and null-reference errors from malformed
            // responses, is stored on context and wrapped by the second catch.
            try
            {
                // CallService reports failure by returning an exception instead of throwing it, so
                // each call below checks this variable and throws it itself; null means the call
                // succeeded.
                YBException qianZhiKongJianZangYaException = null;
                string msg = null;
                string funcName = "";
                string YBJieSuanId = null;
                Dictionary<string, object> paramDic;
                Dictionary<string, object> requestParamDic;
                // Filled only from the 3208 item-review response, so in formal mode the returned
                // CostDetailList is an empty list.
                List<YBMenZhenUploadCostDetailReturn> resultCostList = new List<YBMenZhenUploadCostDetailReturn>();
                // The same center code is passed to every CallService call in this method.
                string centerCode = patient.YBPatientInfo.CenterCode;

                // Pre-settlement path: uploads details, pre-settles, reviews items, and leaves
                // setl_list_id, mzjscfdjid and TotalAmount on the patient for the final call and
                // for a later formal run.
                if (isYuJieSuan)
                {
                    //费用明细上传(预结算)
                    DateTime kaiDanTime = chuFangList[0].KaiDanDate.Value;
                    foreach (YBMenZhenChuFang item in chuFangList)
                    {
                        // A detail with no KaiDanDate counts as now, so it can only become the
                        // minimum if every other date is later than now. For example, 09:30, 09:05
                        // and null give 09:05.
                        DateTime itemTime = item.KaiDanDate ?? System.DateTime.Now;
                        if (System.DateTime.Compare(kaiDanTime, itemTime) > 0)
                        {
                            kaiDanTime = itemTime;
                        }
                    }

                    //1.1费用明细上传
                    paramDic = new Dictionary<string, object>();
                    paramDic["grbh"] = patient.GeRenCode;
                    paramDic["xzlb"] = patient.InsureType;
                    // Sends the earliest order time minus ten minutes, so 09:05 becomes 08:55. The
                    // same value is sent again as kdsj in the 3202 request.
                    paramDic["kdsj"] = kaiDanTime.AddMinutes(-10).ToString(DateTimeFormat);
                    paramDic["mdtrt_cert_type"] = patient["mdtrt_cert_type"];
                    paramDic["mdtrt_cert_no"] = patient["mdtrt_cert_no"];
                    paramDic["ghdjh"] = patient.MenZhenNo;
                    // Doctor and department for the upload come from the first prescription only.
                    // The same KaiDanDeptId lookup fills both kdks_code and sfks_code.
                    paramDic["kdys_code"] = chuFangList[0].KaiDanDoctorYBCode;
                    paramDic["kdys_name"] = chuFangList[0].KaiDanDoctorName;
                    paramDic["kdks_code"] = FindDeptYBCodeById(chuFangList[0].KaiDanDeptId);
                    paramDic["kdks_name"] = chuFangList[0].KaiDanDeptName;
                    paramDic["sfks_code"] = FindDeptYBCodeById(chuFangList[0].KaiDanDeptId);
                    requestParamDic = new Dictionary<string, object>();
                    requestParamDic["data"] = paramDic;
                    qianZhiKongJianZangYaException = null;
                    msg = null;
                    funcName = "3201";
                    qianZhiKongJianZangYaException = CallService(context, funcName, "费用明细上传", requestParamDic, ref msg, centerCode);
                    if (qianZhiKongJianZangYaException != null)
                    {
                        throw qianZhiKongJianZangYaException;
                    }
                    YBJieSuanId = JsonConvert.DeserializeObject<JObject>(msg).Value<JObject>("data").Value<string>("setl_list_id");
                    patient["setl_list_id"] = YBJieSuanId;
                    //1.2预结算请求
                    Dictionary<string, object> dicData = new Dictionary<string, object>();
                    dicData["setl_list_id"] = YBJieSuanId;
                    dicData["grbh"] = patient.GeRenCode;
                    dicData["ybzflb"] = patient.YBPayType;
                    dicData["kdsj"] = kaiDanTime.AddMinutes(-10).ToString(DateTimeFormat);
                    // Falls back to ZhenDuanName only when ZhuSu is null; an empty ZhuSu is still
                    // sent as is.
                    dicData["zysx"] = patient.ZhuSu ?? patient.ZhenDuanName;
                    dicData["chfabm"] = patient.ChronicDiseaseCode;
                    dicData["chfamc"] = patient.ChronicDiseaseName;
                    dicData["dgdw"] = "";

                    dicData["dgyssmsj"] = "";
                    // When DiagList is null this list stays empty but is still sent as
                    // diseaseinfo.
                    List<Dictionary<string, object>> diseaseinfo = new List<Dictionary<string, object>>();
                    if (patient.DiagList != null)
                    {
                        string diagErrorMsg = "";
                        // Every diagnosis is added before its code is checked, so all missing
                        // codes are collected and reported together in one exception, not just the
                        // first.
                        foreach (dynamic item in patient.DiagList)
                        {
                            var smap = new Dictionary<string, object>();
                            smap["diag_type"] = item.diag_type;
                            smap["diag_srt_no"] = item.diag_srt_no;
                            smap["diag_code"] = item.diag_code;
                            smap["diag_name"] = item.diag_name;
                            smap["diag_dept"] = FindDeptYBCodeById(item.diag_dept);
                            // dise_dor_no is used twice, once to look up the doctor's code and
                            // once to look up the name.
                            smap["dise_dor_no"] = FindYBCodeById(item.dise_dor_no);
                            smap["dise_dor_name"] = FindNameById(item.dise_dor_no);
                            smap["diag_time"] = item.diag_time;
                            smap["vali_flag"] = "";
                            diseaseinfo.Add(smap);
                            if (string.IsNullOrWhiteSpace(item.diag_code))
                            {
                                // Messages are concatenated with no separator between them.
                                diagErrorMsg = diagErrorMsg + string.Format("未维护{0}对应的医保诊断编码", item.diag_name);
                            }
                        }
                        if (!string.IsNullOrWhiteSpace(diagErrorMsg))
                        {
                            // A plain Exception here becomes a YBException with the same text in
                            // the outer catch.
                            throw new Exception("诊断信息异常:" + diagErrorMsg);
                        }
                    }
                    Dictionary<string, object> apipara2 = new Dictionary<string, object>();
                    apipara2["data"] = dicData;
                    apipara2["diseaseinfo"] = diseaseinfo;
                    qianZhiKongJianZangYaException = null;
                    msg = null;
                    funcName = "3202";
                    qianZhiKongJianZangYaException = CallService(context, funcName, "预结算", apipara2, ref msg, centerCode);
                    if (qianZhiKongJianZangYaException != null)
                    {
                        throw qianZhiKongJianZangYaException;
                    }
                    List<Dictionary<string, object>> jiesuanCostList = new List<Dictionary<string, object>>();
                    var mzjscfdjid = "";
                    patient["mzjscfdjid"] = mzjscfdjid;
                    patient.TotalAmount = 0;
                    foreach (var item in chuFangList)
                    {
                        patient.TotalAmount += item.TotalAmount;
                    }
                    //数据校验
                    List<YBMenZhenChuFangDetails> itemDetailList = new List<YBMenZhenChuFangDetails>();
                    // Builds one request row per detail line across all prescriptions. Validation
                    // throws before any 3208 call, but the 3201 and 3202 calls have already run by
                    // then.
                    foreach (var chuFangItem in chuFangList)
                    {
                        // Each prescription must carry at least one detail line.
                        if (chuFangItem.ChuFangItemDetails == null || chuFangItem.ChuFangItemDetails.Count == 0)
                        {
                            throw new RenneZa.His.YiBao.Exceptions.YBException($"处方{chuFangItem.ChuFangNo}下不存在医保费用明细", context);
                        }
                        foreach (var itemDetail in chuFangItem.ChuFangItemDetails)
                        {
                            // The loop stops at the first detail with no insurance item code, so
                            // only that item is reported.
                            if (string.IsNullOrWhiteSpace(itemDetail.YBItemCode))
                            {
                                throw new RenneZa.His.YiBao.Exceptions.YBException($"医院【{itemDetail.HisItemName}】项目未匹配医保项目编码", context);
                            }
                            Dictionary<string, object> map = new Dictionary<string, object>();
                            map["ItemSerialNumber"] = itemDetail.ItemSerialNumber;
                            map["setl_list_id"] = YBJieSuanId;
                            map["grbh"] = patient.GeRenCode;
                            map["mzjscfdjid"] = mzjscfdjid;
                            map["chfabm"] = patient.ChronicDiseaseCode ?? "";
                            map["mxsbxh"] = chuFangItem.ChuFangNo;
                            map["sflb"] = "1";
                            map["kdrq"] = chuFangItem.KaiDanDate?.ToString(DateTimeFormat);
                            map["ybxmbm"] = itemDetail.YBItemCode;
                            map["yyxmbm"] = itemDetail.HisItemCode;
                            map["ybxmqty"] = itemDetail.TotalAmount;
                            map["sl"] = itemDetail.Quantity;
                            map["dj"] = itemDetail.UnitPrice;
                            map["jx"] = itemDetail.JiXing;
                            map["pc"] = itemDetail.PinCi;
                            // Whitespace in the second ParamArr entry is normalised to an empty
                            // string.
                            map["dfphjybz"] = string.IsNullOrWhiteSpace(itemDetail.ParamArr[1]) ? "" : itemDetail.ParamArr[1];
                            map["zxts"] = itemDetail.ZhiXingTianShu;
                            map["yfyl"] = itemDetail.YongFa;
                            map["zyysygjbm"] = itemDetail.ZhongYaoUseMode;
                            map["qtcfxh"] = "";
                            map["ksbm"] = FindDeptYBCodeById(chuFangItem.KaiDanDeptId);
                            map["ksmc"] = chuFangItem.KaiDanDeptName;
                            map["ysgh"] = chuFangItem.KaiDanDoctorYBCode;
                            map["ysxm"] = chuFangItem.KaiDanDoctorName;
                            // The charging department comes from JieDanDeptId, while the charging
                            // doctor fields reuse the ordering doctor.
                            map["sfksbm"] = FindDeptYBCodeById(chuFangItem.JieDanDeptId);
                            map["sfksmc"] = chuFangItem.JieDanDeptName;
                            map["sfysgh"] = chuFangItem.KaiDanDoctorYBCode;
                            map["sfysxm"] = chuFangItem.KaiDanDoctorName;
                            map["gzrq"] = "";
                            map["cyddyp_flag"] = itemDetail.ChuYuanDaiYaoFlag;
                            map["ybzhlx"] = "";
                            jiesuanCostList.Add(map);
                            // Kept in the same order as jiesuanCostList so returned rows can be
                            // matched back to HIS item names.
                            itemDetailList.Add(itemDetail);
                        }
                    }
                    Dictionary<string, object> apipara3 = new Dictionary<string, object>();
                    apipara3["data"] = jiesuanCostList;
                    qianZhiKongJianZangYaException = null;
                    msg = null;
                    funcName = "3208";
                    qianZhiKongJianZangYaException = CallService(context, funcName, "明细初审", apipara3, ref msg, centerCode);
                    if (qianZhiKongJianZangYaException != null)
                    {
                        throw qianZhiKongJianZangYaException;
                    }

                    JObject respjObj = JsonConvert.DeserializeObject<JObject>(msg);
                    // The data array holds one review row per uploaded detail, each keyed by
                    // ItemSerialNumber.
                    JArray errDetail = respjObj.Value<JArray>("data");

                    StringBuilder warningAlter = new StringBuilder();
                    // Each review row is mapped into the returned cost list, and rows priced above
                    // their cap are collected as warnings.
                    foreach (JToken errItem in errDetail)
                    {
                        YBMenZhenUploadCostDetailReturn returnItem = new YBMenZhenUploadCostDetailReturn();
                        //医药机构序列号
                        returnItem.ItemSerialNumber = errItem.Value<string>("ItemSerialNumber");
                        returnItem.Total_Amount = NumberUtil.ToDecimal(errItem.Value<decimal?>("ybxmqty"));
                        returnItem.Quantity = NumberUtil.ToDecimal(errItem.Value<decimal?>("sl"));
                        returnItem.Pric = NumberUtil.ToDecimal(errItem.Value<decimal?>("dj"));
                        returnItem.Pric_Uplmt_Amt = NumberUtil.ToDecimal(errItem.Value<decimal?>("wzlj_lmtpric"));
                        returnItem.Selfpay_Prop = NumberUtil.ToDecimal(errItem.Value<decimal?>("zfbl"));
                        returnItem.Fulamt_Ownpay_Amt = NumberUtil.ToDecimal(errItem.Value<decimal?>("fwzlj_zfy"));
                        returnItem.Overlmt_Amt = NumberUtil.ToDecimal(errItem.Value<decimal?>("zffy"));
                        returnItem.Preselfpay_Amt = NumberUtil.ToDecimal(errItem.Value<decimal?>("yybfzlj_jgzchj"));
                        returnItem.Inscp_Scp_Amt = NumberUtil.ToDecimal(errItem.Value<decimal?>("qfrgamt"));
                        returnItem.Chrgitm_Lv = errItem.Value<string>("flbm");
                        returnItem.Med_Chrgitm_Type = errItem.Value<string>("xmxz");
                        returnItem.Bas_Medn_Flag = errItem.Value<string>("jbyp");
                        returnItem.Hi_Nego_Drug_Flag = errItem.Value<string>("yydj");
                        returnItem.Chld_Medc_Flag = errItem.Value<string>("etyp");
                        returnItem.List_Sp_Item_Flag = errItem.Value<string>("tslx");
                        returnItem.Lmt_Used_Flag = errItem.Value<string>("xzsx");
                        returnItem.Drt_Reim_Flag = errItem.Value<string>("jsonly");
                        returnItem.Memo = errItem.Value<string>("bz");
                        resultCostList.Add(returnItem);
                        // A row warns when its cap is below its price. For example, price 10.00
                        // and cap 8.00 add the line 【name】限价金额：￥10.00->￥8.00.
                        if (returnItem.Pric_Uplmt_Amt < returnItem.Pric)
                        {
                            // No warning is added if no uploaded detail carries the returned
                            // serial number.
                            var itemDetail = itemDetailList?.FirstOrDefault(a => a.ItemSerialNumber == returnItem.ItemSerialNumber);
                            if (itemDetail != null)
                            {
                                warningAlter.Append("【")
                                    .Append(itemDetail.HisItemName)
                                    .Append("】限价金额：￥")
                                    .Append(returnItem.Pric)
                                    .Append("->￥")
                                    .AppendLine(returnItem.Pric_Uplmt_Amt.ToString());
                            }
                        }
                    }
                    // When any item is over its cap, the user sees all warnings in one dialog. Any
                    // answer but Yes throws with the warning text, after the 3201, 3202 and 3208
                    // calls have already been made.
                    if (warningAlter.Length > 0)
                    {
                        warningAlter.Append(MessageConstant.AlterTitleMSG);
                        if (WdWinUtils.AskYesNo(warningAlter.ToString(), "医保限价") != MessageBoxResult.Yes)
                        {
                            throw new RenneZa.His.YiBao.Exceptions.YBException(warningAlter.ToString(), context);
                        }
                    }
                }
                // Formal path: the 3204 call must succeed before the final 3209 settlement request
                // is built.
                if (!isYuJieSuan)
                {
                    //3.2 正式结算，需要上传诊疗信息
                    Dictionary<string, object> dicData = new Dictionary<string, object>();
                    // These values are read from the patient indexer and are not set anywhere in
                    // this method.
                    dicData["mdtrt_cert_type"] = patient["mdtrt_cert_type"];
                    dicData["mdtrt_cert_no"] = patient["mdtrt_cert_no"];
                    dicData["psn_cert_type"] = patient["psn_cert_type"];
                    dicData["kdsj"] = patient["kdsj"];
                    dicData["certtype"] = patient["certtype"];
                    dicData["certno"] = patient["certno"];
                    dicData["optins_set_enddate"] = patient["optins_set_enddate"];
                    dicData["optins_set_optins"] = patient["optins_set_optins"];
                    dicData["psn_name"] = patient["psn_name"];
                    funcName = "3204"; //确认正式结算前，先进行业务交易上传
                    // Unlike the other calls, dicData is passed directly rather than wrapped under
                    // a data key, and extra trailing arguments are supplied.
                    qianZhiKongJianZangYaException = CallService(context, funcName, "诊断上传", dicData, ref msg, centerCode, false, "", true);
                    if (qianZhiKongJianZangYaException != null)
                    {
                        throw qianZhiKongJianZangYaException;
                    }

                }
                // These counts are computed only in formal mode. In pre-settlement they stay 0 but
                // are still recorded as the xyhj and zyhj properties.
                int xiYaoHeJi = 0, zhongYaoHeJi = 0;
                //业务字段补充
                paramDic = new Dictionary<string, object>();
                // Fields shared by both final calls. setl_list_id, mzjscfdjid and ylfy depend on
                // what the pre-settlement path left on the patient.
                paramDic["grbh"] = patient.GeRenCode;
                paramDic["mdtrt_cert_type"] = patient["mdtrt_cert_type"];
                paramDic["mdtrt_cert_no"] = patient["mdtrt_cert_no"];
                paramDic["ybzflb"] = patient.YBPayType;
                paramDic["ylfy"] = patient.TotalAmount;
                paramDic["yjzj"] = patient["yjzj"];
                paramDic["setl_list_id"] = patient["setl_list_id"];
                paramDic["mzjscfdjid"] = patient["mzjscfdjid"];
                paramDic["psn_no"] = patient["psn_no"];

                paramDic["xzlb"] = patient.InsureType;
                if (!isYuJieSuan)
                {
                    paramDic["jbdm"] = "";
                    paramDic["fwzlj_zfy"] = patient["fwzlj_zfy"];
                    paramDic["qfzf"] = patient["qfzf"];
                    paramDic["yybfzlj_jgzchj"] = patient["yybfzlj_jgzchj"];
                    paramDic["qfrgamt"] = patient["qfrgamt"];

                    // Collects the HIS codes of all non-material details so their insurance
                    // conversion rates can be looked up.
                    List<string> hisItemCodeList = new List<string>();
                    foreach (var item in chuFangList)
                    {
                        foreach (var chuFangItem in item.ChuFangItemDetails)
                        {
                            if (!chuFangItem.HilistType.Equals(BaseChuFangDetails.HilistTypeEnum.Material))
                            {
                                hisItemCodeList.Add(chuFangItem.HisItemCode);
                            }
                        }
                    }
                    if (hisItemCodeList.Count > 0)
                    {
                        //医院项目码转医保项目码
                        string codes = string.Join(",", hisItemCodeList.Select(itemCode => $"'{itemCode?.Replace("'", "''")}'"));
                        // Grouping by both ybcode and yyitemcode yields one row per pair, taking
                        // the largest value of each other column.
                        string sql = "select ybcode,yyitemcode,max(ybjyjbl) as ybjyjbl,max(yydw) as yydw,max(ybjldw) as ybjldw from his_pub_contact where yyitemcode in (" + codes + ") group by ybcode,yyitemcode";
                        Dictionary<string, object> paramter = new Dictionary<string, object>();
                        paramter.Add("hospitalCode", Common.His.his.HospitalCode);
                        var ylmlList = RenneZa.His.Common.HisCache.HisLocalCacheUtil.QueryDatas(sql, paramter);
                        // Keyed by HIS item code. A HIS code mapped to two insurance codes gives
                        // two rows with the same key, so ToDictionary throws and the outer catch
                        // wraps the error.
                        var ylmlDic = ylmlList.ToDictionary(a => ((dynamic)a).YYITEMCODE, a => a);
                        // Walks every detail again, but material details normally find no row
                        // because their codes were not queried.
                        var chuFangDetilAlls = chuFangList?.SelectMany(a => a.ChuFangItemDetails) ?? Enumerable.Empty<YBMenZhenChuFangDetails>();
                        foreach (YBMenZhenChuFangDetails item in chuFangDetilAlls)
                        {
                            if (ylmlDic.TryGetValue(item.HisItemCode, out object ylmlRow))
                            {
                                decimal rate = NumberUtil.ToDecimal(((dynamic)ylmlRow).YBJYJBL);
                                // A zero rate skips the item, which also avoids dividing by zero
                                // on the next line.
                                if (rate == 0)
                                {
                                    continue;
                                }
                                //（医保药品数量=发药数量/医保药品规格），向上取整
                                if (item.HilistType.Equals(BaseChuFangDetails.HilistTypeEnum.Drug))
                                {
                                    // For example, quantity 25 at rate 10 gives 2.5, rounded up to
                                    // 3 and added to xiYaoHeJi. Types other than Drug and
                                    // ChineseMedicinal are not counted.
                                    xiYaoHeJi += (int)Math.Ceiling(item.Quantity / rate);
                                }
                                else if (item.HilistType.Equals(BaseChuFangDetails.HilistTypeEnum.ChineseMedicinal))
                                {
                                    zhongYaoHeJi += (int)Math.Ceiling(item.Quantity / rate);
                                }

                            }
                        }
                    }

                    paramDic["xyhj"] = xiYaoHeJi;
                    paramDic["zyhj"] = zhongYaoHeJi;
                }




                //4.结算
                requestParamDic = new Dictionary<string, object>();
                requestParamDic["data"] = paramDic;
                qianZhiKongJianZangYaException = null;
                msg = null;
                // One request shape serves both modes; only the function code and the description
                // label differ.
                funcName = isYuJieSuan ? "3211" : "3209";
                qianZhiKongJianZangYaException = CallService(context, funcName, isYuJieSuan ? "门诊结算预结算" : "正式结算", requestParamDic, ref msg, centerCode);
                if (qianZhiKongJianZangYaException != null)
                {
                    throw qianZhiKongJianZangYaException;
                }
                // The settlement amounts are read from data, while fund_pay_sumamt_detail is read
                // from the top level of the response.
                JObject jObjResult = JsonConvert.DeserializeObject<JObject>(msg);
                JObject result = jObjResult.Value<JObject>("data");
                YBMenZhenJieSuan jieSuanResult = new YBMenZhenJieSuan();
                jieSuanResult.YiBaoDengJiId = result.Value<string>("setl_list_id");
                jieSuanResult.GeRenCode = result.Value<string>("grbh");
                jieSuanResult.Name = result.Value<string>("psn_name");
                jieSuanResult.IDType = result.Value<string>("certtype");
                jieSuanResult.IDNo = result.Value<string>("certno");
                jieSuanResult.InsureType = result.Value<string>("xzlb");
                jieSuanResult.XianZhong = result.Value<string>("med_type");
                jieSuanResult.SetlTime = result.Value<string>("setl_time");
                jieSuanResult.YBPayType = result.Value<string>("ybzflb");
                //返回关键字段赋值
                patient["fwzlj_zfy"] = NumberUtil.ToDecimal(result.Value<decimal?>("fwzlj_zfy"));
                patient["qfzf"] = NumberUtil.ToDecimal(result.Value<decimal?>("qfzf"));
                patient["yybfzlj_jgzchj"] = NumberUtil.ToDecimal(result.Value<decimal?>("yybfzlj_jgzchj"));
                patient["qfrgamt"] = NumberUtil.ToDecimal(result.Value<decimal?>("qfrgamt"));

                jieSuanResult.Cost = NumberUtil.ToDecimal(result.Value<decimal?>("ylfy"));
                jieSuanResult.YBTongChouCost = NumberUtil.ToDecimal(result.Value<decimal?>("hifp_pay"));
                // YBBigCost is the sum of fulamt_ownpay_amt and clinal_cure_sub_amt, which also
                // fill RNArray[3] and RNArray[4] separately.
                jieSuanResult.YBBigCost = NumberUtil.ToDecimal(result.Value<decimal?>("fulamt_ownpay_amt")) + NumberUtil.ToDecimal(result.Value<decimal?>("clinal_cure_sub_amt"));
                jieSuanResult.YBOtherCost = NumberUtil.ToDecimal(result.Value<decimal?>("hifes_pay"));
                jieSuanResult.YBGeRenCost = NumberUtil.ToDecimal(result.Value<decimal?>("acct_pay"));
                jieSuanResult.GeRenCash = NumberUtil.ToDecimal(result.Value<decimal?>("psn_cash_pay"));//个人现金支付
                jieSuanResult.GeRenBalance = NumberUtil.ToDecimal(result.Value<decimal?>("balc"));
                // RNArray and RCArray are positional; anything reading the result depends on each
                // index keeping its current meaning.
                jieSuanResult.RNArray[0] = NumberUtil.ToDecimal(result.Value<decimal?>("hifob_pay"));
                jieSuanResult.RNArray[1] = NumberUtil.ToDecimal(result.Value<decimal?>("acct_mulaid_pay"));
                jieSuanResult.RNArray[2] = NumberUtil.ToDecimal(result.Value<decimal?>("cvlserv_pay"));
                jieSuanResult.RNArray[3] = NumberUtil.ToDecimal(result.Value<decimal?>("fulamt_ownpay_amt"));
                jieSuanResult.RNArray[4] = NumberUtil.ToDecimal(result.Value<decimal?>("clinal_cure_sub_amt"));
                jieSuanResult.RNArray[5] = NumberUtil.ToDecimal(result.Value<decimal?>("hifes_pay"));
                jieSuanResult.RNArray[6] = NumberUtil.ToDecimal(result.Value<decimal?>("maf_pay"));
                //从调用结算返回区间定额基金支付明细【fund_pay_sumamt_detail】中获取 001：统筹基金支付金额
                JArray fundPayDetailJArr = jObjResult.Value<JArray>("fund_pay_sumamt_detail");
                // RNArray[7] takes the fund_payamt of the last 001 entry when there are several,
                // and is left untouched when there is none.
                if (fundPayDetailJArr != null && fundPayDetailJArr.Count>0)
                {
                    foreach (JToken detail in fundPayDetailJArr)
                    {
                        if (string.Equals(detail.Value<string>("fund_pay_type"), "001"))
                        {
                            jieSuanResult.RNArray[7] = NumberUtil.ToDecimal(detail.Value<decimal?>("fund_payamt"));
                        }
                    }
                }
                jieSuanResult.RNArray[8] = NumberUtil.ToDecimal(result.Value<decimal?>("qfrgamt"));
                jieSuanResult.RNArray[9] = NumberUtil.ToDecimal(result.Value<decimal?>("hifp_pay"));
                jieSuanResult.RNArray[10] = NumberUtil.ToDecimal(result.Value<decimal?>("fwzlj_zfy"));
                jieSuanResult.RNArray[11] = NumberUtil.ToDecimal(result.Value<decimal?>("yybfzlj_jgzchj"));
                jieSuanResult.RNArray[12] = NumberUtil.ToDecimal(result.Value<decimal?>("acct_pay"));//本次账户支付
                jieSuanResult.RNArray[13] = NumberUtil.ToDecimal(result.Value<decimal?>("qfzf"));
                jieSuanResult.RNArray[14] = NumberUtil.ToDecimal(result.Value<decimal?>("hifmi_pay"));//医疗救助基金支出
                jieSuanResult.RNArray[15] = NumberUtil.ToDecimal(result.Value<decimal?>("maf_pay"));//企业补充医疗保险基金支付
                jieSuanResult.RNArray[16] = NumberUtil.ToDecimal(result.Value<decimal?>("oth_pay"));//其他支出
                // Some slots come from the patient indexer rather than the response; slots 11 and
                // 12 are not set here.
                jieSuanResult.RCArray[0] = patient["yjzj"]?.ToString() ?? "";
                jieSuanResult.RCArray[1] = result.Value<string>("setl_optins");
                jieSuanResult.RCArray[2] = result.Value<string>("med_type");
                jieSuanResult.RCArray[3] = result.Value<string>("comb_type");
                jieSuanResult.RCArray[4] = result.Value<string>("mdtrt_cert_type");
                jieSuanResult.RCArray[5] = result.Value<string>("clr_way");
                jieSuanResult.RCArray[6] = result.Value<string>("certno");
                jieSuanResult.RCArray[7] = patient["psn_no"]?.ToString() ?? "";
                jieSuanResult.RCArray[8] = result.Value<string>("chfpdr_name");
                jieSuanResult.RCArray[9] = patient["mdtrt_cert_no"]?.ToString() ?? "";
                jieSuanResult.RCArray[10] = patient["psn_cert_type"]?.ToString() ?? "";
                jieSuanResult.RCArray[14] = patient.YBPatientInfo.AreaType.ToString() ?? "";
                jieSuanResult.RCArray[15] = patient.YBPatientInfo.CenterCode;

                // FundPaymentCost and RNArray[12] both take acct_pay, and HospitalPay repeats
                // hifes_pay.
                jieSuanResult.FundPaymentCost = NumberUtil.ToDecimal(result.Value<decimal?>("acct_pay"));
                jieSuanResult.HospitalPay = NumberUtil.ToDecimal(result.Value<decimal?>("hifes_pay"));
                // Everything but the personal cash counts as insurance paid. For example, cost
                // 100.00 with cash 35.00 gives 65.00.
                jieSuanResult.YBTotalPay = jieSuanResult.Cost - jieSuanResult.GeRenCash;
                // YBJieSuanId now switches from setl_list_id to the response's setl_id, which is
                // what the result and the patient carry from here on.
                YBJieSuanId = result.Value<string>("setl_id");
                patient["setl_id"] = YBJieSuanId;
                jieSuanResult.YBJieSuanId = YBJieSuanId;
                jieSuanResult.Properties = new List<YBJieSuanPropertyGroup>();
                YBJieSuanPropertyGroup group = new YBJieSuanPropertyGroup();
                group.Id = YBJieSuanId;
                group.Name = "门诊";
                // Every top-level field of data is copied into the group as a string property,
                // whatever fields the service returns.
                foreach (var item in result)
                {
                    AddGroupProperty<YBProperty>(group, item.Key, item.Value.Value<string>());
                }
                // The raw fund detail array is kept both in RCArray[13] and as a group property.
                string optDataStr = jObjResult.Value<JArray>("fund_pay_sumamt_detail").ToString();
                jieSuanResult.RCArray[13] = optDataStr;
                AddGroupProperty<YBProperty>(group, "fund_pay_sumamt_detail", optDataStr);
                AddGroupProperty<YBProperty>(group, "xyhj", xiYaoHeJi.ToString());
                AddGroupProperty<YBProperty>(group, "zyhj", zhongYaoHeJi.ToString());
                jieSuanResult.Properties.Add(group);
                jieSuanResult.CostDetailList = resultCostList;
                //功能扩展：待结算业务本地保持
                jieSuanResult.Jsxx01List = new List<YbMzJsxx01>();
                // Builds the local settlement record from this plugin's ID, the visit number, the
                // pay type and the finished result, so it must run after all result fields are
                // set.
                YbMzJsxx01 jsModel = YBCommUtil.GetMzJs01((ID).ToString(), patient.MenZhenNo, patient.YBPayType, jieSuanResult);
                jieSuanResult.Jsxx01List.Add(jsModel);
                return jieSuanResult;
            }
            catch (YBException)
            {
                throw;
            }
            catch (Exception e)
            {
                // The original exception is kept on context before its message is rethrown as a
                // YBException.
                context.Exception = e;
                throw new YBException(e.Message, context);
            }
        }

    }
}
