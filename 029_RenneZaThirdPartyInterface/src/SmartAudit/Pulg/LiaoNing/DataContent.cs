/*
 * Defines a JSON payload whose properties Newtonsoft.Json maps to the snake_case keys
 * patient_dtos, rule_ids and trig_scen; the partial plug class adds no members here.
 */
using RenneZa.His.Models.Db;
using RenneZa.ThirdParty.Interface.SmartAudit.Interface;
using System.Collections.Generic;
using RenneZa.His.YiBao.Exceptions;
using RenneZa.His.YiBao.Model;
using RenneZa.His.YiBao.Plug.LiaoNing;
using RenneZa.His.YiBao;

namespace RenneZa.ThirdParty.Interface.SmartAudit.Pulg.LiaoNing
{
    internal partial class LnDlSmartAuditPlug: SmartAuditBase
    {
    }

    public class DataContent {
        
        [Newtonsoft.Json.JsonPropertyAttribute("patient_dtos")]
        public PatientDtos PatientDtos { get; set; }
        
        /// <summary>
        /// Elements are typed as object, so numbers, strings or nested values in the JSON array all
        /// deserialize without a fixed element type.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("rule_ids")]
        public System.Collections.Generic.List<object> RuleIds { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("trig_scen")]
        public string TrigScen { get; set; }
    }
}
