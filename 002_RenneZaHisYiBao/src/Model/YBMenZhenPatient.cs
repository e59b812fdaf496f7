using System;
using System.Collections.Generic;

namespace RenneZa.His.YiBao.Model
{
    /// <summary>
    /// 门诊医保病人模型
    /// </summary>
    public class YBMenZhenPatient
    {
        /// <summary>
        /// 医院门诊患者结算ID
        /// </summary>
        public string HisSettId { get; set; }
        /// <summary>
        /// 患者姓名
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// 门诊号
        /// </summary>
        public string ZhenJianHaoMa { get; set; }
        /// <summary>
        /// 个人编号
        /// </summary>
        public string GeRenCode { get; set; }
        /// <summary>
        /// 医院挂号ID
        /// </summary>
        public string YiBaoDjId { get; set; }
        /// <summary>
        /// 医院结算ID
        /// </summary>
        public string YBJieSuanId { get; set; }
        /// <summary>
        /// 医院代码
        /// </summary>
        public string YBCenterCode { get; set; }
        /// <summary>
        /// 交易类型，"21"为门诊个账类型 "22"为门诊统筹
        /// </summary>
        public string YBPayType { get; set; }
        /// <summary>
        /// 险种类型
        /// </summary>
        public string InsureType { get; set; }
        /// <summary>
        /// 就诊次数("门诊就诊次数")
        /// </summary>
        public string MenZhenNo { get; set; }
        /// <summary>
        /// 西医诊断名称
        /// </summary>
        public string ZhenDuanName { get; set; }
        /// <summary>
        /// 西医诊断代码
        /// </summary>
        public string ZhenDuanCode { get; set; }
        /// <summary>
        /// 慢病类型代码
        /// </summary>
        public string ChronicDiseaseCode { get; set; }
        /// <summary>
        /// 慢病类型名称
        /// </summary>
        public string ChronicDiseaseName { get; set; }
        /// <summary>
        /// 费用总金额。
        /// </summary>
        public decimal TotalAmount { get; set; }
        /// <summary>
        /// 配偶身份证号码
        /// </summary>
        public string SpouseIDNo { get; set; }
        /// <summary>
        /// 配偶姓名
        /// </summary>
        public string SpouseName { get; set; }
        /// <summary>
        /// 医院收费员ID
        /// </summary>
        public string ShouFeiYuanID { get; set; }
     
        /// <summary>
        /// 结算日期，医院结算时间。
        /// </summary>
        public DateTime JieSuanDate { get; set; }
        /// <summary>
        /// 主诉
        /// </summary>
        public string ZhuSu { get; set; }
        /// <summary>
        /// 医院特殊信息，用于缓存数据库中的id等编码信息
        /// 上传时，转为Json字符串。
        /// </summary>
        [Newtonsoft.Json.JsonExtensionData]

        public Dictionary<string, object> SourceData { get; set; } = new Dictionary<string, object>();
        /// <summary>
        /// 按键读写医院特殊信息
        /// </summary>
        public object this[string key]
        {
            // A key that was never set throws KeyNotFoundException rather than returning null, so
            // callers reading optional entries should check SourceData.ContainsKey or use
            // TryGetValue first. Keys match case-sensitively under the default comparer, so "Id"
            // and "id" are separate entries. Since SourceData has a public setter, assigning null
            // to it makes both accessors throw NullReferenceException.
            get => SourceData[key];
            // Adds the key or overwrites an existing one, so a repeated key never throws; a null
            // key throws ArgumentNullException. Because SourceData carries JsonExtensionData,
            // every entry is written as a top-level JSON property beside the declared ones, and
            // unmatched JSON properties are read back into it. A key that equals a declared
            // property name, such as "Name", would therefore appear twice in the serialized
            // object, so keys should stay distinct from property names.
            set => SourceData[key] = value;
        }
        /// <summary>
        /// 诊断列表
        /// </summary>
        public List<dynamic> DiagList;
        /// <summary>
        /// 医保病人信息
        /// </summary>
        public YBPatient YBPatientInfo;
        /// <summary>
        /// 区域类型：0为本地医院，1为外地医院
        /// </summary>
        public int AreaType { get; set; }
        /// <summary>
        /// 是否工伤标志。将“0”作为缺省值,“1”工伤就诊。
        /// </summary>
        public bool IsGongJi { get; set; } = false;
        /// <summary>
        /// 交易流水号
        /// </summary>
        public string TradeNo { get; set; }
        /// <summary>
        /// 当前交易业务起始时间。
        /// </summary>
        public DateTime BeginDate { get; set; }


        #region 门诊慢特-不需要的项目
        /// <summary>
        /// 医师医保代码
        /// </summary>
        public string DoctorYBCode { get; set; }
        /// <summary>
        /// 医师姓名
        /// </summary>
        public string DoctorName { get; set; }
        /// <summary>
        /// 科室代码
        /// </summary>
        public string DeptCode { get; set; }
        /// <summary>
        /// 医院科室医保对应代码
        /// </summary>
        public string DeptYBCode { get; set; }
        /// <summary>
        /// 科室名称
        /// </summary>
        public string DeptName { get; set; }
        /// <summary>
        /// 肌酐测定结果值
        /// </summary>
        public string GesoVal { get; set; } = StringTable.StringLookup.Lookup(798);

        /// <summary>
        /// Unlike SourceData, this list has no initializer and stays null until assigned, so code
        /// that iterates it or adds to it must create or null-check it first.
        /// </summary>
        public List<YBMenZhenChuFang> MzYbChuFang { get; set; } 


        #endregion
    }

    /// <summary>
    /// 医保消费单据上传返回值模型
    /// </summary>
    public class YBMenZhenUploadCostDetailReturn
    {
        /// <summary>
        /// 项目序号
        /// </summary>
        public string ItemSerialNumber { get; set; }
        /// <summary>
        /// 总金额
        /// </summary>
        public decimal Total_Amount { get; set; }
        /// <summary>
        /// 数量
        /// </summary>
        public decimal Quantity { get; set; }
        /// <summary>
        /// 单价
        /// </summary>
        public decimal Pric { get; set; }
        /// <summary>
        /// 单价封顶线,
        /// </summary>
        public decimal Pric_Uplmt_Amt { get; set; }
        /// <summary>
        /// 自费比例
        /// </summary>
        public decimal Selfpay_Prop { get; set; }
        /// <summary>
        /// 全额部分自费金额
        /// </summary>
        public decimal Fulamt_Ownpay_Amt { get; set; }
        /// <summary>
        /// 超限价金额
        /// </summary>
        public decimal Overlmt_Amt { get; set; }
        /// <summary>
        /// 先行自付金额
        /// </summary>
        public decimal Preselfpay_Amt { get; set; }
        /// <summary>
        /// 上限内自理
        /// </summary>
        public decimal Inscp_Scp_Amt { get; set; }
        /// <summary>
        /// 费用支付等级
        /// </summary>
        public string Chrgitm_Lv { get; set; }
        /// <summary>
        /// 药品收费类别
        /// </summary>
        public string Med_Chrgitm_Type { get; set; }
        /// <summary>
        /// 基本药物标记
        /// </summary>
        public string Bas_Medn_Flag { get; set; }
        /// <summary>
        /// 谈判药品标志
        /// </summary>
        public string Hi_Nego_Drug_Flag { get; set; }
        /// <summary>
        /// 儿童用药标志
        /// </summary>
        public string Chld_Medc_Flag { get; set; }
        /// <summary>
        /// 目录特殊项目标志
        /// </summary>
        public string List_Sp_Item_Flag { get; set; }
        /// <summary>
        /// 限制使用标志
        /// </summary>
        public string Lmt_Used_Flag { get; set; }
        /// <summary>
        /// 医药机构制剂标志
        /// </summary>
        public string Drt_Reim_Flag { get; set; }
        /// <summary>
        /// 备注
        /// </summary>
        public string Memo { get; set; }
    }

}
