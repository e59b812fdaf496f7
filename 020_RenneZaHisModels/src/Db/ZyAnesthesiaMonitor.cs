/*
 * Holds the columns named ZY_ANESTHESIA_MONITOR in the keyed store of DictionaryModel. It reads
 * only through GetLong, GetInt and GetString and writes through SetValue, each keyed by a
 * FieldNames.ol99ukmDA number. Id, AnesthesiaRecId, ItemSource and ItemOrder are non-nullable, and
 * no property names a JSON converter, so Newtonsoft uses its default handling throughout.
 */
using RenneZa.Common.Model;
using Newtonsoft.Json;
using System.Runtime.CompilerServices;
using FieldNames = btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9;


namespace RenneZa.His.Models.Db
{
    ///<summary>
    ///ZY_ANESTHESIA_MONITOR
    ///</summary>
    public class ZyAnesthesiaMonitor : DictionaryModel
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public ZyAnesthesiaMonitor()
        {
        }
        #region Model
        /// <summary>
        /// 麻醉监测信息
        /// </summary>
        [JsonProperty]          
        public long Id
        {
            // Id reads through GetLong under number 6456, the same number used for Id in the other
            // two models.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetLong(FieldNames.ol99ukmDA(6456)); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value, FieldNames.ol99ukmDA(6456)); }
        }
        /// <summary>
        /// 麻醉记录主键
        /// </summary>
        [JsonProperty]          
        public long AnesthesiaRecId
        {
            // Uses number 61442, shared with ZyAnesthesiaMetric.AnesthesiaRecId, so both models
            // store this value under the same key string.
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
        /// 来源（用药，输血）
        /// </summary>
        [JsonProperty]          
        public int ItemSource
        {
            // ItemSource is a non-nullable int read through GetInt. The class does not restrict
            // which source codes are stored.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetInt(FieldNames.ol99ukmDA(61522)); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value, FieldNames.ol99ukmDA(61522)); }
        }
            /// <summary>
        /// 来源Id
        /// </summary>
        [JsonProperty]          
        public int ItemOrder
        {
            // ItemOrder is also a non-nullable int read through GetInt, under number 61546.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetInt(FieldNames.ol99ukmDA(61546)); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value, FieldNames.ol99ukmDA(61546)); }
        }
            /// <summary>
        /// TIME_POINT
        /// </summary>
        [JsonProperty]          
        public string TimePoint
        {
            // TimePoint is kept as a string, so no date parsing or ordering happens in this class.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetString(FieldNames.ol99ukmDA(61568)); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value, FieldNames.ol99ukmDA(61568)); }
        }
            /// <summary>
        /// VALUE
        /// </summary>
        [JsonProperty]          
        public string Value
        {
            // Value is a string whatever the item measures; callers must parse any numbers
            // themselves.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetString(FieldNames.ol99ukmDA(13326)); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value, FieldNames.ol99ukmDA(13326)); }
        }
        #endregion
    }
}
