/*
 * Represents one row of inpatient other charges as a DictionaryModel. The class has no fields of
 * its own: each property reads and writes its value in the base class under a string key spelled
 * the same as its JSON name. Text columns go through GetString, while the amount and the two
 * timestamps go through GetValue with a nullable type. The timestamps are converted to and from
 * JSON by JavaDateTimeConvert. No setter checks or converts its value before passing it to
 * SetValue.
 */
using Newtonsoft.Json;
using System;
using System.Xml.Serialization;
using RenneZa.Common.Converter;
using RenneZa.Common.Model;

namespace RenneZa.His.Models.Db
{
    /// <summary>
    /// 住院计费_其他费用表
    /// </summary>
    public class ZyCostOther : DictionaryModel
    {
        /// <summary>
        /// 主键
        /// </summary>
        [JsonProperty("id")]
        public string Id
        {
            get
            {
                // The key used here must match the JsonProperty name and the setter's key exactly,
                // because a getter and setter with different keys would read and write different
                // entries.
                return GetString("id");
            }
            set
            {
                // SetValue takes the value first and the key second. For string properties both
                // arguments are strings, so swapping them still compiles but stores the key text
                // as data under a key named after the value.
                SetValue(value, "id");
            }
        }

        /// <summary>
        /// 医院编码
        /// </summary>
        [JsonProperty("hospital_code")]
        public string HospitalCode
        {
            get
            {
                return GetString("hospital_code");
            }
            set
            {
                SetValue(value, "hospital_code");
            }
        }

        /// <summary>
        /// 病人挂号表ID
        /// </summary>
        [JsonProperty("register_id")]
        public string RegisterId
        {
            get
            {
                return GetString("register_id");
            }
            set
            {
                SetValue(value, "register_id");
            }
        }

        /// <summary>
        /// 医保类别
        /// </summary>
        [JsonProperty("pay_type")]
        public string PayType
        {
            get
            {
                return GetString("pay_type");
            }
            set
            {
                SetValue(value, "pay_type");
            }
        }

        /// <summary>
        /// 收费类型
        /// </summary>
        [JsonProperty("charge_type")]
        public string ChargeType
        {
            get
            {
                return GetString("charge_type");
            }
            set
            {
                SetValue(value, "charge_type");
            }
        }

        /// <summary>
        /// 日金额
        /// </summary>
        [JsonProperty("day_total")]
        public decimal? DayTotal
        {
            get
            {
                // The amount is read through GetValue<decimal?> rather than a dedicated getter, so
                // the property can return null and callers must handle a missing amount before
                // doing arithmetic with it.
                return GetValue<decimal?>("day_total");
            }
            set
            {
                SetValue(value, "day_total");
            }
        }

        /// <summary>
        /// 收费日期
        /// </summary>
        [JsonProperty("charge_day")]
        public string ChargeDay
        {
            get
            {
                // The charge day is held as a string rather than a DateTime, so it does not pass
                // through JavaDateTimeConvert, and any date comparison must parse it first.
                return GetString("charge_day");
            }
            set
            {
                SetValue(value, "charge_day");
            }
        }

        /// <summary>
        /// Unlike the string day fields, CreateDate and ModifiedDate are real DateTime? values, and
        /// their JSON form is handled by JavaDateTimeConvert instead of Newtonsoft's default date
        /// handling.
        /// </summary>
        [JsonProperty("create_date")]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? CreateDate
        {
            get
            {
                return GetValue<DateTime?>("create_date");
            }
            set
            {
                SetValue(value, "create_date");
            }
        }

        [JsonProperty("create_user")]
        public string CreateUser
        {
            get
            {
                return GetString("create_user");
            }
            set
            {
                SetValue(value, "create_user");
            }
        }

        [JsonProperty("modified_user")]
        public string ModifiedUser
        {
            get
            {
                return GetString("modified_user");
            }
            set
            {
                SetValue(value, "modified_user");
            }
        }

        [JsonProperty("modified_date")]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? ModifiedDate
        {
            get
            {
                return GetValue<DateTime?>("modified_date");
            }
            set
            {
                SetValue(value, "modified_date");
            }
        }

        /// <summary>
        /// Like ChargeDay, ChargeEndDay is a plain string with no converter, so the setter accepts
        /// any text, including an empty one.
        /// </summary>
        [JsonProperty("charge_end_day")]
        public string ChargeEndDay
        {
            get
            {
                return GetString("charge_end_day");
            }
            set
            {
                SetValue(value, "charge_end_day");
            }
        }
    }
}
