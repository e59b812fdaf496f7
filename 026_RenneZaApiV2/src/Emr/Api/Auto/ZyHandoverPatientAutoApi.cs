/*
 * ZyHandoverPatient records are inserted, updated, deleted and fetched remotely by static async
 * methods, each building and awaiting a single ServiceRequestV2 request, so calls need no set
 * order.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using Renneza.Service.Client;
using RenneZa.Emr.Models.Db;
using Newtonsoft.Json.Linq;

namespace RenneZa.Api.V2.Emr.Api.Auto
{
    /// <summary>
    /// ZyHandoverPatientAutoApi
    /// </summary>
    public class ZyHandoverPatientAutoApi
    {
        public static async Task Insert(ZyHandoverPatient data)
        {
            await ServiceRequestV2.Post("/Emr/Api/Auto/ZyHandoverPatientAutoApi/Insert").Json().AddDataValues(data).RequestAsync();
        }

        public static async Task Update(ZyHandoverPatient data)
        {
            // The PUT goes to the same route string that Insert posts to, carrying the record as
            // JSON data values.
            await ServiceRequestV2.Put("/Emr/Api/Auto/ZyHandoverPatientAutoApi/Insert").Json().AddDataValues(data).RequestAsync();
        }

        public static async Task Delete(Object id)
        {
            await ServiceRequestV2.Delete("/Emr/Api/Auto/ZyHandoverPatientAutoApi/Insert/" + id?.ToString()).RequestAsync();
        }

        public static async Task<ZyHandoverPatient> Get(Object id)
        {
            // The id is appended to the path as text, and the record is read from the response's
            // "DataV2" entry.
            var res = await ServiceRequestV2.Get("/Emr/Api/Auto/ZyHandoverPatientAutoApi/Insert/" + id?.ToString()).RequestAsync();
            return res.One<ZyHandoverPatient>("DataV2");
        }
    }
}
