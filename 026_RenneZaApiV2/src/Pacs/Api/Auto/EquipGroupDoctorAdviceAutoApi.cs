/*
 * Sends create, update, delete and fetch requests for EquipGroupDoctorAdvice records to the PACS
 * service as static async HTTP calls. No state is kept between calls. Each method builds one
 * request on the PacsApi base URL, sends it and awaits the result.
 */
using System;
using System.Threading.Tasks;
using Renneza.Service.Client;
using Newtonsoft.Json;
using RenneZa.Common;
using RenneZa.Pacs.Models.Db;

namespace RenneZa.Api.V2.Pacs.Api.Auto
{
    public class EquipGroupDoctorAdviceAutoApi
    {
        public static async Task Insert(RenneZa.Pacs.Models.Db.EquipGroupDoctorAdvice data)
        {
            await ServiceRequestV2.Post(ApiUrlV2.PacsApi + "/EquipGroupDoctorAdvice")
                                .Json()
                                .AddDataValues(data)
                                .RequestAsync();
        }

        /// <summary>
        /// Unlike Delete and Get, the PUT URL has no id segment; the whole object travels in the
        /// JSON body.
        /// </summary>
        public static async Task Update(RenneZa.Pacs.Models.Db.EquipGroupDoctorAdvice data)
        {
            await ServiceRequestV2.Put(ApiUrlV2.PacsApi + "/EquipGroupDoctorAdvice")
                                .Json()
                                .AddDataValues(data)
                                .RequestAsync();
        }

        /// <summary>
        /// String concatenation uses the id's ToString text, so a null id leaves the path ending in
        /// a bare slash.
        /// </summary>
        public static async Task Delete(object id)
        {
            await ServiceRequestV2.Delete(ApiUrlV2.PacsApi + "/EquipGroupDoctorAdvice/" + id)
                               .RequestAsync();
        }

        /// <summary>
        /// Rather than returning the raw response, the method pulls one record out of the
        /// response's "data" field with One.
        /// </summary>
        public static async Task<RenneZa.Pacs.Models.Db.EquipGroupDoctorAdvice> Get(object id)
        {
            return (await ServiceRequestV2.Get(ApiUrlV2.PacsApi + "/EquipGroupDoctorAdvice/" + id)
                      .RequestAsync()).One<RenneZa.Pacs.Models.Db.EquipGroupDoctorAdvice>("data", true);
        }
    }
}
