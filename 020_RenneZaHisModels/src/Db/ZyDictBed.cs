/*
 * Represents a bed dictionary entry on DictionaryModel, with each property read and written in the
 * base class under its JSON name. SickRoomId is the only nullable field and is read through
 * GetValue<long?>. Nothing here checks or converts values.
 */
using Newtonsoft.Json;
using System.Xml.Serialization;
using RenneZa.Common.Converter;
using RenneZa.Common.Model;

namespace RenneZa.His.Models.Db
{
    public class ZyDictBed : DictionaryModel
    {
        [JsonProperty("id")]
        public long Id
        {
            get
            {
                return GetLong("id");
            }
            set
            {
                SetValue(value, "id");
            }
        }

        [JsonProperty("bed_name")]
        public string BedName
        {
            get
            {
                return GetString("bed_name");
            }
            set
            {
                SetValue(value, "bed_name");
            }
        }

        [JsonProperty("sick_room_id")]
        public long? SickRoomId
        {
            get
            {
                // Because SickRoomId is long?, callers must check it for null before using it as a
                // room key.
                return GetValue<long?>("sick_room_id");
            }
            set
            {
                SetValue(value, "sick_room_id");
            }
        }

        /// <summary>
        /// 状态 0.空床，1.预约，5.已分配，10.在床，15.离床，20.请假
        /// </summary>
        [JsonProperty("status")]
        public long Status
        {
            get
            {
                // Status is stored as a long, and the setter accepts any long, not only the codes
                // listed in its summary. Keeping it to those codes is up to the callers.
                return GetLong("status");
            }
            set
            {
                SetValue(value, "status");
            }
        }

        /// <summary>
        /// 病人挂号表ID
        /// </summary>
        [JsonProperty("register_id")]
        public string RegisterId
        {
            get
            {
                return GetString("register_id");
            }
            set
            {
                // RegisterId is a string, the same type as RegisterId in ZyCostOther, so the two
                // can be compared without conversion.
                SetValue(value, "register_id");
            }
        }

        /// <summary>
        /// 医院编码
        /// </summary>
        [JsonProperty("hospital_code")]
        public string HospitalCode
        {
            get
            {
                return GetString("hospital_code");
            }
            set
            {
                SetValue(value, "hospital_code");
            }
        }
    }
}
