/*
 * Wraps the drug out-stock record service as static calls: each method builds one ServiceRequestV2
 * request, either a GET with query arguments or a POST whose JSON body comes from the caller's
 * dictionary, awaits it, and unpacks the reply. The methods keep no shared state and need no call
 * order.
 */
using Renneza.Service.Client;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;


namespace RenneZa.Api.V2.His.Api
{
    public class YkOutStockRecApi : Auto.YkOutStockRecAutoApi
    {
        /// <summary>
        /// 根据Id获取对象
        /// </summary>
        /// <param name="hospitalCode"></param>
        /// <param name="id"></param>
        /// <returns></returns>
        public static async Task<dynamic> GetModel(string hospitalCode, string id)
        {
            // One() takes the single record from the response; id and hospCode go as query
            // arguments.
            return (await ServiceRequestV2.Get("drugOutStockRec")
                                   .Arg("id", id)
                                   .Arg("hospCode", hospitalCode)
                                   .RequestAsync()).One();
        }

        public static async Task<string> Save(Dictionary<string, object> data)
        {
            // The dictionary entries become the JSON body, and the reply's id field is read back
            // as a string.
            var resp =  await ServiceRequestV2.Post("drugOutStockRec/save").Json().AddDataValues(data).RequestAsync();
            return resp.One<string>("id");
        }

        public static async Task<string> Audit(IDictionary<string,object> data)
        {
             return (await  ServiceRequestV2.Post("outStockRec/Audit").Json().AddDataValues(data).RequestAsync()).One<string>("id");
        }

        public static async Task<int> Back(IDictionary<string, object> data)
        {
            // Unlike Save and Audit, the reply's id field is read here as an int.
            return (await ServiceRequestV2.Post("outStockRec/Back").Json().AddDataValues(data).RequestAsync()).One<int>("id");
        }

        public static async Task<dynamic> CancelAudit(IDictionary<string, object> data)
        {
            // The id field is returned untyped, as object.
            return (await ServiceRequestV2.Post("YkOutStockRec/CancelAudit").Json().AddDataValues(data).RequestAsync()).One<object>("id");
        }


        /// <summary>
        /// 列出供药品分析使用的出库记录
        /// </summary>
        /// <param name="hospCode"></param>
        /// <param name="drugStockId"></param>
        /// <param name="begin"></param>
        /// <param name="end"></param>
        /// <returns></returns>
        public static async Task<List<dynamic>> ListForFenXi(string hospCode, string drugStockId, DateTime begin, DateTime end)
        {
            // DateTimeToLongTimeStamp turns both bounds into long timestamps sent as strings, and
            // the reply is unpacked into a list of dynamic records.
            return (await ServiceRequestV2.Get("drugOutStockRec/listForFenXi")
                .Arg("hospCode", hospCode)
                .Arg("drugStockId", drugStockId)
                .Arg("inBeginTime", RenneZa.Common.Util.DateTimeUtil.DateTimeToLongTimeStamp(begin).ToString())
                .Arg("inEndTime", RenneZa.Common.Util.DateTimeUtil.DateTimeToLongTimeStamp(end).ToString())
                .RequestAsync()).Dynamics();
        }
    }
}
