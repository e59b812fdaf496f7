/*
 * Extends TestGroup with a key id, an apply code and an equipment type id, all held in the
 * inherited key-value store under their own property names.
 */
using Newtonsoft.Json;
using RenneZa.Lis.Models.Db;

namespace RenneZa.Lis.Valid
{
    public class AppplyGroup : TestGroup
    {
        public string KeyId
        {
            get
            {
                return GetString("KeyId");
            }
            set
            {
                SetValue(value, "KeyId");
            }
        }

        /// <summary>
        /// Has no name argument, so Newtonsoft.Json serializes this property as "ApplyCode"; KeyId
        /// and EquipTypeId have no attribute.
        /// </summary>
        [JsonProperty]
        public string ApplyCode
        {
            get
            {
                return GetString("ApplyCode");
            }
            set
            {
                SetValue(value, "ApplyCode");
            }
        }

        /// <summary>
        /// 仪器类别 Id
        /// </summary>
        public string EquipTypeId { get => GetString("EquipTypeId"); set => SetValue(value, "EquipTypeId"); }
    }
}
