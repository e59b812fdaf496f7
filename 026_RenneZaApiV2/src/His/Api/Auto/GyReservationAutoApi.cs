/*
 * Sends GyReservation records to the service resource of that name: POST inserts and PUT updates
 * with the record as a JSON body, while DELETE and GET name the record by id in the query string.
 */
using System;
using System.Threading.Tasks;
using Renneza.Service.Client;

namespace RenneZa.Api.V2.His.Api.Auto
{
    public class GyReservationAutoApi
    {
        public static async Task Insert(RenneZa.His.Models.Db.GyReservation data)
        {
            await ServiceRequestV2.Post("GyReservation").Json().AddDataValues(data, true, false).RequestAsync();
        }

        public static async Task Update(RenneZa.His.Models.Db.GyReservation data)
        {
            await ServiceRequestV2.Put("GyReservation").Json().AddDataValues(data, true, false).RequestAsync();
        }

        public static async Task Delete(object id)
        {
            await ServiceRequestV2.Delete("GyReservation?recordId=" + id).RequestAsync();
        }

        public static async Task<RenneZa.His.Models.Db.GyReservation> Get(object id)
        {
            // The reply is read back as one GyReservation object and handed to the caller.
            return (await ServiceRequestV2.Get("GyReservation?recordId=" + id).RequestAsync()).One<RenneZa.His.Models.Db.GyReservation>("",true);
        }
    }
}
