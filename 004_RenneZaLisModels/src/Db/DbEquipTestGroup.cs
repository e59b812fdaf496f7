/*
 * Models one test group bound to equipment, tying BaseEquipId, HospitalEquipId, GroupId and
 * HospitalCode to an order number, charge-combination details and a nested list of DbEquipProject
 * items. Like the other Db models, each property reads and writes the inherited
 * DbAttributeBaseModel store, keyed by its own name through nameof, and each is marked
 * JsonProperty for Newtonsoft.Json. The nested list is held in that same store as an object value,
 * so it is serialized together with the group's scalar fields.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Text;


namespace RenneZa.Lis.Models.Db {
    public class DbEquipTestGroup: DbAttributeBaseModel {
		
		
        [JsonProperty]
        public String Id {
            get => base.GetString(nameof(Id));
            set => SetValue(value, nameof(Id));
        }

        [JsonProperty]
        public String BaseEquipId {
            get => base.GetString(nameof(BaseEquipId));
            set => SetValue(value, nameof(BaseEquipId));
        }

        [JsonProperty]
        public String HospitalEquipId {
            get => base.GetString(nameof(HospitalEquipId));
            set => SetValue(value, nameof(HospitalEquipId));
        }

        [JsonProperty]
        public String GroupId {
            get => base.GetString(nameof(GroupId));
            set => SetValue(value, nameof(GroupId));
        }

        [JsonProperty]
        public String HospitalCode {
            get => base.GetString(nameof(HospitalCode));
            set => SetValue(value, nameof(HospitalCode));
        }

        [JsonProperty]
        public int IsUse {
            get => base.GetInt(nameof(IsUse));
            set => SetValue(value, nameof(IsUse));
        }
		
		/// <summary>
		/// OrderNo carries IntTypeValue, yet it is typed and read as a string through GetString, so
		/// callers get text such as "3" rather than the number 3.
		/// </summary>
		[IntTypeValue]
        [JsonProperty]
        public String OrderNo {
            get => base.GetString(nameof(OrderNo));
            set => SetValue(value, nameof(OrderNo));
        }

        /// <summary>
        /// 收费组合编码
        /// </summary>
        [JsonProperty]
        public String CombinationCode {
            get => base.GetString(nameof(CombinationCode));
            set => SetValue(value, nameof(CombinationCode));
        }

        /// <summary>
        /// 收费组合名称
        /// </summary>
        [JsonProperty]
        public String CombinationName {
            get => base.GetString(nameof(CombinationName));
            set => SetValue(value, nameof(CombinationName));
        }

        /// <summary>
        /// 收费组合别名
        /// </summary>
        [JsonProperty]
        public String CombinationAlias {
            get => base.GetString(nameof(CombinationAlias));
            set => SetValue(value, nameof(CombinationAlias));
        }

        /// <summary>
        /// 项目集标记
        /// </summary>
        [JsonProperty]
        public String CatId {
            get => base.GetString(nameof(CatId));
            set => SetValue(value, nameof(CatId));
        }

        /// <summary>
        /// 签收人
        /// </summary>
        [JsonProperty]
        public String FieldStatus7 {
            get => base.GetString(nameof(FieldStatus7));
            set => SetValue(value, nameof(FieldStatus7));
        }

        /// <summary>
        /// 采样图片
        /// </summary>
        [JsonProperty]
        public String Checkinguy {
            get => base.GetString(nameof(Checkinguy));
            set => SetValue(value, nameof(Checkinguy));
        }

        /// <summary>
        /// 组内项目
        /// </summary>
        [JsonProperty]
        public List<DbEquipProject> DbEquipProjects {
            // The explicit cast passes a stored null through as null, but throws
            // InvalidCastException if the stored object is anything other than a
            // List<DbEquipProject>.
            get => (List<DbEquipProject>)base.GetValue(nameof(DbEquipProjects));
            set => SetValue(value, nameof(DbEquipProjects));
        }


    }
}
