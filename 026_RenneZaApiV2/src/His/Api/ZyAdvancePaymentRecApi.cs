/*
 * Static wrappers over remote HIS service endpoints for inpatient advance payments: listing
 * records for a registration, paying, undoing a payment, free-form querying, and cleaning
 * unfinished orders. Each method builds one ServiceRequestV2 call, awaits it, and converts the
 * response. No state is kept between calls.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Renneza.Service.Client;
using RenneZa.Api.V2.His.Api.Auto;
using RenneZa.His.Models.Db;
using RenneZa.His.Models.Model;
using dbAttr = RenneZa.His.Models.Db;
using Renneza.Service.Client.Data;
using cm = RenneZa.Api.V2.Messages.CommonMessage;
namespace RenneZa.Api.V2.His.Api
{
    /// <summary>
    /// 住院预缴记录API
    /// </summary>
    public class ZyAdvancePaymentRecApi : ZyAdvancePaymentRecAutoApi
    {
        /// <summary>
        /// 获取预缴记录
        /// </summary>
        /// <returns></returns>
        public static async Task<List<ZyAdvancePaymentRecModel>> List(string hospCode,string registerId)
        {
            var rep= await ServiceRequestV2.Get("/His/api/ZyAdvancePayment/rec/list").Arg(cm.A_hospCode,hospCode)
                    .Arg(cm.A_REGISTER_ID, registerId).RequestAsync();
            // Response rows arrive as dictionaries and are converted into models by
            // ParseCameCaseList, with '_' passed as the separator.
            return DbDataConvert.ParseCameCaseList<ZyAdvancePaymentRecModel>(rep.List<Dictionary<string, object>>(), '_');
        }

        //交款
        public static async Task<long> Pay(Dictionary<string,object> data)
        {
          // The dictionary is sent as a JSON body, and the single long value in the response is
          // returned.
          return  (await ServiceRequestV2.Post("/His/api/ZyAdvancePayment/pay")
                .Json().AddDataValues(data).RequestAsync()).One<long>();
          
        }

        public static async Task UndoPay(long payId)
        {
            // payId is sent as a query argument named payId. The response is not read, so the call
            // only awaits completion.
            await ServiceRequestV2.Get("/His/api/ZyAdvancePayment/undoPay")
                .Arg(nameof(payId), payId.ToString()).RequestAsync();
        }

        public static async Task<List<dynamic>> Query(Dictionary<string,object> data)
        {
            // Rows come back untyped as dynamic objects.
            return (await ServiceRequestV2.Post("/His/api/ZyAdvancePayment/query")
                .Json().AddDataValues(data).RequestAsync()).Dynamics(false);
        }

        /// <summary>
        /// 清理未完成的订单
        /// </summary>
        public static async Task<long> CleanAdvance(string hospCode,string registerId)
        {
      
            // This call uses the ZyAdvancePaymentRec route, unlike the other calls, and returns
            // the single long in the response.
            return
                (await
                    ServiceRequestV2.Get("/His/api/ZyAdvancePaymentRec/cleanAdvance").Arg(cm.A_hospCode,hospCode)
                        .Arg(cm.A_REGISTER_ID,registerId)
                        .RequestAsync()).One<long>();
        }
    }
}
