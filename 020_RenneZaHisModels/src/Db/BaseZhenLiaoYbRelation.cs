/*
 * Maps a HIS treatment item, by code and name, to its medical-insurance counterpart. It also holds
 * the insurance item type, the charge category and a core-rule type. All seven values live in the
 * DictionaryModel store under keys equal to the property names and are marked for JSON. Six are
 * strings read by GetString; CoreType is an int read by GetInt.
 */
using Newtonsoft.Json;
using RenneZa.Common.Converter;
using RenneZa.Common.Model;

namespace RenneZa.His.Models.Db
{
    /// <summary>
    /// 诊疗项目医保对应表
    /// </summary>
    public class BaseZhenLiaoYbRelation : DictionaryModel
    {

        /// <summary>
        /// 医保项目类型
        /// </summary>
        [JsonProperty]
        public string YlType
        {
            get { return GetString("YlType"); }
            set { SetValue(value, "YlType"); }
        }

        /// <summary>
        /// HIS诊疗项目编码
        /// </summary>
        [JsonProperty]
        public string HisZlCode
        {
            // Holds the HIS-side code. The class enforces no link to a BaseZhenLiao record, so
            // matching it against a ZlCode is up to callers.
            get { return GetString("HisZlCode"); }
            set { SetValue(value, "HisZlCode"); }
        }

        /// <summary>
        /// HIS诊疗项目名称
        /// </summary>
        [JsonProperty]
        public string HisZlName
        {
            get { return GetString("HisZlName"); }
            set { SetValue(value, "HisZlName"); }
        }

        /// <summary>
        /// 核心制度类型
        /// </summary>
        [JsonProperty]
        public int CoreType
        {
            get { return GetInt("CoreType"); }
            set { SetValue(value, "CoreType"); }
        }

        /// <summary>
        /// 医保诊疗项目编码
        /// </summary>
        [JsonProperty]
        public string YbZlCode
        {
            // The insurance-side code and name are stored apart from the HIS pair, so the two
            // sides can differ in both code and wording.
            get { return GetString("YbZlCode"); }
            set { SetValue(value, "YbZlCode"); }
        }

        /// <summary>
        /// 医保诊疗项目名称
        /// </summary>
        [JsonProperty]
        public string YbZlName
        {
            get { return GetString("YbZlName"); }
            set { SetValue(value, "YbZlName"); }
        }

        /// <summary>
        /// 收费类别
        /// </summary>
        [JsonProperty]
        public string ChargeType
        {
            get { return GetString("ChargeType"); }
            set { SetValue(value, "ChargeType"); }
        }
        
    }
}
