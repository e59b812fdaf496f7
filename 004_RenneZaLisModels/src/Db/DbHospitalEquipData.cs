/*
 * Holds one hospital_equip_data row behind typed properties that read and write through the
 * inherited GetString, GetInt, GetDateTime and SetValue helpers, keyed by column name. Each
 * property is marked with JsonProperty for Newtonsoft.Json. Time values are exposed as DateTime,
 * while state is exposed as an int.
 */
using System;
using Newtonsoft.Json;

namespace RenneZa.Lis.Models.Db
{
    /// <summary>
    /// 数据库代理，用于操作hospital_equip_data表
    /// </summary>
    public class DbHospitalEquipData : DbAttributeBaseModel
    {
        [JsonProperty]
        public string Id
        {
            get { return GetString("id"); }
            set { SetValue(value, "id"); }
        }

        [JsonProperty]
        public string HospitalEquipId
        {
            // hospital_equip_id and equip_name are separate string columns, so setting one does
            // not update the other.
            get { return GetString("hospital_equip_id"); }
            set { SetValue(value, "hospital_equip_id"); }
        }

        [JsonProperty]
        public string EquipName
        {
            get { return GetString("equip_name"); }
            set { SetValue(value, "equip_name"); }
        }

        [JsonProperty]
        public string HospitalCode
        {
            get { return GetString("hospital_code"); }
            set { SetValue(value, "hospital_code"); }
        }

        [JsonProperty]
        public string ReceivePacket
        {
            // receive_packet is held as a string under its own column key.
            get { return GetString("receive_packet"); }
            set { SetValue(value, "receive_packet"); }
        }

        [JsonProperty]
        public string ReceiveDate
        {
            // ReceiveDate is a string column, distinct from receive_time, which is read through
            // GetDateTime; the two are stored under different keys and set independently.
            get { return GetString("receive_date"); }
            set { SetValue(value, "receive_date"); }
        }

        [JsonProperty]
        public DateTime ReceiveTime
        {
            get { return GetDateTime("receive_time"); }
            set { SetValue(value, "receive_time"); }
        }

        [JsonProperty]
        public DateTime ProcessTime
        {
            // process_time is a separate DateTime column from receive_time, so both must be set on
            // their own.
            get { return GetDateTime("process_time"); }
            set { SetValue(value, "process_time"); }
        }

        [JsonProperty]
        public string ProcessResult
        {
            get { return GetString("process_result"); }
            set { SetValue(value, "process_result"); }
        }

        [JsonProperty]
        public int State
        {
            // state is read through GetInt and exposed as an int.
            get { return GetInt("state"); }
            set { SetValue(value, "state"); }
        }
    }
}
