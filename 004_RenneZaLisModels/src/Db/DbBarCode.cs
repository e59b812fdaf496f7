/*
 * Describes a barcode attached to an application bill and a test combination, together with its
 * creation time. String properties read through the base class's GetString and CreateTime through
 * GetDateTime. Every setter goes through SetValue, and each property is keyed by its own name from
 * nameof. JsonProperty on every property makes Json.NET include them all in serialization.
 */
using Newtonsoft.Json;
using System;

namespace RenneZa.Lis.Models.Db
{
    /// <summary>
    /// 条码
    /// </summary>
    public class DbBarCode : DbAttributeBaseModel
    {
        /// <summary>
        ///        条码ID
        /// </summary>
        [JsonProperty]
        public string Id
        {
            get
            {
                // Id, ApplyBillId and CombinationId are plain strings, and none of these accessors
                // checks for null or empty values.
                return GetString(nameof(Id));
            }
            set
            {
                SetValue(value, nameof(Id));
            }
        }

        /// <summary>
        ///        申请单ID
        /// </summary>
        [JsonProperty]
        public string ApplyBillId
        {
            get
            {
                return GetString(nameof(ApplyBillId));
            }
            set
            {
                SetValue(value, nameof(ApplyBillId));
            }
        }

        /// <summary>
        ///        条码编码
        /// </summary>
        [JsonProperty]
        public string BarValue
        {
            get
            {
                // The barcode text is kept as a plain string, and this property applies no format
                // or length rule of its own on get or set.
                return GetString(nameof(BarValue));
            }
            set
            {
                SetValue(value, nameof(BarValue));
            }
        }

        /// <summary>
        ///        组合ID
        /// </summary>
        [JsonProperty]
        public string CombinationId
        {
            get
            {
                return GetString(nameof(CombinationId));
            }
            set
            {
                SetValue(value, nameof(CombinationId));
            }
        }

        /// <summary>
        ///        组合名称
        /// </summary>
        [JsonProperty]
        public string CombinationName
        {
            get
            {
                return GetString(nameof(CombinationName));
            }
            set
            {
                SetValue(value, nameof(CombinationName));
            }
        }

        /// <summary>
        ///        医院编码
        /// </summary>
        [JsonProperty]
        public string HospitalCode
        {
            get
            {
                return GetString(nameof(HospitalCode));
            }
            set
            {
                SetValue(value, nameof(HospitalCode));
            }
        }

        /// <summary>
        ///        创建时间
        /// </summary>
        [JsonProperty]
        public DateTime CreateTime
        {
            get
            {
                // This is the only property here that is not a string. It is read through
                // GetDateTime, so callers receive a DateTime struct, which can never be null.
                return GetDateTime(nameof(CreateTime));
            }
            set
            {
                // The DateTime goes to SetValue as is, so time-zone handling (DateTimeKind) is
                // left to the caller; the property neither converts the value nor stamps the
                // current time.
                SetValue(value, nameof(CreateTime));
            }
        }
    }
}
