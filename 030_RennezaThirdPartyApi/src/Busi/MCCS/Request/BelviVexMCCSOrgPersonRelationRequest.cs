/*
 * Declares the request that pairs a person with an organisation, tied to
 * BelviVexMCCSOrgPersonRelationResponse. Like the other requests, it forwards a token to
 * MCCSReqBase and supplies a freshly built field list.
 */
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using RenneZa.ThirdParty.Api.Busi.MCCS.Domain;
using RenneZa.ThirdParty.Api.Busi.MCCS.Request.Base;
using RenneZa.ThirdParty.Api.Busi.MCCS.Response;

namespace RenneZa.ThirdParty.Api.Busi.MCCS.Request
{
    /// <summary>
    /// 人员与机构关联请求类
    /// </summary>
    public class BelviVexMCCSOrgPersonRelationRequest : MCCSReqBase<BelviVexMCCSOrgPersonRelationResponse>
    {
        public BelviVexMCCSOrgPersonRelationRequest(string token) : base(token)
        {
            
        }

        protected override List<JObject> GetMustExistFieldList()
        {
            // Holds three descriptors: ORG_CODE and PERSON_CODE, the same keys used by the
            // organisation and person requests, plus ESSENTIAL, which no other request here uses.
            return new List<JObject>()
            {
                new ValidFieldJsonObj("ORG_CODE", "机构编码"),
                new ValidFieldJsonObj("PERSON_CODE", "人员编码"),
                new ValidFieldJsonObj("ESSENTIAL", "是否基础信息"),
            };
        }
    }
}
