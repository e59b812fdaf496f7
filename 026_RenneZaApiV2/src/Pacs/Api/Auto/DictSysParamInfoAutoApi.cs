/*
 * Static wrappers that send insert, update, delete and get calls for DictSysParamInfo records to
 * the v2 service through ServiceRequestV2. Insert and update send the record as JSON, and get
 * reads its result from the "data" entry of the response.
 */
namespace RenneZa.Api.V2.Pacs.Api.Auto
{
    using System;
    using System.Threading.Tasks;
    using RenneZa.Pacs.Models.Db;
    using Renneza.Service.Client;
    using Newtonsoft.Json;
    public class DictSysParamInfoAutoApi
    {
        public static async Task Insert(DictSysParamInfo data)
        {
            await ServiceRequestV2.Post("api/v2/DictSysParamInfo/Insert").Json().AddDataValues(data).RequestAsync("");
        }
        public static async Task Update(DictSysParamInfo data)
        {
            await ServiceRequestV2.Put("api/v2/DictSysParamInfo/Update").Json().AddDataValues(data).RequestAsync("");
        }
        public static async Task Delete(object id)
        {
            // When id is null, the path ends with "Delete/" because a null string concatenates as
            // empty; Get behaves the same way.
            await ServiceRequestV2.Delete("api/v2/DictSysParamInfo/Delete/" + id?.ToString()).RequestAsync("");
        }
        public static async Task<DictSysParamInfo> Get(object id)
        {
            return (await ServiceRequestV2.Get("api/v2/DictSysParamInfo/Get/" + id?.ToString()).RequestAsync("")).One<DictSysParamInfo>("data", true);
        }
    }
}
