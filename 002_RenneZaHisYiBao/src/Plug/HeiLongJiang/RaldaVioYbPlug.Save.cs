/*
 * Uploads a case's fee details to the medical insurance service and turns the JSON reply into a
 * settlement result. The case's baseinfo and medcaseinfo are nested under an "input" key and sent
 * through CallService. A reply holding "setlinfo" is split into its named sections. Any other
 * failure is recorded on the shared context and wrapped in a YBException.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using RenneZa.His.YiBao.Exceptions;
using RenneZa.His.YiBao.Interface;
using RenneZa.His.YiBao.Model;

namespace RenneZa.His.YiBao.Plug.HeiLongJiang
{
    public partial class RaldaVioYbPlug : YBBase
    {
        /// <summary>
        /// 费用明细上传
        /// </summary> 
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override YBUploadCostDetailQueryResult QueryUpdateCaseCostDetail(YBUploadCostDetail costDetail)
        {
            try
            {
                // Only these two parts of costDetail.CaseInfo are sent, so a null CaseInfo ends in
                // the generic catch below.
                Dictionary<string, object> dicinput = new Dictionary<string, object>();
                dicinput["baseinfo"] = costDetail.CaseInfo.baseinfo;
                dicinput["medcaseinfo"] = costDetail.CaseInfo.medcaseinfo;
                Dictionary<string, object> inputParm = new Dictionary<string, object>();
                inputParm["input"] = dicinput;
                YBException error = null;
                string strOutput = null;
                string serviceID = "1101";//费用明细上传
                // CallService fills strOutput by ref and reports failure by returning a
                // YBException, which is thrown here.
                error = CallService(context, serviceID, "6201", inputParm, ref strOutput, "", false, "");
                if (error != null)
                {
                    throw error;
                }
                JObject output = JsonConvert.DeserializeObject<JObject>(strOutput);
                // A reply without "setlinfo" yields null rather than a result, so callers must
                // check for null.
                if (!output.ContainsKey("setlinfo"))
                {
                    return null;
                }
                // Value returns null for any section missing from the reply, so each array here
                // may be null.
                return new YBUploadCostDetailQueryResult()
                {
                    CostDetail = costDetail,
                    Result = output,
                    setlinfo = output.Value<JObject>("setlinfo"),
                    payinfo = output.Value<JArray>("payinfo"),
                    opspdiseinfo = output.Value<JArray>("opspdiseinfo"),
                    diseinfo = output.Value<JArray>("diseinfo"),
                    iteminfo = output.Value<JArray>("iteminfo"),
                    icuinfo = output.Value<JArray>("icuinfo"),
                    bldinfo = output.Value<JArray>("bldinfo")
                };
            }
            catch (YBException )
            {
                // YBExceptions, such as one returned by CallService, pass through unchanged rather
                // than being wrapped again.
                throw;
            }
            catch (Exception ex)
            {
                // Other errors, such as a JSON parse failure, are stored on the shared context
                // before being wrapped.
                context.Exception = ex;
                throw new YBException(ex.Message, context);
            }
        }
    }
}
