/*
 * Calls the reservation endpoints of a remote service. A paged query is built with ReqV2, and
 * cancel and return-visit updates are sent as ServiceRequestV2 PUT requests. Every method is
 * static and independent.
 */
using Renneza.Service.Client;
using RenneZa.His.Models.Db;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace RenneZa.His.Common.Api
{
    public class GyReservationApi
    {
        /// <summary>
        /// 获取所有数据
        /// </summary>
        /// <returns>分页数据</returns>
        public static async System.Threading.Tasks.Task<Renneza.Service.Client.Data.Paged<GyReservation>> List(Dictionary<string, object> queryData, int size, int page)
        {
            // The filter values from queryData are added first, then size and page are added after
            // them.
            var req = new ReqV2().Api("Gy/Reservation/ListPage")
                    .Json()
                    .AddDataValues(queryData)
                    .Add("size", size)
                    .Add("page", page);
            // Awaits ListPage, whose Paged<GyReservation> result is passed straight back to the
            // caller.
            return await req.ListPage<GyReservation>();
        }
        public static async System.Threading.Tasks.Task Cancel( long id )
        {
            // The id travels as a string argument built by concatenation, so 15 becomes "15",
            // instead of going in the path or a JSON body.
            await ServiceRequestV2
                     .Put("Gy/Reservation/Cancel")
                     .Arg("id", id + "")
                     .RequestAsync("");
        }
        /// <summary>
        /// 添加回访事项
        /// </summary>
        public static async System.Threading.Tasks.Task ReturnVisit(GyReservation data)
        {
            // The whole reservation is sent as JSON, so the return-visit details must already be
            // set on data before the call.
            await ServiceRequestV2
                     .Put("Gy/Reservation/ReturnVisit")
                     .Json()
                     .AddDataValues(data)
                     .RequestAsync("");
        }
    }
}
