/*
 * Holds one error-log record as a property bag. Each typed property reads and writes its value in
 * the DictionaryModel base under a key equal to its own name. Json.NET serializes every property
 * marked JsonProperty, and RecDate passes through JavaDateTimeConvert.
 */
namespace RenneZa.His.Models.Db
{
    /// <summary>
    /// UserId and RecDate are read back with an as cast, so a stored object of any other boxed
    /// type, such as an int, comes back null instead of throwing.
    /// </summary>
    public class GyErrorLog : Common.Model.DictionaryModel
    {
        /// <summary>
        /// //医院编码
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public string HospCode { get => this.GetString(nameof(this.HospCode)); set => this.SetValue(value, nameof(this.HospCode)); }
        /// <summary>
        /// //日志ID
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public long ErrCode { get => this.GetLong(nameof(this.ErrCode)); set => this.SetValue(value, nameof(this.ErrCode)); }
        /// <summary>
        /// //请求参数
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public string RequestMsg { get => this.GetString(nameof(this.RequestMsg)); set => this.SetValue(value, nameof(this.RequestMsg)); }
        /// <summary>
        /// //错误日志
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public string ErrorMsg { get => this.GetString(nameof(this.ErrorMsg)); set => this.SetValue(value, nameof(this.ErrorMsg)); }
        /// <summary>
        /// //用户ID
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public long? UserId { get => this.GetValue(nameof(this.UserId)) as long?; set => this.SetValue(value, nameof(this.UserId)); }
        /// <summary>
        /// //创建日期 日志时间
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        [Newtonsoft.Json.JsonConverter(typeof(Common.Converter.JavaDateTimeConvert))]
        public System.DateTime? RecDate { get => this.GetValue(nameof(this.RecDate)) as System.DateTime?; set => this.SetValue(value, nameof(this.RecDate)); }

        /// <summary>
        /// The empty public constructor lets Json.NET and generic code create an instance and then
        /// fill it through the setters.
        /// </summary>
        public GyErrorLog() { }
    }
}
