using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Renneza.Service.Client;

namespace RenneZa.Api.V2.His.Api
{
    public class YfBindAgentApi
    {
        /// <summary>
        /// The agent agreement recorded earlier for a patient name and prescription code (arguments named by YfMatch).
        /// </summary>
        public const string Match = "/his/static-data/hisapi/yiaol/agent-agreement/match";

        /// <summary>
        /// Awaits the post and returns no result.
        /// </summary>
        public static async Task Save(int type, string id, string name, string phone, string idNo)
        {
            // Each key may appear once; a repeated key in this initializer throws at runtime.
            Dictionary<object, object> valueMap = new Dictionary<object, object>
            {
                {"type",type},
                {"id",id},
                {"name",name},
                {"phone",phone },
                {"idNo",idNo }
            };
            await ServiceRequestV2.Post("/his/static-data/hisapi/yiaol/agent-agreement/save")
                .AddDataValues(valueMap, false, false)
                .RequestAsync("", true, 1);
        }
    }

    /// <summary>
    /// The query arguments of YfBindAgentApi.Match.
    /// </summary>
    public class YfMatch
    {
        public string dname { get; set; }
        public string cfCode { get; set; }
    }
}
