/*
 * Holds one hospital's request information as named values in the DbAttributeBaseModel base class.
 * Each property reads and writes through the base helpers under a string key, and [JsonProperty]
 * marks every property for Newtonsoft.Json serialization.
 */
using Newtonsoft.Json;

namespace RenneZa.Lis.Models.Db
{
    /// <summary>
    /// 请求信息
    /// </summary>
    public class DbHospitalEquipRep : DbAttributeBaseModel
    {
        /// <summary>
        /// Id
        /// </summary>
        [JsonProperty]
        public string Id
        {
            // The key is a literal that matches the property name, so renaming the property leaves
            // the stored key unchanged.
            get { return GetString("Id"); }
            set { SetValue(value, "Id"); }
        }

        /// <summary>
        /// 机构编码：院所分配唯一识别码
        /// </summary>
        [JsonProperty]
        public string HospitalCode
        {
            get { return GetString("HospitalCode"); }
            set { SetValue(value, "HospitalCode"); }
        }

        /// <summary>
        /// 请求信息
        /// </summary>
        [JsonProperty]
        public string RepName
        {
            get { return GetString("RepName"); }
            set { SetValue(value, "RepName"); }
        }

        /// <summary>
        /// 是否启用,1启用，0未启用
        /// </summary>
        [JsonProperty]
        public int IsUse
        {
            get { return GetInt("IsUse"); }
            set { SetValue(value, "IsUse"); }
        }

    }
}
