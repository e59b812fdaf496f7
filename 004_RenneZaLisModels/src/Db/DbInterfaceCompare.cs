/*
 * Maps a third-party organization to a hospital and a test combination, storing each field in the
 * base class's keyed value store. Every property is a string read with GetString and written with
 * SetValue under a key equal to its name, and all of them are marked for JSON serialization.
 */
using Newtonsoft.Json;

namespace RenneZa.Lis.Models.Db
{
    /// <summary>
    /// 第三方接口对照
    /// </summary>
    public class DbInterfaceCompare : DbAttributeBaseModel
    {
        /// <summary>
        /// ID
        /// </summary>
        [JsonProperty]
        public string Id
        {
            get { return GetString("Id"); }
            set { SetValue(value, "Id"); }
        }

        /// <summary>
        /// 第三方机构编码
        /// </summary>
        [JsonProperty]
        public string ThirdPartyCode
        {
            // The getter and setter keys must stay identical, because a mismatch would write the
            // value under one key and read it back from another.
            get { return GetString("ThirdPartyCode"); }
            set { SetValue(value, "ThirdPartyCode"); }
        }

        /// <summary>
        /// 医院编码
        /// </summary>
        [JsonProperty]
        public string HospitalCode
        {
            get { return GetString("HospitalCode"); }
            set { SetValue(value, "HospitalCode"); }
        }

        /// <summary>
        /// 接口来源
        /// </summary>
        [JsonProperty]
        public string InterfaceSource
        {
            get { return GetString("InterfaceSource"); }
            set { SetValue(value, "InterfaceSource"); }
        }

        /// <summary>
        /// 第三方机构名称
        /// </summary>
        [JsonProperty]
        public string ThirdPartyName
        {
            get { return GetString("ThirdPartyName"); }
            set { SetValue(value, "ThirdPartyName"); }
        }

        /// <summary>
        /// 组合ID
        /// </summary>
        [JsonProperty]
        public string CombinationId
        {
            // The combination Id and its name are stored independently, so nothing here keeps the
            // two consistent with each other.
            get { return GetString("CombinationId"); }
            set { SetValue(value, "CombinationId"); }
        }

        /// <summary>
        /// 组合名称
        /// </summary>
        [JsonProperty]
        public string CombinationName
        {
            get { return GetString("CombinationName"); }
            set { SetValue(value, "CombinationName"); }
        }

    }
}
