/*
 * Outpatient electronic-bill request that adds a case number, the patient category and its code,
 * and a special disease name to the fields of CommBusiEBill. Newtonsoft serializes these with the
 * camelCase names shown.
 */
using System;
using Newtonsoft.Json;

namespace RenneZa.ThirdParty.Api.MedicalEleBill.Domain.EBill
{
    /// <summary>
    /// 发电子票据request （门诊）
    /// </summary>
    public class InvoiceEBillOutpatient : CommBusiEBill
    {

        /// <summary>
        /// 处方编号/急诊病历号
        /// </summary>
        [JsonProperty("caseNumber")]
        public String CaseNumber { get; set; }

        /// <summary>
        /// 患者分类
        /// </summary>
        [JsonProperty("patientCategory")]
        public String PatientCategory { get; set; }

        /// <summary>
        /// 患者分类代码
        /// </summary>
        [JsonProperty("patientCategoryCode")]
        public String PatientCategoryCode { get; set; }

        /// <summary>
        /// 特殊病种名称
        /// </summary>
        [JsonProperty("specialDiseasesName")]
        public String SpecialDiseasesName { get; set; }

        /// <summary>
        /// Adds no outpatient-specific checks; only the base validation runs.
        /// </summary>
        public void Validate()
        {
            base.Validate();
        }
    }
}
