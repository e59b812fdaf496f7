/*
 * Defines a price-adjustment header record whose properties all live in the base DictionaryModel
 * store under uppercase string keys, with no fields of its own. Text properties read through
 * GetString, while dates and numbers cast the result of GetValue to a nullable type. Setters hand
 * the value and then the key to SetValue. Every property is marked JsonProperty for Newtonsoft
 * serialization, and the one date property goes through JavaDateTimeConvert.
 */
using Newtonsoft.Json;
using System;
using RenneZa.Common.Converter;
using RenneZa.Common.Model;

namespace RenneZa.His.Models.Db
{
    /// <summary>
    /// 更新零售价格调整
    /// </summary>
    public class YkRetailPriceAdjustmentRec : DictionaryModel
    {
        /// <summary>
        /// ID
        /// </summary>
        [JsonProperty]
        public string Id
        {
            get
            {
                // The id here is text, while YkStockResetRec keeps its ID as a long, so code that
                // moves ids between these records has to convert them.
                return GetString("ID");
            }
            set
            {
                SetValue(value, "ID");
            }
        }

        /// <summary>
        /// 日期
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? OperateDate 
        {
            get
            {
                // The JSON form of this date comes from JavaDateTimeConvert, set by the attribute
                // above; in memory the cast needs a stored DateTime or null.
                return (DateTime?)GetValue("OPERATE_DATE");
            }
            set
            {
                SetValue(value, "OPERATE_DATE");
            }
        }

        /// <summary>
        /// 调价原因
        /// </summary>
        [JsonProperty]
        public string AdjustPriceReason
        {
            get
            {
                return GetString("ADJUST_PRICE_REASON");
            }
            set
            {
                SetValue(value, "ADJUST_PRICE_REASON");
            }
        }

        /// <summary>
        /// 备注
        /// </summary>
        [JsonProperty]
        public string Remark
        {
            get
            {
                return GetString("REMARK");
            }
            set
            {
                SetValue(value, "REMARK");
            }
        }

        /// <summary>
        /// 状态
        /// </summary>
        [JsonProperty]
        public string Status
        {
            get
            {
                return GetString("STATUS");
            }
            set
            {
                SetValue(value, "STATUS");
            }
        }

        /// <summary>
        /// 总数量
        /// </summary>
        [JsonProperty]
        public long? TotalQuantity
        {
            get
            {
                // The total is only read back as stored and is not computed from any detail rows,
                // so whoever sets it must keep it consistent. The cast needs a long or null.
                return (long?)GetValue("TOTAL_QUANTITY");
            }
            set
            {
                SetValue(value, "TOTAL_QUANTITY");
            }
        }

        /// <summary>
        /// 总金额
        /// </summary>
        [JsonProperty]
        public decimal? TotalMoney
        {
            get
            {
                // The money total is also read back as stored and never derived; the stored value
                // must be a decimal or null for the cast.
                return (decimal?)GetValue("TOTAL_MONEY");
            }
            set
            {
                SetValue(value, "TOTAL_MONEY");
            }
        }

        /// <summary>
        /// 制单人
        /// </summary>
        [JsonProperty]
        public string AuthorId
        {
            get
            {
                // The author and auditor ids are separate text keys; nothing in this class checks
                // that they differ or that either is set.
                return GetString("AUTHOR_ID");
            }
            set
            {
                SetValue(value, "AUTHOR_ID");
            }
        }

        /// <summary>
        /// 审核人
        /// </summary>
        [JsonProperty]
        public string AuditorId
        {
            get
            {
                return GetString("AUDITOR_ID");
            }
            set
            {
                SetValue(value, "AUDITOR_ID");
            }
        }

        /// <summary>
        /// 库房ID
        /// </summary>
        [JsonProperty]
        public long? StorePlaceId 
        {
            get
            {
                // Unlike the text ids above, the store place id is a nullable long, read through
                // the same cast rule as the other numeric properties.
                return (long?)GetValue("STORE_PLACE_ID");
            }
            set
            {
                SetValue(value, "STORE_PLACE_ID");
            }
        }

        /// <summary>
        /// 生产厂商
        /// </summary>
        [JsonProperty]
        public string Manufacturer 
        {
            get
            {
                // The manufacturer is a plain text value under its own key, with no link to
                // ORIGIN_PLACE on the detail rows.
                return GetString("MANUFACTURER");
            }
            set
            {
                SetValue(value, "MANUFACTURER");
            }
        }
        
        /// <summary>
        /// 医院
        /// </summary>
        [JsonProperty]
        public string HospitalCode
        {
            get
            {
                return GetString("HOSPITAL_CODE");
            }
            set
            {
                SetValue(value, "HOSPITAL_CODE");
            }
        }

    }
}
