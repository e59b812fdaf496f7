/*
 * Sends an inpatient discharge settlement to the medical insurance service, either as a trial
 * pre-settlement or as the final settlement, and turns the reply into a YBZhuYuanJieSuan.
 * ChuYuanJieSuan reads visit values from the shared context, builds a request body, calls
 * CallService, then copies the "setlinfo" and "fundjs" parts of the reply into fixed array slots,
 * a property group and a settlement detail list. Only the final settlement looks the insured
 * person up again through GetPatients, returns a JieSuanId and moves context.YBStatus forward.
 * Undoing a settlement runs the refund, and confirming one does nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using RenneZa.His.YiBao.Exceptions;
using RenneZa.His.YiBao.Interface;
using RenneZa.His.YiBao.Model;
using RenneZa.His.Models.Db;
using RenneZa.Common.Util;
using RenneZa.His.YiBao.Util;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace RenneZa.His.YiBao.Plug.LiaoNing
{
    /// <summary>
    /// 华信医保功能类
    /// </summary>
    public partial class HuaXinYbPlug : YBBase
    {
        #region 住院结算

        #region 结算
        /// <summary>
        /// The isYuJieSuan flag selects the service method code, the second code passed to
        /// CallService and the request fields that vary between the two modes. Any non-YBException
        /// failure, including missing reply fields, reaches the caller as a YBException built from
        /// its message.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override YBZhuYuanJieSuan ChuYuanJieSuan(YBZhuYuanPatient patient, bool isYuJieSuan)
        {
            try
            {
                // These values must already be in the context. The casts are unboxing or reference
                // casts, so a value of another type throws, and the outer catch wraps that into a
                // YBException.
                var jzlsh = (string)context["jzlsh"];//就诊流水号
                var IsUserGeRen = (bool)context.GetInput(InputProperty.IsUseGeRen);                           
                var mzhm = (string)context["mzhm"];// 诊断代码
                var blh = (string)context["blh"];
                var ssdm = (string)context["ssdm"];
                var mzhms = (string)context["mzhms"];

                // The four context values go out as one JSON string under "fundyljs01". They are
                // also echoed one by one into RCArray slots 13 to 16 and into the property group.
                var ybcyjsjbxx = JsonConvert.SerializeObject(new Dictionary<string, object>
                {
                    { "mzhm", mzhm },
                    { "blh", blh },
                    { "ssdm", ssdm },
                    { "mzhms", mzhms }
                });
                

                Dictionary<string, object> body = new Dictionary<string, object>();
                YBException ex = null;
                string result = null;
                string method = "";
                var inputObj = new Dictionary<string, object>();
                var patientId = patient[YBPatientProperty.Id]?.ToString();
                var insruanceNo = patient[YBPatientProperty.InsruanceNo]?.ToString();
                var psnType = patient.PsnType;
                JObject json = null;
                // For the final settlement, the id, insurance number and person type are replaced
                // by those of the first record from GetPatients. The person type then comes from
                // PoorObject rather than PsnType. A plain Exception on no match is wrapped by the
                // catch below.
                if (!isYuJieSuan)
                {
                    //出院结算
                    var ybpatient = GetPatients()?.FirstOrDefault();
                    if (ybpatient == null)
                    {
                        throw new Exception("没有查到医保人员");
                    }
                    patientId = ybpatient[YBPatientProperty.Id]?.ToString();
                    insruanceNo = ybpatient[YBPatientProperty.InsruanceNo]?.ToString();
                    psnType = ybpatient.PoorObject;
                }

                inputObj = new Dictionary<string, object>();
                inputObj["jbxx"] = patient.YiBaoPatientId;//就诊id
                inputObj[YBPatientProperty.Id] = patientId;
                inputObj[YBPatientProperty.InsruanceNo] = insruanceNo;
                inputObj["ylfy"] = patient.Cost;
                inputObj["jzlsh"] = jzlsh;
                inputObj["ybkh"] = patient.YiBaoId;
                // The same personal-account flag is echoed to RCArray[7], to the property group
                // and to the context output.
                inputObj["bstjzt"] = IsUserGeRen ? "1" : "0";//定点登记患者2
                inputObj["syxbz"] = patient.InsureType;
                inputObj[YBPatientProperty.Name] = patient[YBPatientProperty.Name].ToString();
                inputObj["yylb"] = AreaCode;//医院类别
                inputObj["byzd"] = "";// 备用字段
                inputObj["byzd1"] = "";// 备用字段
                inputObj["byzd2"] = "";// 备用字段
                inputObj["byzd3"] = "";// 备用字段
                inputObj["fundyljs01"] = ybcyjsjbxx;
                




                //以下为预结算所需字段
                if (isYuJieSuan)
                {
                    // Only the pre-settlement sends the discharge date. The final settlement sends
                    // the drug and consumable trace counts instead.
                    inputObj["cyrq"] = patient.ChuYuanDate.ToString(DateTimeFormat);//出院时间（预结算）
                    inputObj["ddbz"] = "";// 低统标志
                }
                else
                {
                    inputObj["ddbz"] = "";// 低统标志
                    inputObj["mzypsl"] = patient.minpacunt_drug_trac_cnt;
                    inputObj["mcszsl"] = patient.mcs_trac_cnt;
                }
                // The request fields are nested under "pzin01".
                body = new Dictionary<string, object>();
                body["pzin01"] = inputObj;
                ex = null;
                result = null;
                method = isYuJieSuan ? "1009" : "1010";
                // CallService reports failure by returning an exception instead of throwing. The
                // reply text comes back through the ref parameter.
                ex = CallService(context, method, isYuJieSuan ? "M08" : "M09", body, ref result, patient[YBPatientProperty.Name].ToString());
                if (ex != null)
                {
                    throw ex;
                }

                json = JsonConvert.DeserializeObject<JObject>(result);

                // All settlement figures are read from the "setlinfo" object. If it is missing,
                // data is null and the first read throws, which is wrapped as a YBException.
                var data = json.Value<JObject>("setlinfo");
                var resultObj = new YBZhuYuanJieSuan();
                resultObj.ZhuYuanNo = patient.ZhuYuanNo;//住院号
                resultObj.YiBaoId = data.Value<string>("ybkh");//医保卡号
                resultObj.Id = data.Value<string>("jbxx");//就诊id
                resultObj.Name = data.Value<string>("blxm");//病历姓名
                resultObj.IDType = data.Value<string>("zjlx");//证件类型
                resultObj.IDNo = data.Value<string>("zjhm");//证件号码
                resultObj.InsureType = data.Value<string>("syxbz");//参保人员险种
                resultObj.XianZhong = data.Value<string>("xzdl");//险种类型
                resultObj.JieSuanTime = data.Value<DateTime?>("cyrq");//出院日期
                resultObj.YBPayType = data.Value<string>("bscbzt");// 医保支付方式
                resultObj.Cost = NumberUtil.ToDecimal(data.Value<decimal?>("ylfy"));//总费用
                resultObj.YBTongChouCost = NumberUtil.ToDecimal(data.Value<decimal?>("tcqffy"));//统筹 起付标准

                // RNArray and RCArray use fixed slot indexes that later consumers rely on. Slots 9
                // and 10 both take "ffxmzf", and slots 6 and 13 both take "zhzfje".
                resultObj.RNArray[0] = NumberUtil.ToDecimal(data.Value<decimal?>("tczfy"));// 统筹支付
                resultObj.RNArray[1] = NumberUtil.ToDecimal(data.Value<decimal?>("mzbxjffy"));// 慢病 统筹起付标准以下的自负金额
                resultObj.RNArray[2] = NumberUtil.ToDecimal(data.Value<decimal?>("mzbxzfy"));//慢病 起付标准以上自负费用
                resultObj.RNArray[3] = NumberUtil.ToDecimal(data.Value<decimal?>("mzbzdfwf"));// 慢病 统筹起付标准以上
                resultObj.YBBigCost = NumberUtil.ToDecimal(data.Value<decimal?>("dbdmylf"));// 大病统筹基金支付 
                resultObj.RNArray[4] = NumberUtil.ToDecimal(data.Value<decimal?>("gcylbzfy"));//高超

                resultObj.YBOtherCost = NumberUtil.ToDecimal(data.Value<decimal?>("qfzf"));//其他支付
                resultObj.YBGeRenCost = NumberUtil.ToDecimal(data.Value<decimal?>("grzhzf"));//帐户支付 
                resultObj.GeRenCash = NumberUtil.ToDecimal(data.Value<decimal?>("grxjzf"));//个人自费 需个人支付
                resultObj.YBGeRenBalance = NumberUtil.ToDecimal(data.Value<decimal?>("grzhjzje"));//个人帐户扣除后余额
                resultObj.RNArray[6] = NumberUtil.ToDecimal(data.Value<decimal?>("zhzfje"));// 帐户支付金额 

                resultObj.RNArray[8] = NumberUtil.ToDecimal(data.Value<decimal?>("jcjzylf"));//大病支付合计
                resultObj.RNArray[9] = NumberUtil.ToDecimal(data.Value<decimal?>("ffxmzf"));//自付金额
                resultObj.RNArray[10] = NumberUtil.ToDecimal(data.Value<decimal?>("ffxmzf"));//自费金额
                resultObj.RNArray[11] = NumberUtil.ToDecimal(data.Value<decimal?>("fgfhj"));// 符合范围外费用


                resultObj.RNArray[12] = NumberUtil.ToDecimal(data.Value<decimal?>("zcbxje"));// 资助保险支付  

                resultObj.RNArray[13] = NumberUtil.ToDecimal(data.Value<decimal?>("zhzfje"));//可报销已使用费用
                resultObj.RNArray[14] = NumberUtil.ToDecimal(data.Value<decimal?>("zhzxje"));//符合各项自负费用金额（使用账户支付的部分）


                //医保支付内容（附加信息）           
                var fundyljs01 = data.Value<JObject>("fundyljs01");
                // "fundyljs01" is a nested object inside setlinfo. Slots 15 to 17 read from it,
                // while slot 18 reads from setlinfo again.
                resultObj.RNArray[15] = NumberUtil.ToDecimal(fundyljs01.Value<decimal?>("phzfe"));// 贫困支付金额
                resultObj.RNArray[16] = NumberUtil.ToDecimal(fundyljs01.Value<decimal?>("mzjzfje"));//公务员支付
                resultObj.RNArray[17] = NumberUtil.ToDecimal(fundyljs01.Value<decimal?>("dtzfje"));//定台支付
                resultObj.RNArray[18] = NumberUtil.ToDecimal(data.Value<decimal?>("yggzcbzf"));//帐户外自费金额


                resultObj.RCArray[0] = jzlsh; //就诊流水号
                resultObj.RCArray[1] = data.Value<string>("yllb");//医疗类别
                resultObj.RCArray[2] = data.Value<string>("xzdl");//险种类型
                resultObj.RCArray[3] = data.Value<string>("epibcqffybz");//慢性病起付标志
                resultObj.RCArray[4] = data.Value<string>(YBPatientProperty.Id);
                resultObj.RCArray[5] = data.Value<string>("zxfy");//最大可支付金额
                resultObj.RCArray[6] = data.Value<string>("mzbzffybz");//慢性病有无起付线支付标志
                resultObj.RCArray[7] = IsUserGeRen ? "1" : "0";
                resultObj.RCArray[8] = data.Value<string>("gwybtcjjzf");//医保医师执业证书编码
                // Falls back to an empty string when no insurance number was found.
                resultObj.RCArray[9] = insruanceNo ?? "";//证件号码
                resultObj.RCArray[10] = ""; //医院性质
                resultObj.RCArray[11] = data.Value<string>("sybh");//事由代码
                resultObj.RCArray[12] = fundyljs01.Value<string>("tslbzzsbm");//特病种种子编码
                resultObj.RCArray[13] = ssdm;//ssdm
                resultObj.RCArray[14] = mzhm;//mzhm
                resultObj.RCArray[15] = blh;//(病案号 病历号)
                resultObj.RCArray[16] = mzhms;//mzhms



                resultObj.FundPaymentCost = NumberUtil.ToDecimal(data.Value<decimal?>("jcjzylf"));//大病支付
                resultObj.HospitalPay = NumberUtil.ToDecimal(data.Value<decimal?>("qzjsyf"));//医院垫付
                // The insurance-paid total is the total cost minus the patient's cash part. For
                // example, a cost of 1000 with 230 paid in cash gives 770.
                resultObj.YBTotalPay = resultObj.Cost - resultObj.GeRenCash;
                // In pre-settlement this is the patient's PsnType. In the final settlement it is
                // the looked-up PoorObject.
                resultObj.PoorObject = psnType;
                var fundJs = json.Value<JArray>("fundjs");

                // Every fund entry whose "_id" is "01" overwrites slot 7, so the last matching
                // entry wins. An absent or empty "fundjs" leaves slot 7 unset.
                if (fundJs != null && fundJs.Count > 0)
                {
                    foreach (var js in fundJs)
                    {
                        if (string.Equals(js.Value<string>("_id"), "01"))//统筹基金支付总额
                        {
                            resultObj.RNArray[7] = NumberUtil.ToDecimal(js.Value<decimal?>("fundpayamout"));

                        }
                    }
                }

                if (!isYuJieSuan)
                {
                    // Only the final settlement reads the settlement business number from the
                    // reply.
                    resultObj.JieSuanId = data.Value<string>("jsywh");//结算业务号

                }






                // The property group is keyed by the inpatient number and holds the request values
                // sent above. It also holds every setlinfo field whose key was not itself a
                // request key, so keys such as "ybkh", "jbxx" and "ylfy" keep only their
                // request-side form.
                var mainPg = new YBJieSuanPropertyGroup();
                mainPg.Id = patient.ZhuYuanNo;

                AddGroupProperty<YBProperty>(mainPg, "jzlsh", jzlsh);
                AddGroupProperty<YBProperty>(mainPg, "bstjzt", inputObj["bstjzt"]?.ToString());
                AddGroupProperty<YBProperty>(mainPg, YBPatientProperty.InsruanceNo, insruanceNo);
                AddGroupProperty<YBProperty>(mainPg, "mzhm", mzhm);
                AddGroupProperty<YBProperty>(mainPg, "blh", blh);
                AddGroupProperty<YBProperty>(mainPg, "ssdm", ssdm);
                AddGroupProperty<YBProperty>(mainPg, "mzhms", mzhms);
                foreach (var kv in data)
                {
                    if (!inputObj.ContainsKey(kv.Key))
                    {                       
                        // "fundyljs01" is an object, not a scalar, so it is stored as its JSON
                        // text rather than read as a string.
                        if(kv.Key == "fundyljs01")
                        {
                            AddGroupProperty<YBProperty>(mainPg, kv.Key, kv.Value.Value<JObject>().ToString());
                        }
                        else
                        {
                            AddGroupProperty<YBProperty>(mainPg, kv.Key, kv.Value.Value<string>());
                        }
                    }
                }
                var fundJsArr = json.Value<JArray>("fundjs");
                // The whole fund array is stored as JSON text, or null when the reply has no
                // "fundjs".
                AddGroupProperty<YBProperty>(mainPg, "fundjs", fundJsArr?.ToString());
                // Unlike the earlier loop, this one stops at the first "01" entry. If several
                // match, "tc_fundpayamout" can differ from RNArray[7].
                foreach(var fundJsItem in fundJsArr ?? new JArray())
                {
                    if (string.Equals(fundJsItem.Value<string>("_id"), "01"))
                    {
                        AddGroupProperty<YBProperty>(mainPg, "tc_fundpayamout", fundJsItem.Value<string>("fundpayamout"));
                        break;
                    }
                }


                var mainPgs = new List<YBJieSuanPropertyGroup>();
                mainPgs.Add(mainPg);

                resultObj.Properties = mainPgs;



                resultObj.Jsxx01List = new List<YbZyJsxx01>();

                // One settlement detail record is built from this class's ID, the payment type and
                // the filled result. It must run after all fields above are set, since it receives
                // resultObj itself.
                var zyjs01 = YBCommUtil.GetZyJs01(ID.ToString(), resultObj.YBPayType, resultObj);
                resultObj.Jsxx01List.Add(zyjs01);

                context.SetOutput(OutputProperty.IsUseGeRen, IsUserGeRen);

                // Only a final settlement advances the context status. A pre-settlement leaves it
                // unchanged so it can be repeated.
                if (!isYuJieSuan)
                {
                    context.YBStatus = YBStatus.ChuYuanJieSuan;
                }
                return resultObj;
            }
            catch (YBException)
            {
                // Errors already in the service's own exception type, such as those returned by
                // CallService, pass through unchanged.
                throw;
            }
            catch (Exception ex)
            {
                // Other failures are stored on the context before being wrapped, so the caller can
                // still reach the original exception.
                context.Exception = ex;
                throw new YBException(ex.Message, context);
            }
        }


        /// <summary>
        /// The body is empty, so confirming a settlement sends nothing to the service.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void ZhuYuanJieSuanConfirm(YBZhuYuanPatient patient, YBZhuYuanJieSuan jieSuanInfo)
        {

        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void ZhuYuanJieSuanUndo(YBZhuYuanPatient patient)
        {
            // Undoing a settlement is done by the refund operation.
            ZhuYuanJieSuanRefund(patient);
        }
        #endregion
        #endregion

    }
}
