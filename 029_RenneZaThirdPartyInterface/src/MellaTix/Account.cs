/*
 * Maps one account record to and from XML through XmlSerializer. Each property is bound to a
 * camel-case element name. The nested detail entries go inside an accountDetailList wrapper, with
 * one AccountDetail element per item. The serializer runs this constructor before it fills in
 * elements, so any string element missing from the input stays an empty string rather than null.
 * The amount fields are nullable decimals that start out null, so an amount that was never set can
 * be told apart from a real zero.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace RenneZa.ThirdParty.Interface.MellaTix
{
    /// <summary>
    /// 账户对象
    /// </summary>
    [XmlRootAttribute("Account")]
    public class Account
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public Account()
        {
            // Every string property starts as an empty string instead of null. Callers can
            // therefore compare, trim or concatenate any field of a new or partly filled Account
            // without first checking for null.
            this.Id = string.Empty;
            this.Seq = string.Empty;
            this.TypeCode = string.Empty;
            this.Type = string.Empty;
            this.RegiSerialNo = string.Empty;
            this.SerialNo = string.Empty;
            this.PatiId = string.Empty;
            this.ReturnFlag = string.Empty;
            this.FeeUserId = string.Empty;
            this.FeeUserName = string.Empty;
            // FeeDate and CancelDate are held as plain text. Whatever format the XML carries
            // passes through unchanged, and no date parsing or validation happens in this class.
            this.FeeDate = string.Empty;
            this.CancelUserId = string.Empty;
            this.CancelUserName = string.Empty;
            this.CancelDate = string.Empty;
            this.OrigAccountId = string.Empty;
            this.RekId = string.Empty;
            // The nullable amount properties (AmountTotal, AmountPayment, AmountAccount,
            // DiscountAmount, MalingAmount) are not set here. They stay null until a value is
            // assigned or read from the XML, so code using them must handle the null case.
            this.OrgCode = string.Empty;
            // The detail list starts empty rather than null. A newly built Account can take
            // details through Add straight away, and a loop over an account with no details runs
            // zero times instead of failing.
            this.AccountDetailList = new List<AccountDetail>();
        }

        /// <summary>
        /// 账户ID
        /// </summary>
        [XmlElement("id")]
        public string Id { get; set; }

        /// <summary>
        /// 操作顺序
        /// </summary>
        [XmlElement("seq")]
        public string Seq { get; set; }

        /// <summary>
        /// 类型代码
        /// </summary>
        [XmlElement("typeCode")]
        public string TypeCode { get; set; }

        /// <summary>
        /// 类型描述
        /// </summary>
        [XmlElement("type")]
        public string Type { get; set; }

        /// <summary>
        /// 挂号流水号
        /// </summary>
        [XmlElement("regiSerialNo")]
        public string RegiSerialNo { get; set; }

        /// <summary>
        /// 账户/结算流水号
        /// </summary>
        [XmlElement("serialNo")]
        public string SerialNo { get; set; }

        /// <summary>
        /// 患者ID
        /// </summary>
        [XmlElement("patiId")]
        public string PatiId { get; set; }

        /// <summary>
        /// 账户总金额
        /// </summary>
        [XmlElement("amountTotal")]
        public decimal? AmountTotal { get; set; }

        /// <summary>
        /// 交易金额
        /// </summary>
        [XmlElement("amountPayment")]
        public decimal? AmountPayment { get; set; }

        /// <summary>
        /// 账户支出金额
        /// </summary>
        [XmlElement("amountAccount")]
        public decimal? AmountAccount { get; set; }

        /// <summary>
        /// 退费标识
        /// </summary>
        [XmlElement("returnFlag")]
        public string ReturnFlag { get; set; }

        /// <summary>
        /// 收费员ID
        /// </summary>
        [XmlElement("feeUserId")]
        public string FeeUserId { get; set; }

        /// <summary>
        /// 收费员姓名
        /// </summary>
        [XmlElement("feeUserName")]
        public string FeeUserName { get; set; }

        /// <summary>
        /// 收费日期
        /// </summary>
        [XmlElement("feeDate")]
        public string FeeDate { get; set; }

        /// <summary>
        /// 退费员ID
        /// </summary>
        [XmlElement("cancelUserId")]
        public string CancelUserId { get; set; }

        /// <summary>
        /// 退费员姓名
        /// </summary>
        [XmlElement("cancelUserName")]
        public string CancelUserName { get; set; }

        /// <summary>
        /// 退费日期
        /// </summary>
        [XmlElement("cancelDate")]
        public string CancelDate { get; set; }

        /// <summary>
        /// 全退对应账户ID
        /// </summary>
        [XmlElement("origAccountId")]
        public string OrigAccountId { get; set; }

        /// <summary>
        /// 原前置机id
        /// </summary>
        [XmlElement("rekId")]
        public string RekId { get; set; }

        /// <summary>
        /// 机构代码
        /// </summary>
        [XmlElement("orgCode")]
        public string OrgCode { get; set; }

        /// <summary>
        /// 优惠金额
        /// </summary>
        [XmlElement("discountAmount")]
        public decimal? DiscountAmount { get; set; }

        /// <summary>
        /// 找零金额
        /// </summary>
        [XmlElement("malingAmount")]
        public decimal? MalingAmount { get; set; }

        /// <summary>
        /// 账户明细列表
        /// </summary>
        [XmlArray("accountDetailList"), XmlArrayItem("AccountDetail")]
        public List<AccountDetail> AccountDetailList { get; set; }
    }
}
