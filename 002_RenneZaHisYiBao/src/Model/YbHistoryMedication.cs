using Newtonsoft.Json;

namespace RenneZa.His.YiBao.Model
{
    /// <summary>
    /// 区域医院药品信息
    /// </summary>
    public class YbHistoryMedication
    {
        /// <summary>
        /// 医药机构名称
        /// </summary>
        [JsonProperty("fixmedins_name")]
        public string FixmedinsName { get; set; }

        /// <summary>
        /// 费用发生时间
        /// </summary>
        [JsonProperty("fee_ocur_time")]
        public string FeeOcurTime { get; set; }

        /// <summary>
        /// 医保目录名称
        /// </summary>
        [JsonProperty("hilist_name")]
        public string HilistName { get; set; }

        /// <summary>
        /// 医保目录编码
        /// </summary>
        [JsonProperty("hilist_code")]
        public string HilistCode { get; set; }

        /// <summary>
        /// 数量
        /// </summary>
        [JsonProperty("cnt")]
        public decimal Cnt { get; set; }

        /// <summary>
        /// 单价
        /// </summary>
        [JsonProperty("pric")]
        public decimal Pric { get; set; }

        /// <summary>
        /// 医药机构目录编码
        /// </summary>
        [JsonProperty("medins_list_codg")]
        public string MedinsListCodg { get; set; }

        /// <summary>
        /// 医药机构目录名称
        /// </summary>
        [JsonProperty("medins_list_name")]
        public string MedinsListName { get; set; }

        /// <summary>
        /// 商品名
        /// </summary>
        [JsonProperty("prodname")]
        public string Prodname { get; set; }

        /// <summary>
        /// 规格
        /// </summary>
        [JsonProperty("spec")]
        public string Spec { get; set; }

        #region 目录信息

        /// <summary>
        /// 剂型名称
        /// </summary>
        [JsonProperty("dosform_name")]
        public string DosformName { get; set; }

        /// <summary>
        /// 收费项目等级名称
        /// </summary>
        [JsonProperty("chrgitm_lv_name")]
        public string ChrgitmLvName { get; set; }

        /// <summary>
        /// 医药类别名称
        /// </summary>
        [JsonProperty("med_type_name")]
        public string MedTypeName { get; set; }

        /// <summary>
        /// 目录类别名称
        /// </summary>
        [JsonProperty("list_type_name")]
        public string ListTypeName { get; set; }

        /// <summary>
        /// 医保目录编码
        /// </summary>
        [JsonProperty("med_list_codg")]
        public string MedListCodg { get; set; }

        /// <summary>
        /// 项目费用类型名称
        /// </summary>
        [JsonProperty("med_chrgitm_type_name")]
        public string MedChrgitmTypeName { get; set; }

        #endregion

        /// <summary>
        /// 限制使用标志名称
        /// </summary>
        [JsonProperty("lmt_used_flag_name")]
        public string LmtUsedFlagName { get; set; }

        /// <summary>
        /// 医院制剂标志名称
        /// </summary>
        [JsonProperty("hosp_prep_flag_name")]
        public string HospPrepFlagName { get; set; }

        /// <summary>
        /// 医院审批标志名称
        /// </summary>
        [JsonProperty("hosp_appr_flag_name")]
        public string HospApprFlagName { get; set; }

        /// <summary>
        /// 中药使用方法名称
        /// </summary>
        [JsonProperty("tcmdrug_used_way_name")]
        public string TcmdrugUsedWayName { get; set; }

        /// <summary>
        /// 生产地点类别名称
        /// </summary>
        [JsonProperty("prodplac_type_name")]
        public string ProdplacTypeName { get; set; }

        /// <summary>
        /// 基本药物标志名称
        /// </summary>
        [JsonProperty("bas_medn_flag_name")]
        public string BasMednFlagName { get; set; }

        /// <summary>
        /// 谈判药品标志名称
        /// </summary>
        [JsonProperty("hi_nego_drug_flag_name")]
        public string HiNegoDrugFlagName { get; set; }

        /// <summary>
        /// 儿童用药标志名称
        /// </summary>
        [JsonProperty("chld_medc_flag_name")]
        public string ChldMedcFlagName { get; set; }

        /// <summary>
        /// 外配处方标志名称
        /// </summary>
        [JsonProperty("etip_flag_name")]
        public string EtipFlagName { get; set; }

        /// <summary>
        /// 外配处方医院编码
        /// </summary>
        [JsonProperty("etip_hosp_code")]
        public string EtipHospCode { get; set; }

        /// <summary>
        /// 出院带药标志名称
        /// </summary>
        [JsonProperty("dscg_tkdrug_flag_name")]
        public string DscgTkdrugFlagName { get; set; }

        /// <summary>
        /// 备案项目标志名称
        /// </summary>
        [JsonProperty("list_sp_item_flag_name")]
        public string ListSpItemFlagName { get; set; }

        /// <summary>
        /// 医用耗材标志名称
        /// </summary>
        [JsonProperty("matn_fee_flag_name")]
        public string MatnFeeFlagName { get; set; }
    }
}
