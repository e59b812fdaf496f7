/*
 * A typed view of one administration-route dictionary entry on DictionaryModel. Each property
 * reads and writes one uppercase column key through the base model's getters and setters. Yes/no
 * columns are typed bool and serialized with JavaBoolConvert, optional numbers are nullable ints
 * taken from GetValue, and codes and names stay strings.
 */
using Newtonsoft.Json;
using System;
using System.Text;
using RenneZa.Common.Converter;
using RenneZa.Common.Model;

namespace RenneZa.His.Models.Db
{
    /// <summary>
    /// 给药途径字典类
    /// </summary>
    public class GyDrugWay : DictionaryModel
    {
        /// <summary>
        /// 给药途径编码
        /// </summary>
        [JsonProperty]
        public string ItemCode
        {
            // ITEM_CODE is the route's code, kept as a string so that leading zeros or letters are
            // preserved.
            get { return this.GetString("ITEM_CODE"); }
            set { this.SetValue(value, "ITEM_CODE"); }
        }
        /// <summary>
        /// 给药同途径名称
        /// </summary>
        [JsonProperty]
        public string ItemName
        {
            get { return this.GetString("ITEM_NAME"); }
            set { this.SetValue(value, "ITEM_NAME"); }
        }

        /// <summary>
        /// 拼音码
        /// </summary>
        [JsonProperty]
        public string PyCode
        {
            get { return this.GetString("PY_CODE"); }
            set { this.SetValue(value, "PY_CODE"); }
        }

        /// <summary>
        /// 五笔码
        /// </summary>
        [JsonProperty]
        public string WbCode
        {
            get { return this.GetString("WB_CODE"); }
            set { this.SetValue(value, "WB_CODE"); }
        }

        /// <summary>
        /// 门诊住院标识
        /// </summary>
        [JsonProperty]
        public int MzZyFlag
        {
            // This flag is stored as an int, so unlike the bool flags below it goes through GetInt
            // and uses no JavaBoolConvert.
            get { return this.GetInt("MZZY_FLAG"); }
            set { this.SetValue(value, "MZZY_FLAG"); }
        }

        /// <summary>
        /// 医院编码
        /// </summary>
        [JsonProperty]
        public string HospitalCode
        {
            get { return this.GetString("HOSPITAL_CODE"); }
            set { this.SetValue(value, "HOSPITAL_CODE"); }
        }

        /// <summary>
        /// 是否使用
        /// </summary>
        [JsonProperty][JsonConverter(typeof(JavaBoolConvert))]
        public bool IsUse
        {
            // JavaBoolConvert controls how this bool is written to and read from JSON, and IsPs
            // and IsPq use the same converter.
            get { return this.GetBool("IS_USE"); }
            set { this.SetValue(value, "IS_USE"); }
        }
        /// <summary>
        /// 剂量单位
        /// </summary>
        [JsonProperty]
        public Nullable<int> Unit
        {
            // The cast assumes UNIT holds null or an int, and null means no dosage unit is set.
            get { return (Nullable<int>)this.GetValue("UNIT"); }
            set { this.SetValue(value, "UNIT"); }
        }

        /// <summary>
        /// 是否皮试
        /// </summary>
        [JsonProperty][JsonConverter(typeof(JavaBoolConvert))]
        public bool IsPs
        {
            get { return this.GetBool("IS_PS"); }
            set { this.SetValue(value, "IS_PS"); }
        }
        /// <summary>
        /// 是否病区
        /// </summary>
        [JsonProperty][JsonConverter(typeof(JavaBoolConvert))]
        public bool IsPq
        {
            get { return this.GetBool("IS_PQ"); }
            set { this.SetValue(value, "IS_PQ"); }
        }
        /// <summary>
        /// 住院单据
        /// </summary>
        [JsonProperty]
        public string ZyBill
        {
            get { return this.GetString("ZY_BILL"); }
            set { this.SetValue(value, "ZY_BILL"); }
        }
        /// <summary>
        /// 药品类型
        /// </summary>
        [JsonProperty]
        public Nullable<int> GyType
        {
            // Like Unit, this is a nullable int cast from GetValue, so the stored value must be
            // null or an int.
            get { return (Nullable<int>)this.GetValue("GY_TYPE"); }
            set { this.SetValue(value, "GY_TYPE"); }
        }
        /// <summary>
        /// 医嘱定义ID
        /// </summary>
        [JsonProperty]
        public string OrderId
        {
            // Although it is named as an id, the order definition reference is a string, not a
            // number.
            get { return this.GetString("ORDER_ID"); }
            set { this.SetValue(value, "ORDER_ID"); }
        }
    }
}
