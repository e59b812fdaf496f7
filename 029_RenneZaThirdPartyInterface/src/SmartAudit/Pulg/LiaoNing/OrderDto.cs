using Newtonsoft.Json;

namespace RenneZa.ThirdParty.Interface.SmartAudit.Pulg.LiaoNing
{
    /// <summary>
    /// Prescription or order line for the smart audit interface. Prices, amounts, counts and dates
    /// are all strings, so nothing here parses or rounds them, or checks that sumamt equals cnt
    /// times pric. Values go out exactly as set. With default Newtonsoft settings an unset property
    /// is written as null, not left out. The JsonProperty name, not the C# name, fixes each key.
    /// Renaming a property leaves the payload unchanged, but editing an attribute string changes
    /// it. HilistDosform and HosplistDosform share one summary but map to hilist_dosform and
    /// hosplist_dosform, and the key decides which field a value fills.
    /// </summary>
    public class OrderDto
    {
        /// <summary>
        /// 处方唯一标识
        /// </summary>
        [JsonProperty("rx_id")]
        public string RxId { get; set; }
        /// <summary>
        /// 处方号
        /// </summary>
        [JsonProperty("rxno")]
        public string Rxno { get; set; }
        /// <summary>
        /// 处方组内顺序号
        /// </summary>
        [JsonProperty("grpno")]
        public string Grpno { get; set; }
        /// <summary>
        /// 是否长期医嘱标志
        /// </summary>
        [JsonProperty("long_drord_flag")]
        public string LongDrordFlag { get; set; }
        /// <summary>
        /// 医疗服务项目类型
        /// </summary>
        [JsonProperty("hilist_type")]
        public string HilistType { get; set; }
        /// <summary>
        /// 医疗服务收费项目类型
        /// </summary>
        [JsonProperty("chrg_type")]
        public string ChrgType { get; set; }
        /// <summary>
        /// 医嘱行为类型
        /// </summary>
        [JsonProperty("drord_bhvr")]
        public string DrordBhvr { get; set; }
        /// <summary>
        /// 医疗服务项目代码
        /// </summary>
        [JsonProperty("hilist_code")]
        public string HilistCode { get; set; }
        /// <summary>
        /// 医疗服务项目名称
        /// </summary>
        [JsonProperty("hilist_name")]
        public string HilistName { get; set; }
        /// <summary>
        /// 医疗机构药品制剂剂型
        /// </summary>
        [JsonProperty("hilist_dosform")]
        public string HilistDosform { get; set; }
        /// <summary>
        /// 医药机构药品成分等级
        /// </summary>
        [JsonProperty("hilist_lv")]
        public string HilistLv { get; set; }
        /// <summary>
        /// 医药机构药品项目价格
        /// </summary>
        [JsonProperty("hilist_pric")]
        public string HilistPric { get; set; }
        /// <summary>
        /// 医疗机构收费项目一级自费价格
        /// </summary>
        [JsonProperty("lv1_hosp_item_pric")]
        public string Lv1HospItemPric { get; set; }
        /// <summary>
        /// 医疗机构收费项目二级自费价格
        /// </summary>
        [JsonProperty("lv2_hosp_item_pric")]
        public string Lv2HospItemPric { get; set; }
        /// <summary>
        /// 医疗机构收费项目三级自费价格
        /// </summary>
        [JsonProperty("lv3_hosp_item_pric")]
        public string Lv3HospItemPric { get; set; }
        /// <summary>
        /// 备注
        /// </summary>
        [JsonProperty("hilist_memo")]
        public string HilistMemo { get; set; }
        /// <summary>
        /// 医院内收费项目代码
        /// </summary>
        [JsonProperty("hosplist_code")]
        public string HosplistCode { get; set; }
        /// <summary>
        /// 医院内收费项目名称
        /// </summary>
        [JsonProperty("hosplist_name")]
        public string HosplistName { get; set; }
        /// <summary>
        /// 医疗机构药品制剂剂型
        /// </summary>
        [JsonProperty("hosplist_dosform")]
        public string HosplistDosform { get; set; }
        /// <summary>
        /// 数量
        /// </summary>
        [JsonProperty("cnt")]
        public string Cnt { get; set; }
        /// <summary>
        /// 价格
        /// </summary>
        [JsonProperty("pric")]
        public string Pric { get; set; }
        /// <summary>
        /// 项目金额
        /// </summary>
        [JsonProperty("sumamt")]
        public string Sumamt { get; set; }
        /// <summary>
        /// 处方项目自付金额
        /// </summary>
        [JsonProperty("ownpay_amt")]
        public string OwnpayAmt { get; set; }
        /// <summary>
        /// 处方项目自费金额
        /// </summary>
        [JsonProperty("selfpay_amt")]
        public string SelfpayAmt { get; set; }
        /// <summary>
        /// 规格
        /// </summary>
        [JsonProperty("spec")]
        public string Spec { get; set; }
        /// <summary>
        /// 单位
        /// </summary>
        [JsonProperty("spec_unt")]
        public string SpecUnt { get; set; }
        /// <summary>
        /// 医嘱起用时间
        /// </summary>
        [JsonProperty("drord_begn_date")]
        public string DrordBegnDate { get; set; }
        /// <summary>
        /// 医嘱停止时间
        /// </summary>
        [JsonProperty("drord_stop_date")]
        public string DrordStopDate { get; set; }
        /// <summary>
        /// 开方科室代码
        /// </summary>
        [JsonProperty("drord_dept_codg")]
        public string DrordDeptCodg { get; set; }
        /// <summary>
        /// 开方科室名称
        /// </summary>
        [JsonProperty("drord_dept_name")]
        public string DrordDeptName { get; set; }
        /// <summary>
        /// 开方医生代码
        /// </summary>
        [JsonProperty("drord_dr_codg")]
        public string DrordDrCodg { get; set; }

        /// <summary>
        /// 开方医生名称
        /// </summary>
        [JsonProperty("drord_dr_name")]
        public string DrordDrName { get; set; }
        /// <summary>
        /// 医师职称
        /// </summary>
        [JsonProperty("drord_dr_profttl")]
        public string DrordDrProfttl { get; set; }
        /// <summary>
        /// 是否当日医嘱标志
        /// </summary>
        [JsonProperty("curr_drord_flag")]
        public string CurrDrordFlag { get; set; }
        /// <summary>
        /// Infno and trig_scen are declared with the same keys on DiagnoseDto, so a change to
        /// either JSON name here should be made there too.
        /// </summary>
        [JsonProperty("infno")]
        public string Infno { get; set; }
        [JsonProperty("trig_scen")]
        public string TrigScen { get; set; }
    }
}
