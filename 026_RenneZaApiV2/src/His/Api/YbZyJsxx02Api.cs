/*
 * Fetches a patient's insurance settlement rows from the HIS service and flattens them into a
 * Code-to-ValueCode dictionary, which can be limited to one settlement id. The async overloads run
 * the blocking query on the thread pool, then hand its list to the builder.
 */
using RenneZa.His.Models.Db;
using System.Collections.Generic;
using System.Threading.Tasks;
using Renneza.Service.Client;

namespace RenneZa.Api.V2.His.Api
{
    public class YbZyJsxx02Api : Auto.YbZyJsxx02AutoApi
    {
        public static async Task<Dictionary<string, string>> ListPatientYbCostProperties(string hospCode, string registerId, int ybId, string ybRegisterId)
        {
            // A null settlement id makes the builder keep every row.
            return await ListPatientYbCostProperties(hospCode, registerId, ybId, ybRegisterId, null);
        }

        public static async Task<Dictionary<string, string>> ListPatientYbCostProperties(string hospCode, string registerId, int ybId, string ybRegisterId, string ybSettlementId)
        {
            List<YbZyJsxx02> list = await Task.Run(() => ListPatientYbJsxx02(hospCode, registerId, ybId, ybRegisterId));
            return BuildPatientYbCostProperties(list, ybSettlementId);
        }

        public static List<YbZyJsxx02> ListPatientYbJsxx02(string hospCode, string registerId, int ybId, string ybRegisterId)
        {
            return ServiceRequestV2.Get("//api/His/YbZyJsxx02/query/")
                .Arg("hospCode", hospCode)
                .Arg("registerId", registerId)
                .Arg("ybId", ybId.ToString())
                .Arg("ybRegisterId", ybRegisterId)
                .Request("", true, 1)
                .ResponseEntity.List<YbZyJsxx02>("YbZyJsxx02", true);
        }

        public static Dictionary<string, string> BuildPatientYbCostProperties(List<YbZyJsxx02> list, string ybSettlementId)
        {
            Dictionary<string, string> ybProperties = new Dictionary<string, string>();
            if (!string.IsNullOrEmpty(ybSettlementId))
            {
                // Only rows whose YbJslsh equals the id exactly (case-sensitive) are kept, and a
                // null list stays null.
                list = list?.FindAll(t => string.Equals(t.YbJslsh, ybSettlementId));
            }

            // When codes repeat, the last row's value wins: codes A, A with values 1, 2 give {A:
            // 2}. A null list yields an empty dictionary.
            list?.ForEach(p => ybProperties[p.Code] = p.ValueCode);
            return ybProperties;
        }
    }
}
