/*
 * Static wrappers call the endpoints under ServiceUrlV2.His.ZyAdvancePaymentConfApi. List fetches
 * ZyAdvancePaymentConf rows for one hospital code with a GET. Update sends a before and after pair
 * in a single PUT.
 */
using Renneza.Service.Client;
using RenneZa.His.Models.Db;
using System.Collections.Generic;
using System;
using System.Threading.Tasks;

namespace RenneZa.Api.V2.His.Api
{
    public class ZyAdvancePaymentConfApi : Auto.ZyAdvancePaymentConfAutoApi
    {
        public static async Task<List<ZyAdvancePaymentConf>> List(string hospitalCode)
        {
            var result = await ServiceRequestV2.Get(ServiceUrlV2.His.ZyAdvancePaymentConfApi.List).
                        Arg("hospitalCode", hospitalCode).
                        RequestAsync();
            // The response's "data" field is deserialized into a list of ZyAdvancePaymentConf.
            return result.List<ZyAdvancePaymentConf>("data");
        }

        public static async Task Update(ZyAdvancePaymentConf from,ZyAdvancePaymentConf to )
        {
            // The old and new objects travel in one JSON body under the keys "from" and "to". The
            // response is awaited, but nothing from it is returned.
            await ServiceRequestV2.Put(ServiceUrlV2.His.ZyAdvancePaymentConfApi.Update).
                Json().
                AddDataValues(new Dictionary<string,object>() { { "from",from},{ "to",to} }).RequestAsync();
        }
    }
}
