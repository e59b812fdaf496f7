using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Renneza.Service.Client;

namespace RenneZa.His.MenZhen
{
    /// <summary>
    /// The insurance common interface: calls a numbered insurance function through the API server's
    /// insurance gateway and hands back the insurer's reply (infcode, err_msg, output...).
    /// </summary>
    public class YbCommonMan
    {
        /// <summary>API route of the insurance gateway.</summary>
        public const string CALL_API = "api/YiBao/Call";

        public static YbCommonMan Instance { get; } = new YbCommonMan();

        /// <summary>The last settlement entry read from the insurer (setlinfo).</summary>
        public static JToken YBBase { get; set; }

        public async Task<JObject> CallYbMethod(string funcNo, JObject input)
        {
            var resp = await ServiceRequestV2.Post(CALL_API).Json()
                .Add("infno", funcNo)
                .Add("input", input)
                .Add("hospitalCode", RenneZa.His.Common.His.his.HospitalCode)
                .RequestAsync("", false);
            var data = resp.Data as JToken;
            if (data is JObject reply) return reply;
            return new JObject { { "infcode", resp.Status ? 0 : -1 }, { "err_msg", resp.Message } };
        }
    }
}
