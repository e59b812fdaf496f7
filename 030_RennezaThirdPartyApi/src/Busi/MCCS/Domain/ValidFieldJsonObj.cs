/*
 * Builds a small JSON object that pairs a required field name (FieldName) with its error hint
 * (TipsMsg), which the MCCS request validation reads back.
 */
using Newtonsoft.Json.Linq;

namespace RenneZa.ThirdParty.Api.Busi.MCCS.Domain
{
    public class ValidFieldJsonObj : JObject
    {
        /// <summary>
        /// 构造必填字段校验对象
        /// </summary>
        public ValidFieldJsonObj(string fieldName, string tipsMsg)
        {
            this["FieldName"] = fieldName;
            this["TipsMsg"] = tipsMsg;
        }
    }
}
