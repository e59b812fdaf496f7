/*
 * Reads the "data" array from the reply's output into Datas as DAResultResp items for the
 * halfway-termination review.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using RenneZa.ThirdParty.Api.Busi.MSISS.Dto;

namespace RenneZa.ThirdParty.Api.Busi.MSISS.Response
{
    public class BelviVexMSISSDetailApproveHalfwayResponse : WdMSISSReponse
    {
        public List<DAResultResp> Datas { get; set; }

        public override void AnalysisData(JToken data)
        {
            //半途终止审核
            var tokenData = data.Value<JArray>("data");
            // If data is missing or empty, Datas is not assigned and keeps its earlier value.
            if (tokenData == null || tokenData.Count == 0) return;
            this.Datas = JsonConvert.DeserializeObject<List<DAResultResp>>(tokenData.ToString());
        }
    }
}
