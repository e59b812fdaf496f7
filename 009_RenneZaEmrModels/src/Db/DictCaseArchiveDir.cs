/*
 * Presents one directory entry as properties over DictionaryModel's key-value store, with each
 * getter and setter naming the same camelCase key. Id and Pid are read through GetLong as longs,
 * and the text fields are read through GetString. All five properties carry JsonProperty for
 * Newtonsoft.Json.
 */
#region

using Newtonsoft.Json;
using RenneZa.Common.Model;

#endregion

namespace RenneZa.Emr.Models.Db
{
    /// <summary>
    /// 病历归档实体类
    /// </summary>
    public class DictCaseArchiveDir : DictionaryModel
    {
        #region Properties

        /// <summary>
        /// 归档分类ID
        /// </summary>
        [JsonProperty]
        public long Id
        {
            // GetLong returns a non-nullable long, so an Id that was never set comes back as
            // whatever GetLong gives for a missing key, never null.
            get { return GetLong("id"); }
            set { SetValue(value, "id"); }
        }

        /// <summary>
        /// 父节点ID
        /// </summary>
        [JsonProperty]
        public long Pid
        {
            get { return GetLong("pid"); }
            set { SetValue(value, "pid"); }
        }

        /// <summary>
        /// 名称
        /// </summary>
        [JsonProperty]
        public string Name
        {
            get { return GetString("name"); }
            set { SetValue(value, "name"); }
        }

        /// <summary>
        /// 备注
        /// </summary>
        [JsonProperty]
        public string Remark
        {
            get { return GetString("remark"); }
            set { SetValue(value, "remark"); }
        }

        /// <summary>
        /// 机构编码
        /// </summary>
        [JsonProperty]
        public string HospCode
        {
            get { return GetString("hospCode"); }
            set { SetValue(value, "hospCode"); }
        }

        #endregion
    }
}
