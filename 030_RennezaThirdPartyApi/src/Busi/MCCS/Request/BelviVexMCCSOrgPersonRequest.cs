/*
 * Declares the person-info request, tied to BelviVexMCCSOrgPersonResponse. It has a constructor
 * that forwards a token and an override that returns a new list of six field descriptors for
 * MCCSReqBase.
 */
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using RenneZa.ThirdParty.Api.Busi.MCCS.Domain;
using RenneZa.ThirdParty.Api.Busi.MCCS.Request.Base;
using RenneZa.ThirdParty.Api.Busi.MCCS.Response;

namespace RenneZa.ThirdParty.Api.Busi.MCCS.Request
{
    /// <summary>
    /// 人员信息同步请求类
    /// </summary>
    public class BelviVexMCCSOrgPersonRequest : MCCSReqBase<BelviVexMCCSOrgPersonResponse>
    {
        public BelviVexMCCSOrgPersonRequest(string token) : base(token)
        {
            
        }

        protected override List<JObject> GetMustExistFieldList()
        {
            // ORG_CODE and PERSON_CODE match the keys in the relation request. DATE_BIRTH and
            // BIRTH_DATE share the label 出生日期 but are separate keys, so both are listed.
            return new List<JObject>()
            {
                new ValidFieldJsonObj("ORG_CODE", "机构编码"),
                new ValidFieldJsonObj("ADDRESS", "家庭常住住址"),
                new ValidFieldJsonObj("PERSON_CODE", "人员编码"),
                new ValidFieldJsonObj("PERSON_NAME", "姓名"),
                new ValidFieldJsonObj("DATE_BIRTH", "出生日期"),
                new ValidFieldJsonObj("BIRTH_DATE", "出生日期"),
            };
        }
    }
}
