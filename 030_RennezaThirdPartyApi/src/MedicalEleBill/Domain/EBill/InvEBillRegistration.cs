/*
 * Registration bill request that adds patient category, arrears flag and arrears reason fields to
 * the inherited bill data, and extends validation so the arrears flag is also required.
 */
using Newtonsoft.Json;
using RenneZa.ThirdParty.Api.Util;

namespace RenneZa.ThirdParty.Api.MedicalEleBill.Domain.EBill
{
    /// <summary>
    /// 电子票据（挂号）
    /// </summary>
    public class InvEBillRegistration:CommBusiEBill
    {
        /// <summary>
        /// 病人类别（就诊类别）
        /// </summary>
        [JsonProperty("patientCategory")]
        public string PatientCategory { get; set; }
        /// <summary>
        /// 病人类别代码
        /// </summary>
        [JsonProperty("patientCategoryCode")]
        public string PatientCategoryCode { get; set; }
        /// <summary>
        /// 是否欠费
        /// </summary>
        [JsonProperty("isArrears")]
        public string IsArrears { get; set; }
        /// <summary>
        /// 欠费原因
        /// </summary>
        [JsonProperty("arrearsReason")]
        public string ArrearsReason { get; set; }
        /// <summary>
        /// Declared with new, so it hides the inherited Validate instead of overriding it. Only
        /// calls made on a reference typed as InvEBillRegistration reach this method; calls through
        /// a base-class or IValidate reference run the inherited version without the IsArrears
        /// check.
        /// </summary>
        public new void Validate()
        {
            base.Validate();
            // ArrearsReason is not checked, so it may be left unset whatever IsArrears holds.
            RequestValidator.ValidateRequired(nameof(IsArrears), IsArrears);
        }
    }
}
