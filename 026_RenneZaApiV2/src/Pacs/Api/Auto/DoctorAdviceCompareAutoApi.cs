/*
 * Wraps create, update, delete and read calls for DoctorAdviceCompare records on a remote PACS
 * endpoint through ServiceRequestV2. Insert and Update send the whole object as a JSON body, while
 * Delete and Get identify a record by a single ID in the path.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using Renneza.Service.Client;
using RenneZa.Pacs.Models.Db;
using RenneZa.Common;

namespace RenneZa.Api.V2.Pacs.Api.Auto
{
    public class DoctorAdviceCompareAutoApi
    {
        public static async Task Insert(DoctorAdviceCompare data)
        {
            await ServiceRequestV2.Post("api/pacs/api/DoctorAdviceCompare").Json()
                 .AddDataValues(data).RequestAsync();
        }
        public static async Task Update(DoctorAdviceCompare data)
        {
            await ServiceRequestV2.Put("api/pacs/api/DoctorAdviceCompare").Json()
                 .AddDataValues(data).RequestAsync();
        }
        /// <summary>
        /// The ID is joined to the path by string concatenation, so its ToString text becomes the
        /// last segment; a null ID leaves only the trailing slash.
        /// </summary>
        public static async Task Delete(object id)
        {
            await ServiceRequestV2.Delete("api/pacs/api/DoctorAdviceCompare/" + id)
            .RequestAsync();
        }
        public static async Task<DoctorAdviceCompare> Get(object id)
        {
            var respEntity = await ServiceRequestV2.Get("api/pacs/api/DoctorAdviceCompare/" + id)
            .RequestAsync();
             return respEntity.One<DoctorAdviceCompare>("");
        }
    }
}
