/*
 * Reads the sign-off time from the reply's nested "data" object.
 */
using Newtonsoft.Json.Linq;
using System;

namespace RenneZa.ThirdParty.Api.Busi.MSISS.Response
{
    [System.SerializableAttribute()]
    public class BelviVexMSISSSignOutResponse : WdMSISSReponse
    {
        /// <summary>
        /// 签到时间
        /// </summary>
        public string SignTime { get; set; }

        public override void AnalysisData(JToken data)
        {
            // There are no null-conditionals here, so a null token, a missing "data" object or a
            // missing "sign_time" key throws NullReferenceException.
            var dataObj = (data as JObject).GetValue("data") as JObject;
            SignTime = dataObj.GetValue("sign_time").ToString();
        }
    }
}
