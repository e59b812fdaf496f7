/*
 * Holds one hospital_equip row, a record of equipment settings, behind typed properties that route
 * every read and write through the inherited GetString, GetInt and SetValue helpers using the
 * column name as the key. Nearly all settings, including the numeric-sounding ones, are exposed as
 * strings, so any parsing into numbers or enums happens wherever these values are consumed. IsUse
 * is the one int property. Each property carries JsonProperty so Newtonsoft.Json includes it.
 */
using Newtonsoft.Json;

namespace RenneZa.Lis.Models.Db
{
    /// <summary>
    /// 数据库代理，用于操作hospital_equip表
    /// </summary>
    public class DbHospitalEquip : DbAttributeBaseModel
    {
        [JsonProperty]
        public string Id
        {
            // Each getter and setter share one key string; changing only one of the two would
            // split reads from writes.
            get { return GetString("id"); }
            set { SetValue(value, "id"); }
        }

        [JsonProperty]
        public string HospitalCode
        {
            get { return GetString("hospital_code"); }
            set { SetValue(value, "hospital_code"); }
        }

        [JsonProperty]
        public string Name
        {
            get { return GetString("name"); }
            set { SetValue(value, "name"); }
        }

        [JsonProperty]
        public string WorkStationId
        {
            // The key keeps the mixed-case spelling workStation_id, unlike the all-lowercase keys
            // elsewhere; getter and setter must keep using that exact string.
            get { return GetString("workStation_id"); }
            set { SetValue(value, "workStation_id"); }
        }

        [JsonProperty]
        public string TypeId
        {
            get { return GetString("type_id"); }
            set { SetValue(value, "type_id"); }
        }

        [JsonProperty]
        public string EquipId
        {
            get { return GetString("equip_id"); }
            set { SetValue(value, "equip_id"); }
        }

        [JsonProperty]
        public string StartSign
        {
            // StartSign and EndSign are stored as raw strings under start_sign and end_sign, with
            // no conversion in this class.
            get { return GetString("start_sign"); }
            set { SetValue(value, "start_sign"); }
        }

        [JsonProperty]
        public string EndSign
        {
            get { return GetString("end_sign"); }
            set { SetValue(value, "end_sign"); }
        }

        [JsonProperty]
        public string ProcessFunc
        {
            get { return GetString("process_func"); }
            set { SetValue(value, "process_func"); }
        }

        [JsonProperty]
        public string PortOrPath
        {
            // port_or_path is held as one string column, so a single value serves whichever of the
            // two the equipment setting uses.
            get { return GetString("port_or_path"); }
            set { SetValue(value, "port_or_path"); }
        }

        [JsonProperty]
        public string FileSuffix
        {
            get { return GetString("file_suffix"); }
            set { SetValue(value, "file_suffix"); }
        }

        [JsonProperty]
        public string CommunicationSpeed
        {
            // communication_speed and buffer_size are strings here, so callers that need numbers
            // must convert them.
            get { return GetString("communication_speed"); }
            set { SetValue(value, "communication_speed"); }
        }

        [JsonProperty]
        public string BufferSize
        {
            get { return GetString("buffer_size"); }
            set { SetValue(value, "buffer_size"); }
        }

        /// <summary>
        /// DataBits carries IntTypeValue while staying a string in C#; keep the attribute with the
        /// property if its type or key changes.
        /// </summary>
        [IntTypeValue]
        [JsonProperty]
        public string DataBits
        {
            get { return GetString("data_bits"); }
            set { SetValue(value, "data_bits"); }
        }

        [JsonProperty]
        public string Parity
        {
            // parity and stop_bits are also held as strings, passed through unchanged.
            get { return GetString("parity"); }
            set { SetValue(value, "parity"); }
        }

        [JsonProperty]
        public string StopBits
        {
            get { return GetString("stop_bits"); }
            set { SetValue(value, "stop_bits"); }
        }

        [JsonProperty]
        public string ShakeHands
        {
            // The handshake values come in pairs, shake_hands with the_reply and end_shake_hands
            // with end_reply, each under its own column key.
            get { return GetString("shake_hands"); }
            set { SetValue(value, "shake_hands"); }
        }

        [JsonProperty]
        public string TheReply
        {
            get { return GetString("the_reply"); }
            set { SetValue(value, "the_reply"); }
        }

        [JsonProperty]
        public string EndShakeHands
        {
            get { return GetString("end_shake_hands"); }
            set { SetValue(value, "end_shake_hands"); }
        }

        [JsonProperty]
        public string EndReply
        {
            get { return GetString("end_reply"); }
            set { SetValue(value, "end_reply"); }
        }

        [JsonProperty]
        public string ReportName
        {
            get { return GetString("report_name"); }
            set { SetValue(value, "report_name"); }
        }

        [JsonProperty]
        public string DecodeCode
        {
            get { return GetString("decode_code"); }
            set { SetValue(value, "decode_code"); }
        }

        [JsonProperty]
        public int IsUse
        {
            // is_use is read through GetInt and exposed as an int.
            get { return GetInt("is_use"); }
            set { SetValue(value, "is_use"); }
        }

        [JsonProperty]
        public string ServerIp
        {
            // server_ip is held as a plain string with no format check here.
            get { return GetString("server_ip"); }
            set { SetValue(value, "server_ip"); }
        }
    }
}
