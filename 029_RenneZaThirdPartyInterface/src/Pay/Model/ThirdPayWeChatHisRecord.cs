/*
 * Models one HIS-side order for WeChat/Alipay unified payment as key-value entries in the
 * inherited DictionaryModel store, with public setters. It pairs the hospital's own order data
 * (patient, fee, barcode string, order date and time, order number) with the values the payment
 * channel returned (institution number, channel order number, pay type, amounts, time). Each
 * property maps to one uppercase key through GetString, GetInt or GetBool, with SetValue(value,
 * key) on every write. The MAIN_ORDER_NO, PAY_STATUS and IS_NOT_EXISTS keys match those in the
 * reconciliation and exception models.
 */
using System.Web;

using RenneZa.Common.Model;

namespace RenneZa.ThirdParty.Interface.Pay.Model
{
    /// <summary>
    ///微信支付宝统一支付HIS记录
    /// </summary>
    public class ThirdPayWeChatHisRecord : DictionaryModel
    {
        /// <summary>
        /// 索引ID
        /// </summary>
        public string Id
        {
            get
            {
                // The index ID is kept as a string under the key ID, even if it holds digits.
                return GetString("ID");
            }
            set
            {
                SetValue(value, "ID");
            }
        }

        /// <summary>
        /// 患者号
        /// </summary>
        public string PatientCode
        {
            get
            {
                return GetString("PATIENT_CODE");
            }
            set
            {
                SetValue(value, "PATIENT_CODE");
            }
        }

        /// <summary>
        /// 姓名
        /// </summary>
        public string PatientName
        {
            get
            {
                return GetString("PATIENT_NAME");
            }
            set
            {
                SetValue(value, "PATIENT_NAME");
            }
        }

        /// <summary>
        /// 患者类型
        /// </summary>
        public string PatientType
        {
            get
            {
                return GetString("PATIENT_TYPE");
            }
            set
            {
                SetValue(value, "PATIENT_TYPE");
            }
        }

        /// <summary>
        /// 总费用
        /// </summary>
        public int TotalFare
        {
            get
            {
                // The total fee is an int through GetInt, while ChannelPayAmt and
                // ChannelRealPayAmt are strings. A comparison between the HIS fee and the channel
                // amount needs a parse and agreement on units first.
                return GetInt("TOTAL_FARE");
            }
            set
            {
                SetValue(value, "TOTAL_FARE");
            }
        }

        /// <summary>
        /// 条码串
        /// </summary>
        public string OrderInfo
        {
            get
            {
                return GetString("ORDER_INFO");
            }
            set
            {
                SetValue(value, "ORDER_INFO");
            }
        }

        /// <summary>
        /// 下单日期
        /// </summary>
        public string OrderDate
        {
            get
            {
                // Date and time of ordering are two separate strings under ORDER_DATE and
                // ORDER_TIME. Nothing here joins them into one value.
                return GetString("ORDER_DATE");
            }
            set
            {
                SetValue(value, "ORDER_DATE");
            }
        }

        /// <summary>
        /// 下单时间
        /// </summary>
        public string OrderTime
        {
            get
            {
                return GetString("ORDER_TIME");
            }
            set
            {
                SetValue(value, "ORDER_TIME");
            }
        }

        /// <summary>
        /// 订单号
        /// </summary>
        public string MainOrderNo
        {
            get
            {
                // MAIN_ORDER_NO is the same key the reconciliation and exception models use. This
                // is the local order number, distinct from ChannelOrderNo below.
                return GetString("MAIN_ORDER_NO");
            }
            set
            {
                SetValue(value, "MAIN_ORDER_NO");
            }
        }

        /// <summary>
        /// 支付返回的机构号
        /// </summary>
        public string ChannelPayNo
        {
            get
            {
                return GetString("CHANNEL_PAY_NO");
            }
            set
            {
                SetValue(value, "CHANNEL_PAY_NO");
            }
        }

        /// <summary>
        /// 支付返回的订单号
        /// </summary>
        public string ChannelOrderNo
        {
            get
            {
                // This is the order number the payment channel sent back. It lives under its own
                // key and is never copied into MAIN_ORDER_NO here.
                return GetString("CHANNEL_ORDER_NO");
            }
            set
            {
                SetValue(value, "CHANNEL_ORDER_NO");
            }
        }

        /// <summary>
        /// 支付配置的支付方式
        /// </summary>
        public string ChannelPayType
        {
            get
            {
                return GetString("CHANNEL_PAY_TYPE");
            }
            set
            {
                SetValue(value, "CHANNEL_PAY_TYPE");
            }
        }

        /// <summary>
        /// 支付金额
        /// </summary>
        public string ChannelPayAmt
        {
            get
            {
                // The requested and the actually paid amounts are separate string fields. They can
                // differ, so code that reconciles amounts must choose which one to use.
                return GetString("CHANNEL_PAY_AMT");
            }
            set
            {
                SetValue(value, "CHANNEL_PAY_AMT");
            }
        }

        /// <summary>
        /// 实付金额
        /// </summary>
        public string ChannelRealPayAmt
        {
            get
            {
                return GetString("CHANNEL_REAL_PAY_AMT");
            }
            set
            {
                SetValue(value, "CHANNEL_REAL_PAY_AMT");
            }
        }

        /// <summary>
        /// 支付 时间
        /// </summary>
        public string ChannleTransDate
        {
            get
            {
                // The key is CHANNEL_TRANS_DATE whatever the property is called. Mappings and
                // queries must use that key string, and the value stays an unparsed string.
                return GetString("CHANNEL_TRANS_DATE");
            }
            set
            {
                SetValue(value, "CHANNEL_TRANS_DATE");
            }
        }

        /// <summary>
        /// 订单状态
        /// </summary>
        public int OrderStatus
        {
            get
            {
                // Order status is an int through GetInt, while PayStatus below is a two-digit
                // string code. The two fields are read differently and are not interchangeable.
                return GetInt("ORDER_STATUS");
            }
            set
            {
                SetValue(value, "ORDER_STATUS");
            }
        }

        /// <summary>
        /// 操作人
        /// </summary>
        public string CreateUser
        {
            get
            {
                return GetString("CREATE_USER");
            }
            set
            {
                SetValue(value, "CREATE_USER");
            }
        }

        /// <summary>
        /// 支付状态：01未支付、02已支付、03支付失败、04已取消、05已退款、06已退货
        /// </summary>
        public string PayStatus
        {
            get
            {
                // Codes are strings such as "02" and are compared as text. This is the same
                // PAY_STATUS key that GznxCompareDifferent uses.
                return GetString("PAY_STATUS");
            }
            set
            {
                SetValue(value, "PAY_STATUS");
            }
        }

        /// <summary>
        /// 是否需要新增
        /// </summary>
        public bool IsNotExists
        {
            get
            {
                // This is the flag for whether the record needs inserting. It is read through
                // GetBool under IS_NOT_EXISTS, the same key that ThirdPayWeChatCompare uses.
                return GetBool("IS_NOT_EXISTS");
            }
            set
            {
                SetValue(value, "IS_NOT_EXISTS");
            }
        }
    }
}
