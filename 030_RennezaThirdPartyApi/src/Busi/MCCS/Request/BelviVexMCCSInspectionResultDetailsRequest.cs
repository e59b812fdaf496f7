/*
 * Declares the inspection result details request, whose override lists six must-exist fields,
 * including a check ID and a prescription number.
 */
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using RenneZa.ThirdParty.Api.Busi.MCCS.Domain;
using RenneZa.ThirdParty.Api.Busi.MCCS.Request.Base;
using RenneZa.ThirdParty.Api.Busi.MCCS.Response;

namespace RenneZa.ThirdParty.Api.Busi.MCCS.Request
{
    public class BelviVexMCCSInspectionResultDetailsRequest : MCCSReqBase<BelviVexMCCSInspectionResultDetailsResponse>
    {
        public BelviVexMCCSInspectionResultDetailsRequest(string token) : base(token)
        {
        }

        /// <summary>
        /// Builds a new six-entry list on every call.
        /// </summary>
        protected override List<JObject> GetMustExistFieldList()
        {
            return new List<JObject>
            {
                new ValidFieldJsonObj("localUserName", "本院操作员"),
                new ValidFieldJsonObj("checkID","检查ID"),
                new ValidFieldJsonObj("prescriptionNumber","处方号"),
                new ValidFieldJsonObj("isInformPatientsString","是否告知患者"),
                new ValidFieldJsonObj("calcDosage", "预估剂量(传的数值，次剂量，日剂量)"),
                new ValidFieldJsonObj("requiredField6", "必填字段6")
            };
        }
    }
}
