/*
 * A response with no payload: AnalysisData ignores the output token, so only the base fields carry
 * the result.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace RenneZa.ThirdParty.Api.Busi.MSISS.Response
{
    public class BelviVexMSISSFeedbackResponse : WdMSISSReponse
    {
        public override void AnalysisData(JToken data)
        {
            return;
        }
    }
}
