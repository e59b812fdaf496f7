/*
 * Represents one row of the WeChat/Alipay unified-payment reconciliation file, held as key-value
 * entries in the inherited DictionaryModel store. Each property maps to one fixed uppercase key
 * and goes through the base class's typed accessors. GetString serves most fields, GetDateTime the
 * transaction date and GetBool the insert flag, with SetValue(value, key) on every write. Several
 * keys (ORDER_NO, MAIN_ORDER_NO, PAY_TYPE, IS_NOT_EXISTS) are the same strings the other payment
 * models in this namespace use.
 */
using System;
using System.Web;

using RenneZa.Common.Model;

namespace RenneZa.ThirdParty.Interface.Pay.Model
{
    /// <summary>
    ///微信支付宝统一支付对账文件
    /// </summary>
    public class ThirdPayWeChatCompare : DictionaryModel
    {
        /// <summary>
        /// 商户号
        /// </summary>
        public string Mercode
        {
            get
            {
                return GetString("MERCODE");
            }
            // Setters here are public, unlike in GznxCompareDifferent, so any caller can fill a
            // row, for example while reading a reconciliation file.
            set
            {
                SetValue(value, "MERCODE");
            }
        }

        /// <summary>
        /// 订单号
        /// </summary>
        public string OrderNo
        {
            get
            {
                // ORDER_NO is the same key GznxCompareDifferent uses for its OrderNo.
                return GetString("ORDER_NO");
            }
            set
            {
                SetValue(value, "ORDER_NO");
            }
        }

        /// <summary>
        /// 定位单号
        /// </summary>
        public string MainOrderNo
        {
            get
            {
                // MAIN_ORDER_NO is shared with ThirdPayWeChatHisRecord and GznxCompareDifferent,
                // so all three models keep this number under one column name.
                return GetString("MAIN_ORDER_NO");
            }
            set
            {
                SetValue(value, "MAIN_ORDER_NO");
            }
        }

        /// <summary>
        /// 支付来源渠道
        /// </summary>
        public string PayChannel
        {
            get
            {
                return GetString("PAY_CHANNEL");
            }
            set
            {
                SetValue(value, "PAY_CHANNEL");
            }
        }

        /// <summary>
        /// 支付方式类型
        /// </summary>
        public string PayType
        {
            get
            {
                return GetString("PAY_TYPE");
            }
            set
            {
                SetValue(value, "PAY_TYPE");
            }
        }

        /// <summary>
        /// 交易日期
        /// </summary>
        public DateTime TransDate
        {
            get
            {
                // This is the only typed date in the model: it is read through GetDateTime and
                // written as a DateTime, while CompareDate below stays a string, so the two dates
                // need different handling.
                return GetDateTime("TRANS_DATE");
            }
            set
            {
                SetValue(value, "TRANS_DATE");
            }
        }

        /// <summary>
        /// 交易金额
        /// </summary>
        public string TransAmount
        {
            get
            {
                // TransAmount, ServiceCharge, PayAmount, JfAmount and Settlement are all kept as
                // strings, so any sum or difference between them must parse the text first.
                return GetString("TRANS_AMOUNT");
            }
            set
            {
                SetValue(value, "TRANS_AMOUNT");
            }
        }

        /// <summary>
        /// 手续费
        /// </summary>
        public string ServiceCharge
        {
            get
            {
                return GetString("SERVICE_CHARGE");
            }
            set
            {
                SetValue(value, "SERVICE_CHARGE");
            }
        }

        /// <summary>
        /// 实付金额
        /// </summary>
        public string PayAmount
        {
            get
            {
                return GetString("PAY_AMOUNT");
            }
            set
            {
                SetValue(value, "PAY_AMOUNT");
            }
        }

        /// <summary>
        /// 对方积分抵用或优惠金额
        /// </summary>
        public string JfAmount
        {
            get
            {
                return GetString("JF_AMOUNT");
            }
            set
            {
                SetValue(value, "JF_AMOUNT");
            }
        }

        /// <summary>
        /// 结算金额
        /// </summary>
        public string Settlement
        {
            get
            {
                return GetString("SETTLEMENT");
            }
            set
            {
                SetValue(value, "SETTLEMENT");
            }
        }

        /// <summary>
        /// 对账日期
        /// </summary>
        public string CompareDate
        {
            get
            {
                return GetString("COMPARE_DATE");
            }
            set
            {
                SetValue(value, "COMPARE_DATE");
            }
        }

        /// <summary>
        /// 是否需要新增
        /// </summary>
        public bool IsNotExists
        {
            get
            {
                // Read through GetBool under IS_NOT_EXISTS, the same key ThirdPayWeChatHisRecord
                // uses for its flag of the same name.
                return GetBool("IS_NOT_EXISTS");
            }
            set
            {
                SetValue(value, "IS_NOT_EXISTS");
            }
        }
    }
}
