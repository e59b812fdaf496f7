/*
 * Holds one reconciliation row as named entries in the DictionaryModel base class. Each property
 * reads its value through GetString, GetDateTime or GetBool and writes it through SetValue. Both
 * calls use a string literal that matches the property name. TransDate is the only DateTime entry.
 * Amounts and CompareDate are kept as strings, so nothing here parses or checks them. JfAmount and
 * Settlement share a doc comment but are stored under separate keys.
 */
using System;
using RenneZa.Common.Model;

namespace RenneZa.ThirdParty.Interface.Pay.Model
{
    /// <summary>
    ///  对账记录
    /// </summary>
    public class ThirdPayGznxCompare : DictionaryModel
    {
        /// <summary>
        /// 商户号
        /// </summary>
        public string Mercode { get => GetString("Mercode"); set => SetValue(value, "Mercode"); }
        /// <summary>
        /// 订单号
        /// </summary>
        public string OrderNo { get => GetString("OrderNo"); set => SetValue(value, "OrderNo"); }
        /// <summary>
        /// 主订单号
        /// </summary>
        public string MainOrderNo { get => GetString("MainOrderNo"); set => SetValue(value, "MainOrderNo"); }
        /// <summary>
        /// 支付渠道
        /// </summary>
        public string PayChannel { get => GetString("PayChannel"); set => SetValue(value, "PayChannel"); }
        /// <summary>
        /// 支付方式
        /// </summary>
        public string PayType { get => GetString("PayType"); set => SetValue(value, "PayType"); }
        /// <summary>
        /// 交易时间
        /// </summary>
        public DateTime TransDate { get => GetDateTime("TransDate"); set => SetValue(value, "TransDate"); }
        /// <summary>
        /// 交易金额
        /// </summary>
        public string TransAmount { get => GetString("TransAmount"); set => SetValue(value, "TransAmount"); }
        /// <summary>
        /// 手续费金额
        /// </summary>
        public string ServiceCharge { get => GetString("ServiceCharge"); set => SetValue(value, "ServiceCharge"); }
        /// <summary>
        /// 会员卡下单金额
        /// </summary>
        public string PayAmount { get => GetString("PayAmount"); set => SetValue(value, "PayAmount"); }
        /// <summary>
        /// 结算金额
        /// </summary>
        public string JfAmount { get => GetString("JfAmount"); set => SetValue(value, "JfAmount"); }
        /// <summary>
        /// 结算金额
        /// </summary>
        public string Settlement { get => GetString("Settlement"); set => SetValue(value, "Settlement"); }
        /// <summary>
        /// 对账日期
        /// </summary>
        public string CompareDate { get => GetString("CompareDate"); set => SetValue(value, "CompareDate"); }
        /// <summary>
        /// 对账标志
        /// </summary>
        public bool IsNotExists { get => GetBool("IsNotExists"); set => SetValue(value, "IsNotExists"); }

        /// <summary>
        /// The constructor is empty, so a new instance has no entries of its own. All of its state
        /// comes from the property setters, which can be called one by one or from an object
        /// initializer. The getters then read back whatever SetValue stored under each key.
        /// </summary>
        public ThirdPayGznxCompare() { }
    }
}
