/*
 * Records the machine-number settings for one equipment entry, linking an EquipId and a
 * HospitalCode to MachineLength, MachineMin, MachineNumber and RuleType. Each value is kept by the
 * inherited DbAttributeBaseModel under its property name and is serialized by Newtonsoft.Json.
 */
using Newtonsoft.Json;
using System;
using System.Text;


namespace RenneZa.Lis.Models.Db {
    public class DbEquipMachineNumber: DbAttributeBaseModel {
		
		
        [JsonProperty]
        public String Id {
            get => base.GetString(nameof(Id));
            set => SetValue(value, nameof(Id));
        }

        [JsonProperty]
        public String HospitalCode {
            get => base.GetString(nameof(HospitalCode));
            set => SetValue(value, nameof(HospitalCode));
        }

        [JsonProperty]
        public String EquipId {
            get => base.GetString(nameof(EquipId));
            set => SetValue(value, nameof(EquipId));
        }

        [JsonProperty]
        public int MachineLength {
            // MachineLength and RuleType are read with GetInt, while MachineMin and MachineNumber
            // are strings, so any arithmetic across them needs the caller to parse the strings
            // first.
            get => base.GetInt(nameof(MachineLength));
            set => SetValue(value, nameof(MachineLength));
        }

        [JsonProperty]
        public String MachineMin {
            get => base.GetString(nameof(MachineMin));
            set => SetValue(value, nameof(MachineMin));
        }

        [JsonProperty]
        public String MachineNumber {
            get => base.GetString(nameof(MachineNumber));
            set => SetValue(value, nameof(MachineNumber));
        }

        [JsonProperty]
        public int RuleType {
            get => base.GetInt(nameof(RuleType));
            set => SetValue(value, nameof(RuleType));
        }


    }
}
