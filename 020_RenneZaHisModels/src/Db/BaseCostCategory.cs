/*
 * Maps one fee-category record onto the keyed value store inherited from DictionaryModel. Each
 * property reads and writes one upper-case key, and its getter and setter use the same key.
 * JsonProperty without a name serializes each property under its C# name, so the JSON name and the
 * stored key differ in spelling, for example TypeName and TYPE_NAME.
 */
using Newtonsoft.Json;
using RenneZa.Common.Model;

namespace RenneZa.His.Models.Db
{
    /// 费用类别表
    public class BaseCostCategory : DictionaryModel
    {
        /// Id主键
        [JsonProperty]
        public long Id
        {
           
            // Id is a non-nullable long, so it cannot report a missing value as null; what GetLong
            // returns for an absent ID key is decided by DictionaryModel.
            get { return GetLong("ID"); }
            set { SetValue(value, "ID"); }
        }
        /// 类别名称
        [JsonProperty]
        public string TypeName
        {
           
            get { return GetString("TYPE_NAME"); }
            set { SetValue(value, "TYPE_NAME"); }
        }
        /// 医疗机构编码
        [JsonProperty]
        public string HospitalCode
        {
           
            get { return GetString("HOSPITAL_CODE"); }
            set { SetValue(value, "HOSPITAL_CODE"); }
        }
        /// 有效标志
        [JsonProperty]
        public int? Flag
        {
            
            // The direct cast unboxes, so FLAG must hold a boxed int or null. A boxed long or
            // decimal under this key throws InvalidCastException instead of converting.
            get { return (int?) GetValue("FLAG"); }
            set { SetValue(value, "FLAG"); }
        }
        /// 拼音码
        [JsonProperty]
        public string PyCode
        {
            
            get { return GetString("PY_CODE"); }
            set { SetValue(value, "PY_CODE"); }
        }
        /// 类别  0-西药 1-中成药  2-材料及检验中试剂材料（包括医用耗材）3-其输 4-中药  5诊疗 6服务 
        [JsonProperty]
        public int? Kind
        {
            
            // Same unboxing rule as Flag: a stored int 4 reads back as 4, but a stored 4L under
            // KIND throws on read.
            get { return (int?) GetValue("KIND"); }
            set { SetValue(value, "KIND"); }
        }
        /// 财务编码
        [JsonProperty]
        public string FinanceCode
        {
           
            get { return GetString("FINANCE_CODE"); }
            set { SetValue(value, "FINANCE_CODE"); }
        }
        /// 五笔码
        [JsonProperty]
        public string WbCode
        {
           
            get { return GetString("WB_CODE"); }
            set { SetValue(value, "WB_CODE"); }
        }
        /// 医保对应编码
        [JsonProperty]
        public string YbCostCode
        {
           
            get { return GetString("YB_COST_CODE"); }
            set { SetValue(value, "YB_COST_CODE"); }
        }
        /// 医保对应名称
        [JsonProperty]
        public string YbCostName
        {
           
            get { return GetString("YB_COST_NAME"); }
            set { SetValue(value, "YB_COST_NAME"); }
        }
    }
}
