/*
 * Holds one drug send record as entries in the key/value store it inherits from DictionaryModel,
 * and declares no fields of its own. Each property reads and writes one entry under a fixed
 * camelCase key. That key string, not the property name, is what ties the property to stored and
 * serialized data. Nullable properties unbox the stored object straight to their type. The two
 * time fields go through JavaDateTimeConvert when they are handled as JSON.
 */
using RenneZa.Common.Converter;
using Newtonsoft.Json;
using System;

namespace RenneZa.His.Models.Db
{
    public class YfZyHzSendDrugRec : RenneZa.Common.Model.DictionaryModel
    {
        /// <summary>
        /// id
        /// </summary>		
        [JsonProperty]
        public Int64 Id
        {
            // Read through GetLong rather than an unboxing cast, so Id is a plain Int64, unlike
            // the nullable numeric fields below.
            get { return this.GetLong("id"); }
            set { this.SetValue(value, "id"); }
        }
        /// <summary>
        /// 汇总人ID
        /// </summary>		
        [JsonProperty]
        public String SummaryPersonId
        {
            get { return this.GetString("summaryPersonId"); }
            set { this.SetValue(value, "summaryPersonId"); }
        }
        /// <summary>
        /// 汇总人
        /// </summary>		
        [JsonProperty]
        public String SummaryPerson
        {
            get { return this.GetString("summaryPerson"); }
            set { this.SetValue(value, "summaryPerson"); }
        }
        /// <summary>
        /// 汇总时间
        /// </summary>		
        [JsonConverter(typeof(JavaDateTimeConvert))]
        [JsonProperty]
        public Nullable<DateTime> SummaryTime
        {
            // The cast unboxes the stored object directly, so the entry must be null or a boxed
            // DateTime; any other boxed type makes this getter throw InvalidCastException.
            get { return (Nullable<DateTime>)this.GetValue("summaryTime"); }
            set { this.SetValue(value, "summaryTime"); }
        }
        /// <summary>
        /// 汇总标识
        /// </summary>		
        [JsonProperty]
        public Nullable<Int64> SummaryNum
        {
            // Same unboxing rule: an entry written elsewhere as a boxed Int32 rather than Int64
            // throws here, while writes through this setter always store a boxed Int64 or null.
            get { return (Nullable<Int64>)this.GetValue("summaryNum"); }
            set { this.SetValue(value, "summaryNum"); }
        }
        /// <summary>
        /// 处方号
        /// </summary>		
        [JsonProperty]
        public String PrescriptNo
        {
            get { return this.GetString("prescriptNo"); }
            set { this.SetValue(value, "prescriptNo"); }
        }
        /// <summary>
        /// 发放人ID
        /// </summary>		
        [JsonProperty]
        public String FaDrugPersonId
        {
            get { return this.GetString("faDrugPersonId"); }
            set { this.SetValue(value, "faDrugPersonId"); }
        }
        /// <summary>
        /// 发放人
        /// </summary>		
        [JsonProperty]
        public String FaDrugPerson
        {
            get { return this.GetString("faDrugPerson"); }
            set { this.SetValue(value, "faDrugPerson"); }
        }
        /// <summary>
        /// 发放时间
        /// </summary>		
        [JsonConverter(typeof(JavaDateTimeConvert))]
        [JsonProperty]
        public Nullable<DateTime> FaDrugTime
        {
            get { return (Nullable<DateTime>)this.GetValue("faDrugTime"); }
            set { this.SetValue(value, "faDrugTime"); }
        }
        /// <summary>
        /// 医疗机构编码
        /// </summary>		
        [JsonProperty]
        public String HospitalCode
        {
            get { return this.GetString("hospitalCode"); }
            set { this.SetValue(value, "hospitalCode"); }
        }
        /// <summary>
        /// 药房ID
        /// </summary>		
        [JsonProperty]
        public String PharmacyId
        {
            get { return this.GetString("pharmacyId"); }
            set { this.SetValue(value, "pharmacyId"); }
        }
        /// <summary>
        /// 开单科室
        /// </summary>		
        [JsonProperty]
        public Nullable<Int64> EnterDeptId
        {
            get { return (Nullable<Int64>)this.GetValue("enterDeptId"); }
            set { this.SetValue(value, "enterDeptId"); }
        }
        /// <summary>
        /// 药品类型（1：dl,2:jz,3:xy,4:zc）
        /// </summary>		
        [JsonProperty]
        public Nullable<Int32> Kind
        {
            // Kind is unboxed as Int32, so an entry stored as a boxed Int64 throws here; the
            // setter accepts any int, with no check against the codes listed in the summary.
            get { return (Nullable<Int32>)this.GetValue("kind"); }
            set { this.SetValue(value, "kind"); }
        }

        public YfZyHzSendDrugRec() { }

    }
}
