/*
 * Holds one row of the unified-payment reconciliation exceptions as key-value entries in the
 * inherited DictionaryModel store. Each property reads its column through GetString and writes
 * through SetValue(value, key), so the uppercase key string decides where a value lives, not the
 * property name. Every setter is internal, so code outside this assembly can read these records
 * but cannot fill them.
 */
using System.Web;

using RenneZa.Common.Model;

namespace RenneZa.ThirdParty.Interface.Pay.Model
{
    /// <summary>
    ///贵阳农信统一支付对账异常数据记录
    /// </summary>
    public class GznxCompareDifferent : DictionaryModel
    {
        /// <summary>
        /// 订单号
        /// </summary>
        public string OrderNo
        {
            get
            {
                return GetString("ORDER_NO");
            }
            // Only this assembly can assign the order number; ORDER_NO is also the key
            // ThirdPayWeChatCompare uses for its OrderNo.
            internal set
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
                return GetString("MAIN_ORDER_NO");
            }
            internal set
            {
                SetValue(value, "MAIN_ORDER_NO");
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
            internal set
            {
                SetValue(value, "PAY_TYPE");
            }
        }

        /// <summary>
        /// 交易日期
        /// </summary>
        public string TransDate
        {
            get
            {
                return GetString("TRANS_DATE");
            }
            internal set
            {
                SetValue(value, "TRANS_DATE");
            }
        }

        /// <summary>
        /// 金额
        /// </summary>
        public string Moeny
        {
            get
            {
                // Stored and read under the key MONEY whatever the property is called, so renaming
                // the property does not move the data; the amount stays a string and is never
                // parsed here.
                return GetString("MONEY");
            }
            internal set
            {
                SetValue(value, "MONEY");
            }
        }

        /// <summary>
        /// 说明
        /// </summary>
        public string ManyInfo
        {
            get
            {
                return GetString("MANY_INFO");
            }
            internal set
            {
                SetValue(value, "MANY_INFO");
            }
        }

        /// <summary>
        /// 支付状态：01未支付、02已支付、03支付失败、04已取消、05已退款、06已退货
        /// </summary>
        public string PayStatus
        {
            get
            {
                // Status codes are two-digit strings, so compare against "02" rather than "2" or
                // an integer.
                return GetString("PAY_STATUS");
            }
            internal set
            {
                SetValue(value, "PAY_STATUS");
            }
        }
    }
}
