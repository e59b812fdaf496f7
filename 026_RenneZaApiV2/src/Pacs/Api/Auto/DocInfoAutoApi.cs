/*
 * Wraps create, update, delete and read calls for DocInfo records on a remote PACS endpoint
 * through ServiceRequestV2. Each static method builds one request and awaits it, and Get maps the
 * response to a single DocInfo. A record is identified by its patient ID and document ID together.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using Renneza.Service.Client;
using RenneZa.Pacs.Models.Db;
using RenneZa.Common;

namespace RenneZa.Api.V2.Pacs.Api.Auto
{
    public class DocInfoAutoApi
    {
        public static async Task Insert(DocInfo data)
        {
            await ServiceRequestV2.Post("api/pacs/api/DocInfo").Json()
                 .AddDataValues(data).RequestAsync();
        }
        public static async Task Update(DocInfo data)
        {
            await ServiceRequestV2.Put("api/pacs/api/DocInfo").Json()
                 .AddDataValues(data).RequestAsync();
        }
        /// <summary>
        /// Both keys are passed as named arguments in their ToString form; unlike Get, the path
        /// here has no placeholders.
        /// </summary>
        public static async Task Delete(long patientId, int docId)
        {
            await ServiceRequestV2.Delete("api/pacs/api/DocInfo")
            .Arg("patientId",patientId.ToString()).Arg("docId",docId.ToString()).RequestAsync();
        }
        public static async Task<DocInfo> Get(long patientId, int docId)
        {
            var respEntity = await ServiceRequestV2.Get("api/pacs/api/DocInfo/{patientId}/{docId}")
            .Arg("patientId",patientId.ToString()).Arg("docId",docId.ToString()).RequestAsync();
             return respEntity.One<DocInfo>("");
        }
    }
}
