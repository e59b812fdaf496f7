using System;
using System.Text;
using RenneZa.Common.Model;
using Newtonsoft.Json;
namespace RenneZa.His.Models.Db
{
    /// <summary>
    /// 日结费用明细
    /// </summary>
    public class GyDayKnotDetail : DictionaryModel
    {

        /// <summary>
        /// [必填]序号
        /// </summary>
        [JsonProperty]
        public Int32 SerialNo { set { this.SetValue(value, "SerialNo"); } get { return this.GetInt("SerialNo"); } }
        /// <summary>
        /// [必填]记录种类 A 开销户 B 预交费 C-挂号  D-门诊结算 E-门诊退款 F-发票领用 G发票作废 N-未开销户 
        /// </summary>
        [JsonProperty]
        public String Kind { set { this.SetValue(value, "Kind"); } get { return this.GetString("Kind"); } }

        /// <summary>
        /// [必填]病人种类  1-普通门诊  0-专科  2-急诊  3-住院  X-挂号
        /// </summary>
        [JsonProperty]
        public String PatientType { set { this.SetValue(value, "PatientType"); } get { return this.GetString("PatientType"); } }
        /// <summary>
        /// [必填]经办人
        /// </summary>
        [JsonProperty]
        public Int32? Personnel { set { this.SetValue(value, "Personnel"); } get { return (Int32?)this.GetValue("Personnel"); } }
        /// <summary>
        /// [必填]本次结算金额
        /// </summary>
        [JsonProperty]
        public Decimal? SettlementMoney { set { this.SetValue(value, "SettlementMoney"); } get { return (Decimal?)this.GetValue("SettlementMoney"); } }
        /// <summary>
        /// [必填]本次结算使用预交金活期文持现金者
        /// </summary>
        [JsonProperty]
        public Decimal? SettlementAdvancePayment { set { this.SetValue(value, "SettlementAdvancePayment"); } get { return (Decimal?)this.GetValue("SettlementAdvancePayment"); } }
        /// <summary>
        /// 医保报销金额
        /// </summary>
        [JsonProperty]
        public Decimal? YbReimburse { set { this.SetValue(value, "YbReimburse"); } get { return (Decimal?)this.GetValue("YbReimburse"); } }
        /// <summary>
        /// 减免报销金额
        /// </summary>
        [JsonProperty]
        public Decimal? ReduceReimburse { set { this.SetValue(value, "ReduceReimburse"); } get { return (Decimal?)this.GetValue("ReduceReimburse"); } }
        /// <summary>
        /// 减免自负金额
        /// </summary>
        [JsonProperty]
        public Decimal? ReducePersonnel { set { this.SetValue(value, "ReducePersonnel"); } get { return (Decimal?)this.GetValue("ReducePersonnel"); } }
        /// <summary>
        /// [必填]本次结算使用预交
        /// </summary>
        [JsonProperty]
        public Decimal? Deposit { set { this.SetValue(value, "Deposit"); } get { return (Decimal?)this.GetValue("Deposit"); } }
        /// <summary>
        /// [必填]本次结算使用预交金转现金者（找零）
        /// </summary>
        [JsonProperty]
        public Decimal? SettlementRefund { set { this.SetValue(value, "SettlementRefund"); } get { return (Decimal?)this.GetValue("SettlementRefund"); } }
        /// <summary>
        /// 应交总计
        /// </summary>
        [JsonProperty]
        public Decimal? YingJiaoTotal { set { this.SetValue(value, "YingJiaoTotal"); } get { return (Decimal?)this.GetValue("YingJiaoTotal"); } }
        /// <summary>
        /// [必填]医院编码
        /// </summary>
        [JsonProperty]
        public String HospitalCode { set { this.SetValue(value, "HospitalCode"); } get { return this.GetString("HospitalCode"); } }
        /// <summary>
        /// 优惠折让
        /// </summary>
        [JsonProperty]
        public Decimal? DiscountReduction { set { this.SetValue(value, "DiscountReduction"); } get { return (Decimal?)this.GetValue("DiscountReduction"); } }
        /// <summary>
        /// 记账支付
        /// </summary>
        [JsonProperty]
        public Decimal? AccountPay { set { this.SetValue(value, "AccountPay"); } get { return (Decimal?)this.GetValue("AccountPay"); } }

        /// <summary>
        /// 微信费用
        /// </summary>
        [JsonProperty]
        public Decimal? WxFare { set { this.SetValue(value, "WxFare"); } get { return (Decimal?)this.GetValue("WxFare"); } }

        /// <summary>
        /// 支付宝费用
        /// </summary>
        [JsonProperty]
        public Decimal? ZfbFare { set { this.SetValue(value, "ZfbFare"); } get { return (Decimal?)this.GetValue("ZfbFare"); } }

        /// <summary>
        /// Pos支付费用
        /// </summary>
        [JsonProperty]
        public Decimal? PosAmount { set { this.SetValue(value, "PosAmount"); } get { return (Decimal?)this.GetValue("PosAmount"); } }
         
        /// <summary>
        /// 支票支付费用
        /// </summary>
        [JsonProperty]
        public Decimal? ChequeAmount { set { this.SetValue(value, "ChequeAmount"); } get { return (Decimal?)this.GetValue("ChequeAmount"); } }

        /// <summary>
        /// 现金支付费用
        /// </summary>
        [JsonProperty]
        public Decimal? CashAmount { set { this.SetValue(value, "CashAmount"); } get { return (Decimal?)this.GetValue("CashAmount"); } }  
        /// <summary>
        /// 预发款抵扣金额
        /// </summary>
        [JsonProperty]
        public Decimal? AdvancePaymentAmount { set { this.SetValue(value, "AdvancePaymentAmount"); } get { return (Decimal?)this.GetValue("AdvancePaymentAmount"); } }
        /// <summary>
        /// 畅通宝支付金额
        /// </summary>
        [JsonProperty]
        public Decimal? CttbAmount { set { this.SetValue(value, "CttbAmount"); } get { return (Decimal?)this.GetValue("CttbAmount"); } }
        /// <summary>
        /// 构造函数
        /// </summary>
        public GyDayKnotDetail()
            : base()
        {
             
        }

    }
}
