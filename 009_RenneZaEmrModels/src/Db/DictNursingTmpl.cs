/*
 * Represents a template dictionary row whose properties all forward to DictionaryModel storage by
 * key. Content is stored as a string, TmplLevel and Type are read through GetInt, and UpdateTime
 * is read through GetDateTime.
 */
using Newtonsoft.Json;
using System;
using RenneZa.Common.Converter;
using RenneZa.Common.Model;

namespace RenneZa.Emr.Models.Db
{
    /// <summary>
    /// 护理类型模板字典表
    /// </summary>
    public class DictNursingTmpl : DictionaryModel
    {
        [JsonProperty]
        public long Id { get => GetLong("id"); set => SetValue(value, "id"); }
        [JsonProperty]
        public string Name { get => GetString("name"); set => SetValue(value, "name"); }
        [JsonProperty]
        public string Content { get => GetString("content"); set => SetValue(value, "content"); }
        [JsonProperty]
        public int TmplLevel { get => GetInt("tmplLevel"); set => SetValue(value, "tmplLevel"); }
        [JsonProperty]
        public string DeptId { get => GetString("deptId"); set => SetValue(value, "deptId"); }
        [JsonProperty]
        public string HospCode { get => GetString("hospCode"); set => SetValue(value, "hospCode"); }
        [JsonProperty]
        public int Type { get => GetInt("type"); set => SetValue(value, "type"); }
        /// <summary>
        /// UpdateTime is the only DateTime property among these models. Its JSON form goes through
        /// JavaDateTimeConvert, while the in-memory value is stored under the "updateTime" key via
        /// SetValue.
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime UpdateTime { get => GetDateTime("updateTime"); set => SetValue(value, "updateTime"); }
        [JsonProperty]
        public string OpUserName { get => GetString("opUserName"); set => SetValue(value, "opUserName"); }
        /// <summary>
        /// OpUserId and DeptId are strings, unlike the long Id, so they are read through GetString.
        /// </summary>
        [JsonProperty]
        public string OpUserId { get => GetString("opUserId"); set => SetValue(value, "opUserId"); }
        [JsonProperty]
        public string Remark { get => GetString("remark"); set => SetValue(value, "remark"); }

        public DictNursingTmpl()
        {
        }
    }
}
