/*
 * Sends inpatient medical-insurance requests through CallService: edit patient info (3023), undo
 * an admission registration (3022), delete uploaded inpatient costs (3061 then 3063), and upload
 * cost details (3051). Each method builds nested Dictionary payloads from a YBZhuYuanPatient,
 * calls the service with the shared context, and turns a returned YBException into a throw. Any
 * other exception is stored on context.Exception and rethrown as a YBException carrying that
 * context. Cost deletion needs its calls in order: the 3061 cancel step, with a possible
 * ChuYuanUndo, comes before 3063. Cost upload sends positive and negative quantities as separate
 * batches and merges the parsed results.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using RenneZa.His.YiBao.Exceptions;
using RenneZa.His.YiBao.Interface;
using RenneZa.His.YiBao.Model;
using RenneZa.His.YiBao.Util;
using RenneZa.Common.Util;

namespace RenneZa.His.YiBao.Plug.HeiLongJiang
{
    public partial class RaldaVioYbPlug : YBBase
    {
        /// <summary>
        /// v3023.Web服务电文-住院-入出转管理-修改个人住院信息
        /// </summary>
        /// <param name="patient"></param>
        public override void EditZhuYuanPatientInfo(YBZhuYuanPatient patient)
        {
            // Builds a flat patient dictionary, merges it with the payload from BuildPatientInfo,
            // then sends it as interface 3023.
            try
            {
                // Null strings become "" so the request holds empty text instead of nulls, but
                // ruYuanDateTime has no fallback and stays null when RuYuanDateTime is null;
                // chuYuanDate is always sent empty.
                var reqData = new Dictionary<string, object>
                {
                    { "yiBaoId",      patient.YiBaoId },
                    { "yiBaoPatientId", patient.YiBaoPatientId },
                    { "parTicipantName", patient.ParticipantName ?? ""},
                    { "parTicipantTelecom", patient.ParticipantTelecom?? ""},
                    { "ruYuanDateTime", patient.RuYuanDateTime?.ToString(DateTimeFormat)},
                    { "chuYuanDate", "" },
                    { "menZhenDate", patient["menZhenDate"] },
                    { "yiLiaoType", patient.YiLiaoType },
                    { "zhuYuanNo",patient.ZhuYuanNo},
                    { "bingLiNo",patient.BingLiNo?? ""},
                    { "zhuYuanDoctorId", FindYBCodeById(patient.ZhuYuanDoctorId, "")},
                    { "zhuYuanDoctor", patient.ZhuYuanDoctor},
                    { "ruYuanZhenDuan", patient.RuYuanZhenDuan},
                    { "ruYuanKeShi", FindDeptYBCodeById(patient.RuYuanKeShi)},
                    { "ruYuanKeShiId", patient.RuYuanKeShi},
                    { "bedNo", patient.BedNo },
                    { "chuYuanZhenDuanCode", patient.ChuYuanZhenDuanCode ?? "" },
                    { "chuYuanZhenDuan", patient.ChuYuanZhenDuan ?? "" },
                    { "bingQing", patient.BingQing ?? "" },
                };
                // The disease keys are added only when BingZhongCode has non-whitespace text;
                // otherwise they are absent from the request, not empty. The code is sent under
                // both bingZhongXuHao and bingZhongCode.
                if (!string.IsNullOrWhiteSpace(patient.BingZhongCode))
                {
                    reqData["bingZhongXuHao"] = patient.BingZhongCode;
                    reqData["bingZhongMingCheng"] = patient.BingZhongName;
                    reqData["bingZhongCode"] = patient.BingZhongCode;
                }
                // Surgery and birth keys are always present, with null values sent as "".
                reqData["zhuYuanSurgeryId"] = patient.ZhuYuanSurgeryId ?? "";
                reqData["zhuYuanSurgery"] = patient.ZhuYuanSurgery ?? "";
                reqData["shengYuNo"] = patient.ShengYuNo ?? "";
                reqData["shengYuType"] = patient.ShengYuType ?? "";
                reqData["shengYuSurgeryType"] = patient.ShengYuSurgeryType ?? "";
                // Booleans are encoded as "Y"/"N" and numeric counts are sent as strings, e.g.
                // ShengYuWeeks 38 becomes "38".
                reqData["isWanYu"] = patient.IsWanYu ? "Y" : "N";//是否晚育
                reqData["shengYuWeeks"] =  patient.ShengYuWeeks.ToString();//孕周
                reqData["shengYuCount"] = patient.ShengYuCount.ToString();//孕次
                reqData["shengYuBabies"] = patient.ShengYuBabies.ToString();//生产胎次
                reqData["isShengYuZaoChan"] = patient.IsShengYuZaoChan ? "Y" : "N";//是否属计划生育领导小组审批的早产
                // BABY_BIRTHDAY is "" when there is no date; the key is upper-case, unlike the
                // other keys.
                reqData["BABY_BIRTHDAY"] = patient.BabyBirthDay?.ToString(DateTimeFormat) ?? "";

                // The cast assumes BuildPatientInfo puts a Dictionary<string, object> under
                // "patient"; its diagnosis values overwrite the ones copied from the patient
                // above.
                var payload = BuildPatientInfo(patient, true);
                reqData["chuYuanZhenDuanCode"] = ((Dictionary<string, object>)payload["patient"])["chuYuanZhenDuanCode"];
                reqData["chuYuanZhenDuan"] = ((Dictionary<string, object>)payload["patient"])["chuYuanZhenDuan"];

                // Replacing the "patient" entry drops everything else BuildPatientInfo put there
                // except the two diagnosis fields copied over, while other top-level payload keys
                // are kept.
                payload["patient"] = reqData;
                
                YBException err = null;
                string response = null;

                string interfaceId = "";
                interfaceId = "3023";
                // A missing identityNo value makes ToString throw, and that error is wrapped
                // below. The response text is not read after the call.
                err = CallService(context, interfaceId, "添加/修改住院患者信息", payload, ref response, patient["identityNo"].ToString(), false, "");
                if (err != null) { throw err; }


            }
            catch (YBException)
            {
                // A YBException is rethrown as is so its original context stays attached.
                throw;
            }
            catch (Exception ex)
            {
                // Recording the exception on context before wrapping keeps the underlying error
                // available to whoever handles the YBException.
                context.Exception = ex;
                throw new YBException(ex.Message, context);
            }
        }

        /// <summary>
        /// v3022.Web服务电文-住院-入出转管理-住院登记撤销
        /// </summary>
        /// <param name="patient"></param>
        public override void ZhuYuanDengJiUndo(YBZhuYuanPatient patient) {
            // Sends only the two insurance identifiers, nested under "zhuYuanBusDeal", as
            // interface 3022.
            try
            {
                var reqData = new Dictionary<string, object>();
                var jZhuanYuan = new Dictionary<string, object>();
                jZhuanYuan["yiBaoId"] = patient.YiBaoId;
                jZhuanYuan["yiBaoPatientId"] = patient.YiBaoPatientId;
                reqData["zhuYuanBusDeal"] = jZhuanYuan;

                YBException err = null;
                string response = null;

                string interfaceId = "";
                interfaceId = "3022";
                err = CallService(context, interfaceId, "住院登记撤销", reqData, ref response, patient["identityNo"].ToString(), false, "");
                if (err != null) { throw err; }


            }
            catch (YBException)
            {
                throw;
            }
            catch (Exception ex)
            {
                context.Exception = ex;
                throw new YBException(ex.Message, context);
            }
        }

        /// <summary>
        /// v3063.Web服务电文-住院-费用处理-住院费用数据删除（转院用）
        /// </summary>
        /// <param name="patient"></param>
        public override void DeleteZhuYuanCostDetail(YBZhuYuanPatient patient)
        {
            // Deletes uploaded inpatient costs in two steps; the first step can also undo the
            // discharge.
            try
            {
                var reqData = new Dictionary<string, object>();
                var input = new Dictionary<string, object> { };
                YBException err = null;
                string response = null;

                string interfaceId = "";

                // When context holds the DUI_ZHANG_MODE key, the 3061 cancel and any discharge
                // undo are skipped and only 3063 is sent.
                if(!context.ContainsKey(DUI_ZHANG_MODE))
                {
                    input["yiBaoPatientId"] = patient.YiBaoPatientId;
                    input["ruYuanDateTime"] = patient.RuYuanDateTime?.ToString(DateTimeFormat);
                    // ChuYuanDate is formatted directly, whereas ruYuanDateTime uses a
                    // null-conditional and may be sent as null.
                    input["chuYuanDate"] = patient.ChuYuanDate.ToString(DateTimeFormat);
                    input["yiLiaoType"] = patient.YiLiaoType;
                    input["yiBaoId"] = patient.YiBaoId;

                    reqData["zhuYuanBusDeal"] = input;

                    interfaceId = "3061";
                    err = CallService(context, interfaceId, "取消费用明细", reqData, ref response, patient["identityNo"].ToString(), false, "");
                    if (err != null) { throw err; }

                    // Only the first element of "business" is read. A missing or empty array
                    // leaves _IsCancel null, so no undo happens, and only the exact value "N"
                    // triggers ChuYuanUndo.
                    var jsonResponse = JsonConvert.DeserializeObject<JObject>(response);
                    var business = jsonResponse.Value<JArray>("business")?.FirstOrDefault();
                    var _IsCancel = business?.Value<string>("iscancel");
                    if (string.Equals(_IsCancel, "N"))
                    {
                        ChuYuanUndo(patient);
                    }
                }

                // The same dictionaries are reused, so they are cleared first to keep 3061 fields
                // out of the 3063 request.
                reqData.Clear();
                input.Clear();
                input["itemserialnumber"] = "test";
                input["yiBaoId"] = patient.YiBaoId;
                input["yiBaoPatientId"] = patient.YiBaoPatientId;

                // Interface 3063 takes "zhuYuanBusDeal" as a list, here holding a single entry.
                var bizData = new List<Dictionary<string, object>>();
                bizData.Add(input);
                reqData["zhuYuanBusDeal"] = bizData;

                response = null;
                interfaceId = "3063";
                err = CallService(context, interfaceId, "住院费用数据删除", reqData, ref response, patient["identityNo"].ToString(), false, "");
                // An error whose message contains either of the two fixed texts is ignored and the
                // method returns normally; any other error is thrown.
                if (err != null) {
                    bool checkErr = true;
                    if (err.Message.IndexOf("申报司内部结算异常；出院登记撤销服务支持异地撤销不需要再调用此服务") > -1 || err.Message.IndexOf("申报司内部结算异常；用户必须是在异地就医结算申办医疗机构结算或者就医地医保经办机构结算。") > -1)
                    {
                        checkErr = false;
                    }
                    if (checkErr)
                    {
                        throw err;
                    }
                }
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
        /// v3057.Web服务电文-住院-费用处理-住院费用明细上传
        /// </summary>
        /// <param name="detailList"></param>
        /// <returns></returns>
        public override List<YBUploadedCostDetailItem> UploadCostDetail(YBZhuYuanPatient patient, List<YBZhuYuanCostDetailItem> detailList)
        {
            // Validates all items, uploads them in up to two batches and converts each returned
            // business record into a YBUploadedCostDetailItem.
            try
            {
                var response = new List<YBUploadedCostDetailItem>();
                string interfaceId = "3051";

                // An empty list is rejected before any service call; a null list fails on Count
                // and is wrapped as a YBException.
                if (detailList.Count == 0)
                    throw new Exception("上传的费用明细为空！");
                // Every item without a YBItemCode is reported at once before anything is sent,
                // e.g. two such items give "A(1),B(2),未选择医保收费项目！".
                var detailFiltered = detailList.FindAll(x => string.IsNullOrWhiteSpace(x.YBItemCode));
                if (detailFiltered != null && detailFiltered.Count > 0)
                {
                    StringBuilder sbErr = new StringBuilder();
                    detailFiltered.ForEach(x => sbErr.Append(x.HisItemName + "(" + x.HisItemCode + "),"));
                    throw new Exception(sbErr.Append("未选择医保收费项目！").ToString());
                }
                var detailGroups = new List<List<YBZhuYuanCostDetailItem>>();
                response = new List<YBUploadedCostDetailItem>();
                // Positive quantities form the first batch and negative ones the second, each sent
                // as its own call. Items with Quantity 0 fall into neither batch and are not sent:
                // quantities 3, -1, 0 give one call with the 3 item, then one with the -1 item.
                detailGroups.Add(detailList.FindAll(x => x.Quantity > 0));
                detailGroups.Add(detailList.FindAll(x => x.Quantity < 0));
                foreach (var dList in detailGroups)
                {
                    if (dList.Count == 0)
                    {
                        continue;
                    }
                    var reqData = new Dictionary<string, object>();
                    var itemInfo = new List<Dictionary<string, object>>();
                    reqData["itemInfo"] = itemInfo;
                    foreach (var d in dList)
                    {
                        // tuiFeiItemSerialNumber is filled only for negative quantities.
                        // DateTime.Parse throws on an unparseable ChuFangDate, a null DEPT_CODE or
                        // EXE_DEPT_CODE fails on ToString, and an empty remark is sent as "Y".
                        var itemNew = new Dictionary<string, object>
                        {
                            {"itemserialnumber",    d.ItemSerialNumber }, //putong
                            {"tuiFeiItemSerialNumber",  d.Quantity < 0 ? d.TuiFeiItemSerialNumber : ""}, //putong
                            { "yiBaoId",            patient.YiBaoId }, //putong
                            { "recipeId",            d["RECIPEID"] },  //putong
                            { "yiBaoPatientId",     patient.YiBaoPatientId },  //putong
                            { "yiLiaoType",         patient.YiLiaoType }, //putong
                            { "recipeDate",         DateTime.Parse(d.ChuFangDate).ToString(DateTimeFormat) }, //putong
                            { "ybItemCode",         d.YBItemCode }, //pub 医保目录编码,putong
                            { "hisItemCode",        d.HisItemCode }, //putong
                            { "totalAmount",        d.TotalAmount } ,//putong，正负
                            { "quantity",           d.Quantity }, //putong
                            { "unitPrice",          d.UnitPrice }, //putong
                            { "deptCode",           FindDeptYBCodeById(d["DEPT_CODE"].ToString()) }, //putong
                            { "deptName",           d["DEPT_NAME"] },//putong
                            { "deptHosId",          d["DEPT_CODE"] }, //putong
                            { "opDoctorHosId",      d["OP_DOCTOR"] },//putong
                            { "exeDeptCode",        FindDeptYBCodeById(d["EXE_DEPT_CODE"].ToString()) },
                            { "exeDeptName",        d["EXE_DEPT_NAME"] },
                            { "opDoctor",           FindYBCodeById(d["OP_DOCTOR"]?.ToString(), d["DEPT_CODE"]?.ToString()) }, //putong
                            { "opDoctorName",       d["OP_DOCTOR"] },//putong
                            { "remark",             string.IsNullOrEmpty(d["remark"]?.ToString()) ? "Y" : d["remark"].ToString()},//putong
                            { "recipeOptName",       ""},//putong
                            { "recipeOptCode",        ""},//putong
                            { "bedNO",        ""},//putong
                            { "prescriber",        ""},//putong
                            { "prescriberName",       ""},//putong
                            { "prescriberHosId",        ""},//putong
                        };

                        // Keys listed in CHECK_FEE_DETAIL_FIELDS, matched as "|key|", must have
                        // non-empty values. The first empty one aborts the whole upload, though a
                        // positive batch sent earlier in the loop has already gone out.
                        foreach (var item in itemNew)
                        {
                            if (CHECK_FEE_DETAIL_FIELDS.Contains($"|{item.Key}|"))
                            {
                                if (string.IsNullOrEmpty(item.Value?.ToString()))
                                {
                                    var showData = BuildShowObject(itemNew);
                                    // The message uses the ShowFieldMap label for the key, so a
                                    // checked key that is missing from that map throws a
                                    // KeyNotFoundException instead.
                                    throw new Exception($"【{ShowFieldMap[item.Key]}({item.Key})】不能为空: { JsonConvert.SerializeObject(showData)}");
                                }
                            }
                        }

                        // An item is added only after all of its checked fields pass.
                        itemInfo.Add(itemNew);
                    }
                    YBException err = null;
                    string response1 = null;
                    // The operation label reports the size of the whole detailList, not the size
                    // of the current batch.
                    err = CallService(context, interfaceId, $"住院费用明细上传（共{detailList.Count}条）", reqData, ref response1, patient["identityNo"].ToString(), false, "");
                    if (err != null) { throw err; }
                    // The "businesses" array is turned into a list of Dictionary<string, object>.
                    // Missing itemserialnumber, bizsn, maxcost or selfpayamount keys, or
                    // non-numeric amounts, throw and are wrapped below.
                    var jsonResponse = JsonConvert.DeserializeObject<JObject>(response1);
                    var business = jsonResponse.Value<JArray>("businesses");
                    var list = (List<object>)DynamicUtil.ParseJsonArray(business);
                    list.ForEach(res =>
                    {
                        var r = (Dictionary<string, object>)res;
                        var resObj = new YBUploadedCostDetailItem();
                        resObj["HisItemSerialNumber"] = r["itemserialnumber"].ToString();
                        resObj["YBItemSerialNumber"] = r["bizsn"].ToString();
                        resObj["YBMaxCost"] = decimal.Parse(r["maxcost"].ToString());
                        resObj["SelfPayAmount"] = decimal.Parse(r["selfpayamount"].ToString());
                        // The optional attributes go into Exp1–Exp9 and Exp11–Exp13. The
                        // null-conditional only covers null values; a key absent from the
                        // dictionary still throws.
                        resObj["Exp1"] = r["producingArea"]?.ToString(); //产地
                        resObj["Exp2"] = r["manufacturer"]?.ToString(); //生产厂家
                        resObj["Exp3"] = r["yfyRate"]?.ToString(); //乙丙类
                        resObj["Exp4"] = r["yfyRateLevel"]?.ToString(); //乙丙类准用等级
                        resObj["Exp5"] = r["specialFlag"]?.ToString(); //特检特治标识
                        resObj["Exp6"] = r["specialFlagName"]?.ToString(); //特检特治名称
                        resObj["Exp7"] = r["identInducFlag"]?.ToString(); //项目诱导标识
                        resObj["Exp8"] = r["overDoseflag"]?.ToString(); //重复用药标识
                        resObj["Exp9"] = r["strikePrice"]?.ToString(); //先行自付金额
                        resObj["Exp11"] = r["electronRecordRet"]?.ToString();
                        resObj["Exp12"] = r["msgUniquelyIden"]?.ToString();
                        resObj["Exp13"] = r["listPriceRatio"]?.ToString();
                        // Results from both batches go into one list, positive-quantity results
                        // first.
                        response.Add(resObj);
                    });
                    
                }
                // Returns the records the service reported, not the request items, so their number
                // follows the service response.
                return response;
            }
            catch (YBException)
            {
                throw;
            }
            catch (Exception ex)
            {
                // As in the other methods, the original exception is kept on context and its
                // message is carried by the new YBException.
                context.Exception = ex;
                throw new YBException(ex.Message, context);
            }
            
        }
    }
}
