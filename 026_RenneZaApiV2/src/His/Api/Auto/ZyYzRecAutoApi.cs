/*
 * Static helpers that create, update, delete and fetch ZyYzRec records at /his/api/v1/zyYzRec/
 * through ServiceRequestV2, keeping no state between calls. Insert and Update send the whole
 * record as JSON. Delete and Get pick out one record by four values, hospitalCode, registerId,
 * virtue and yzNo. Unlike ZyRegisterInfoAutoApi, these methods take hospitalCode before
 * registerId.
 */
using System;
using Renneza.Service.Client;
using RenneZa.His.Models.Db;
using System.Threading.Tasks;
namespace RenneZa.Api.V2.His.Api.Auto
{
    public class ZyYzRecAutoApi
    {
        public static async Task Insert(ZyYzRec data)
        {
            await ServiceRequestV2.Post("/his/api/v1/zyYzRec/").Json().AddDataValues(data).RequestAsync("");
        }
    
    
        public static async Task Update(ZyYzRec data)
        {
            await ServiceRequestV2.Put("/his/api/v1/zyYzRec/").Json().AddDataValues(data).RequestAsync("");
        }
    
    
        public static async Task Delete(string hospitalCode,
            string registerId,
            int virtue,
            long yzNo)
        {
            await ServiceRequestV2.Delete("/his/api/v1/zyYzRec/")
                .Arg("hospitalCode", hospitalCode)
                .Arg("registerId", registerId)
                .Arg("virtue", virtue.ToString())
                .Arg("yzNo", yzNo.ToString())
                .RequestAsync("");
        }
    
    
        public static async Task<ZyYzRec> Get(string hospitalCode,
            string registerId,
            int virtue,
            long yzNo)
        {
            var response = await ServiceRequestV2.Get("/his/api/v1/zyYzRec/")
                .Arg("hospitalCode", hospitalCode)
                .Arg("registerId", registerId)
                .Arg("virtue", virtue.ToString())
                .Arg("yzNo", yzNo.ToString())
                .RequestAsync("");
            // Get sends the same four key arguments as Delete and reads the result from the
            // response's "data" field.
            return response.One<ZyYzRec>("data");
        }
    
    
    }
}
