/*
 * Declares the check-record request for MCCS. The token goes to MCCSReqBase and the response type
 * is BelviVexMCCSCheckRecordResponse, so its own logic is only the list of fields with their type
 * tags.
 */
using System;
using RenneZa.ThirdParty.Api.Busi.MCCS.Request.Base;
using RenneZa.ThirdParty.Api.Busi.MCCS.Response;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using RenneZa.ThirdParty.Api.Busi.MCCS.Domain;

namespace RenneZa.ThirdParty.Api.Busi.MCCS.Request
{
    /// <summary>
    /// 孕妇产前检查记录
    /// </summary>
    public class BelviVexMCCSCheckRecordRequest : MCCSReqBase<BelviVexMCCSCheckRecordResponse>
    {
        public BelviVexMCCSCheckRecordRequest(String token)
            : base(token)
        {

        }

        /// <summary>
        /// 请求报文必有字段列表（带类型校验）
        /// </summary>
        protected override List<JObject> GetMustExistFieldList()
        {
            // Lists eleven name/type pairs, with each type given as a string such as "Int64" or
            // "Date". A new list is built on every call, so a caller can change the result without
            // affecting later calls.
            return new List<JObject>()
            {
                  new ValidFieldJsonObj("orgCode", "String"),
                  new ValidFieldJsonObj("exportNum", "Int64"),
                  new ValidFieldJsonObj("recordID", "String"),
                  new ValidFieldJsonObj("validStatus", "String"),
                  new ValidFieldJsonObj("cancelReason", "String"),
                  new ValidFieldJsonObj("cancelCheckID", "String"),
                  new ValidFieldJsonObj("cancelDate", "Date"),
                  new ValidFieldJsonObj("perName", "String"),
                  new ValidFieldJsonObj("checkDate", "Date"),
                  new ValidFieldJsonObj("curCycle", "Int32"),
                  new ValidFieldJsonObj("checkCnt", "Int32"),
            };
        }
    }
}
