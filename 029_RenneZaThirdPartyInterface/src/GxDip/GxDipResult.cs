/*
 * Carries a service reply's code, description and result alongside the raw JSON it came from.
 */
using Newtonsoft.Json.Linq;

namespace RenneZa.ThirdParty.Interface.GxDip
{
    public class GxDipResult
    {
        public string code { get; set; }
        public string desc { get; set; }
        public object result { get; set; }

        public JObject OriResult { get; set; }
    }
}
