/*
 * Sends create, update, delete and fetch calls for single DictDeCaseTmpl records to the
 * /api/Emr/Api/DictDeCaseTmpl route, each awaited through ServiceRequestV2.
 */
using Renneza.Service.Client;
using System;
using System.Threading.Tasks;
using RenneZa.Emr.Models.Db;

namespace RenneZa.Api.V2.Emr.Api.Auto
{
    public class DictDeCaseTmplAutoApi
    {
        public static async Task Insert(DictDeCaseTmpl data)
        {
            var result = await ServiceRequestV2.Post("/api/Emr/Api/DictDeCaseTmpl")
            .Json()
            .AddDataValues(data, true).RequestAsync();
        }

        public static async Task Update(DictDeCaseTmpl data)
        {
            var result = await ServiceRequestV2.Put("/api/Emr/Api/DictDeCaseTmpl")
            .Json()
            .AddDataValues(data, true).RequestAsync();
        }

        public static async Task Delete(object id)
        {
            // The id becomes a path segment through id?.ToString(), so a null id leaves the route
            // ending in a bare slash.
            var result = await ServiceRequestV2.Delete("/api/Emr/Api/DictDeCaseTmpl/" + id?.ToString()).RequestAsync();
        }

        public static async Task<DictDeCaseTmpl> Get(object id)
        {
            var result = await ServiceRequestV2.Get("/api/Emr/Api/DictDeCaseTmpl/" + id?.ToString()).RequestAsync();
            // The record is read from the response's "item" entry.
            return result.One<DictDeCaseTmpl>("item", true);
        }
    }
}
