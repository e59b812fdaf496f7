/*
 * Defines the request for adding an MCCS delivery record, with the delivery-record response as its
 * result type. Like the neonatal and defect requests, it only forwards its token to the shared
 * base and overrides the field list. Here the list holds the newborn fields first, then the
 * conception and delivery fields.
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
    /// 添加MCCS 分娩记录 request
    /// </summary>
    public class BelviVexMCCSDeliveryRecordRequest :
        MCCSReqBase<BelviVexMCCSDeliveryRecordResponse>
    {
        /// <summary>
        /// Only forwards the token; the request keeps no other state of its own.
        /// </summary>
        public BelviVexMCCSDeliveryRecordRequest(string token) :
            base(token)
        {
        }
        /// <summary>
        /// Each entry pairs a lower-case JSON key with a Chinese label. The exception is
        /// mccsconceptioninfo, whose label simply repeats its key.
        /// </summary>
        protected override List<JObject> GetMustExistFieldList()
        {
            // The list is built anew on each call. Its first thirteen entries match the neonatal
            // request's list one for one, and the twenty-one entries after them add conception,
            // pregnancy-outcome, delivery and remark fields.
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
                new ValidFieldJsonObj("examination","检查人"),

                new ValidFieldJsonObj("mccsconceptioninfo","mccsconceptioninfo"),
                new ValidFieldJsonObj("conceptiontime","孕周"),
                new ValidFieldJsonObj("conceptiontimemodifyreason","孕周修改原因"),
                new ValidFieldJsonObj("conceptionresult","结局"),
                new ValidFieldJsonObj("frozenembryo","冻融胚胎数"),
                new ValidFieldJsonObj("cancelreason","中止妊娠原因"),
                new ValidFieldJsonObj("deliveryway","分娩方式"),
                new ValidFieldJsonObj("subdeliveryway","非经阴道分娩"),
                new ValidFieldJsonObj("placentaprevia","前置胎盘"),
                new ValidFieldJsonObj("premature","早产"),
                new ValidFieldJsonObj("prematurereason","早产原因"),
                new ValidFieldJsonObj("isamniorrhexis","是否胎膜早破"),
                new ValidFieldJsonObj("amniorrhexisreason","胎膜早破原因"),
                new ValidFieldJsonObj("amniorrhexisstarttime","胎膜早破起始时间"),
                new ValidFieldJsonObj("amniorrhexisendtime","胎膜早破终止时间"),
                new ValidFieldJsonObj("foetusescount","胎数"),
                new ValidFieldJsonObj("postpartumhemorrhage","是否产后出血"),
                new ValidFieldJsonObj("ispelvis","骨盆"),
                new ValidFieldJsonObj("isbirthcertificate","是否出生证"),
                new ValidFieldJsonObj("remark","备注")

            };
        }

    }
}
