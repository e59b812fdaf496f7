/*
 * Carries a patient's identity, source and contact details as keyed values in the
 * DbAttributeBaseModel store, read and written through its typed helpers. Text fields go through
 * GetString, while Sex and IsUse are integers read with GetInt, so their meaning depends on
 * numeric codes defined outside this class. Each property carries [JsonProperty], so
 * Newtonsoft.Json includes it in serialized output.
 */
using Newtonsoft.Json;

namespace RenneZa.Lis.Models.Db
{
    /// <summary>
    /// 患者信息
    /// </summary>
    public class DbPatientInfo : DbAttributeBaseModel
    {
        /// <summary>
        /// Id
        /// </summary>
        [JsonProperty]
        public string Id
        {
            get { return GetString("Id"); }
            set { SetValue(value, "Id"); }
        }

        /// <summary>
        /// 机构编码
        /// </summary>
        [JsonProperty]
        public string HospitalCode
        {
            get { return GetString("HospitalCode"); }
            set { SetValue(value, "HospitalCode"); }
        }

        /// <summary>
        /// 病人来源
        /// </summary>
        [JsonProperty]
        public string PatientSource
        {
            get { return GetString("PatientSource"); }
            set { SetValue(value, "PatientSource"); }
        }

        /// <summary>
        /// 外系统病人ID
        /// </summary>
        [JsonProperty]
        public string PatientOutId
        {
            // Kept apart from Id, so a record can carry both its own key and the patient key used
            // by the outside system.
            get { return GetString("PatientOutId"); }
            set { SetValue(value, "PatientOutId"); }
        }

        /// <summary>
        /// 病人姓名
        /// </summary>
        [JsonProperty]
        public string PatientName
        {
            get { return GetString("PatientName"); }
            set { SetValue(value, "PatientName"); }
        }

        /// <summary>
        /// 病人性别
        /// </summary>
        [JsonProperty]
        public int Sex
        {
            // Sex is stored as an int code rather than text, and the values it may take are not
            // defined in this class.
            get { return GetInt("Sex"); }
            set { SetValue(value, "Sex"); }
        }

        /// <summary>
        /// 地址
        /// </summary>
        [JsonProperty]
        public string Address
        {
            get { return GetString("Address"); }
            set { SetValue(value, "Address"); }
        }

        /// <summary>
        /// 证件类型
        /// </summary>
        [JsonProperty]
        public string CardType
        {
            // CardType and CardNo are stored under separate keys, so a change to one of them
            // should be matched by the other to keep the pair consistent.
            get { return GetString("CardType"); }
            set { SetValue(value, "CardType"); }
        }

        /// <summary>
        /// 证件号码
        /// </summary>
        [JsonProperty]
        public string CardNo
        {
            get { return GetString("CardNo"); }
            set { SetValue(value, "CardNo"); }
        }

        /// <summary>
        /// 是否可用
        /// </summary>
        [JsonProperty]
        public int IsUse
        {
            get { return GetInt("IsUse"); }
            set { SetValue(value, "IsUse"); }
        }

    }
}
