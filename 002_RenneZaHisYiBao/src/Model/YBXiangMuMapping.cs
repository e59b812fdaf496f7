using System;

namespace RenneZa.His.YiBao.Model
{
    /// <summary>
    /// Links one hospital item to its insurance catalogue entry, with audit and upload state. Every
    /// code, price, flag and date here is held as text, so the class itself checks no number or
    /// date format.
    /// </summary>
    public class YBXiangMuMapping
    {
        /// <summary>
        ///     院内代码
        /// </summary>
        public string HospCode { get; set; }

        /// <summary>
        ///     上传批次号 (one id shared by the items of one upload call)
        /// </summary>
        public string UploadBatchId { get; set; }

        /// <summary>
        ///     医保流水号
        /// </summary>
        public string YBId { get; set; }

        /// <summary>
        /// These two are public fields, not properties, and start as empty strings, while every
        /// property starts as null. Newtonsoft.Json reads and writes both. Code that looks only at
        /// properties, such as Windows Forms data binding, will not see them.
        /// </summary>
        public string CountryYBCode = "", CountryYBName = "";

        /// <summary>
        ///     医院等级
        /// </summary>
        public string HospLevel { get; set; }

        /// <summary>
        ///     参保人姓名
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        ///     医院内部编码
        /// </summary>
        public string Code { get; set; }

        /// <summary>
        ///     项目价格
        /// </summary>
        public string Price { get; set; }

        /// <summary>
        ///     拼音码
        /// </summary>
        public string PyCode { get; set; }

        /// <summary>
        ///     五笔码
        /// </summary>
        public string WbCode { get; set; }

        /// <summary>
        ///     项目规格
        /// </summary>
        public string Spec { get; set; }

        /// <summary>
        ///     项目类别
        /// </summary>
        public string Type { get; set; }

        /// <summary>
        ///     项目单位
        /// </summary>
        public string Unit { get; set; }

        /// <summary>
        ///     批准文号
        /// </summary>
        public string PZWH { get; set; }

        /// <summary>
        ///     生产企业
        /// </summary>
        public string Producer { get; set; }

        /// <summary>
        ///     医保生产企业
        /// </summary>
        public string YBProducer { get; set; }

        /// <summary>
        ///     医保项目内部编码
        /// </summary>
        public string YBCode { get; set; }

        /// <summary>
        ///     医保项目名称
        /// </summary>
        public string YBName { get; set; }

        /// <summary>
        ///     医保项目价格
        /// </summary>
        public string YBPrice { get; set; }

        /// <summary>
        ///     医保项目规格
        /// </summary>
        public string YBSpec { get; set; }

        /// <summary>
        ///     医保收费类别
        /// </summary>
        public string YBType { get; set; }

        /// <summary>
        ///     医保项目分类
        /// </summary>
        public string YBClass { get; set; }

        /// <summary>
        ///     医保批准文号
        /// </summary>
        public string YBPZWH { get; set; }

        /// <summary>
        ///     医保项目单位
        /// </summary>
        public string YBUnit { get; set; }

        /// <summary>
        ///     备注
        /// </summary>
        public string Remark { get; set; }

        /// <summary>
        ///     计费类型
        /// </summary>
        public string ChargeType { get; set; }

        /// <summary>
        ///     大包装规格
        /// </summary>
        public string BigSpec { get; set; }

        /// <summary>
        ///     大包换算数量（说明：剂型换算）
        /// </summary>
        public string BigQuantity { get; set; }

        /// <summary>
        ///     OTC（0不是1是）
        /// </summary>
        public string OTC { get; set; }

        /// <summary>
        ///     GMP（0不是1是）
        /// </summary>
        public string GMP { get; set; }

        /// <summary>
        ///     急（0不是1是）
        /// </summary>
        public string JinJi { get; set; }

        /// <summary>
        ///     上传ID
        /// </summary>
        public string UploadId { get; set; }

        /// <summary>
        ///     上传状态
        /// </summary>
        public string Status { get; set; }

        /// <summary>
        ///     自付比
        /// </summary>
        public string SelfRate { get; set; }

        /// <summary>
        ///     剂型
        /// </summary>
        public string JiXing { get; set; }

        /// <summary>
        ///     医保剂型
        /// </summary>
        public string YBJxCode { get; set; }

        /// <summary>
        ///     核心制度类型(1：定点医药机构药品信息 2：定点医药机构诊疗项目信息3：定点医药机构服务设施信息)
        /// </summary>
        public string CoreType { get; set; }

        /// <summary>
        ///     审批时间
        /// </summary>
        public string AuditDate { get; set; }

        /// <summary>
        ///     审批结果
        /// </summary>
        public string AuditResult { get; set; }

        /// <summary>
        ///     申请时间
        /// </summary>
        public string ApplyDate { get; set; }

        /// <summary>
        ///     审批备注
        /// </summary>
        public string AuditRemark { get; set; }

        /// <summary>
        /// Null means no start bound was given. The class does not require Begin to fall before
        /// End.
        /// </summary>
        public DateTime? Begin { get; set; }

        /// <summary>
        /// Null means no end bound was given.
        /// </summary>
        public DateTime? End { get; set; }

        /// <summary>
        ///     是否省增
        /// </summary>
        public string Rc3 { get; set; }

        /// <summary>
        ///     中文商品名
        /// </summary>
        public string Rc18 { get; set; }
    }
}
