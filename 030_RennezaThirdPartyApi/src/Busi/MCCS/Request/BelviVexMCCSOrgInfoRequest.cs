/*
 * Declares the organisation-info request, tied to BelviVexMCCSOrgInfoResponse. Its only logic is a
 * constructor that forwards a token and an override that builds a new list of eight key-and-label
 * field descriptors for MCCSReqBase.
 */
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using RenneZa.ThirdParty.Api.Busi.MCCS.Domain;
using RenneZa.ThirdParty.Api.Busi.MCCS.Request.Base;
using RenneZa.ThirdParty.Api.Busi.MCCS.Response;

namespace RenneZa.ThirdParty.Api.Busi.MCCS.Request
{
    /// <summary>
    /// 机构信息同步请求类
    /// </summary>
    public class BelviVexMCCSOrgInfoRequest : MCCSReqBase<BelviVexMCCSOrgInfoResponse>
    {
        public BelviVexMCCSOrgInfoRequest(string token) : base(token)
        {

        }

        protected override List<JObject> GetMustExistFieldList()
        {
            // ORG_CODE, DATE_BIRTH and ADDRESS are spelled and labelled the same way as in the
            // person request. The other five keys, such as ZDYYMC and YXJGDM, occur only here.
            return new List<JObject>()
            {
                new ValidFieldJsonObj("ORG_CODE", "机构编码"),
                new ValidFieldJsonObj("ZDYYMC", "自定义医院名称"),
                new ValidFieldJsonObj("HOSPITAL_VIP", "VIP标识"),
                new ValidFieldJsonObj("DATE_BIRTH", "出生日期"),
                new ValidFieldJsonObj("PARENT_ORG_CODE", "上级机构编码"),
                new ValidFieldJsonObj("ORG_NAME", "机构名称"),
                new ValidFieldJsonObj("YXJGDM", "医疗机构代码"),
                new ValidFieldJsonObj("ADDRESS", "家庭常住住址"),
            };
        }
    }
}
