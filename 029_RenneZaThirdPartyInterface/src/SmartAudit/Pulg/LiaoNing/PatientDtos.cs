using Newtonsoft.Json;

using System.Collections.Generic;

namespace RenneZa.ThirdParty.Interface.SmartAudit.Pulg.LiaoNing
{
    /// <summary>														
    ///快速审核患者信息																					   												
    /// </summary>														
    public class PatientDtos
    {
        /// <summary>
        /// pers_id
        /// </summary>
        [JsonProperty("patn_id")]
        public string PatnId { get; set; }

        /// <summary>
        /// 姓名
        /// </summary>
        [JsonProperty("patn_name")]
        public string PatnName { get; set; }

        /// <summary>
        /// 性别code
        /// </summary>
        [JsonProperty("gend")]
        public string Gend { get; set; }

        /// <summary>
        /// 出生日期
        /// </summary>
        [JsonProperty("brdy")]
        public string Brdy { get; set; }

        /// <summary>
        /// 险种
        /// </summary>
        [JsonProperty("poolarea")]
        public string Poolarea { get; set; }

        /// <summary>
        /// 就诊 ID
        /// </summary>
        [JsonProperty("curr_mdtrt_id")]
        public string CurrMdtrtId { get; set; }

        /// <summary>
        /// 就诊对象
        /// </summary>
        [JsonProperty("fsi_encounter_dtos")]
        public FsiEncounterDtos FsiEncounterDtos { get; set; }

        /// <summary>
        ///就诊历史记录对象
        /// </summary>
        [JsonProperty("fsi_his_data_dto")]
        public List<object> FsiHisDataDto { get; set; }

        /// <summary>
        /// 同一次就诊唯一标志
        /// </summary>
        [JsonProperty("infno")]
        public string Infno { get; set; }

        /// <summary>
        /// 触发场景
        /// </summary>
        [JsonProperty("trig_scen")]
        public string TrigScen { get; set; }
    }

    /// <summary>
    /// 就诊对象
    /// </summary>
    public class FsiEncounterDtos
    {
        /// <summary>
        /// 就诊 ID
        /// </summary>
        [JsonProperty("mdtrt_id")]
        public string MdtrtId { get; set; }

        /// <summary>
        /// 医药机构代码
        /// </summary>
        [JsonProperty("medins_id")]
        public string MedinsId { get; set; }

        /// <summary>
        /// 医药机构名称
        /// </summary>
        [JsonProperty("medins_name")]
        public string MedinsName { get; set; }

        /// <summary>
        /// 医药机构归属
        /// </summary>
        [JsonProperty("medins_admdvs")]
        public string MedinsAdmdvs { get; set; }

        /// <summary>
        /// 医药机构类型
        /// </summary>
        [JsonProperty("medins_type")]
        public string MedinsType { get; set; }

        /// <summary>
        /// 医疗机构等级
        /// </summary>
        [JsonProperty("medins_lv")]
        public string MedinsLv { get; set; }

        /// <summary>
        /// 病区编码
        /// </summary>
        [JsonProperty("wardarea_codg")]
        public string WardareaCodg { get; set; }

        /// <summary>
        /// 病房号
        /// </summary>
        [JsonProperty("wardno")]
        public string Wardno { get; set; }

        /// <summary>
        /// 床位号
        /// </summary>
        [JsonProperty("bedno")]
        public string Bedno { get; set; }

        /// <summary>
        /// 就诊日期
        /// </summary>
        [JsonProperty("adm_date")]
        public string AdmDate { get; set; }

        /// <summary>
        /// 出院日期
        /// </summary>
        [JsonProperty("dscg_date")]
        public string DscgDate { get; set; }

        /// <summary>
        /// 出院主诊断代码
        /// </summary>
        [JsonProperty("dscg_main_dise_codg")]
        public string DscgMainDiseCodg { get; set; }

        /// <summary>
        /// 出院主诊断名称
        /// </summary>
        [JsonProperty("dscg_main_dise_name")]
        public string DscgMainDiseName { get; set; }

        /// <summary>
        /// 就诊诊断数据库对象集
        /// </summary>
        [JsonProperty("fsi_diagnose_dtos")]
        public List<DiagnoseDto> FsiDiagnoseDtos { get; set; }

        /// <summary>
        /// 接诊医师代码
        /// </summary>
        [JsonProperty("dr_codg")]
        public string DrCodg { get; set; }

        /// <summary>
        /// 入院科室代码
        /// </summary>
        [JsonProperty("adm_dept_codg")]
        public string AdmDeptCodg { get; set; }

        /// <summary>
        /// 入院科室名称
        /// </summary>
        [JsonProperty("adm_dept_name")]
        public string AdmDeptName { get; set; }

        /// <summary>
        /// 出院科室代码
        /// </summary>
        [JsonProperty("dscg_dept_codg")]
        public string DscgDeptCodg { get; set; }

        /// <summary>
        /// 出院科室名称
        /// </summary>
        [JsonProperty("dscg_dept_name")]
        public string DscgDeptName { get; set; }

        /// <summary>
        /// 就诊类型
        /// </summary>
        [JsonProperty("med_mdtrt_type")]
        public string MedMdtrtType { get; set; }

        /// <summary>
        /// 医疗类别
        /// </summary>
        [JsonProperty("med_type")]
        public string MedType { get; set; }

        /// <summary>
        /// 就诊开立医嘱回参表数据库数据集
        /// </summary>
        [JsonProperty("fsi_order_dtos")]
        public List<OrderDto> FsiOrderDtos { get; set; }

        /// <summary>
        /// 挂号状态
        /// </summary>
        [JsonProperty("matn_stas")]
        public string MatnStas { get; set; }

        /// <summary>
        /// 医疗费用总额
        /// </summary>
        [JsonProperty("medfee_sumamt")]
        public string MedfeeSumamt { get; set; }

        /// <summary>
        /// 自付金额
        /// </summary>
        [JsonProperty("ownpay_amt")]
        public string OwnpayAmt { get; set; }

        /// <summary>
        /// 先行自付金额
        /// </summary>
        [JsonProperty("selfpay_amt")]
        public string SelfpayAmt { get; set; }

        /// <summary>
        /// 个人账户支出
        /// </summary>
        [JsonProperty("acct_payamt")]
        public string AcctPayamt { get; set; }

        /// <summary>
        /// 医疗救助支出
        /// </summary>
        [JsonProperty("ma_amt")]
        public string MaAmt { get; set; }

        /// <summary>
        /// 基金支付总金额
        /// </summary>
        [JsonProperty("hifp_payamt")]
        public string HifpPayamt { get; set; }

        /// <summary>
        /// 结算总条数
        /// </summary>
        [JsonProperty("setl_totlnum")]
        public string SetlTotlnum { get; set; }

        /// <summary>
        /// 险种类型
        /// </summary>
        [JsonProperty("insutype")]
        public string Insutype { get; set; }

        /// <summary>
        /// 实时结算类型
        /// </summary>
        [JsonProperty("reim_flag")]
        public string ReimFlag { get; set; }

        /// <summary>
        /// 异地就医结算标志
        /// </summary>
        [JsonProperty("out_setl_flag")]
        public string OutSetlFlag { get; set; }

        /// <summary>
        /// 鉴别凭证项目列表
        /// </summary>
        [JsonProperty("fsi_operation_dtos")]
        public List<object> FsiOperationDtos { get; set; }

        /// <summary>
        /// 同一次就诊唯一标志
        /// </summary>
        [JsonProperty("infno")]
        public string Infno { get; set; }

        /// <summary>
        /// 触发场景
        /// </summary>
        [JsonProperty("trig_scen")]
        public string TrigScen { get; set; }
    }
}
