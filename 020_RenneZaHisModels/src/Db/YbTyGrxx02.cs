/*
 * Models a code/name/value entry linked to an insured patient, storing every property in the
 * DictionaryModel keyed store under a literal key equal to its name. Gid and Gname identify the
 * patient, Code, Name, Value and Valuecode carry the entry itself, and Hisdjlsh and HospitalCode
 * hold the HIS serial number and hospital code named in their summaries.
 */
using Newtonsoft.Json;
using System;
using RenneZa.Common.Model;

namespace RenneZa.His.Models.Db
{
    /// <summary>
    /// Unlike YbTyGrxx01, it uses no date converter, and every property except Jztype is a string.
    /// </summary>
    public class YbTyGrxx02 : DictionaryModel
    {

        /// <summary>
        /// 参保患者主键ID
        /// </summary>
        [JsonProperty]
        public String Gid
        {
            // Gid is kept as text, so comparing it with a numeric id needs a conversion outside
            // this class.
            get { return GetString("Gid"); }
            set { SetValue(value, "Gid"); }
        }

        /// <summary>
        /// 参保患者主键姓名
        /// </summary>
        [JsonProperty]
        public String Gname
        {
            get { return GetString("Gname"); }
            set { SetValue(value, "Gname"); }
        }

        /// <summary>
        /// 编号
        /// </summary>
        [JsonProperty]
        public String Code
        {
            get { return GetString("Code"); }
            set { SetValue(value, "Code"); }
        }

        /// <summary>
        /// 姓名
        /// </summary>
        [JsonProperty]
        public String Name
        {
            get { return GetString("Name"); }
            set { SetValue(value, "Name"); }
        }

        /// <summary>
        /// 值
        /// </summary>
        [JsonProperty]
        public String Value
        {
            get { return GetString("Value"); }
            set { SetValue(value, "Value"); }
        }

        /// <summary>
        /// 顺序号
        /// </summary>
        [JsonProperty]
        public String Ordid
        {
            // Ordid is a string, so any ordering on it compares text: "10" sorts before "9" unless
            // it is parsed first.
            get { return GetString("Ordid"); }
            set { SetValue(value, "Ordid"); }
        }

        /// <summary>
        /// 个人编码
        /// </summary>
        [JsonProperty]
        public String Grbm
        {
            get { return GetString("Grbm"); }
            set { SetValue(value, "Grbm"); }
        }

        /// <summary>
        /// 卡类型
        /// </summary>
        [JsonProperty]
        public Int32 Jztype
        {
            // Jztype is the only Int32 here and uses GetInt, so a missing value cannot be told
            // apart from whatever GetInt returns by default.
            get { return GetInt("Jztype"); }
            set { SetValue(value, "Jztype"); }
        }

        /// <summary>
        /// 就诊类别
        /// </summary>
        [JsonProperty]
        public String Yllb
        {
            get { return GetString("Yllb"); }
            set { SetValue(value, "Yllb"); }
        }

        /// <summary>
        /// 值编码
        /// </summary>
        [JsonProperty]
        public String Valuecode
        {
            get { return GetString("Valuecode"); }
            set { SetValue(value, "Valuecode"); }
        }

        /// <summary>
        /// HIS流水号
        /// </summary>
        [JsonProperty]
        public String Hisdjlsh
        {
            get { return GetString("Hisdjlsh"); }
            set { SetValue(value, "Hisdjlsh"); }
        }

        /// <summary>
        /// 医院代码
        /// </summary>
        [JsonProperty]
        public String HospitalCode
        {
            get { return GetString("HospitalCode"); }
            set { SetValue(value, "HospitalCode"); }
        }
    }
}
