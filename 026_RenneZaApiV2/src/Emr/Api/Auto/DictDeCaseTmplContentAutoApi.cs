/*
 * Works like DictDeCaseTmplAutoApi for DictDeCaseTmplContent records: Insert and Update send the
 * record as a JSON body, and Delete and Get put the id in the path of
 * /api/Emr/Api/DictDeCaseTmplContent.
 */
using Renneza.Service.Client;
using System;
using System.Threading.Tasks;
using RenneZa.Emr.Models.Db;

namespace RenneZa.Api.V2.Emr.Api.Auto
{
    public class DictDeCaseTmplContentAutoApi
    {
        public static async Task Insert(DictDeCaseTmplContent data)
        {
            // Insert and Update build the route and JSON body the same way and differ only in the
            // HTTP verb, POST versus PUT.
            var result = await ServiceRequestV2.Post("/api/Emr/Api/DictDeCaseTmplContent")
            .Json()
            .AddDataValues(data, true).RequestAsync();
        }

        public static async Task Update(DictDeCaseTmplContent data)
        {
            var result = await ServiceRequestV2.Put("/api/Emr/Api/DictDeCaseTmplContent")
            .Json()
            .AddDataValues(data, true).RequestAsync();
        }

        public static async Task Delete(object id)
        {
            var result = await ServiceRequestV2.Delete("/api/Emr/Api/DictDeCaseTmplContent/" + id?.ToString()).RequestAsync();
        }

        public static async Task<DictDeCaseTmplContent> Get(object id)
        {
            var result = await ServiceRequestV2.Get("/api/Emr/Api/DictDeCaseTmplContent/" + id?.ToString()).RequestAsync();
            // Get returns the object found under the response's "item" entry.
            return result.One<DictDeCaseTmplContent>("item", true);
        }
    }
}
