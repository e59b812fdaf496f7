using Newtonsoft.Json;
using System;

namespace RenneZa.Lis.Models.Db {
    /// <summary>
    /// 仪器项目组内的项目 (one project of a DbEquipTestGroup)
    /// </summary>
    public class DbEquipProject: DbAttributeBaseModel {

        [JsonProperty]
        public String ProjectId {
            get => base.GetString(nameof(ProjectId));
            set => SetValue(value, nameof(ProjectId));
        }

        [JsonProperty]
        public String ProjectCode {
            get => base.GetString(nameof(ProjectCode));
            set => SetValue(value, nameof(ProjectCode));
        }

        /// <summary>
        /// 需仪器检测
        /// </summary>
        [JsonProperty]
        public bool EquipNeed {
            get => base.GetBool(nameof(EquipNeed));
            set => SetValue(value, nameof(EquipNeed));
        }
    }
}
