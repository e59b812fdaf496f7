/*
 * Static wrappers that send insert, update, delete and get calls for DocContent records to the v2
 * service. A record is addressed by the pair patientId and docId, which delete and get pass as
 * named arguments rather than in the path.
 */
namespace RenneZa.Api.V2.Pacs.Api.Auto
{
    using System;
    using System.Threading.Tasks;
    using RenneZa.Pacs.Models.Db;
    using Renneza.Service.Client;
    using Newtonsoft.Json;
    public class DocContentAutoApi
    {
        public static async Task Insert(DocContent data)
        {
            // Insert and Update take no separate key arguments; any key values travel inside the
            // record sent as JSON.
            await ServiceRequestV2.Post("api/v2/DocContent/Insert").Json().AddDataValues(data).RequestAsync("");
        }
        public static async Task Update(DocContent data)
        {
            await ServiceRequestV2.Put("api/v2/DocContent/Update").Json().AddDataValues(data).RequestAsync("");
        }
        public static async Task Delete(long patientId, int docId)
        {
            await ServiceRequestV2.Delete("api/v2/DocContent/Delete").Arg("patientId", patientId.ToString()).Arg("docId", docId.ToString()).RequestAsync("");
        }
        public static async Task<DocContent> Get(long patientId, int docId)
        {
            return (await ServiceRequestV2.Get("api/v2/DocContent/Get").Arg("patientId", patientId.ToString()).Arg("docId", docId.ToString()).RequestAsync("")).One<DocContent>("data", true);
        }
    }
}
