/*
 * Models one third-party payment order as named values kept in the DictionaryModel base instead of
 * in backing fields. Each getter reads its value through a typed base accessor under a string key
 * equal to the property name, and each setter passes the value to SetValue under that same key.
 * The base store is therefore the only state the properties share. Every property carries
 * JsonProperty, so all of them are serialized by Newtonsoft.Json, and only CreateDate goes through
 * a custom converter.
 */
using System;
using Newtonsoft.Json;
using RenneZa.Common.Model;

namespace RenneZa.His.Models.Db
{
    /// <summary>
    /// GetString, GetInt, GetLong, GetDateTime, GetValue and SetValue all come from
    /// DictionaryModel, and the string key is the only link between a getter and its setter.
    /// </summary>
    public class ThirdPayGznxHisRecord : DictionaryModel
    {
        /// <summary>
        /// 自增长ID
        /// </summary>
        [JsonProperty]
        public long Id
        {
            // Getter and setter must use the same key, "Id". If the two differed, the getter would
            // read a key that the setter never wrote.
            get
            {
                return GetLong("Id");
            }
            set
            {
                SetValue(value, "Id");
            }
        }
        /// <summary>
        /// 医院编码
        /// </summary>
        [JsonProperty]
        public string HospitalCode
        {
            get
            {
                return GetString("HospitalCode");
            }
            set
            {
                SetValue(value, "HospitalCode");
            }
        }
        /// <summary>
        /// 患者ID
        /// </summary>
        [JsonProperty]
        public string PatientCode
        {
            get
            {
                return GetString("PatientCode");
            }
            set
            {
                SetValue(value, "PatientCode");
            }
        }
        /// <summary>
        /// 患者名字
        /// </summary>
        [JsonProperty]
        public string PatientName
        {
            get
            {
                return GetString("PatientName");
            }
            set
            {
                SetValue(value, "PatientName");
            }
        }
        /// <summary>
        /// 患者类型：门诊、住院
        /// </summary>
        [JsonProperty]
        public string PatientType
        {
            get
            {
                return GetString("PatientType");
            }
            set
            {
                SetValue(value, "PatientType");
            }
        }
        /// <summary>
        /// 订单总金额
        /// </summary>
        [JsonProperty]
        public int TotalFare
        {
            get
            {
                // TotalFare is a plain int read through GetInt, while the channel amounts below
                // are nullable and read by casting the raw stored object.
                return GetInt("TotalFare");
            }
            set
            {
                SetValue(value, "TotalFare");
            }
        }
        /// <summary>
        /// 支付项目
        /// </summary>
        [JsonProperty]
        public string OrderInfo
        {
            get
            {
                return GetString("OrderInfo");
            }
            set
            {
                SetValue(value, "OrderInfo");
            }
        }
        //订单日期yyyyMMdd
        [JsonProperty]
        public string OrderDate
        {
            get
            {
                return GetString("OrderDate");
            }
            set
            {
                SetValue(value, "OrderDate");
            }
        }
        //订单时间HHmmss
        [JsonProperty]
        public string OrderTime
        {
            get
            {
                return GetString("OrderTime");
            }
            set
            {
                SetValue(value, "OrderTime");
            }
        }
        /// <summary>
        /// 关联的主单号
        /// </summary>
        [JsonProperty]
        public string MainOrderNo
        {
            get
            {
                return GetString("MainOrderNo");
            }
            set
            {
                SetValue(value, "MainOrderNo");
            }
        }
        /// <summary>
        /// 互联网医院号
        /// </summary>
        [JsonProperty]
        public string ChannelPayNo
        {
            get
            {
                return GetString("ChannelPayNo");
            }
            set
            {
                SetValue(value, "ChannelPayNo");
            }
        }
        /// <summary>
        /// 互联网医院订单号
        /// </summary>
        [JsonProperty]
        public string ChannelOrderNo
        {
            get
            {
                return GetString("ChannelOrderNo");
            }
            set
            {
                SetValue(value, "ChannelOrderNo");
            }
        }
        /// <summary>
        /// 互联网医院支付类型 e.g.:‘zfbpay’、‘wxpay’
        /// </summary>
        [JsonProperty]
        public string ChannelPayType
        {
            get
            {
                return GetString("ChannelPayType");
            }
            set
            {
                SetValue(value, "ChannelPayType");
            }
        }
        /// <summary>
        /// 互联网医院支付金额
        /// </summary>
        [JsonProperty]
        public int? ChannelPayAmt
        {
            get
            {
                // Casting the object from GetValue to int? unboxes it: a stored null gives null
                // and a boxed int gives its value, but a value boxed as another type, such as
                // long, throws InvalidCastException. Only an int or null may sit under this key,
                // which the int? setter itself guarantees.
                return (int?)GetValue("ChannelPayAmt");
            }
            set
            {
                SetValue(value, "ChannelPayAmt");
            }
        }
        /// <summary>
        /// 互联网医院实付金额
        /// </summary>
        [JsonProperty]
        public int? ChannelRealPayAmt
        {
            get
            {
                // Same unboxing rule as ChannelPayAmt: only a boxed int or null under this key can
                // be read back.
                return (int?)GetValue("ChannelRealPayAmt");
            }
            set
            {
                SetValue(value, "ChannelRealPayAmt");
            }
        }
        //互联网医院支付时间
        [JsonProperty]
        public string ChannleTransDate
        {
            get
            {
                // Both accessors use the key "ChannleTransDate" exactly as the property is
                // spelled, so any lookup by key must match it character for character.
                return GetString("ChannleTransDate");
            }
            set
            {
                SetValue(value, "ChannleTransDate");
            }
        }
        /// <summary>
        /// 订单状态
        /// 1 = 请求调用prePay接口，但仍未收到返回，已经发送支付请求
        /// 2 = 预支付成功，支付请求已发送 ， 待支付
        // 3 = 支付成功
        // 4 = 支付失败
        // 5 = 预支付失败，请求已返回对方确定未受理
        // 6 = 手工取消
        // 7 = 自动撤销
        // 8 = 患者申请退款
        // 9 = 已退款
        // 11 = 打印成功
        // 12 = 退药上传his成功
        // 13 = 领药成功
        // 14 = 取药失败
        /// </summary>
        [JsonProperty]
        public int OrderStatus
        {
            get
            {
                // The setter accepts any int, and nothing in the model limits OrderStatus to the
                // codes listed in the summary.
                return GetInt("OrderStatus");
            }
            set
            {
                SetValue(value, "OrderStatus");
            }
        }

        /// <summary>
        /// JavaDateTimeConvert replaces Newtonsoft's default DateTime handling for this property
        /// only, and every other property uses the default conversion for its type.
        /// </summary>
        [JsonConverter(typeof(RenneZa.Common.Converter.JavaDateTimeConvert))]
        [JsonProperty]
        public DateTime CreateDate
        {
            get
            {
                // The property type is a non-nullable DateTime, so it cannot report a missing
                // creation date as null.
                return GetDateTime("CreateDate");
            }
            set
            {
                SetValue(value, "CreateDate");
            }
        }
        /// <summary>
        /// 请求调用预支付接口次数，当调用预下单接口返回系统异常、支付宝接口鉴权验签失败、his系统繁忙错误等可重试的错误时+1
        /// </summary>
        [JsonProperty]
        public int RequestCount
        {
            get
            {
                return GetInt("RequestCount");
            }
            set
            {
                // The model does no counting of its own. An increment is a read followed by a
                // write, for example reading 2 and writing 3 back under the same key.
                SetValue(value, "RequestCount");
            }
        }
        /// <summary>
        /// 操作用户
        /// </summary>
        [JsonProperty]
        public string CreateUser
        {
            get
            {
                return GetString("CreateUser");
            }
            set
            {
                SetValue(value, "CreateUser");
            }
        }
        /// <summary>
        /// 银联退款支付状态： 1支付成功 2未知(系统繁忙) 3系统验证签名失败 
        /// </summary>
        [JsonProperty]
        public string PayStatus
        {
            get
            {
                // The codes in the summary are held as text, so they compare as strings such as
                // "1", not as ints.
                return GetString("PayStatus");
            }
            set
            {
                SetValue(value, "PayStatus");
            }
        }
        /// <summary>
        /// 银联退款退款订单号
        /// </summary>
        [JsonProperty]
        public long? BackOrderNo
        {
            get
            {
                // Casting to long? unboxes, so only a boxed long or null can be read back, and a
                // value boxed as int would throw InvalidCastException.
                return (long?)GetValue("BackOrderNo");
            }
            set
            {
                SetValue(value, "BackOrderNo");
            }
        }
    }
}
