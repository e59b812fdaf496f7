/*
 * Wraps remote service calls through ServiceRequestV2 as static methods that share no state. Three
 * of them build JSON POST requests from caller data and return nothing. The fourth sends a GET
 * with two query arguments and reads the response's "data" field as a list of YbTyDjxxConfig. Each
 * call is synchronous and blocks until Request returns.
 */
using RenneZa.Api.V2.His.Api.Auto;
using Renneza.Service.Client;
using RenneZa.Common;
using RenneZa.His.Models.Db;
using System.Collections.Generic;
using System.Net.Http;

namespace RenneZa.Api.V2.His.Api
{
    public class YbCoreApi
    {
        /// <summary>
        /// Sends the caller's dictionary as the JSON body data; the caller gets no result back.
        /// </summary>
        public static void Register(Dictionary<string, object> data)
        {
            ServiceRequestV2
              .Post("医保数据备案")
              .Json()
              .AddDataValues(data)
              .Request();
        }
        public static void UndoRegister(Dictionary<string, object> data)
        {
            ServiceRequestV2
              .Post("医保撤销备案")
              .Json()
              .AddDataValues(data)
              .Request();
        }
        public static void UpdateYiBaoJiuZhenCode(string hospCode, string registerId, string oldId, string newId)
        {
            // Builds the body from four named string fields rather than from a caller dictionary.
            ServiceRequestV2
              .Post("医保撤销备案")
              .Json()
              .Add("hospCode", hospCode, false)
              .Add("registerId", registerId, false)
              .Add("oldId", oldId, false)
              .Add("newId", newId, false)
              .Request();
        }
        /// <summary>
        /// Both ints are turned into text for the query, so ybId 3 and mzOrZy 1 are sent as "3" and
        /// "1".
        /// </summary>
        public static List<YbTyDjxxConfig> ListYBInputConfigSync(int ybId, int mzOrZy) {
            return ServiceRequestV2
                .Get("医保数据备案_获取录入备案数据配置")
                .Arg("ybId", ybId.ToString())
                .Arg("mzOrZy", mzOrZy.ToString())
                .Request()
                .ResponseEntity.List<YbTyDjxxConfig>("data", true);
        }
    }
}
