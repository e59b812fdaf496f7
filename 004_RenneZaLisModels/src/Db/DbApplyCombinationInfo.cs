/*
 * Describes one combination entry on an application bill as string properties, each reading and
 * writing its value through the base class's GetString and SetValue with its own property name as
 * the lookup key. Every property carries Newtonsoft's JsonProperty, so Json.NET includes each one
 * when serializing or deserializing. No property depends on another, so they can be set in any
 * order.
 */
using Newtonsoft.Json;

namespace RenneZa.Lis.Models.Db
{
    /// <summary>
    /// 申请单组合信息
    /// </summary>
    public class DbApplyCombinationInfo : DbAttributeBaseModel
    {
        /// <summary>
        ///        申请单组合ID
        /// </summary>
        [JsonProperty]
        public string Id
        {
            get
            {
                // Because the key comes from nameof, renaming the property also renames the key,
                // and values stored under the old name would no longer be found by this getter.
                return GetString(nameof(Id));
            }
            set
            {
                // SetValue takes the value first and the key second, and every setter in this
                // class keeps that order.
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
        ///        医院Code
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
        ///        是否手动增加
        /// </summary>
        [IntTypeValue]
        [JsonProperty]
        public string IsAddManually
        {
            get
            {
                // Although this property is marked IntTypeValue, it is typed string, so callers
                // pass and receive text rather than a number.
                return GetString(nameof(IsAddManually));
            }
            set
            {
                SetValue(value, nameof(IsAddManually));
            }
        }
    }
}
