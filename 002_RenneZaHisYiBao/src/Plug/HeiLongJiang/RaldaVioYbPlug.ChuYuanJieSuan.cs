/*
 * Settles an inpatient discharge, or only previews it when isYuJieSuan is true, against the
 * insurance service and maps the reply into a YBZhuYuanJieSuan. It first resolves the card number
 * (sicno) and insurance number (ybcardno) along one of three paths chosen from context: a test
 * data source, an ID-card-only check that calls a card lookup service, or the GetPatients list,
 * which may need the same lookup. It then builds the settlement request, calls the pre-settlement
 * or settlement endpoint, and copies the reply's settlement object and DealList into typed fields,
 * the RNArray/RCArray slots and one property group. Other exceptions are stored on
 * context.Exception and rethrown as a YBException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using RenneZa.His.Models.Db;
using RenneZa.His.YiBao.Exceptions;
using RenneZa.His.YiBao.Interface;
using RenneZa.His.YiBao.Model;
using Newtonsoft.Json;
using RenneZa.Common.Util;
using RenneZa.His.Common.Util;
using Newtonsoft.Json.Linq;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using RenneZa.His.YiBao.Util;

namespace RenneZa.His.YiBao.Plug.HeiLongJiang
{
    public partial class RaldaVioYbPlug : YBBase
    {
        /// <summary>
        /// 住院结算
        /// </summary>
        /// <param name="patient"></param>
        /// <param name="isYuJieSuan"></param>
        /// <returns></returns>
        /// <exception cref="System.Exception"></exception>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override YBZhuYuanJieSuan ChuYuanJieSuan(YBZhuYuanPatient patient, bool isYuJieSuan)
        {
            try
            {
                // Both casts throw if the context entry is missing or of another type; the outer
                // catch then turns that into a YBException.
                String ksbm = (string)context["ksbm"];// 科室编码
                bool isUseGR = (bool)context.GetInput(InputProperty.IsUseGeRen);// 是否使用个人账户
                Dictionary<string, object> dataList = new Dictionary<string, object>();
                YBException ex = null;

                string rst = null;
                string baseApi = RaldaVioInterface.住院结算[0];
                Dictionary<string, object> dict = new Dictionary<string, object>();


                string sicno = "";
                string ybcardno = "";

                // psnType starts from the patient and is overwritten by PoorObject of the first
                // GetPatients entry on the test and GetPatients paths; it ends up in
                // zyjs.PoorObject.
                string psnType = patient.PsnType;
                // 测试情形
                if (object.Equals(RaldaVioYBStatus.Normal, context[EK黑龙.数据来源]))
                {
                    var result = GetPatients();
                    YBPatient onePatient = result?.FirstOrDefault();
                    if (onePatient == null || onePatient[EK通用.卡类型] == null)
                    {
                        throw new Exception("非医保卡，无法测试异地外就医结算");
                    }
                    rst = onePatient[EK通用.卡类型]?.ToString();
                    sicno = onePatient["sicno"]?.ToString();
                    ybcardno = onePatient["ybcardno"]?.ToString();
                    psnType = onePatient.PoorObject;
                }
                // 是否仅通过身份证阅读器进行身份认证的就诊流程
                else if (isOnlyIdCardCheck == true)
                {
                    // No card was read on this path, so the lookup request is filled from
                    // patient.IDNumber and patient.PatientName plus fixed codes; the reply's
                    // YBCache06 object supplies sicno and ybcardno.
                    dataList["sicno"] = "2099";
                    dataList["patientName"] = "";
                    dataList["psnclass"] = "";
                    dataList["cre_type"] = RaldaVioYBStatus.Normal;
                    dataList["cre_valid"] = patient.IDNumber;
                    dataList["name"] = patient.IDNumber;
                    dataList["intype"] = "C3307";
                    dataList["aac003"] = patient.PatientName;
                    dataList["sex"] = "S5073";

                    dict["data"] = dataList;
                    ex = CallService(context, baseApi, RaldaVioInterface.住院结算[2], dict, ref rst, "", false);
                    if (ex != null)
                        throw ex;
                    // If rst is not a JSON object or has no YBCache06, tmp or cache is null and
                    // the next line throws NullReferenceException, which the outer catch wraps as
                    // a YBException.
                    var tmp = JsonConvert.DeserializeObject(rst) as JObject;
                    var cache = tmp.Value<JObject>("YBCache06");
                    sicno = cache.Value<string>("sicno");
                    ybcardno = cache.Value<string>("ybcardno");
                }
                else
                {
                    // An empty list throws a YBException marked IsCancel, which the first catch
                    // rethrows unchanged. Only patients[0] is used.
                    List<YBPatient> patients = GetPatients();
                    if (patients.Count == 0)
                        throw new YBException("未找到就诊数据", context)
                        {
                            IsCancel = true
                        };
                    YBPatient onePatient = patients[0];
                    psnType = onePatient.PoorObject;
                    // 需要换卡
                    if (!RaldaVioYBStatus.Normal.Equals(onePatient["sicno"]?.ToString()))
                    {
                        // When the first patient's sicno differs from RaldaVioYBStatus.Normal, the
                        // card is looked up with the same request shape as the ID-card path but
                        // filled from the patient's own fields; a null sicno also takes this path
                        // because Equals with null is false.
                        dataList["sicno"] = onePatient["sicno"]?.ToString();
                        dataList["patientName"] = onePatient["patientName"]?.ToString();
                        dataList["psnclass"] = onePatient["psnclass"];
                        dataList["cre_type"] = onePatient["cre_type"];
                        dataList["cre_valid"] = onePatient["cre_valid"];
                        dataList["name"] = onePatient["name"];
                        dataList["intype"] = "C3307";
                        dataList["aac003"] = patient.PatientName;
                        dataList["sex"] = "";

                        dict["data"] = dataList;
                        ex = CallService(context, baseApi, RaldaVioInterface.住院结算[2], dict, ref rst, "", false);
                        if (ex != null)
                            throw ex;
                        var tmp = JsonConvert.DeserializeObject(rst) as JObject;
                        var cache = tmp.Value<JObject>("YBCache06");
                        sicno = cache.Value<string>("sicno");
                        ybcardno = cache.Value<string>("ybcardno");
                    }
                    else
                    {
                        // Otherwise the values already held on the patient are used as they are.
                        sicno = onePatient["sicno"]?.ToString();
                        ybcardno = onePatient["ybcardno"]?.ToString();
                    }
                }

                // A new dictionary replaces the lookup request, so none of its keys reach the
                // settlement request.
                dataList = new Dictionary<string, object>();
                dataList["aaz308"] = patient.YiBaoPatientId; // HIS方住院号
                dataList["sicno"] = sicno; // 卡号
                dataList["ybcardno"] = ybcardno; // 医保号
                dataList["totalCost"] = patient.Cost;
                dataList["ksbm"] = ksbm;
                //系统保存的医保ID
                dataList["aaz302"] = patient.YiBaoId;
                // yjAndCancel carries the personal-account choice: Normal when isUseGR is true,
                // Poor otherwise; the same value goes into RCArray[1] and the property group.
                dataList["yjAndCancel"] = isUseGR ? RaldaVioYBStatus.Normal : RaldaVioYBStatus.Poor;
                dataList["specialFlag"] = patient.InsureType; // 就医特殊标识
                dataList["isYwlbbh"] = ""; // 生育子女医疗服务业务流水号
                dataList["lockCardYwlsh"] = RaldaVioYBStatus.Poor; // 上级流水号
                dataList["bka806"] = RaldaVioYBStatus.Poor;
                dataList["bka807"] = RaldaVioYBStatus.Poor;
                dataList["bka805"] = RaldaVioYBStatus.Poor;
                dataList["bka804"] = RaldaVioYBStatus.Poor;

                // Pre-settlement sends the discharge date formatted with DateTimeFormat; a real
                // settlement sends the two traceability counts instead.
                if (isYuJieSuan)
                {
                    dataList["ZYCYBJRQ"] = patient.ChuYuanDate.ToString(DateTimeFormat); // 住院出院日期
                }
                else
                {
                    dataList["minpacunt_drug_trac_cnt"] = patient.minpacunt_drug_trac_cnt;// 实际所领药品最小包装量统计
                    dataList["mcs_trac_cnt"] = patient.mcs_trac_cnt;// 明细项目折最小耗材单位数量（如剂、发、袋、支等）
                }

                dict = new Dictionary<string, object>();
                dict["data"] = dataList;
                ex = null;
                rst = null;
                // Indices 3 and 5 pick the pre-settlement endpoint, 4 and 6 the settlement one.
                // The patient's 医保ID entry is also passed; ToString on a null entry throws and
                // ends in the outer catch.
                baseApi = isYuJieSuan ? RaldaVioInterface.住院结算[3] : RaldaVioInterface.住院结算[4];
                ex = CallService(context, baseApi
                    , isYuJieSuan ? RaldaVioInterface.住院结算[5] : RaldaVioInterface.住院结算[6]
                    , dict, ref rst, patient[EK公共.医保ID].ToString(), false);


                if (ex != null)
                    throw ex;

                var reply = JsonConvert.DeserializeObject<JObject>(rst);

                // The settlement data sits under the key named by RaldaVioYBStatus.住院ChuYuan; if
                // it is missing, cacheItem is null and the first Value call below throws.
                var cacheItem = reply.Value<JObject>(RaldaVioYBStatus.住院ChuYuan);

                YBZhuYuanJieSuan zyjs = new YBZhuYuanJieSuan();

                zyjs.ZhuYuanNo = patient.ZhuYuanNo;//设置病人住院号和病人yb住院号相同，用于在获取取消结算时创建全局病人信息
                zyjs.YiBaoId = cacheItem.Value<string>("aaz302");//医保结算ID，通过服务器交互生成返回，HIS端需要保存    
                zyjs.Id = cacheItem.Value<string>("aaz308");//HIS方就诊号或住院号
                zyjs.Name = cacheItem.Value<string>("aac003");//姓名
                zyjs.IDType = cacheItem.Value<string>("cre_type");//证件类型代码
                zyjs.IDNo = cacheItem.Value<string>("cre_valid");//证件号码
                zyjs.InsureType = cacheItem.Value<string>("specialFlag");//医疗待遇类型
                zyjs.XianZhong = cacheItem.Value<string>("aaz159");//险种类型
                zyjs.JieSuanTime = cacheItem.Value<DateTime?>("type5201ZYJSRQ");//结算日期
                zyjs.YBPayType = cacheItem.Value<string>("paytype");//支付方式

                // Amounts are read as decimal? and passed through NumberUtil.ToDecimal, so an
                // absent reply field reaches it as null.
                zyjs.Cost = NumberUtil.ToDecimal(cacheItem.Value<decimal?>("totalCost"));

                zyjs.YBTongChouCost = NumberUtil.ToDecimal(cacheItem.Value<decimal?>("aae240"));//统筹基金
                zyjs.YBBigCost = NumberUtil.ToDecimal(cacheItem.Value<decimal?>("aaa027_big"));//大病保险
                zyjs.YBOtherCost = NumberUtil.ToDecimal(cacheItem.Value<decimal?>("aaa027_other"));//其他
                zyjs.YBGeRenCost = NumberUtil.ToDecimal(cacheItem.Value<decimal?>("type5201ZHZF"));//个人账户
                zyjs.GeRenCash = NumberUtil.ToDecimal(cacheItem.Value<decimal?>("type5201XJZF"));//个人现金支付
                zyjs.YBGeRenBalance = NumberUtil.ToDecimal(cacheItem.Value<decimal?>("type5201ZHYE"));//个人账户余额

                // RNArray slots 7 and 17 are filled from DealList further down; slots 6 and 16
                // repeat YBOtherCost and YBBigCost from the same reply keys.
                zyjs.RNArray[0] = NumberUtil.ToDecimal(cacheItem.Value<decimal?>("bka831"));//统筹基金支出
                zyjs.RNArray[1] = NumberUtil.ToDecimal(cacheItem.Value<decimal?>("bka836"));//本年住院起付
                zyjs.RNArray[2] = NumberUtil.ToDecimal(cacheItem.Value<decimal?>("type5201FFY"));//病房费 
                zyjs.RNArray[3] = NumberUtil.ToDecimal(cacheItem.Value<decimal?>("bka837"));//符合政策自费费用
                zyjs.RNArray[4] = NumberUtil.ToDecimal(cacheItem.Value<decimal?>("bka834"));//历年金额
                zyjs.RNArray[5] = NumberUtil.ToDecimal(cacheItem.Value<decimal?>("type5201TXF"));//小金库资金额
                zyjs.RNArray[6] = NumberUtil.ToDecimal(cacheItem.Value<decimal?>("aaa027_other"));//其他基金支出
                zyjs.RNArray[8] = NumberUtil.ToDecimal(cacheItem.Value<decimal?>("bka775"));//一般诊疗费
                zyjs.RNArray[9] = NumberUtil.ToDecimal(cacheItem.Value<decimal?>("bka804"));//挂号费
                zyjs.RNArray[10] = NumberUtil.ToDecimal(cacheItem.Value<decimal?>("bka806"));//西药费
                zyjs.RNArray[11] = NumberUtil.ToDecimal(cacheItem.Value<decimal?>("bka805"));//中草药费
                zyjs.RNArray[12] = NumberUtil.ToDecimal(cacheItem.Value<decimal?>("type5201CZF"));//成药费
                zyjs.RNArray[13] = NumberUtil.ToDecimal(cacheItem.Value<decimal?>("bka807"));//中成药费
                zyjs.RNArray[14] = NumberUtil.ToDecimal(cacheItem.Value<decimal?>("bka829"));//检查费
                zyjs.RNArray[15] = NumberUtil.ToDecimal(cacheItem.Value<decimal?>("bka828"));//检验费
                zyjs.RNArray[16] = NumberUtil.ToDecimal(cacheItem.Value<decimal?>("aaa027_big"));//大病保险
                // RCArray mixes request values (ksbm, the personal-account flag) with reply
                // fields; slots 9 and 10 come from the patient indexer and fall back to an empty
                // string.
                zyjs.RCArray[0] = ksbm;// 科室编码
                zyjs.RCArray[1] = isUseGR ? RaldaVioYBStatus.Normal : RaldaVioYBStatus.Poor; // 是否使用个人账户
                zyjs.RCArray[2] = cacheItem.Value<string>("aaz159");// 险种类型
                zyjs.RCArray[3] = cacheItem.Value<string>("type5201ZYDYF");//住院单元费
                zyjs.RCArray[4] = cacheItem.Value<string>("sicno");//社会保障卡号
                zyjs.RCArray[5] = cacheItem.Value<string>("aaz125");//医院类别代码
                zyjs.RCArray[6] = cacheItem.Value<string>("aaz164");//医院等级代码
                zyjs.RCArray[7] = cacheItem.Value<string>("aac002");//人员身份标志
                zyjs.RCArray[8] = cacheItem.Value<string>("aac001");//人员编号
                zyjs.RCArray[9] = patient["ybcardno"]?.ToString() ?? "";//医保号
                zyjs.RCArray[10] = patient["patientName"]?.ToString() ?? "";//病人姓名  
                zyjs.RCArray[11] = cacheItem.Value<string>("aaz160");//产科标识

                zyjs.FundPaymentCost = NumberUtil.ToDecimal(cacheItem.Value<decimal?>("bka775"));//基金支付总费用
                zyjs.HospitalPay = NumberUtil.ToDecimal(cacheItem.Value<decimal?>("type5201TXF"));//医院支付中减免费用
                // Total is cost minus cash, e.g. Cost 1000.00 with GeRenCash 300.00 gives
                // YBTotalPay 700.00.
                zyjs.YBTotalPay = zyjs.Cost - zyjs.GeRenCash; // 医疗总费用
                zyjs.PoorObject = psnType;

                var deallist = reply.Value<JArray>("DealList");

                //其他医保支付
                if (deallist != null && deallist.Count > 0)
                {
                    // Entries with any other fundType are ignored; if several entries share a
                    // type, the last one wins.
                    foreach (var item in deallist)
                    {
                        if (string.Equals(item.Value<string>("fundType"), "ImpactFund"))
                        {
                            zyjs.RNArray[7] = NumberUtil.ToDecimal(item.Value<decimal?>("fundAmt"));
                        }
                        else if (string.Equals(item.Value<string>("fundType"), "LargeFund"))
                        {
                            zyjs.RNArray[17] = NumberUtil.ToDecimal(item.Value<decimal?>("fundAmt"));
                        }
                    }
                }
                // Only a real settlement reads the settlement id bkb500; a pre-settlement leaves
                // JieSuanId unset.
                if (!isYuJieSuan)
                {
                    zyjs.JieSuanId = cacheItem.Value<string>("bkb500");
                }
                // The group is keyed by the HIS inpatient number and first stores the request
                // choices, then every reply field whose key is not in ExcludeKeys, as a string.
                YBJieSuanPropertyGroup group = new YBJieSuanPropertyGroup();
                group.Id = patient.ZhuYuanNo;
                AddGroupProperty<YBProperty>(group, "ksbm", ksbm);
                AddGroupProperty<YBProperty>(group, "yjAndCancel", dataList["yjAndCancel"]?.ToString());
                AddGroupProperty<YBProperty>(group, "ybcardno", ybcardno);
                foreach (var item in cacheItem)
                {
                    if (!RaldaVioYBStatus.ExcludeKeys.Contains(item.Key))
                        AddGroupProperty<YBProperty>(group, item.Key, item.Value.Value<string>());
                }
                // DealList is read again here, and a missing DealList is treated as empty, so every
                // DealList entry is also stored as a group property.
                var arr = reply.Value<JArray>("DealList");
                // The whole DealList is kept as JSON text, null when absent, and only ImpactFund
                // and LargeFund entries are added as the two named amounts, matching RNArray[7]
                // and [17].
                AddGroupProperty<YBProperty>(group, "DealList", arr?.ToString());
                foreach (var item in arr ?? new JArray())
                {
                    if (string.Equals(item.Value<string>("fundType"), "ImpactFund"))
                    {
                        AddGroupProperty<YBProperty>(group, "PDSY_MED_CHRGITM_AMT", item.Value<string>("fundAmt"));
                    }
                    else if (string.Equals(item.Value<string>("fundType"), "LargeFund"))
                    {
                        AddGroupProperty<YBProperty>(group, "PDSY_LMT_AMT", item.Value<string>("fundAmt"));
                    }
                }
                List<YBJieSuanPropertyGroup> properties = new List<YBJieSuanPropertyGroup>();
                properties.Add(group);
                zyjs.Properties = properties;
                zyjs.Jsxx01List = new List<RenneZa.His.Models.Db.YbZyJsxx01>();
                // One YbZyJsxx01 record is built from this plug's ID, the pay type and the
                // finished result, so this must run after all fields of zyjs are set.
                var zyjs_ = YBCommUtil.GetZyJs01(ID.ToString(), zyjs.YBPayType, zyjs);
                zyjs.Jsxx01List.Add(zyjs_);
                // The personal-account choice is written to the context output in both modes.
                context.SetOutput(OutputProperty.IsUseGeRen, isUseGR);
                if (!isYuJieSuan)
                {
                    // Only a real settlement moves context.YBStatus to ChuYuanJieSuan; a
                    // pre-settlement leaves the status unchanged.
                    context.YBStatus = YBStatus.ChuYuanJieSuan;
                }
                return zyjs;
            }
            catch (YBException)
            {
                // YBExceptions, including the IsCancel one and errors returned by CallService,
                // pass through untouched.
                throw;
            }
            catch (Exception e)
            {
                // Other exceptions are recorded on the context before being rethrown as a
                // YBException with their message.
                context.Exception = e;
                throw new YBException(e.Message, context);
            }
        }
    }
}
