/*
 * Holds one medical order as a plain data object for XML exchange through XmlSerializer. Each
 * public property is read and written as a child element under the lower-camel name given in its
 * XmlElement attribute. The item collection is wrapped in an orderItemList element, with one
 * OrderItem element per entry. The constructor gives every property a non-null starting value, so
 * a new order serializes with all its elements present, and a deserialized order keeps those
 * defaults for any element the incoming XML lacks. Every field except the item list is plain text,
 * including dates, flags and counts, so no parsing or validation happens here.
 */
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using RenneZa.ThirdParty.Api;

namespace RenneZa.ThirdParty.Interface.MellaTix
{
    /// <summary>
    /// 医嘱信息
    /// </summary>
    public class Order
    {
        /// <summary>
        /// 默认构造函数
        /// </summary>
        public Order()
        {
            // XmlSerializer leaves out an element whose string property is null but writes an
            // empty element for string.Empty, so starting each field empty makes the output carry
            // the full element set before any value is assigned. XmlSerializer also calls this
            // parameterless constructor when reading, so elements that are absent come back as
            // empty strings rather than null.
            Id = string.Empty;
            SerialNo = string.Empty;
            // The XmlElement strings, not the property names, fix the XML layout. Renaming a
            // property such as PatiId leaves the wire format unchanged, while editing its
            // attribute string changes the element the other side must read.
            PatiId = string.Empty;
            RecipeTypeCode = string.Empty;
            RecipeType = string.Empty;
            // The start date-time stays a string in whatever format the sender uses. Callers that
            // need a date must parse it themselves, and an unset order yields an empty string,
            // which a strict parse would reject.
            OrdDate = string.Empty;
            OrdName = string.Empty;
            TimesQuantity = string.Empty;
            OrderTypeCode = string.Empty;
            OrdType = string.Empty;
            InputEmpId = string.Empty;
            InputEmpName = string.Empty;
            DoctEmpId = string.Empty;
            DoctEmpName = string.Empty;
            CanceEmpId = string.Empty;
            // Cancellation fields start empty like the rest, so an empty CancelDate or CanceEmpId
            // is what an order that was never voided looks like after a round trip through XML.
            CancelDate = string.Empty;
            CancelTypeCode = string.Empty;
            RekStatus = string.Empty;
            // Status fields such as Executed, RekStatus and IsApply are free text, not booleans.
            // Any coding of their values is left to the two ends of the exchange.
            Executed = string.Empty;
            ExecDeptCode = string.Empty;
            ExecDeptname = string.Empty;
            OrgCode = string.Empty;
            OrdDeptCode = string.Empty;
            OrdDeptName = string.Empty;
            Note = string.Empty;
            IsApply = string.Empty;
            ApplyId = string.Empty;
            CancelOrdId = string.Empty;
            CreateWay = string.Empty;
            Content = string.Empty;
            AgentDecoction = string.Empty;
            TakingRequirement = string.Empty;
            Contraindication = string.Empty;
            // Days of validity are text too, so an empty value here is not zero and must be
            // checked before any numeric conversion.
            ValidityDays = string.Empty;
            // The list starts empty rather than null, so callers can add items without a null
            // check. Serialization then writes an empty orderItemList wrapper instead of dropping
            // the element.
            OrderItemList = new List<OrderItem>();
        }

        #region 默认属性

        /// <summary>
        /// 医嘱ID
        /// </summary>
        [XmlElement("id")]
        public string Id { get; set; }

        /// <summary>
        /// 医嘱序号
        /// </summary>
        [XmlElement("serialNo")]
        public string SerialNo { get; set; }

        /// <summary>
        /// 处方对应的患者ID
        /// </summary>
        [XmlElement("patiId")]
        public string PatiId { get; set; }

        /// <summary>
        /// 处方类型代码
        /// </summary>
        [XmlElement("recipeTypeCode")]
        public string RecipeTypeCode { get; set; }

        /// <summary>
        /// 处方类型
        /// </summary>
        [XmlElement("recipeType")]
        public string RecipeType { get; set; }

        /// <summary>
        /// 医嘱开始日期时间
        /// </summary>
        [XmlElement("ordDate")]
        public string OrdDate { get; set; }

        /// <summary>
        /// 医嘱名称
        /// </summary>
        [XmlElement("ordName")]
        public string OrdName { get; set; }

        /// <summary>
        /// 用药频次名称
        /// </summary>
        [XmlElement("timesQuantity")]
        public string TimesQuantity { get; set; }

        /// <summary>
        /// 医嘱类型代码
        /// </summary>
        [XmlElement("orderTypeCode")]
        public string OrderTypeCode { get; set; }

        /// <summary>
        /// 医嘱类型
        /// </summary>
        [XmlElement("ordType")]
        public string OrdType { get; set; }

        /// <summary>
        /// 医嘱录入人工号
        /// </summary>
        [XmlElement("inputEmpId")]
        public string InputEmpId { get; set; }

        /// <summary>
        /// 医嘱录入人姓名
        /// </summary>
        [XmlElement("inputEmpName")]
        public string InputEmpName { get; set; }

        /// <summary>
        /// 开单医生工号
        /// </summary>
        [XmlElement("doctEmpId")]
        public string DoctEmpId { get; set; }

        /// <summary>
        /// 开单医生姓名
        /// </summary>
        [XmlElement("doctEmpName")]
        public string DoctEmpName { get; set; }

        /// <summary>
        /// 医嘱作废人工号
        /// </summary>
        [XmlElement("canceEmpId")]
        public string CanceEmpId { get; set; }

        /// <summary>
        /// 医嘱作废时间
        /// </summary>
        [XmlElement("cancelDate")]
        public string CancelDate { get; set; }

        /// <summary>
        /// 医嘱作废理由代码
        /// </summary>
        [XmlElement("cancelTypeCode")]
        public string CancelTypeCode { get; set; }

        /// <summary>
        /// 是否停止
        /// </summary>
        [XmlElement("rekStatus")]
        public string RekStatus { get; set; }

        /// <summary>
        /// 医嘱执行情况
        /// </summary>
        [XmlElement("executed")]
        public string Executed { get; set; }

        /// <summary>
        /// 执行科室代码
        /// </summary>
        [XmlElement("execDeptCode")]
        public string ExecDeptCode { get; set; }

        /// <summary>
        /// 执行科室名称
        /// </summary>
        [XmlElement("execDeptname")]
        public string ExecDeptname { get; set; }

        /// <summary>
        /// 机构编码
        /// </summary>
        [XmlElement("orgCode")]
        public string OrgCode { get; set; }

        /// <summary>
        /// 开单科室编码
        /// </summary>
        [XmlElement("ordDeptCode")]
        public string OrdDeptCode { get; set; }

        /// <summary>
        /// 开单科室名称
        /// </summary>
        [XmlElement("ordDeptName")]
        public string OrdDeptName { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        [XmlElement("note")]
        public string Note { get; set; }

        /// <summary>
        /// 是否院内申请
        /// </summary>
        [XmlElement("isApply")]
        public string IsApply { get; set; }

        /// <summary>
        /// 申请单号id
        /// </summary>
        [XmlElement("applyId")]
        public string ApplyId { get; set; }

        /// <summary>
        /// 作废医嘱ID
        /// </summary>
        [XmlElement("cancelOrdId")]
        public string CancelOrdId { get; set; }

        /// <summary>
        /// 处方创建方式
        /// </summary>
        [XmlElement("createWay")]
        public string CreateWay { get; set; }

        /// <summary>
        /// 中药处方的药味信息
        /// </summary>
        [XmlElement("content")]
        public string Content { get; set; }

        /// <summary>
        /// 中药代煎标记
        /// </summary>
        [XmlElement("agentDecoction")]
        public string AgentDecoction { get; set; }

        /// <summary>
        /// 服药说明
        /// </summary>
        [XmlElement("takingRequirement")]
        public string TakingRequirement { get; set; }

        /// <summary>
        /// 禁忌
        /// </summary>
        [XmlElement("contraindication")]
        public string Contraindication { get; set; }

        /// <summary>
        /// 处方有效天数
        /// </summary>
        [XmlElement("validityDays")]
        public string ValidityDays { get; set; }

        /// <summary>
        /// 医嘱项集合
        /// </summary>
        [XmlArray("orderItemList")]
        [XmlArrayItem("OrderItem")]
        public List<OrderItem> OrderItemList { get; set; }

        #endregion
    }
}
