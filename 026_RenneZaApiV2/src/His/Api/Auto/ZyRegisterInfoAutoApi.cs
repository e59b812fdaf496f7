/*
 * Static helpers that send create, update, delete and fetch requests for ZyRegisterInfo records to
 * the /his/api/v1/zyRegisterInfo/ endpoint through ServiceRequestV2, keeping no state between
 * calls. Insert and Update send the whole record as a JSON body. Delete and Get pick out one
 * record by registerId and hospitalCode.
 */
using System;
using Renneza.Service.Client;
using RenneZa.His.Models.Db;
using System.Threading.Tasks;
namespace RenneZa.Api.V2.His.Api.Auto
{
    public class ZyRegisterInfoAutoApi
    {
        public static async Task Insert(ZyRegisterInfo data)
        {
            await ServiceRequestV2.Post("/his/api/v1/zyRegisterInfo/").Json().AddDataValues(data).RequestAsync("");
        }
    
    
        public static async Task Update(ZyRegisterInfo data)
        {
            // Update builds the same JSON body as Insert; only the HTTP verb differs, with PUT
            // instead of POST.
            await ServiceRequestV2.Put("/his/api/v1/zyRegisterInfo/").Json().AddDataValues(data).RequestAsync("");
        }
    
    
        public static async Task Delete(string registerId,
            string hospitalCode)
        {
            await ServiceRequestV2.Delete("/his/api/v1/zyRegisterInfo/")
                .Arg("registerId", registerId)
                .Arg("hospitalCode", hospitalCode)
                .RequestAsync("");
        }
    
    
        public static async Task<ZyRegisterInfo> Get(string registerId,
            string hospitalCode)
        {
            var response = await ServiceRequestV2.Get("/his/api/v1/zyRegisterInfo/")
                .Arg("registerId", registerId)
                .Arg("hospitalCode", hospitalCode)
                .RequestAsync("");
            // The record is read from the response's "data" field.
            return response.One<ZyRegisterInfo>("data");
        }
    
    
    }
}
