/*
 * Declares a serializable record that keeps every value in the DictionaryModel base store instead
 * of in fields of its own. Each getter reads through GetLong, GetString or an unboxing cast of
 * GetValue, and each setter hands the value to SetValue. Newtonsoft.Json picks up each property
 * through its JsonProperty attribute, and IsDir and RecDate route through custom converters.
 */
namespace RenneZa.His.Models.Db
{
    using global::System;
    using Newtonsoft.Json;
    using RenneZa.Common.Converter;
    using RenneZa.Common.Model;

    /// <summary>
    /// 预住院病历表(Setfile(MzCaseTemplate)：Setid-(1081)预住院病历表)
    /// </summary>
    public class MzCaseTemplate : DictionaryModel
    {
        /// <summary>
        /// 取得或设置 ID。
        /// </summary>
        [JsonProperty]
        public long Id
        {
            // This non-nullable property is read through the base GetLong helper rather than a
            // cast, so unlike the nullable properties below it can never yield null.
            get { return GetLong(); }
            set { SetValue(value); }
        }
    
        /// <summary>
        /// 取得或设置 父行项目ID。
        /// </summary>
        [JsonProperty]
        public long Pid
        {
            // This is read the same way as Id, so a record with no parent still reports a long
            // here, not null.
            get { return GetLong(); }
            set { SetValue(value); }
        }
    
        /// <summary>
        /// 取得或设置 病历名称。
        /// </summary>
        [JsonProperty]
        public string Name
        {
            get { return GetString(); }
            set { SetValue(value); }
        }
    
        /// <summary>
        /// 取得或设置 是否目录。
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaBoolConvert))]
        public bool? IsDir
        {
            // The unboxing cast succeeds only when the stored object is a boxed bool or null; any
            // other stored type throws InvalidCastException.
            get { return (bool?)GetValue(); }
            set { SetValue(value); }
        }
    
        /// <summary>
        /// 取得或设置 疾病ID。
        /// </summary>
        [JsonProperty]
        public long? DpetId
        {
            // The setter boxes a non-null long? as a plain long, which this cast unboxes back; a
            // stored boxed int, for instance, would throw instead.
            get { return (long?)GetValue(); }
            set { SetValue(value); }
        }
    
        /// <summary>
        /// 取得或设置 创建人、修改人。
        /// </summary>
        [JsonProperty]
        public long UserId
        {
            get { return GetLong(); }
            set { SetValue(value); }
        }
    
        /// <summary>
        /// 取得或设置 UseRange。
        /// </summary>
        [JsonProperty]
        public int? UseRange
        {
            // Unboxing to int? needs exactly a boxed int or null, so a stored boxed long such as
            // 3L throws InvalidCastException.
            get { return (int?)GetValue(); }
            set { SetValue(value); }
        }
    
        /// <summary>
        /// 取得或设置 创建时间、修改时间。
        /// </summary>
        [JsonConverter(typeof(JavaDateTimeConvert))]
        [JsonProperty]
        public DateTime? RecDate
        {
            // This returns null when nothing is stored; the JavaDateTimeConvert attribute affects
            // only JSON reading and writing, not this getter.
            get { return (DateTime?)GetValue(); }
            set { SetValue(value); }
        }
    
        /// <summary>
        /// 取得或设置 医院编码。
        /// </summary>
        [JsonProperty]
        public string HospitalCode
        {
            get { return GetString(); }
            set { SetValue(value); }
        }
    
        /// <summary>
        /// 取得或设置 顺序号。
        /// </summary>
        [JsonProperty]
        public long? OrderNo
        {
            get { return (long?)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// This parameterless constructor lets Newtonsoft.Json create the instance before it fills
        /// the properties.
        /// </summary>
        public MzCaseTemplate()
        {
        }
    }
}
