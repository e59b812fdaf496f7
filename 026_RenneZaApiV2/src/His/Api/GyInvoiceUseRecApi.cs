/*
 * Wraps the HisWebApi invoice-use-record endpoints as static calls: fetching a new ticket number,
 * looking up the apply id for a ticket number, checking a voided ticket number, and posting a new
 * invoice record. GetApplyId is the synchronous core that the other two lookups build on.
 * GetApplyIdAsync runs it on the thread pool, and CheckTicketNoValid turns any exception from it
 * into false. Each lookup reads its value from the response's "data" field.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization.Json;
using Renneza.Service.Client;
using RenneZa.His.Models.Db;
using RenneZa.His.Models.View;
using RenneZa.Api.V2.His.Api.Auto;
using System.Threading.Tasks;

namespace RenneZa.Api.V2.His.Api
{
    public class GyInvoiceUseRecApi : GyInvoiceUseRecAutoApi
    {
        public static async Task<string> NewTicketNo(int type)
        {
            return (await ServiceRequestV2.Get("HisWebApi/GyInvoiceUseRec/SelectNewTicketNo")
                .Arg("type", type.ToString())
            .RequestAsync())
            .One<string>("data");
        }

        public static async Task<string> GetApplyIdAsync(int type, string ticketNo)
        {
            // Task.Run keeps the blocking Request call off the caller's thread; any exception from
            // GetApplyId surfaces when the task is awaited.
            return await Task.Run(() => GetApplyId(type, ticketNo));
        }

        public static string GetApplyId(int type, string ticketNo)
        {
            return ServiceRequestV2.Get("HisWebApi/GyInvoiceUseRec/GetApplyIdByTicketNo")
                .Arg("ticketNo", ticketNo)
                .Arg("type", type.ToString())
            .Request()
            .ResponseEntity.One<string>("data");
        }

        /**校验作废发票是否有效，如果改作废发票号在进销存中且未停用，则可以使用*/
        public static bool CheckTicketNoValid(int type, string ticketNo, ref string applyId)
        {
            try
            {
                // If this throws, the assignment never happens, so applyId keeps whatever value
                // the caller passed in.
                applyId = GetApplyId(type, ticketNo);
                return true;
            }
            catch (Exception)
            {
                // Every exception counts as invalid, whether it comes from the request itself or
                // from reading "data".
                return false;
            }
        }

        public static async Task NewInvoice(string registerId, int type, string oldNo, string newNo, long applyId, bool delOld)
        {
            // delOld is sent as 1 or 0 rather than as a boolean, and registerId goes under the key
            // "patientId"; the response is awaited but not read.
            await ServiceRequestV2.Post("HisWebApi/GyInvoiceUseRec/NewInvoice").Json().AddDataValues(new Dictionary<string, dynamic>
            {
                {"patientId", registerId},
                {"type", type},
                {"oldNo", oldNo},
                {"newNo", newNo},
                {"applyId", applyId},
                {"delOld", delOld ? 1 : 0}
            }).RequestAsync();
        }
    }
}
