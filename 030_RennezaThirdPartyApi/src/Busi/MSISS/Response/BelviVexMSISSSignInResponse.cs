using Newtonsoft.Json.Linq;
using System;

namespace RenneZa.ThirdParty.Api.Busi.MSISS.Response
{
    [System.SerializableAttribute()]
    public class BelviVexMSISSSignInResponse : WdMSISSReponse
    {
        /// <summary>
        /// 签到时间
        /// </summary>
        public string SignTime { get; set; }

        /// <summary>
        /// 签到序号
        /// </summary>
        public string SignNo { get; set; }

        public override void AnalysisData(JToken data)
        {
            // Reads from the nested "data" object. A null token or a missing object leaves the
            // properties null; a missing "signno" or "sign_time" key throws
            // NullReferenceException.
            var dataObj = (data as JObject)?.GetValue("data") as JObject;
            SignNo = dataObj?.GetValue("signno").ToString();
            SignTime = dataObj?.GetValue("sign_time").ToString();
        }
    }
}
