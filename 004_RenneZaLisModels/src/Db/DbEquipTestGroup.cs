using Newtonsoft.Json;
using System;
using System.Text;


namespace RenneZa.Lis.Models.Db {
    /// <summary>
    /// Test group linked to an analyser. It carries BaseEquipId and HospitalEquipId as separate
    /// string keys; nothing here checks one against the other.
    /// </summary>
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
		/// OrderNo is typed String but tagged IntTypeValue. Compared as text, "10" sorts before
		/// "9".
		/// </summary>
		[IntTypeValue]
        [JsonProperty]
        public String OrderNo {
            get => base.GetString(nameof(OrderNo));
            set => SetValue(value, nameof(OrderNo));
        }


    }
}
