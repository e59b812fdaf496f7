/*
 * A typed view of one specialty title row held in a DictionaryModel. Every property hands off to
 * the base model's getters and setters under a column key, so the class declares no fields of its
 * own. Setting a property changes the value that a later get, or serialization through
 * Newtonsoft.Json, sees. Fourteen of the eighteen properties name their key in uppercase snake
 * case, and the last four pass no key. Optional numeric columns are exposed as nullable types read
 * through GetValue with a cast, while text columns go through GetString.
 */
using Newtonsoft.Json;
using System;
using System.Text;
using RenneZa.Common.Converter;
using RenneZa.Common.Model;

namespace RenneZa.His.Models.Db
{
    /// <summary>
    /// 专科名称标题
    /// </summary>
    public class GyDictZtInfo : DictionaryModel
    {
        /// <summary>
        /// 序号
        /// </summary>
        [JsonProperty]
        public long Rkey
        {
            get { return this.GetLong("RKEY"); }
            set { this.SetValue(value, "RKEY"); }
        }
        /// <summary>
        /// 抗菌类别名称
        /// </summary>
        [JsonProperty]
        public string Name
        {
            get { return this.GetString("NAME"); }
            set { this.SetValue(value, "NAME"); }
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
        /// 拼音码
        /// </summary>
        [JsonProperty]
        public string PyCode
        {
            get { return this.GetString("PY_CODE"); }
            set { this.SetValue(value, "PY_CODE"); }
        }

        /// <summary>
        /// 接收科室
        /// </summary>
        [JsonProperty]
        public Nullable<long> ReceiveDept
        {
            // The cast assumes the value stored under RECEIVE_DEPT is null or a long, so callers
            // should check HasValue before using the number.
            get { return (Nullable<long>)this.GetValue("RECEIVE_DEPT"); }
            set { this.SetValue(value, "RECEIVE_DEPT"); }
        }
        /// <summary>
        /// 费用类别
        /// </summary>
        [JsonProperty]
        public Nullable<long> FeeClassify
        {
            get { return (Nullable<long>)this.GetValue("FEE_CLASSIFY"); }
            set { this.SetValue(value, "FEE_CLASSIFY"); }
        }

        /// <summary>
        /// 执行单单打包标识
        /// </summary>
        [JsonProperty]
        public Nullable<int> ShowPackName
        {
            // This is an int? flag rather than a bool, so it can be null when the column is empty.
            // The inpatient version of the flag is kept separately in ZyShowPackName.
            get { return (Nullable<int>)this.GetValue("SHOW_PACK_NAME"); }
            set { this.SetValue(value, "SHOW_PACK_NAME"); }
        }
        /// <summary>
        /// 备注
        /// </summary>
        [JsonProperty]
        public string Note
        {
            get { return this.GetString("NOTE"); }
            set { this.SetValue(value, "NOTE"); }
        }
        /// <summary>
        /// 抗菌类别代码
        /// </summary>
        [JsonProperty]
        public string Code
        {
            get { return this.GetString("CODE"); }
            set { this.SetValue(value, "CODE"); }
        }
        /// <summary>
        /// 显示顺序
        /// </summary>
        [JsonProperty]
        public Nullable<int> OrdId
        {
            // Display order is an int?, so a null value carries no position and any sorting code
            // must decide where such rows go.
            get { return (Nullable<int>)this.GetValue("ORD_ID"); }
            set { this.SetValue(value, "ORD_ID"); }
        }
        /// <summary>
        /// 财务分类
        /// </summary>
        [JsonProperty]
        public string FinanceCode
        {
            get { return this.GetString("FINANCE_CODE"); }
            set { this.SetValue(value, "FINANCE_CODE"); }
        }
        /// <summary>
        /// 住院执行单单打包标识
        /// </summary>
        [JsonProperty]
        public Nullable<int> ZyShowPackName
        {
            get { return (Nullable<int>)this.GetValue("ZY_SHOW_PACK_NAME"); }
            set { this.SetValue(value, "ZY_SHOW_PACK_NAME"); }
        }

        /// <summary>
        ///--检验类别      1.抗菌药及菌检/药敏组合  2.细菌培养 3.真菌培养 4.药物敏感试验 5.耐药菌检测 9.其它特殊细菌培养(如分支杆菌属、支原** 
        ///--           6.血培养常规    7.血培养厌氧   8.血培养需氧
        /// </summary>
        [JsonProperty]
        public string InspectType
        {
            // The value is held as text, so the category codes in the summary above are compared
            // as strings such as "6", not as the number 6.
            get { return this.GetString("INSPECT_TYPE"); }
            set { this.SetValue(value, "INSPECT_TYPE"); }
        }
        /// <summary>
        /// --检查部位
        /// </summary>
        [JsonProperty]
        public string CheckBuWei
        {
            get { return this.GetString("CHECK_BUWEI"); }
            set { this.SetValue(value, "CHECK_BUWEI"); }
        }
        /// <summary>
        /// 五笔
        /// </summary>
        [JsonProperty]
        public string WbCode
        {
            get { return this.GetString("WB_CODE"); }
            set { this.SetValue(value, "WB_CODE"); }
        }
        /// <summary>
        /// 检验设备
        /// </summary>
        [JsonProperty]
        public string Lisequipment
        {
            get { return this.GetString("LISEQUIPMENT"); }
            set { this.SetValue(value, "LISEQUIPMENT"); } 
        }

        /// <summary>
        /// These four properties call GetString and SetValue without a column key, unlike the
        /// properties above. The key they read and write is therefore settled inside
        /// DictionaryModel rather than written here.
        /// </summary>
        [JsonProperty]
        public string ChargeClass { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string ExecDept { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string PackPyCode { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string PackWbCode { get => GetString(); set => SetValue(value); }
    }
}
