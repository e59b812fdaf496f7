/*
 * Static wrappers call the endpoints named under ServiceUrlV2.His.YkTransferRecApi and share no
 * state, so they can be called in any order. GetModel sends a GET with id and hospitalCode. Save,
 * Audit and Back each POST a JSON body built from a dictionary the caller supplies, then read the
 * response's "data" field.
 */
using Renneza.Service.Client;
using RenneZa.His.Models.Db;
using System.Collections.Generic;
using System;
using System.Threading.Tasks;

namespace RenneZa.Api.V2.His.Api
{
    public class YkTransferRecApi : Auto.YkTransferRecAutoApi
    {
        public static async Task<object> GetModel(string hospitalCode, string id)
        {
            var result = await ServiceRequestV2.Get(ServiceUrlV2.His.YkTransferRecApi.GetModel).
            Arg("id", id).
            Arg("hospitalCode", hospitalCode)
                .RequestAsync();

            // Returns the single result untyped, as object, while the other methods read the typed
            // "data" field.
            return result.One();
        }
        public static async Task<string> Save(IDictionary<string, object> data)
        {
            var result = await ServiceRequestV2.Post(ServiceUrlV2.His.YkTransferRecApi.Save).
                        Json().
                        AddDataValues(data).RequestAsync();
            // The dictionary goes to AddDataValues unchanged and no keys are checked here, so the
            // caller must supply what the endpoint expects.
            return result.One<string>("data");
        }
        public static async Task<string> Audit(IDictionary<string, object> data)
        {
            var result = await ServiceRequestV2.Post(ServiceUrlV2.His.YkTransferRecApi.Audit).
                        Json().
                        AddDataValues(data).RequestAsync();
            return result.One<string>("data");
        }
       public static async Task<int> Back(IDictionary<string, object> data)
        {
            var result = await ServiceRequestV2.Post(ServiceUrlV2.His.YkTransferRecApi.Back).
                        Json().
                        AddDataValues(data).RequestAsync();
            // Same request shape as Save and Audit, but "data" is read as an int rather than a
            // string.
            return result.One<int>("data");
        }
    }
}
