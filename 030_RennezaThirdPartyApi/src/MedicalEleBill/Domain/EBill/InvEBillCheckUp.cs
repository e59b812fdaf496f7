using Newtonsoft.Json;
using System.Collections.Generic;
using RenneZa.ThirdParty.Api.Util;

namespace RenneZa.ThirdParty.Api.MedicalEleBill.Domain.EBill
{
    /// <summary>
    /// 电子票据（体检）
    /// </summary>
    public class InvEBillCheckUp:CommBusiEBill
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
        /// 检查号
        /// </summary>
        [JsonProperty("checkUpNo")]
        public string CheckUpNo { get; set; }
        /// <summary>
        /// 支付凭证信息
        /// </summary>
        [JsonProperty("payMentVoucher")]
        public List<PayMentVoucher> PayMentVoucherData { get; set; }
    }
}
