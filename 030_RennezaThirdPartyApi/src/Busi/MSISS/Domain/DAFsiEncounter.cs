using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using RenneZa.ThirdParty.Api.Core;
using RenneZa.ThirdParty.Api.Util;

namespace RenneZa.ThirdParty.Api.Busi.MSISS.Domain
{
    /// <summary>
    /// 定点单位病人就诊信息：one visit of a patient in an audit request, with its diagnoses,
    /// orders and operations.
    /// </summary>
    [Serializable]
    public class DAFsiEncounter : IValidate
    {
        /// <summary>
        /// 就诊标识
        /// </summary>
        [JsonProperty(PropertyName = "mdtrt_id")]
        public string MdtrtId { get; set; }

        /// <summary>
        /// 医疗服务机构标识
        /// </summary>
        [JsonProperty(PropertyName = "medins_id")]
        public string MedinsId { get; set; }

        /// <summary>
        /// 医疗机构名称
        /// </summary>
        [JsonProperty(PropertyName = "medins_name")]
        public string MedinsName { get; set; }

        /// <summary>
        /// 医疗机构行政区划编码
        /// </summary>
        [JsonProperty(PropertyName = "medins_admdvs")]
        public string MedinsAdmdvs { get; set; }

        /// <summary>
        /// 医疗服务机构类型
        /// </summary>
        [JsonProperty(PropertyName = "medins_type")]
        public string MedinsType { get; set; }

        /// <summary>
        /// 医疗机构等级
        /// </summary>
        [JsonProperty(PropertyName = "medins_lv")]
        public string MedinsLv { get; set; }

        /// <summary>
        /// 病区标识
        /// </summary>
        [JsonProperty(PropertyName = "wardarea_codg")]
        public string WardareaCodg { get; set; }

        /// <summary>
        /// 病房号
        /// </summary>
        [JsonProperty(PropertyName = "wardno")]
        public string WardNo { get; set; }

        /// <summary>
        /// 病床号
        /// </summary>
        [JsonProperty(PropertyName = "bedno")]
        public string BedNo { get; set; }

        /// <summary>
        /// 入院日期
        /// </summary>
        [JsonProperty(PropertyName = "adm_date")]
        public string AdmDate { get; set; }

        /// <summary>
        /// 出院日期
        /// </summary>
        [JsonProperty(PropertyName = "dscg_date")]
        public string DscgDate { get; set; }

        /// <summary>
        /// 主诊断编码
        /// </summary>
        [JsonProperty(PropertyName = "dscg_main_dise_codg")]
        public string DscgMainDiseCodg { get; set; }

        /// <summary>
        /// 主诊断名称
        /// </summary>
        [JsonProperty(PropertyName = "dscg_main_dise_name")]
        public string DscgMainDiseName { get; set; }

        /// <summary>
        /// 医师标识
        /// </summary>
        [JsonProperty(PropertyName = "dr_codg")]
        public string DrCodg { get; set; }

        /// <summary>
        /// 入院科室标识
        /// </summary>
        [JsonProperty(PropertyName = "adm_dept_codg")]
        public string AdmDeptCodg { get; set; }

        /// <summary>
        /// 入院科室名称
        /// </summary>
        [JsonProperty(PropertyName = "adm_dept_name")]
        public string AdmDeptName { get; set; }

        /// <summary>
        /// 出院科室标识
        /// </summary>
        [JsonProperty(PropertyName = "dscg_dept_codg")]
        public string DscgDeptCodg { get; set; }

        /// <summary>
        /// 出院科室名称
        /// </summary>
        [JsonProperty(PropertyName = "dscg_dept_name")]
        public string DscgDeptName { get; set; }

        /// <summary>
        /// 就诊类型
        /// </summary>
        [JsonProperty(PropertyName = "med_mdtrt_type")]
        public string MedMdtrtType { get; set; }

        /// <summary>
        /// 医疗类别
        /// </summary>
        [JsonProperty(PropertyName = "med_type")]
        public string MedType { get; set; }

        /// <summary>
        /// 生育状态
        /// </summary>
        [JsonProperty(PropertyName = "matn_stas")]
        public string MatnStas { get; set; }

        /// <summary>
        /// 总费用
        /// </summary>
        [JsonProperty(PropertyName = "medfee_sumamt")]
        public string MedfeeSumamt { get; set; }

        /// <summary>
        /// 自费金额
        /// </summary>
        [JsonProperty(PropertyName = "ownpay_amt")]
        public string OwnpayAmt { get; set; }

        /// <summary>
        /// 自付金额
        /// </summary>
        [JsonProperty(PropertyName = "selfpay_amt")]
        public string SelfpayAmt { get; set; }

        /// <summary>
        /// 个人账户支付金额
        /// </summary>
        [JsonProperty(PropertyName = "acct_payamt")]
        public string AcctPayamt { get; set; }

        /// <summary>
        /// 救助金支付金额
        /// </summary>
        [JsonProperty(PropertyName = "ma_amt")]
        public string MaAmt { get; set; }

        /// <summary>
        /// 统筹金支付金额
        /// </summary>
        [JsonProperty(PropertyName = "hifp_payamt")]
        public string HifpPayAmt { get; set; }

        /// <summary>
        /// 结算总次数
        /// </summary>
        [JsonProperty(PropertyName = "setl_totl_num")]
        public string SetlTotlNum { get; set; }

        /// <summary>
        /// 险种
        /// </summary>
        [JsonProperty(PropertyName = "insutype")]
        public string InsuType { get; set; }

        /// <summary>
        /// 报销标志
        /// </summary>
        [JsonProperty(PropertyName = "reim_flag")]
        public string ReimFlag { get; set; }

        /// <summary>
        /// 异地结算标志
        /// </summary>
        [JsonProperty(PropertyName = "out_setl_flag")]
        public string OutSetlFlag { get; set; }

        /// <summary>
        /// 诊断信息
        /// </summary>
        [JsonProperty(PropertyName = "fsi_diagnose_dtos")]
        public List<DAFsiDiagnose> FsiDiagnoseDtos { get; set; }

        /// <summary>
        /// 处方(医嘱)信息
        /// </summary>
        [JsonProperty(PropertyName = "fsi_order_dtos")]
        public List<DAFsiOrder> FsiOrderDtos { get; set; }

        /// <summary>
        /// 手术操作信息
        /// </summary>
        [JsonProperty(PropertyName = "fsi_operation_dtos")]
        public List<DAFsiOperation> FsiOperationDtos { get; set; }

        /// <summary>
        /// Each listed diagnosis, order and operation checks itself; the lists may be absent.
        /// </summary>
        public void Validate()
        {
            BelviVexUtils.BatchValidateObject(FsiDiagnoseDtos, true);
            BelviVexUtils.BatchValidateObject(FsiOrderDtos, true);
            BelviVexUtils.BatchValidateObject(FsiOperationDtos, true);
        }
    }

    /// <summary>
    /// 定点单位病人 HIS 数据表：a row of the patient's HIS data; the callers send the list empty.
    /// </summary>
    [Serializable]
    public class DAFsiHisData
    {
    }
}
