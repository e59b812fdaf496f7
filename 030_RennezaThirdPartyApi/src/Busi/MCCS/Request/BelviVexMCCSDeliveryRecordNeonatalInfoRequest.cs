/*
 * Defines the request for adding a newborn's entry to an MCCS delivery record, typed to the
 * neonatal-info response. It passes its token to the shared base and, through the override,
 * supplies thirteen field entries. Each entry pairs a lower-case JSON key with a Chinese label.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using RenneZa.ThirdParty.Api.Busi.MCCS.Domain;
using RenneZa.ThirdParty.Api.Busi.MCCS.Request.Base;
using RenneZa.ThirdParty.Api.Busi.MCCS.Response;

namespace RenneZa.ThirdParty.Api.Busi.MCCS.Request
{
    /// <summary>
    /// 添加MCCS 分娩记录新生儿 request
    /// </summary>
    public class BelviVexMCCSDeliveryRecordNeonatalInfoRequest :
        MCCSReqBase<BelviVexMCCSDeliveryRecordNeonatalInfoResponse>
    {
        public BelviVexMCCSDeliveryRecordNeonatalInfoRequest(string token) :
            base(token)
        {
        }
        /// <summary>
        /// Overrides the base's hook for the field list, which is the only behaviour this class
        /// adds beyond forwarding the token.
        /// </summary>
        protected override List<JObject> GetMustExistFieldList()
        {
            // A fresh list is built on each call, so changes a caller makes to it do not carry
            // over to later calls. The same thirteen entries, in the same order, open the
            // delivery-record request's list, so an edit here may be needed there too.
            return new List<JObject>()
            {
                new ValidFieldJsonObj("mccsid","MCCS患者唯一标识"),
                new ValidFieldJsonObj("deliverydate","分娩日期"),
                new ValidFieldJsonObj("sex","性别"),
                new ValidFieldJsonObj("weight","体重"),
                new ValidFieldJsonObj("amnioticfluidcolor","羊水颜色"),
                new ValidFieldJsonObj("placentacondition","胎盘情况"),
                new ValidFieldJsonObj("liveorstillbirth","存活/死胎"),
                new ValidFieldJsonObj("withering","萎缩"),
                new ValidFieldJsonObj("apgarscore","APGAR评分"),
                new ValidFieldJsonObj("inspectstatus","检查情况"),
                new ValidFieldJsonObj("abnormalinspectdesc","异常检查说明"),
                new ValidFieldJsonObj("hintcontent","提示内容"),
                new ValidFieldJsonObj("examination","检查人")
            };
        }
    }
}
