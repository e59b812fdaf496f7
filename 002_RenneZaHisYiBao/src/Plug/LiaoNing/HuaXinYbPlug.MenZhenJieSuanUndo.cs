/*
 * Reverses outpatient settlement for this insurance plug and looks up a person's cumulative
 * outpatient totals, sending each request through CallService with the payload wrapped under
 * "data" and routed by the insured area code. MenZhenJieSuanUndo reads transaction markers from
 * the shared context and undoes settlement, pre-settlement and fee details in that order. It
 * removes each marker only after its call succeeds. Failures in the undo are raised as
 * YBException, whereas the cumulative query records errors on the context and returns empty
 * values.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using RenneZa.Common.Util;
using RenneZa.His.YiBao.Exceptions;
using RenneZa.His.YiBao.Interface;
using RenneZa.His.YiBao.Model;
using RenneZa.His.YiBao.Util;
namespace RenneZa.His.YiBao.Plug.LiaoNing
{
    public partial class HuaXinYbPlug : YBBase
    {
        /// <summary>
        /// 门诊挂号前查询个人累计信息
        /// </summary>
        private void QueryPersonCumulativeInfo(string psnNo, string insuplcAdmdvs, string insureType, out string outpatientDeductibleTotal, out string outpatientPaymentTotal)
        {
            // Outputs start empty so that they are still assigned when the call fails; an error
            // returned by CallService is neither raised nor logged here, and the caller just sees
            // empty strings.
            outpatientDeductibleTotal = "";
            outpatientPaymentTotal = "";
            try
            {
                Dictionary<string, string> receive = new Dictionary<string, string>();
                receive["psnNo"] = psnNo;
                Dictionary<string, object> input = new Dictionary<string, object>();
                input["data"] = receive;
                string output = null;
                string tranCode = "A003070312";
                YBException ex = CallService(context, tranCode, "mzdjjgycx", input, ref output, insuplcAdmdvs);
                if (ex == null)
                {
                    // The response must hold a "data" array, and each element becomes a dynamic
                    // object so that its fields can be read by name.
                    JObject o = (JObject)JsonConvert.DeserializeObject(output);
                    JArray jResults = o.Value<JArray>("data");
                    List<object> result = DynamicUtil.ParseJsonArray(jResults);
                    // The insurance type picks the record: "510" takes the first entry whose
                    // suppleInsuIsi is "2", and any other type takes the first with "1". Both
                    // outputs are read from that entry's mzdjzje field, and if no entry matches
                    // they become null rather than empty.
                    if (string.Equals(insureType, "510"))
                    {
                        dynamic data1 = result.Find(t => ((dynamic)t).suppleInsuIsi == "2");
                        outpatientDeductibleTotal = data1?.mzdjzje;
                        dynamic data2 = result.Find(t => ((dynamic)t).suppleInsuIsi == "2");
                        outpatientPaymentTotal = data2?.mzdjzje;
                    }
                    else
                    {
                        dynamic data1 = result.Find(t => ((dynamic)t).suppleInsuIsi == "1");
                        outpatientDeductibleTotal = data1?.mzdjzje;
                        dynamic data2 = result.Find(t => ((dynamic)t).suppleInsuIsi == "1");
                        outpatientPaymentTotal = data2?.mzdjzje;
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions are kept on the context and logged but not rethrown, so the caller
                // carries on with whatever values the outputs held.
                context.Exception = ex;
                YBLogger.Log(ID, "门诊挂号前查询个人累计信息", ex.Message, "");
            }
        }

        public override void MenZhenJieSuanConfirm(YBMenZhenPatient patient, YBMenZhenJieSuan jieSuanInfo)
        {
        }

        public override void MenZhenJieSuanUndo(YBMenZhenPatient patient)
        {
            try
            {
                YBException exception = null;

                string output = "";

                Dictionary<string, object> input = null;
                Dictionary<string, object> compositInput = null;

                // A missing key and a null value both give an empty number, and either one skips
                // this step.
                string yiBaoTranNo = context.ContainsKey("YiBaoMenZhenJieSuanTranNo") ? context["YiBaoMenZhenJieSuanTranNo"]?.ToString() : "";
                //撤销门诊结算
                if (!string.IsNullOrEmpty(yiBaoTranNo))
                {
                    input = new Dictionary<string, object>();
                    input["psnNo"] = patient.GeRenCode;
                    input["clnicSetldMdtrtSn"] = yiBaoTranNo;
                    // The batch number is sent as a fixed literal, not taken from the patient or
                    // the context.
                    input["chrgBchno"] = "CHRG_BCHNO";//收费批次号

                    compositInput = new Dictionary<string, object>();
                    compositInput["data"] = input;

                    exception = null;
                    output = null;
                    string tranCode = "1103";
                    // A returned error is thrown, so the later steps are not attempted. The marker
                    // stays in the context, so calling undo again retries from this step.
                    exception = CallService(context, tranCode, "retryOutpSetlBizHandle", compositInput, ref output, patient["InsuplcAdmdvs"].ToString());
                    if (exception != null)
                    {
                        throw exception;
                    }
                    // The marker is removed only after success, so a repeated undo does not send
                    // this reversal a second time.
                    context.Remove("YiBaoMenZhenJieSuanTranNo");
                }


                // The context value here only decides whether the pre-settlement is undone; the
                // request itself is built from the patient's insutype and medfeeSumamt.
                yiBaoTranNo = context.ContainsKey("YiBaoMenZhenJieSuanMedfeeSumamt") ? context["YiBaoMenZhenJieSuanMedfeeSumamt"]?.ToString() : "";
                //撤销预结算
                if (!string.IsNullOrEmpty(yiBaoTranNo))
                {
                    input = new Dictionary<string, object>();
                    input["insutype"] = patient["insutype"];
                    input["medfeeSumamt"] = patient["medfeeSumamt"];
                    input["psnNo"] = patient.GeRenCode;

                    compositInput = new Dictionary<string, object>();
                    compositInput["data"] = input;

                    exception = null;
                    output = null;
                    string tranCode = "outpPreSettle";
                    exception = CallService(context, tranCode, "outpPreSettle", compositInput, ref output, patient["InsuplcAdmdvs"].ToString());
                    if (exception != null)
                    {
                        throw exception;
                    }
                    context.Remove("YiBaoMenZhenJieSuanMedfeeSumamt");
                }

                // Fee details are rolled back last, after both settlement reversals, and the
                // outpatient number is sent as hisNo.
                yiBaoTranNo = context.ContainsKey("YiBaoMenZhenChongSuanTranNo3101") ? context["YiBaoMenZhenChongSuanTranNo3101"]?.ToString() : "";
                //明细回退
                if (!string.IsNullOrEmpty(yiBaoTranNo))
                {
                    input = new Dictionary<string, object>();
                    input["psnNo"] = patient.GeRenCode;
                    input["insutype"] = patient["insutype"];
                    input["hisNo"] = patient.MenZhenNo;

                    compositInput = new Dictionary<string, object>();
                    compositInput["data"] = input;

                    exception = null;
                    output = null;

                    string tranCode = "3101";
                    exception = CallService(context, tranCode, "outpFeeChargeBackInterface", compositInput, ref output, patient["InsuplcAdmdvs"].ToString());
                    if (exception != null)
                    {
                        throw exception;
                    }

                    context.Remove("YiBaoMenZhenChongSuanTranNo3101");
                }

            }
            catch (YBException ex)
            {
                // YBExceptions from the service calls pass through unchanged, keeping their own
                // message and context.
                throw;
            }
            catch (Exception ex)
            {
                // Any other error is recorded on the context and wrapped, so callers get only
                // YBException from this method.
                context.Exception = ex;
                throw new YBException(ex.Message, context);
            }
        }
    }
}
