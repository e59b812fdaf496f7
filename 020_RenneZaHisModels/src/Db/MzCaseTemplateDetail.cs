/*
 * Holds the detail text and vital-sign readings of one case template as a serializable record
 * whose properties all live in the DictionaryModel base store. Getters read through GetLong,
 * GetString or an unboxing cast of GetValue, and every setter passes its value to SetValue, so the
 * base decides how values are kept. Newtonsoft.Json handles each property through JsonProperty,
 * and IsGuoMingShi and RecDate use custom converters. Nothing here checks or derives any value, so
 * ranges, units and consistency between readings are left to the callers.
 */
namespace RenneZa.His.Models.Db
{
    using global::System;
    using Newtonsoft.Json;
    using RenneZa.Common.Converter;
    using RenneZa.Common.Model;

    /// <summary>
    /// 预住院病历详细表(Setfile(MzCaseTemplateDetail)：Setid-(1084)预住院病历详细表)
    /// </summary>
    public class MzCaseTemplateDetail : DictionaryModel
    {
        /// <summary>
        /// 取得或设置 ID。
        /// </summary>
        [JsonProperty]
        public long Id
        {
            get { return GetLong(); }
            set { SetValue(value); }
        }
    
        /// <summary>
        /// 取得或设置 模板ID。
        /// </summary>
        [JsonProperty]
        public long TemplateId
        {
            // This is non-nullable, so a detail row always reports some template id here; the
            // class does not check that a matching template exists.
            get { return GetLong(); }
            set { SetValue(value); }
        }
    
        /// <summary>
        /// 取得或设置 主诉。
        /// </summary>
        [JsonProperty]
        public string ZhuSu
        {
            get { return GetString(); }
            set { SetValue(value); }
        }
    
        /// <summary>
        /// 取得或设置 病史。
        /// </summary>
        [JsonProperty]
        public string BingShi
        {
            get { return GetString(); }
            set { SetValue(value); }
        }
    
        /// <summary>
        /// 取得或设置 既往史。
        /// </summary>
        [JsonProperty]
        public string JiWangShi
        {
            get { return GetString(); }
            set { SetValue(value); }
        }
    
        /// <summary>
        /// 取得或设置 体检。
        /// </summary>
        [JsonProperty]
        public string TiJian
        {
            get { return GetString(); }
            set { SetValue(value); }
        }
    
        /// <summary>
        /// 取得或设置 处理。
        /// </summary>
        [JsonProperty]
        public string ChuLi
        {
            get { return GetString(); }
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
        /// 取得或设置 是否过敏史。
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaBoolConvert))]
        public bool? IsGuoMingShi
        {
            // This flag sits beside the GuoMingShi text below, and the class does not keep the two
            // in step, so a false flag can coexist with non-empty text.
            get { return (bool?)GetValue(); }
            set { SetValue(value); }
        }
    
        /// <summary>
        /// 取得或设置 过敏史。
        /// </summary>
        [JsonProperty]
        public string GuoMingShi
        {
            get { return GetString(); }
            set { SetValue(value); }
        }
    
        /// <summary>
        /// 取得或设置 体温。
        /// </summary>
        [JsonProperty]
        public decimal? TiWen
        {
            // A decimal keeps a temperature such as 36.5 exact, and the cast needs a boxed
            // decimal, so a stored double 36.5 would throw InvalidCastException.
            get { return (decimal?)GetValue(); }
            set { SetValue(value); }
        }
    
        /// <summary>
        /// 取得或设置 脉搏。
        /// </summary>
        [JsonProperty]
        public int? MaiBo
        {
            // Whole-number readings use int?, so a null return, meaning nothing is stored, stays
            // distinct from a reading of 0.
            get { return (int?)GetValue(); }
            set { SetValue(value); }
        }
    
        /// <summary>
        /// 取得或设置 呼吸。
        /// </summary>
        [JsonProperty]
        public int? HuXi
        {
            get { return (int?)GetValue(); }
            set { SetValue(value); }
        }
    
        /// <summary>
        /// 取得或设置 血氧饱合度。
        /// </summary>
        [JsonProperty]
        public int? XueYang
        {
            get { return (int?)GetValue(); }
            set { SetValue(value); }
        }
    
        /// <summary>
        /// 取得或设置 血糖。
        /// </summary>
        [JsonProperty]
        public string XueTang
        {
            // Blood glucose is kept as free text, unlike the numeric vitals, so no parsing or
            // range check happens here.
            get { return GetString(); }
            set { SetValue(value); }
        }
    
        /// <summary>
        /// 取得或设置 餐后血糖。
        /// </summary>
        [JsonProperty]
        public string CanHouXueTang
        {
            get { return GetString(); }
            set { SetValue(value); }
        }
    
        /// <summary>
        /// 取得或设置 血压低。
        /// </summary>
        [JsonProperty]
        public int? XueYaDi
        {
            // The low and high pressures are separate int? values, and nothing checks that XueYaDi
            // stays below XueYaGao.
            get { return (int?)GetValue(); }
            set { SetValue(value); }
        }
    
        /// <summary>
        /// 取得或设置 血压高。
        /// </summary>
        [JsonProperty]
        public int? XueYaGao
        {
            get { return (int?)GetValue(); }
            set { SetValue(value); }
        }
    
        /// <summary>
        /// 取得或设置 平均动脉压。
        /// </summary>
        [JsonProperty]
        public int? PingJunYa
        {
            // This is stored as a value of its own; nothing in the class computes it from XueYaDi
            // and XueYaGao, so a value of 80/120 pressures would need a caller to set about 93 (80
            // + (120 − 80) / 3) here, and any value set is returned unchanged.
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
            // This returns null when nothing is stored; JavaDateTimeConvert shapes only the JSON
            // form of this value.
            get { return (DateTime?)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// This parameterless constructor lets Newtonsoft.Json create the instance before it fills
        /// the properties.
        /// </summary>
        public MzCaseTemplateDetail()
        {
        }
    }
}
