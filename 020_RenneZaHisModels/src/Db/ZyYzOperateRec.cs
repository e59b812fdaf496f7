/*
 * Holds one operation record for an order (医嘱单) as typed properties layered over the key-value
 * storage inherited from DictionaryModel. Each getter reads one lowercase string key through a
 * typed base accessor, and each setter writes the same key through SetValue, so the class keeps no
 * state outside the base storage. Every property carries JsonProperty, which makes Json.NET
 * serialize it under the property name while the dictionary key stays separate. Renaming a
 * property therefore changes its JSON name but not the stored key.
 */
using RenneZa.Common.Converter;
using RenneZa.Common.Model;
using Newtonsoft.Json;
using System;


namespace RenneZa.His.Models.Db
{
    /// <summary>
    /// Inherits the storage and the typed get and set helpers from DictionaryModel; this class
    /// declares no field of its own.
    /// </summary>
    public class ZyYzOperateRec : DictionaryModel
    {
        [JsonProperty]
        public string HospitalCode
        {
            get { return base.GetString("hospitalcode"); }
            set { base.SetValue(value, "hospitalcode"); }
        }

        /// <summary>
        /// 就诊流水号
        /// </summary>
        [JsonProperty]
        public string RegisterId
        {
            get { return base.GetString("registerid"); }
            set { base.SetValue(value, "registerid"); }
        }

        [JsonProperty]
        public int Virtue
        {
            get { return base.GetInt("virtue"); }
            set { base.SetValue(value, "virtue"); }
        }

        /// <summary>
        /// 医嘱单号
        /// </summary>
        [JsonProperty]
        public long YzNo
        {
            get { return base.GetLong("yzno"); }
            set { base.SetValue(value, "yzno"); }
        }

        /// <summary>
        /// 医嘱单操作流水号
        /// </summary>
        [JsonProperty]
        public int YzOpFlowNo
        {
            get { return base.GetInt("yzopflowno"); }
            set { base.SetValue(value, "yzopflowno"); }
        }

        /// <summary>
        /// 操作时间
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime OperateTime
        {
            get { return base.GetDateTime("operatetime"); }
            set { base.SetValue(value, "operatetime"); }
        }

        /// <summary>
        /// 操作人
        /// </summary>
        [JsonProperty]
        public string Operator
        {
            get { return base.GetString("operator"); }
            set { base.SetValue(value, "operator"); }
        }

        /// <summary>
        /// 操作人id
        /// </summary>
        [JsonProperty]
        public long? OperatorId
        {
            // Casting the raw value unboxes it, so the entry must be null or a boxed long; a boxed
            // int stored under this key makes the cast throw InvalidCastException.
            get { return (long?)base.GetValue("operatorid"); }
            set { base.SetValue(value, "operatorid"); }
        }

        /// <summary>
        /// 操作类型
        /// </summary>
        [JsonProperty]
        public int OpType
        {
            get { return base.GetInt("optype"); }
            set { base.SetValue(value, "optype"); }
        }

        /// <summary>
        /// 录入日期时间
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime RecDate
        {
            get { return base.GetDateTime("recdate"); }
            set { base.SetValue(value, "recdate"); }
        }

        [JsonProperty]
        public long PerformType
        {
            get { return base.GetLong("performtype"); }
            set { base.SetValue(value, "performtype"); }
        }
    }
}
