/*
 * Wraps reservation lookups and deletes as static async calls: a GET that finds reservations by
 * hospital code, name and card number, and a DELETE that removes a patient's reservations and
 * returns an integer.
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
    public class GyReservationApi : GyReservationAutoApi
    {
        public static async Task<List<GyReservation>> FindByName(string hospCode, string name, string cardNo)
        {
            // All three filters are sent as query arguments; the list is read from "data" only
            // after the response arrives.
            var response = await ServiceRequestV2.Get("HisWebApi/GyParameter/GetReservation")
                                .Arg("hospCode", hospCode)
                                .Arg("name", name)
                                .Arg("cardNo", cardNo)
                .RequestAsync();
            return response.List<GyReservation>("data");
        }

        public static async Task<int> DeleteByPatientId(string hospCode, string patientNo)
        {
            var response = await ServiceRequestV2
                .Delete("HisWebApi/GyReservation/DeleteReservationByPatientId")
                .Arg("hospCode", hospCode)
                .Arg("patientNo", patientNo)
            	.RequestAsync();
            // The returned integer is whatever the service places under "data".
            return response.One<int>("data");
        }
    }
}
