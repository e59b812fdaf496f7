/*
 * Holds one of our own third-party payment records as key/value entries in the DictionaryModel
 * base class. Every property reads with GetString, GetInt or GetBool and writes with SetValue. The
 * key is a string literal equal to the property name, not nameof. If a property is renamed without
 * changing its key, or the other way round, values stored under the old key are no longer read
 * back. The misspelled ChannleTransDate key must also stay exactly as written. TotalFare and
 * OrderStatus are ints. OrderStatus and PayStatus have the same doc comment but are separate keys,
 * one int and one string. OrderInfo stores JSON text as a plain string that this class never
 * parses. Channel amounts and times are strings.
 */
using RenneZa.Common.Model;

namespace RenneZa.ThirdParty.Interface.Pay.Model
{
    /// <summary>
    ///  第三方支付交易记录
    /// </summary>
    public class ThirdPayGznxHisRecord : DictionaryModel
    {
        /// <summary>
        /// 交易流水号(我方)
        /// </summary>
        public string Id { get => GetString("Id"); set => SetValue(value, "Id"); }
        /// <summary>
        /// 患者编号
        /// </summary>
        public string PatientCode { get => GetString("PatientCode"); set => SetValue(value, "PatientCode"); }
        /// <summary>
        /// 患者姓名
        /// </summary>
        public string PatientName { get => GetString("PatientName"); set => SetValue(value, "PatientName"); }
        /// <summary>
        /// 患者类型
        /// </summary>
        public string PatientType { get => GetString("PatientType"); set => SetValue(value, "PatientType"); }
        /// <summary>
        /// 订单总金额
        /// </summary>
        public int TotalFare { get => GetInt("TotalFare"); set => SetValue(value, "TotalFare"); }
        /// <summary>
        /// 订单信息（json串）
        /// </summary>
        public string OrderInfo { get => GetString("OrderInfo"); set => SetValue(value, "OrderInfo"); }
        /// <summary>
        /// 订单日期
        /// </summary>
        public string OrderDate { get => GetString("OrderDate"); set => SetValue(value, "OrderDate"); }
        /// <summary>
        /// 订单完成时间
        /// </summary>
        public string OrderTime { get => GetString("OrderTime"); set => SetValue(value, "OrderTime"); }
        /// <summary>
        /// 订单号
        /// </summary>
        public string MainOrderNo { get => GetString("MainOrderNo"); set => SetValue(value, "MainOrderNo"); }
        /// <summary>
        /// 支付渠道方支付流水号
        /// </summary>
        public string ChannelPayNo { get => GetString("ChannelPayNo"); set => SetValue(value, "ChannelPayNo"); }
        /// <summary>
        /// 支付渠道方订单号
        /// </summary>
        public string ChannelOrderNo { get => GetString("ChannelOrderNo"); set => SetValue(value, "ChannelOrderNo"); }
        /// <summary>
        /// 支付渠道编码
        /// </summary>
        public string ChannelPayType { get => GetString("ChannelPayType"); set => SetValue(value, "ChannelPayType"); }
        /// <summary>
        /// 支付渠道交易金额
        /// </summary>
        public string ChannelPayAmt { get => GetString("ChannelPayAmt"); set => SetValue(value, "ChannelPayAmt"); }
        /// <summary>
        /// 支付渠道实际收费金额
        /// </summary>
        public string ChannelRealPayAmt { get => GetString("ChannelRealPayAmt"); set => SetValue(value, "ChannelRealPayAmt"); }
        /// <summary>
        /// 交易渠道方交易时间
        /// </summary>
        public string ChannleTransDate { get => GetString("ChannleTransDate"); set => SetValue(value, "ChannleTransDate"); }
        /// <summary>
        /// 交易状态
        /// </summary>
        public int OrderStatus { get => GetInt("OrderStatus"); set => SetValue(value, "OrderStatus"); }
        /// <summary>
        /// 交易发起人
        /// </summary>
        public string CreateUser { get => GetString("CreateUser"); set => SetValue(value, "CreateUser"); }
        /// <summary>
        /// 交易状态
        /// </summary>
        public string PayStatus { get => GetString("PayStatus"); set => SetValue(value, "PayStatus"); }
        /// <summary>
        /// 对账标志
        /// </summary>
        public bool IsNotExists { get => GetBool("IsNotExists"); set => SetValue(value, "IsNotExists"); }

        /// <summary>
        /// The parameterless constructor adds no state. The record gets its content only through
        /// its property setters, so it can be filled field by field after it is created.
        /// </summary>
        public ThirdPayGznxHisRecord() { }
    }
}
