/*
 * Sends create, update, delete and fetch requests for EquipInfo records to the PACS service's
 * "/EquipInfo" path as static async HTTP calls. Insert and Update carry the object as a JSON body.
 * Delete and Get put the id in the URL.
 */
using System;
using System.Threading.Tasks;
using Renneza.Service.Client;
using Newtonsoft.Json;
using RenneZa.Common;
using RenneZa.Pacs.Models.Db;

namespace RenneZa.Api.V2.Pacs.Api.Auto
{
    public class EquipInfoAutoApi
    {
        public static async Task Insert(RenneZa.Pacs.Models.Db.EquipInfo data)
        {
            await ServiceRequestV2.Post(ApiUrlV2.PacsApi + "/EquipInfo")
                                .Json()
                                .AddDataValues(data)
                                .RequestAsync();
        }

        /// <summary>
        /// Update targets the same bare collection path as Insert and changes only the verb to PUT.
        /// </summary>
        public static async Task Update(RenneZa.Pacs.Models.Db.EquipInfo data)
        {
            await ServiceRequestV2.Put(ApiUrlV2.PacsApi + "/EquipInfo")
                                .Json()
                                .AddDataValues(data)
                                .RequestAsync();
        }

        /// <summary>
        /// Because the id is added by string concatenation, an id of 42 yields PacsApi +
        /// "/EquipInfo/42".
        /// </summary>
        public static async Task Delete(object id)
        {
            await ServiceRequestV2.Delete(ApiUrlV2.PacsApi + "/EquipInfo/" + id)
                               .RequestAsync();
        }

        /// <summary>
        /// Awaits the response first, then converts its "data" field into one EquipInfo through
        /// One.
        /// </summary>
        public static async Task<RenneZa.Pacs.Models.Db.EquipInfo> Get(object id)
        {
            return (await ServiceRequestV2.Get(ApiUrlV2.PacsApi + "/EquipInfo/" + id)
                      .RequestAsync()).One<RenneZa.Pacs.Models.Db.EquipInfo>("data", true);
        }
    }
}
