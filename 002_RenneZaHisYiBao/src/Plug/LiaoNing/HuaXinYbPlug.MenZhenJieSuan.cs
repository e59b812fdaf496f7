/*
 * Runs an outpatient medical-insurance settlement through a chain of CallService requests, either
 * as a pre-settlement or as a final settlement. In pre-settlement mode it asks the operator for
 * settlement options in a modal dialog, registers the visit, sends a pre-settlement request with
 * the diagnosis list, then uploads every prescription detail one request at a time and collects
 * the cost rows returned. Both modes then post a settlement request whose body is read largely
 * from the patient indexer, so final mode reads keys such as medAdmId, settleId and medaTotalAmt
 * that the pre-settlement branch and the response mapping write. The settleInfo response fills a
 * YBMenZhenJieSuan: numeric RNArray slots, string RCArray slots and one property group holding
 * every returned field. Two private helpers read members and call methods of this class through
 * the C# runtime binder.
 */
#pragma warning disable 612, 618

using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using Microsoft.CSharp.RuntimeBinder;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.His.Common.HisCache;
using RenneZa.His.Models.Db;
using RenneZa.His.YiBao.Exceptions;
using RenneZa.His.YiBao.Interface;
using RenneZa.His.YiBao.Model;
using RenneZa.His.YiBao.Plug.LiaoNing.Fragments;
using RenneZa.His.YiBao.Util;

namespace RenneZa.His.YiBao.Plug.LiaoNing
{
    /// <summary>
    /// 华鑫医保插件
    /// </summary>
    public partial class HuaXinYbPlug:YBBase
    {

        #region 门诊结算

        /// <summary>
        /// Returns the mapped settlement result for the given patient and prescriptions. Each
        /// service call reports failure by returning an exception instead of throwing, and every
        /// call is checked before the next step runs, so a failure stops the chain at that step.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override YBMenZhenJieSuan MenZhenJieSuan(YBMenZhenPatient patient, bool isYuJieSuan, List<YBMenZhenChuFang> chuFangList)
        {
            // A YBException passes through unchanged. Any other exception, including the plain
            // Exception raised for bad diagnoses, is stored on context.Exception and rethrown
            // wrapped in a YBException that keeps its message.
            try
            {
                // These locals are reused by every request. costDetailList stays empty in final
                // mode because only the upload loop adds to it.
                YBException exception = null;
                string outJson = null;
                string op = "";
                var body = new Dictionary<string, object>();
                Dictionary<string, object> input = null;
                var costDetailList = new List<YBMenZhenUploadCostDetailReturn>();
                // Only this branch registers the visit, pre-settles and uploads details. Final
                // mode skips straight to the shared settlement request.
                if (isYuJieSuan)
                {
                    //计算时间最早的一笔处方
                    var dabTime = chuFangList[0].KaiDanDate.Value;
                    // Finds the earliest prescription time. A prescription without a date counts
                    // as the current time, but the first one is read with .Value, so the list must
                    // be non-empty and its first entry must have a date. Example: 09:30, 08:15 and
                    // null give 08:15.
                    foreach (var item in chuFangList)
                    {
                        var time = item.KaiDanDate==null?DateTime.Now:item.KaiDanDate.Value;
                        if (DateTime.Compare(dabTime,time)>0)
                        {
                            dabTime = time;
                        }
                    }
                    // Defaults shown in the dialog: settlement type "01" and personal-account use
                    // switched on.
                    string geRenJieSuanType= "01";
                    bool isUseGeRen= true;
                    // 弹出对话框判断
                    var fgm = new HuaXinJieSuanFgm(1)
                    {
                        Model =
                        {
                            GeRenJieSuanTypeMap = GetMapByField("geRenJieSuanType"),
                            GeRenJieSuanType = geRenJieSuanType,
                            IsUseGeRen = isUseGeRen
                        }
                    };
                    var fw = new FragmentDialogWindow(fgm) { };
                    // ShowDialog returns a nullable bool, so both a null result and false count as
                    // a cancel.
                    if (!fw.ShowDialog().GetValueOrDefault())
                    {
                        // Being a YBException, the cancel passes through the outer catch
                        // unwrapped, with IsCancel set so callers can tell it apart from a
                        // failure.
                        throw new YBException("操作用户取消预结算", context) { IsCancel = true };
                    }
                    // The operator's choices are copied onto the patient indexer because the
                    // settlement body built after this branch reads them from there, and it does
                    // so in both modes. The account flag is stored as "1" or "0".
                    geRenJieSuanType = fgm.Model.GeRenJieSuanType;
                    isUseGeRen = fgm.Model.IsUseGeRen;
                    var diseCode = fgm.Model.local_dise_code;
                    patient["geRenJieSuanType"] = geRenJieSuanType;
                    patient["isUseGeRenZhangHu"] = isUseGeRen ? "1" : "0";
                    patient["local_dise_code"] = diseCode;
                    // 1.登记
                    body = new Dictionary<string, object>
                    {
                        ["medMgtSerialNo"] = patient.GeRenCode,//医疗服务流水号
                        ["medType"] = patient.InsureType,//医疗类别
                        ["diagDate"] = dabTime.AddMinutes(-10).ToString(DateTimeFormat),
                        ["diagCode"] = patient["diagCode"],
                        ["diagName"] = patient["diagName"],
                        ["medMgtSetlId"] = patient.MenZhenNo,//医疗服务结算ID
                        ["dorCode"] = chuFangList[0].KaiDanDoctorYBCode,//开单医生编码
                        ["dorName"] = chuFangList[0].KaiDanDoctorName,//开单医生
                        ["dptCode"] = FindDeptYBCodeById(chuFangList[0].KaiDanDeptId),//科室编码
                        ["dptName"] = chuFangList[0].KaiDanDeptName,//科室
                        ["fixmedinsDeptCode"] = FindDeptYBCodeById(chuFangList[0].KaiDanDeptId)
                    };
                    // The registration request wraps the body under clinRegInfo. diagDate is the
                    // earliest prescription time minus ten minutes, so 08:15 is sent as 08:05.
                    input = new Dictionary<string, object>
                    {
                        ["clinRegInfo"] = body
                    };
                    exception = null;
                    outJson = null;
                    op = HosOp.T20_ShuRuLeiSuoYi;
                    // Registration takes its center code from patient.YBPatientInfo.CenterCode,
                    // while every later call reads it from the patient indexer.
                    exception = CallService(context, op,  YbServices.MedMgtService, input, ref outJson, patient.YBPatientInfo.CenterCode);
                    if (exception != null)
                    {
                        throw exception;
                    }
                    // The registration ID from the clinRegInfo response is stored on the patient
                    // so that the final settlement body can send it. It is also sent with every
                    // detail line uploaded below.
                    string yiBaoDengJiId = JObject.Parse(outJson).Value<JObject>("clinRegInfo").Value<string>("medAdmId");
                    patient["medAdmId"] = yiBaoDengJiId;
                    // The pre-settlement body repeats the diagDate rule. Two entries depend on
                    // YBPayType matching one looked-up value; otherwise they become an empty
                    // string and "0". diseInfo is the dialog's disease code wrapped in
                    // SerializedValue and serialized, so it travels as a JSON string inside the
                    // outer request.
                    var bodyYuJieSuan = new Dictionary<string, object>
                    {
                        ["medAdmId"] = yiBaoDengJiId,
                        ["medMgtSerialNo"] = patient.GeRenCode,//医疗服务流水号
                        [StringTable.StringLookup.Lookup(129728)] = patient.YBPayType,
                        ["diagDate"] = dabTime.AddMinutes(-10).ToString(DateTimeFormat),//处方结算时间不为空
                        [StringTable.StringLookup.Lookup(194216)] = patient.ZhuSu ?? patient.ZhenDuanName,
                        [StringTable.StringLookup.Lookup(194292)] = "",
                        ["medcTypeCode"] = patient.ChronicDiseaseCode,//慢病类型
                        ["medcTypeName"] = patient.ChronicDiseaseName,//慢病类型
                        ["illnessNia"] = "",
                        ["breatDise"] = "",
                        ["breatDiseNia"] = string.Equals(patient.YBPayType, StringTable.StringLookup.Lookup(200674)) ? StringTable.StringLookup.Lookup(125710) : "",
                        [StringTable.StringLookup.Lookup(194406)] = string.Equals(patient.YBPayType, StringTable.StringLookup.Lookup(200674)) ? patient.GesoVal : "0",
                        ["diseInfo"] = JsonConvert.SerializeObject(new SerializedValue<string>(diseCode))
                    };
                    // If the patient has no DiagList, an empty diagnosis list is sent.
                    var diagList = new List<Dictionary<string, object>>();
                    if (patient.DiagList != null)
                    {
                        string errorMessage = "";
                        foreach (object diag in patient.DiagList)
                        {
                            var diagInfo = new Dictionary<string, object>();
                            // Each diagnosis object is read late-bound, so a member that is
                            // missing on its runtime type raises a RuntimeBinderException.
                            object diagType = GetDynamicValue(diag, StringTable.StringLookup.Lookup(200404));
                            // The three checks run in sequence on the current value. Reordering
                            // them would change the outcome for any value that one step produces
                            // and a later step tests.
                            if ((dynamic)diagType == "1" || (dynamic)diagType == YesNo.No)
                            {
                                diagType = "1";
                            }
                            if ((dynamic)diagType == StringTable.StringLookup.Lookup(125652))
                            {
                                diagType = YesNo.No;
                            }
                            if ((dynamic)diagType == StringTable.StringLookup.Lookup(125668))
                            {
                                diagType = StringTable.StringLookup.Lookup(125652);
                            }
                            diagInfo[StringTable.StringLookup.Lookup(133206)] = diagType;
                            diagInfo[StringTable.StringLookup.Lookup(196486)] = GetDynamicValue(diag, StringTable.StringLookup.Lookup(200424));
                            diagInfo[StringTable.StringLookup.Lookup(196512)] = GetDynamicValue(diag, StringTable.StringLookup.Lookup(200438));
                            diagInfo[StringTable.StringLookup.Lookup(196534)] = GetDynamicValue(diag, StringTable.StringLookup.Lookup(200450));
                            // Three entries are computed by methods of this class that are chosen
                            // by name at run time. Two of them convert the same source member in
                            // different ways.
                            diagInfo[StringTable.StringLookup.Lookup(196556)] = InvokeOwnMethod(StringTable.StringLookup.Lookup(200462), GetDynamicValue(diag, StringTable.StringLookup.Lookup(149902)));
                            diagInfo[StringTable.StringLookup.Lookup(196578)] = InvokeOwnMethod(StringTable.StringLookup.Lookup(200690), GetDynamicValue(diag, StringTable.StringLookup.Lookup(200502)));
                            diagInfo[StringTable.StringLookup.Lookup(196604)] = InvokeOwnMethod(StringTable.StringLookup.Lookup(200722), GetDynamicValue(diag, StringTable.StringLookup.Lookup(200502)));
                            diagInfo[StringTable.StringLookup.Lookup(196634)] = GetDynamicValue(diag, StringTable.StringLookup.Lookup(200534));
                            // Every diagnosis entry gets the constant "1" under this key.
                            diagInfo[StringTable.StringLookup.Lookup(131424)] = "1";
                            diagList.Add(diagInfo);
                            // A missing code does not stop the loop. Messages accumulate, so all
                            // bad diagnoses are reported together after the last entry is built.
                            dynamic diagCode = GetDynamicValue(diag, StringTable.StringLookup.Lookup(200438));
                            if (string.IsNullOrWhiteSpace(diagCode))
                            {
                                errorMessage += string.Format(StringTable.StringLookup.Lookup(200586), GetDynamicValue(diag, StringTable.StringLookup.Lookup(200450)));
                            }
                        }
                        if (!string.IsNullOrWhiteSpace(errorMessage))
                        {
                            // This is a plain Exception, so the outer catch stores it on the
                            // context and rethrows it as a YBException.
                            throw new Exception(StringTable.StringLookup.Lookup(200600) + errorMessage);
                        }
                    }
                    var inputYuJieSuan = new Dictionary<string, object>
                    {
                        ["advancealculaInfo"] = bodyYuJieSuan,
                        [StringTable.StringLookup.Lookup(196676)] = diagList
                    };
                    // 4.预结算
                    exception = null;
                    outJson = null;
                    op = HosOp.T20_YuJieSuanYiLiao;
                    // The center code comes from the patient indexer and is converted with
                    // ToString, so the key must be present and non-null here and in every later
                    // call.
                    exception = CallService(context, op, StringTable.StringLookup.Lookup(200652), inputYuJieSuan, ref outJson, patient[StringTable.StringLookup.Lookup(191254)].ToString());
                    if (exception != null)
                    {
                        throw exception;
                    }
                    // The settlement ID is fixed at "1". It is stored for the final request and
                    // sent with each uploaded detail line.
                    string settleId = "1";
                    patient["settleId"]= settleId;
                    // TotalAmount is reset and then summed over the prescriptions. For example,
                    // 12.50 and 30.00 give 42.50, which the settlement body sends as
                    // ReceiptAmount.
                    patient.TotalAmount = 0;
                    var itemList = new List<string>();
                    var priceMap = new Dictionary<dynamic, dynamic>();
                    foreach (var chuFang in chuFangList)
                    {
                        patient.TotalAmount += chuFang.TotalAmount;
                        foreach (YBMenZhenChuFangDetails item in chuFang.ChuFangItemDetails)
                        {
                            // Collects each distinct item code whose HilistType is not YesNo.No.
                            // HilistType must be non-null because Equals is called on it.
                            if (!item.HilistType.Equals(YesNo.No) && !itemList.Contains(item.HisItemCode))
                            {
                                itemList.Add(item.HisItemCode);
                            }
                        }
                    }
                    if (itemList.Count>0)
                    {
                        // Each code is quoted and any inner single quote is doubled, so O'K
                        // becomes 'O''K'. A null code becomes ''.
                        string codes = string.Join(",", itemList.Select(item => $"'{item?.Replace("'", "''")}'"));
                        string sql =  $"select CENTEC_ITM_CODE,MIN_UNT_BILAMT from YB_RELASERV where CENTEC_ITM_CODE in ({codes}) ";
                        var disDict = new Dictionary<string, object>();
                        disDict.Add("HOSCODE", RenneZa.His.Common.His.his.HospitalCode);
                        // 缓存获取药品对应的包装数量
                        priceMap = ((List<dynamic>)HisLocalCacheUtil.QueryDatas(sql, disDict)).ToDictionary(item => item.CENTEC_ITM_CODE, item => item);
                    }
                    foreach (var chuFang in chuFangList)
                    {
                        // An empty detail list stops the settlement here, after registration and
                        // pre-settlement have already been sent.
                        if (chuFang.ChuFangItemDetails == null || chuFang.ChuFangItemDetails.Count == 0)
                        {
                            throw new YBException("处方" + chuFang.ChuFangNo + ",请检查该处方是否没有明细！", context);
                        }
                        foreach (YBMenZhenChuFangDetails item in chuFang.ChuFangItemDetails)
                        {
                            // The quantity and unit price are sent as recorded unless the packing
                            // conversion below replaces them. rxChargeAmount keeps the original
                            // total in every case.
                            var ybItemCode = item.YBItemCode;
                            decimal quantity = item.Quantity;
                            decimal itemPrice = item.UnitPrice;
                            decimal amount = item.TotalAmount;

                            // 新增金额计算
                            Dictionary<string, object> geRenParams = new Dictionary<string, object>();
                            // The per-line diseInfo carries the dialog's disease code and an
                            // account flag of "0". Only items whose HilistType is YesNo.Yes switch
                            // the flag to YesNo.Yes.
                            geRenParams["local_dise_code"] = diseCode;
                            geRenParams["isUseGeRenZhangHu"] = "0";

                            if (item.HilistType.Equals(YesNo.Yes))
                            {
                                geRenParams["isUseGeRenZhangHu"] = YesNo.Yes;
                                
                                
                                if (priceMap.TryGetValue(item.HisItemCode, out var price))
                                {
                                    // The packing count defaults to 1 when the value cannot be
                                    // converted, and a zero becomes 1. Only a count above 1
                                    // converts the line. Example: 2 boxes, a count of 10 and a
                                    // total of 36.00 give a quantity of 20 and a price of
                                    // 1.800000.
                                    decimal bzsl = NumberUtil.ToDecimal(price.MIN_UNT_BILAMT, 1);
                                    if (bzsl == decimal.Zero) bzsl = 1;
                                    // The price is truncated rather than rounded, to six places.
                                    // For example, 20.00 over 3 gives 6.666666, not 6.666667.
                                    if (bzsl > decimal.One)
                                    {
                                        // 计算新数量
                                        quantity = quantity * bzsl;
                                        // 不可以四舍五入
                                        itemPrice = TruncateDecimal((amount / quantity), 6);
                                    }
                                }
                            }

                            // The self-pay flag is YesNo.No when SelfFunded matches YesNo.Yes.
                            // Otherwise it is ParamArr[0] when that is non-blank, or YesNo.Yes
                            // when it is blank, so ParamArr needs at least one element. cnfmTime
                            // is null when the prescription has no date.
                            body = new Dictionary<string, object>
                            {
                                ["seqno"] = item.ItemSerialNumber,
                                ["medAdmId"] = yiBaoDengJiId,//就诊登记ID
                                ["medMgtSerialNo"] = patient.GeRenCode,
                                ["settleId"] = settleId,
                                ["medcTypeCode"] = patient.ChronicDiseaseCode??"",
                                ["recipNo"] = chuFang.ChuFangNo,
                                ["disAuthEffEnd"] = "0",
                                ["cnfmTime"] = chuFang.KaiDanDate?.ToString(DateTimeFormat),

                                ["ybItemCode"] = ybItemCode,
                                ["hospItemCode"] = item.HisItemCode,
                                ["rxChargeAmount"] = item.TotalAmount,
                                ["dosCnt"] = quantity,
                                ["dosUnitPrice"] = itemPrice,
                                [StringTable.StringLookup.Lookup(198154)] = item.JiXing,
                                ["takeTimes"] = item.PinCi,
                                ["takeDays"] = item.ZhiXingTianShu,
                                ["abstrUsage"] = item.YongFa,
                                ["cnfmDptCode"] = FindDeptYBCodeById(chuFang.KaiDanDeptId),
                                ["cnfmDptName"] = chuFang.KaiDanDeptName,
                                ["cnfmDorCode"] = chuFang.KaiDanDoctorYBCode,
                                ["cnfmDorName"] = chuFang.KaiDanDoctorName,

                                ["recpDptCode"] = FindDeptYBCodeById(chuFang.JieDanDeptId),
                                ["recpDptName"] = chuFang.JieDanDeptName,
                                ["physExmIntddate"] = chuFang.KaiDanDoctorYBCode,
                                ["physExmIntdusr"] = chuFang.KaiDanDoctorName,

                                ["sltOwnpyFlag"] =
                                    YesNo.Yes.Equals(item.SelfFunded.ToString())
                                        ? YesNo.No
                                        : String.IsNullOrWhiteSpace(item.ParamArr[0]?.ToString())
                                            ? YesNo.Yes
                                            : item.ParamArr[0].ToString(),
                                ["specdrgUsedFlag"] = item.ZhongYaoUseMode,
                                ["itemOutHospitalFlag"] = item.WaiJianFlag,
                                ["itemOutHospitalCode"] = item.WaiJianHospCode,
                                ["spddrugSetlFlag"] = item.ChuYuanDaiYaoFlag,
                                ["cnsmTypeCode"] = "",
                                ["memo"] = "",
                                ["cnsmIdfyNo"]="",
                                ["diseInfo"] = JsonConvert.SerializeObject(geRenParams)
                            };
                            // Each detail line is posted in its own request. Two prescriptions
                            // with 3 and 4 items make 7 calls.
                            input = new Dictionary<string, object>
                            {
                                ["rxDetailInfoList"] = new List<Dictionary<string, object>> { body }
                            };
                            
                            exception = null;
                            outJson = null;
                            op = HosOp.T21_MaiChuFang2;
                            exception = CallService(context, op, StringTable.StringLookup.Lookup(201486), input, ref outJson, patient[StringTable.StringLookup.Lookup(191254)].ToString());
                            if (exception != null)
                            {
                                // The failure message names the item and its code. Lines uploaded
                                // before it stay sent.
                                throw new YBException($"处方药品明细上传失败，请检查药品“{item.HisItemName}”（编码为“{item.HisItemCode}”）对应的医保药品目录配置项，错误信息：\r\n{exception.Message}", context);
                            }

                            // 解析
                            foreach (JToken jToken in JsonConvert.DeserializeObject<JObject>(outJson).Value<JArray>("rxDetailRslt"))
                            {
                                // Each rxDetailRslt row becomes one cost detail. Fields are filled
                                // by response key, and the key names do not always match the
                                // property names.
                                YBMenZhenUploadCostDetailReturn ybcostDetail = new YBMenZhenUploadCostDetailReturn();
                                ybcostDetail.ItemSerialNumber = jToken.Value<string>("seqno");
                                ybcostDetail.Total_Amount = NumberUtil.ToDecimal(jToken.Value<decimal?>("rxChargeAmount"));
                                ybcostDetail.Quantity = NumberUtil.ToDecimal(jToken.Value<decimal?>("dosCnt"));
                                ybcostDetail.Pric = NumberUtil.ToDecimal(jToken.Value<decimal?>("dosUnitPrice"));
                                ybcostDetail.Pric_Uplmt_Amt = NumberUtil.ToDecimal(jToken.Value<decimal?>("pricUplmtAmt"));

                                ybcostDetail.Selfpay_Prop = NumberUtil.ToDecimal(jToken.Value<decimal?>("selfpayProp"));
                                ybcostDetail.Fulamt_Ownpay_Amt = NumberUtil.ToDecimal(jToken.Value<decimal?>("medaTotalAmt"));
                                ybcostDetail.Overlmt_Amt = NumberUtil.ToDecimal(jToken.Value<decimal?>("overlmtAmt"));
                                ybcostDetail.Preselfpay_Amt = NumberUtil.ToDecimal(jToken.Value<decimal?>("preAmt"));
                                ybcostDetail.Inscp_Scp_Amt = NumberUtil.ToDecimal(jToken.Value<decimal?>("insuTotalAmt"));
                                ybcostDetail.Chrgitm_Lv = jToken.Value<string>("chrgitmLv");
                                ybcostDetail.Med_Chrgitm_Type = jToken.Value<string>("medChrgitmType");

                                ybcostDetail.Bas_Medn_Flag = jToken.Value<string>("basMednFlag");
                                ybcostDetail.Hi_Nego_Drug_Flag = jToken.Value<string>("hiNegoDrugFlag");
                                ybcostDetail.Chld_Medc_Flag = jToken.Value<string>("chldMedcFlag");
                                ybcostDetail.List_Sp_Item_Flag = jToken.Value<string>("listSpItemFlag");

                                ybcostDetail.Lmt_Used_Flag = jToken.Value<string>("lmtUsedFlag");
                                ybcostDetail.Drt_Reim_Flag = jToken.Value<string>("drtReimFlag");
                                ybcostDetail.Memo = jToken.Value<string>("memo");

                                // Rows from every upload call accumulate here and are returned as
                                // ret.CostDetailList.
                                costDetailList.Add(ybcostDetail);
                            }
                        }
                    }

                }

                // 2.获取参加者数量
                int geRenJieSuanCi = 0;
                // Both counters are computed and added to the body only in final mode.
                int geRenAuthJieSuanCi = 0;
                // The settlement body is shared by both modes. In pre-settlement mode its patient
                // values were set earlier in this call, while in final mode they must already be
                // on the patient from a previous call.
                body = new Dictionary<string, object>
                {
                    ["medMgtSerialNo"] = patient.GeRenCode,
                    ["diagCode"] = patient["diagCode"],
                    ["diagName"] = patient["diagName"],
                    [StringTable.StringLookup.Lookup(129728)] = patient.YBPayType, //医保支付类型
                    ["ReceiptAmount"] = patient.TotalAmount, //处方总金额
                    ["geRenJieSuanType"] = patient["geRenJieSuanType"],
                    ["medAdmId"] = patient["medAdmId"],
                    ["settleId"] = patient["settleId"],
                    ["isUseGeRenZhangHu"] = patient["isUseGeRenZhangHu"],
                    ["medType"] = patient.InsureType
                };
                // Final mode resends the four amounts that a previous settlement response wrote
                // back onto the patient.
                if (!isYuJieSuan)
                {
                    body["medConEndRsnCode"] = "";
                    body["medaTotalAmt"] = patient["medaTotalAmt"];
                    body["empTotalAmt"] = patient["empTotalAmt"];
                    body["preAmt"] = patient["preAmt"];
                    body["insuTotalAmt"] = patient["insuTotalAmt"];
                }

                // With no disease code chosen, diseInfo is sent as an empty string rather than
                // serialized JSON.
                string localDiagnoseListStr = "";
                if (!string.IsNullOrWhiteSpace(patient["local_dise_code"]?.ToString()))
                {
                    localDiagnoseListStr = JsonConvert.SerializeObject(new SerializedValue<object>(patient["local_dise_code"]));
                }
                body["diseInfo"] = localDiagnoseListStr;

                body["areaType"] = "";
                // 获取统筹数量
                if (!isYuJieSuan)
                {
                    // Unlike the pre-settlement list, these codes are not deduplicated. A repeated
                    // code only repeats a value in the IN list.
                    List<string> disCodeList = new List<string>();
                    foreach (var item in chuFangList)
                    {
                        foreach (YBMenZhenChuFangDetails itemDetail in item.ChuFangItemDetails)
                        {
                            if (!itemDetail.HilistType.Equals(YesNo.No))
                            {
                                disCodeList.Add(itemDetail.HisItemCode);
                            }
                        }
                    }
                    if (disCodeList.Count>0)
                    {
                        string codes = string.Join(",", disCodeList.Select(item => $"'{item?.Replace("'", "''")}'"));
                        var sql = $"select CENTEC_ITM_CODE,MIN_UNT_BILAMT from YB_RELASERV where CENTEC_ITM_CODE in ({codes}) ";
                        var disDict = new Dictionary<string, object>();
                        disDict.Add("HOSCODE", RenneZa.His.Common.His.his.HospitalCode);
                        var disList = ((List<dynamic>)HisLocalCacheUtil.QueryDatas(sql, disDict)).ToDictionary(item => item.CENTEC_ITM_CODE, item => item);
                        // Both loops treat a null list as empty.
                        foreach (var item in chuFangList??Enumerable.Empty<YBMenZhenChuFang>())
                        {
                            foreach (YBMenZhenChuFangDetails itemDetail in item.ChuFangItemDetails??Enumerable.Empty<YBMenZhenChuFangDetails>())
                            {
                                if (disList.TryGetValue(itemDetail.HisItemCode, out var price))
                                {
                                    // Here the packing count only decides whether an item is
                                    // counted. Quantities are not multiplied by it, unlike in the
                                    // upload step.
                                    decimal bzsl = NumberUtil.ToDecimal(price.MIN_UNT_BILAMT);
                                    // A zero packing count is skipped.
                                    if (bzsl != decimal.Zero)
                                    {
                                        if (itemDetail.HilistType.Equals(YesNo.Yes))
                                        {
                                            // The quantity is already in packages and is rounded
                                            // up, so 2.5 counts as 3. Items with a zero count, or
                                            // with no row in YB_RELASERV, add nothing.
                                            geRenJieSuanCi += (int)Math.Ceiling(itemDetail.Quantity);
                                        }
                                        else if (itemDetail.HilistType.Equals(StringTable.StringLookup.Lookup(125668)))
                                        {
                                            // The authorization counter rounds up in the same way,
                                            // so a quantity of 0.2 still counts as 1.
                                            geRenAuthJieSuanCi += (int)Math.Ceiling(itemDetail.Quantity);
                                        }
                                    }

                                }
                             }
                        }

                    }
                    // Example: items of HilistType YesNo.Yes with quantities 0.2 and 2 send a
                    // count of 1 + 2 = 3.
                    body["geRenJieSuanCi"] = geRenJieSuanCi;
                    body["geRenAuthJieSuanCi"] = geRenAuthJieSuanCi;
                }
                // 3.数据上传
                input = new Dictionary<string, object> { ["clinRegInfo"] = body };
                exception = null;
                outJson = null;
                // The operation code and the service are both chosen by mode, so pre-settlement
                // and final settlement post the same body shape to different endpoints.
                string op1 = isYuJieSuan ? HosOp.T22_YLFXFJSSJSC : HosOp.T22_YLFXJSJSC;//预结算或最终结算
                string serviceName = isYuJieSuan ? YbServices.YuJieSuanService : StringTable.StringLookup.Lookup(202446);
                exception = CallService(context, op1, serviceName, input, ref outJson, patient[StringTable.StringLookup.Lookup(191254)].ToString());
                if (exception != null)
                {
                    throw exception;
                }
                // The response must contain a settleInfo object, because it is dereferenced
                // without a null check.
                JObject jsonObj = JsonConvert.DeserializeObject<JObject>(outJson);
                JObject dataObject = jsonObj.Value<JObject>("settleInfo");

                var ret = new YBMenZhenJieSuan();
                ret.YiBaoDengJiId = dataObject.Value<string>("medAdmId");
                ret.GeRenCode = dataObject.Value<string>("medMgtSerialNo");
                ret.Name = dataObject.Value<string>("psnNo");
                ret.IDType = dataObject.Value<string>("cretType");
                ret.IDNo = dataObject.Value<string>("certno");
                ret.InsureType = dataObject.Value<string>("medType");
                string setltTime = dataObject.Value<string>("setltTime");
                ret.SetlTime = setltTime;
               
                ret.YBPayType = dataObject.Value<string>(StringTable.StringLookup.Lookup(129728));
                // These four amounts are written back to the patient so that a later final
                // settlement can resend them in its body.
                ret.Cost = NumberUtil.ToDecimal(dataObject.Value<decimal?>("ReceiptAmount"));
                patient["medaTotalAmt"] = NumberUtil.ToDecimal(dataObject.Value<decimal?>("medaTotalAmt"));
                patient["empTotalAmt"]= NumberUtil.ToDecimal(dataObject.Value<decimal?>("empTotalAmt"));
                patient["preAmt"] = NumberUtil.ToDecimal(dataObject.Value<decimal?>("preAmt"));
                patient["insuTotalAmt"] = NumberUtil.ToDecimal(dataObject.Value<decimal?>("insuTotalAmt"));


                ret.YBTongChouCost = NumberUtil.ToDecimal(dataObject.Value<decimal?>("hifpPay"));
                ret.YBBigCost = NumberUtil.ToDecimal(dataObject.Value<decimal?>("hifmiPay"));
                ret.YBOtherCost = NumberUtil.ToDecimal(dataObject.Value<decimal?>("cvlservPay"));
                ret.YBGeRenCost = NumberUtil.ToDecimal(dataObject.Value<decimal?>("hifobPay"));
                ret.GeRenCash = NumberUtil.ToDecimal(dataObject.Value<decimal?>("acctPay"));
                ret.GeRenBalance = NumberUtil.ToDecimal(dataObject.Value<decimal?>("balc"));
                // Slot 7 is filled later from the fund list. Slots 6 and 13 read the same
                // looked-up key.
                ret.RNArray[0] = NumberUtil.ToDecimal(dataObject.Value<decimal?>("Cost"));
                ret.RNArray[1] = NumberUtil.ToDecimal(dataObject.Value<decimal?>("fundAmt"));
                ret.RNArray[2] = NumberUtil.ToDecimal(dataObject.Value<decimal?>("otherFundAmt"));
                ret.RNArray[3] = NumberUtil.ToDecimal(dataObject.Value<decimal?>(StringTable.StringLookup.Lookup(197264)));
                ret.RNArray[4] = NumberUtil.ToDecimal(dataObject.Value<decimal?>(StringTable.StringLookup.Lookup(197300)));
                ret.RNArray[5] = NumberUtil.ToDecimal(dataObject.Value<decimal?>(StringTable.StringLookup.Lookup(197718)));
                ret.RNArray[6] = NumberUtil.ToDecimal(dataObject.Value<decimal?>(StringTable.StringLookup.Lookup(197388)));
                ret.RNArray[8] = NumberUtil.ToDecimal(dataObject.Value<decimal?>("offsetAcctPay"));
                ret.RNArray[9] = NumberUtil.ToDecimal(dataObject.Value<decimal?>("insuTotalAmt"));
                ret.RNArray[10] = NumberUtil.ToDecimal(dataObject.Value<decimal?>("medaTotalAmt"));
                ret.RNArray[11] = NumberUtil.ToDecimal(dataObject.Value<decimal?>("empTotalAmt"));
                ret.RNArray[12] = NumberUtil.ToDecimal(dataObject.Value<decimal?>("preAmt"));

                ret.RNArray[13] = NumberUtil.ToDecimal(dataObject.Value<decimal?>(StringTable.StringLookup.Lookup(197388)));
                ret.RNArray[14] = NumberUtil.ToDecimal(dataObject.Value<decimal?>("endAmt"));
                // diseInfo must be a JSON object in the response, because it is dereferenced
                // without a null check.
                JObject geRenSettleObj = dataObject.Value<JObject>("diseInfo");

                ret.RNArray[15] = NumberUtil.ToDecimal(geRenSettleObj.Value<decimal?>("localTotalamt"));
                ret.RNArray[16] = NumberUtil.ToDecimal(geRenSettleObj.Value<decimal?>(StringTable.StringLookup.Lookup(197510)));
                ret.RNArray[17] = NumberUtil.ToDecimal(geRenSettleObj.Value<decimal?>(StringTable.StringLookup.Lookup(197544)));
                ret.RNArray[18] = NumberUtil.ToDecimal(dataObject.Value<decimal?>(StringTable.StringLookup.Lookup(197588)));
                // RCArray 18个
                ret.RCArray[0] = patient["geRenJieSuanType"]?.ToString() ?? "";
                // Slots 0, 7, 9, 10, 13, 14 and 15 come from the patient rather than the response.
                // Slot 13 may be null because it has no empty-string fallback.
                ret.RCArray[1] = dataObject.Value<string>("mdtrtNo");
                ret.RCArray[2] = dataObject.Value<string>("insuplcAdmdvs");
                ret.RCArray[3] = dataObject.Value<string>("empName");
                ret.RCArray[4] = dataObject.Value<string>("diagCode");
                ret.RCArray[5] = dataObject.Value<string>("oopaLmt");
                ret.RCArray[6] = dataObject.Value<string>("fixmedinsName");
                ret.RCArray[7] = patient["isUseGeRenZhangHu"]?.ToString() ?? "";
                ret.RCArray[8] = dataObject.Value<string>("fixmedinsType");
                ret.RCArray[9] = patient["diagName"]?.ToString() ?? "";
                ret.RCArray[10] = patient[StringTable.StringLookup.Lookup(191236)]?.ToString() ?? "";

                ret.RCArray[11] = dataObject.Value<string>("InsuCenter");
                ret.RCArray[12] = geRenSettleObj.Value<string>("localRuleType");
                ret.RCArray[13] = patient["local_dise_code"]?.ToString();
                ret.RCArray[14] = patient.AreaType.ToString() ?? "";
                ret.RCArray[15] = patient[StringTable.StringLookup.Lookup(191254)].ToString();

              
                ret.FundPaymentCost = NumberUtil.ToDecimal(dataObject.Value<decimal?>("offsetAcctPay"));
                ret.HospitalPay = NumberUtil.ToDecimal(dataObject.Value<decimal?>(StringTable.StringLookup.Lookup(197718)));
                // The insurance total is the cost minus the account payment. For example, 42.50
                // and 10.00 give 32.50.
                ret.YBTotalPay = ret.Cost - ret.GeRenCash;
                JArray data = (JArray)jsonObj.Value<JArray>("setlRediatFundInfo");
                // Only rows whose fund code is "0510" set slot 7. If several rows match, the last
                // one wins.
                if (data != null && data.Count>0)
                {
                    foreach(JToken token in data)
                    {
                        if (string.Equals(token.Value<string>("rediatFundCode"), "0510"))
                        {
                            ret.RNArray[7] = NumberUtil.ToDecimal(token.Value<decimal?>("rediatFundAmt"));
                        }

                    }
                }
               

                var ybSettleId = dataObject.Value<string>("setlId");
                patient["setlId"] = ybSettleId;
                ret.YBJieSuanId = ybSettleId;
                ret.Properties = new List<YBJieSuanPropertyGroup>();
                var ybPropertyGroup = new YBJieSuanPropertyGroup();
                ybPropertyGroup.Id = ybSettleId;
                ybPropertyGroup.Name = "医保结算属性";
                // Every settleInfo field becomes a property. diseInfo is stored as JSON text, and
                // every other value is converted to a string.
                foreach (var keyValue in dataObject)
                {
                    if (keyValue.Key == "diseInfo")
                    {
                        AddGroupProperty<YBProperty>(ybPropertyGroup, keyValue.Key, keyValue.Value.Value<JObject>().ToString());
                    }
                    else
                    {
                        AddGroupProperty<YBProperty>(ybPropertyGroup, keyValue.Key, keyValue.Value.Value<string>());
                    }
                    
                }
                // If the response has no fund list, the property value is null.
                AddGroupProperty<YBProperty>(ybPropertyGroup, "setlRediatFundInfo", jsonObj.Value<JArray>("setlRediatFundInfo")?.ToString());
                ret.Properties.Add(ybPropertyGroup);
                ret.CostDetailList = costDetailList;

                // Only final mode queries cumulative personal totals. They fill RCArray slots 16
                // and 17, which pre-settlement leaves at their initial values.
                if (!isYuJieSuan)
                {
                    // 增加查询个人累计额度
                    QueryPersonCumulativeInfo(ret.GeRenCode, patient[StringTable.StringLookup.Lookup(191254)].ToString(),ret.InsureType,  out string personTcLimit, out string hisAmt);
                    ret.RCArray[16] =personTcLimit;
                    ret.RCArray[17] = hisAmt;
                }
              

                ret.Jsxx01List = new List<YbMzJsxx01>();
                // Builds one summary record from this plugin's ID, the visit number, the pay type
                // and the filled result.
                YbMzJsxx01 jsxx01 = YBCommUtil.GetMzJs01(ID.ToString(), patient.MenZhenNo, patient.YBPayType, ret);
                ret.Jsxx01List.Add(jsxx01);
                return ret;
            }
            catch (YBException)
            {
                throw;
            }
            catch (Exception e)
            {
                context.Exception = e;
                throw new YBException(e.Message, context);
            }
        }

        /// <summary>
        /// Reads the named member from target through a runtime-binder call site, like
        /// ((dynamic)target).Name. A new call site is created on every call, so nothing is cached
        /// between calls. Members not visible from this class cannot be bound.
        /// </summary>
        private static object GetDynamicValue(object target, string memberName)
        {
            var site = CallSite<Func<CallSite, object, object>>.Create(Binder.GetMember(CSharpBinderFlags.None, memberName, typeof(HuaXinYbPlug), new[] { CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null) }));
            return site.Target(site, target);
        }

        private object InvokeOwnMethod(string methodName, object argument)
        {
            // Invokes the named method on this instance with one argument. The receiver is bound
            // by its compile-time type, so private methods of this class are found, while the
            // argument is bound by its runtime type to choose the overload.
            var site = CallSite<Func<CallSite, HuaXinYbPlug, object, object>>.Create(Binder.InvokeMember(CSharpBinderFlags.None, methodName, null, typeof(HuaXinYbPlug), new[] { CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType, null), CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null) }));
            return site.Target(site, this, argument);
        }

        #endregion

    }

}
