using Newtonsoft.Json;
using System;
using RenneZa.Common.Converter;
using RenneZa.Common.Model;

namespace RenneZa.His.Models.Db
{
    /// <summary>
    /// 老同步数据采集表
    /// </summary>
    public class GyUserUpdateFile : DictionaryModel
    {
        /// <summary>
        /// 帐号
        /// </summary>
        [JsonProperty]
        public string UserAcct{ get { return this.GetString("UserAcct"); } set { this.SetValue(value, "UserAcct"); }}
        /// <summary>
        /// 1，已下载;0，未下载;
        /// </summary>
        [JsonProperty]
        public int? HaveDownLoad{ get { return this.GetValue("HaveDownLoad") as int?; } set { this.SetValue(value, "HaveDownLoad"); }}
        /// <summary>
        /// 文件名称
        /// </summary>
        [JsonProperty]
        public string FileName{ get { return this.GetString("FileName"); } set { this.SetValue(value, "FileName"); }}
        /// <summary>
        /// 创建时间
        /// </summary>
        [JsonProperty][JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? CreateDate{ get { return this.GetValue("CreateDate") as DateTime?; } set { this.SetValue(value, "CreateDate"); }}
    }
}
