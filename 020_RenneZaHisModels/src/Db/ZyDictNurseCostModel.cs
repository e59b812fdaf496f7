/*
 * Describes one nurse cost item record as a set of string properties, each stored and read through
 * the inherited SetValue and GetString methods rather than through its own field. Each property
 * passes its own name via nameof as the key, and each carries JsonProperty so Json.NET writes it
 * when serializing.
 */
using Newtonsoft.Json;
using RenneZa.Common.Model;


namespace RenneZa.His.Models.Db
{
    /// <summary>
    /// Declares no fields of its own, so all of its state lives behind the base class's SetValue
    /// and GetString.
    /// </summary>
    public class ZyDictNurseCostModel : DictionaryModel
    {
        /// <summary>
        /// JsonProperty makes Json.NET include this member even when the class uses opt-in member
        /// serialization.
        /// </summary>
        [JsonProperty]
        public string SerialNo {
            // The key comes from nameof, so renaming this property also changes the key under
            // which its value is stored and looked up.
            set => SetValue(value, nameof(SerialNo));
            get => GetString(nameof(SerialNo));
        }
        // 收费项目名称
        [JsonProperty]
        public string ItemName {
            set => SetValue(value, nameof(ItemName));
            get => GetString(nameof(ItemName));
        }
        [JsonProperty]
        public string ItemCode {
            set => SetValue(value, nameof(ItemCode));
            get => GetString(nameof(ItemCode));
        }
        // 收费项目类别
        [JsonProperty]
        public string ItemType {
            set => SetValue(value, nameof(ItemType));
            get => GetString(nameof(ItemType));
        }
        // 规格
        [JsonProperty]
        public string Spec {
            set => SetValue(value, nameof(Spec));
            get => GetString(nameof(Spec));
        }
        // 单位
        [JsonProperty]
        public string Unit {
            set => SetValue(value, nameof(Unit));
            get => GetString(nameof(Unit));
        }
        // 数量
        [JsonProperty]
        public string Num {
            // The quantity is kept as a string like every other property here, so callers must
            // parse it before doing any arithmetic, for example turning "2" into 2.
            set => SetValue(value, nameof(Num));
            get => GetString(nameof(Num));
        }
        // 单价
        [JsonProperty]
        public string Price {
            // The unit price is also text, so its decimal format is whatever string was set, and
            // no rounding happens in this class.
            set => SetValue(value, nameof(Price));
            get => GetString(nameof(Price));
        }
        // 适用科室
        [JsonProperty]
        public string RecDept {
            set => SetValue(value, nameof(RecDept));
            get => GetString(nameof(RecDept));
        }
        // 是否启用
        [JsonProperty]
        public string Flag {
            // Stored as text rather than as a bool, and this class does not interpret which values
            // mean enabled.
            set => SetValue(value, nameof(Flag));
            get => GetString(nameof(Flag));
        }
        // 医院编号
        [JsonProperty]
        public string HospitalCode {
            set => SetValue(value, nameof(HospitalCode));
            get => GetString(nameof(HospitalCode));
        }
        // 使用位置
        [JsonProperty]
        public string UsePlace {
            set => SetValue(value, nameof(UsePlace));
            get => GetString(nameof(UsePlace));
        }
        // 科室ID
        [JsonProperty]
        public string DeptId {
            set => SetValue(value, nameof(DeptId));
            get => GetString(nameof(DeptId));
        }
        // 科室名称
        [JsonProperty]
        public string DeptName {
            set => SetValue(value, nameof(DeptName));
            get => GetString(nameof(DeptName));
        }
        // 录入人ID
        [JsonProperty]
        public string UserId {
            set => SetValue(value, nameof(UserId));
            get => GetString(nameof(UserId));
        }
        // 录入人姓名
        [JsonProperty]
        public string UserName {
            set => SetValue(value, nameof(UserName));
            get => GetString(nameof(UserName));
        }
        // 机型ID
        [JsonProperty]
        public string ModelId {
            set => SetValue(value, nameof(ModelId));
            get => GetString(nameof(ModelId));
        }
        // 机型名称
        [JsonProperty]
        public string ModelName {
            set => SetValue(value, nameof(ModelName));
            get => GetString(nameof(ModelName));
        }
        // 适用疾病
        [JsonProperty]
        public string Disease {
            set => SetValue(value, nameof(Disease));
            get => GetString(nameof(Disease));
        }
        // 护理单元
        [JsonProperty]
        public string UnitName {
            set => SetValue(value, nameof(UnitName));
            get => GetString(nameof(UnitName));
        }
        [JsonProperty]
        public string Fare {
            // Read and written the same way as the other properties, and this class gives its text
            // no meaning of its own.
            set => SetValue(value, nameof(Fare));
            get => GetString(nameof(Fare));
        }
        // 婴儿费用
        [JsonProperty]
        public string IsBaby {
            // Despite the Is prefix this is a string, not a bool, so any check on it must compare
            // text.
            set => SetValue(value, nameof(IsBaby));
            get => GetString(nameof(IsBaby));
        }
    }


}
