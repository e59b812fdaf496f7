/*
 * Carries an audit request for a designated institution: its code, a list of patient details,
 * violation rule entries, a task ID and a trigger scenario, each mapped to a snake_case JSON name
 * through Newtonsoft.Json attributes. Validate requires only the institution code and the patient
 * list.
 */
using System;
using System.Collections.Generic;
using RenneZa.ThirdParty.Api.Core;
using Newtonsoft.Json;
using RenneZa.ThirdParty.Api.Util;
using RenneZa.His.Models;

namespace RenneZa.ThirdParty.Api.Busi.MSISS.Domain
{
    [Serializable]
    public class DAData : IValidate
    {
        /// 
        /// 定点机构编号。
        /// 
        [JsonProperty(PropertyName = "syscode")]
        public String SysCode { get; set; }

        ///<summary>
        /// 患者明细信息 suppinfo + emrinfo
        ///</summary>
        [JsonProperty(PropertyName = "patient_dtos")]
        public List<DAPatientInfo> PatientDtos { get; set; }

        ///<summary>
        /// 违规行为规则
        ///</summary>
        [JsonProperty(PropertyName = "rule_ids")]
        public List<DARuleIds> RuleIds { get; set; }

        ///<summary>
        /// 任务ID
        ///</summary>
        [JsonProperty(PropertyName = "task_id")]
        public String TaskId { get; set; }

        ///<summary>
        /// 任务触发场景，不填为方式01：分解触发；
        ///</summary>
        [JsonProperty(PropertyName = "trig_scen")]
        public String TtrigScen { get; set; }

        /// <summary>
        /// Only syscode and patient_dtos go to RequestValidator, each labelled by its JSON name;
        /// rule_ids, task_id and trig_scen may stay unset, and the entries inside PatientDtos are
        /// not validated by this method.
        /// </summary>
        public void Validate()
        {
            RequestValidator.ValidateRequired("syscode", SysCode);
            RequestValidator.ValidateRequired("patient_dtos", PatientDtos);
        }
    }
}
