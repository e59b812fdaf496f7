/*
 * Static async wrappers send create, update, delete and read calls for QcStandardCaseWhite records
 * through ServiceRequestV2, awaiting one request per call and keeping no shared state.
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
    /// QcStandardCaseWhiteAutoApi
    /// </summary>
    public class QcStandardCaseWhiteAutoApi
    {
        public static async Task Insert(QcStandardCaseWhite data)
        {
            // The record goes as JSON data values in the POST body, and the response is not read.
            await ServiceRequestV2.Post("/Emr/Api/Auto/QcStandardCaseWhiteAutoApi/Insert").Json().AddDataValues(data).RequestAsync();
        }

        public static async Task Update(QcStandardCaseWhite data)
        {
            await ServiceRequestV2.Put("/Emr/Api/Auto/QcStandardCaseWhiteAutoApi/Insert").Json().AddDataValues(data).RequestAsync();
        }

        public static async Task Delete(Object id)
        {
            // A null id makes id?.ToString() null, so the request path simply ends with the
            // trailing slash.
            await ServiceRequestV2.Delete("/Emr/Api/Auto/QcStandardCaseWhiteAutoApi/Insert/" + id?.ToString()).RequestAsync();
        }

        public static async Task<QcStandardCaseWhite> Get(Object id)
        {
            var res = await ServiceRequestV2.Get("/Emr/Api/Auto/QcStandardCaseWhiteAutoApi/Insert/" + id?.ToString()).RequestAsync();
            return res.One<QcStandardCaseWhite>("DataV2");
        }
    }
}
