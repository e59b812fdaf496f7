/*
 * Holds the columns named ZY_ANESTHESIA_METRIC in the keyed store of the base DictionaryModel.
 * Each property reads through GetLong, GetString or a cast of GetValue, and writes through
 * SetValue, keyed by FieldNames.ol99ukmDA with the property's number. Several numbers match those
 * in the other two models: 6456 for Id, 4414 for HospitalCode, 6422 for ItemName and 61442 for
 * AnesthesiaRecId. Those properties therefore use the same key strings in every class. BeginTime
 * and EndTime go through JavaDateTimeConvert for JSON.
 */
using RenneZa.Common.Model;
using Newtonsoft.Json;
using System;
using System.Runtime.CompilerServices;
using FieldNames = btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9;


namespace RenneZa.His.Models.Db
{
    ///<summary>
    ///ZY_ANESTHESIA_METRIC
    ///</summary>
    public class ZyAnesthesiaMetric : DictionaryModel
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public ZyAnesthesiaMetric()
        {
        }
        #region Model
        /// <summary>
        /// 麻醉指标
        /// </summary>
        [JsonProperty]          
        public long? Id
        {
            // In this class Id is long? and is read by casting GetValue, while ZyAdvancePaymentRec
            // and ZyAnesthesiaMonitor read it as a long through GetLong. A boxed int under this
            // key would make the cast throw.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (long? )GetValue(FieldNames.ol99ukmDA(6456)); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value, FieldNames.ol99ukmDA(6456)); }
        }
        /// <summary>
        /// 麻醉记录主键
        /// </summary>
        [JsonProperty]          
        public long AnesthesiaRecId
        {
            // AnesthesiaRecId is non-nullable and is read through GetLong. It uses number 61442,
            // the same as ZyAnesthesiaMonitor.AnesthesiaRecId.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetLong(FieldNames.ol99ukmDA(61442)); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value, FieldNames.ol99ukmDA(61442)); }
        }
            /// <summary>
        /// HOSPITAL_CODE
        /// </summary>
        [JsonProperty]          
        public string HospitalCode
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetString(FieldNames.ol99ukmDA(4414)); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value, FieldNames.ol99ukmDA(4414)); }
        }
            /// <summary>
        /// 项目类型
        /// </summary>
        [JsonProperty]          
        public string ItemType
        {
            // ItemType is a string, so the class accepts any text and checks no set of types.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetString(FieldNames.ol99ukmDA(5686)); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value, FieldNames.ol99ukmDA(5686)); }
        }
            /// <summary>
        /// 项目名称
        /// </summary>
        [JsonProperty]          
        public string ItemName
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetString(FieldNames.ol99ukmDA(6422)); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value, FieldNames.ol99ukmDA(6422)); }
        }
            /// <summary>
        /// 开始
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(Common.Converter.JavaDateTimeConvert))]        
        public DateTime? BeginTime
        {
            // JavaDateTimeConvert handles this value in JSON. The getter's cast needs the stored
            // object to be a DateTime or null.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (DateTime? )GetValue(FieldNames.ol99ukmDA(15462)); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value, FieldNames.ol99ukmDA(15462)); }
        }
            /// <summary>
        /// 结束
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(Common.Converter.JavaDateTimeConvert))]        
        public DateTime? EndTime
        {
            // EndTime uses the same converter as BeginTime. Nothing here checks that EndTime falls
            // after BeginTime, and either may be null.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (DateTime? )GetValue(FieldNames.ol99ukmDA(15484)); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value, FieldNames.ol99ukmDA(15484)); }
        }
            /// <summary>
        /// 数量
        /// </summary>
        [JsonProperty]          
        public string Amount
        {
            // Amount is stored and returned as a string, so no numeric parsing or range check
            // happens here. Its unit is kept separately in Unit.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetString(FieldNames.ol99ukmDA(61476)); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value, FieldNames.ol99ukmDA(61476)); }
        }
            /// <summary>
        /// 单位
        /// </summary>
        [JsonProperty]          
        public string Unit
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetString(FieldNames.ol99ukmDA(6564)); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value, FieldNames.ol99ukmDA(6564)); }
        }
            /// <summary>
        /// 用药方式
        /// </summary>
        [JsonProperty]          
        public string UseType
        {
            // UseType is free text read through GetString, with no mapping to a fixed set.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetString(FieldNames.ol99ukmDA(14326)); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value, FieldNames.ol99ukmDA(14326)); }
        }
            /// <summary>
        /// 标志
        /// </summary>
        [JsonProperty]          
        public string IsTag
        {
            // IsTag, like IsSpan below, is a string despite the Is prefix and has no bool
            // converter, so its value stays as the text that was set.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetString(FieldNames.ol99ukmDA(61492)); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value, FieldNames.ol99ukmDA(61492)); }
        }
            /// <summary>
        /// 跨科手术
        /// </summary>
        [JsonProperty]          
        public string IsSpan
        {
            // IsSpan uses number 61506 and is read as a plain string, like IsTag.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetString(FieldNames.ol99ukmDA(61506)); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value, FieldNames.ol99ukmDA(61506)); }
        }
        #endregion
    }
}
