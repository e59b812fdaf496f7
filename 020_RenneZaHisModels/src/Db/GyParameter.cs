using Newtonsoft.Json;
using System;
using RenneZa.Common.Converter;
using RenneZa.Common.Model;

namespace RenneZa.His.Models.Db
{
    /// <summary>
    /// His系统参数表
    /// </summary>
    public class GyParameter : DictionaryModel
    {
        /// <summary>
        /// 自动编号
        /// </summary>
        [JsonProperty]
        public int Id{ get { return this.GetInt("Id"); } set { this.SetValue(value, "Id"); }}
        /// <summary>
        /// 参数编码
        /// </summary>
        [JsonProperty]
        public string SysName{ get { return this.GetString("SysName"); } set { this.SetValue(value, "SysName"); }}
        /// <summary>
        /// 参数值
        /// </summary>
        [JsonProperty]
        public string SysValue{ get { return this.GetString("SysValue"); } set { this.SetValue(value, "SysValue"); }}
        /// <summary>
        /// 配置说明
        /// </summary>
        [JsonProperty]
        public string SysExplain{ get { return this.GetString("SysExplain"); } set { this.SetValue(value, "SysExplain"); }}
        /// <summary>
        /// 医院代码
        /// </summary>
        [JsonProperty]
        public string HospitalCode{ get { return this.GetString("HospitalCode"); } set { this.SetValue(value, "HospitalCode"); }}
        /// <summary>
        /// 创建时间
        /// </summary>
        [JsonProperty][JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? CreateTime{ get { return this.GetValue("CreateTime") as DateTime?; } set { this.SetValue(value, "CreateTime"); }}
		/// <summary>
		/// 是否收取挂号费
		/// </summary>
		[JsonProperty][JsonConverter(typeof(JavaBoolConvert))]
		public bool IsCharge { get { return this.GetBool("IsCharge"); } set { this.SetValue(value, "IsCharge"); }}
	}
}
