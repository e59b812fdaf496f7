/*
 * Describes one pending pharmacy dispensing record as a property bag over DictionaryModel. Each
 * property stores its value under a key equal to its own name, and Newtonsoft.Json serializes the
 * members marked JsonProperty.
 */
using RenneZa.Common.Model;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace RenneZa.His.Models.Db
{
    /// <summary>
    /// 待发药房记录.
    /// </summary>
    public class YfWaitDrugRec  : DictionaryModel
    {

        /// <summary>
        /// 业务类型(1：处方;2:住院;3:毒麻;4:精一)
        /// </summary>
        [JsonProperty]
        public string BusinessType
        {
            // The business type is stored as a string rather than an int, so the codes listed in
            // its summary are held as text.
            get { return GetString("BusinessType"); }
            set { SetValue(value, "BusinessType"); }
        }

        /// <summary>
        /// 待发药房记录号
        /// </summary>
        [JsonProperty]
        public string GetDrugNo
        {
            get { return GetString("GetDrugNo"); }
            set { SetValue(value, "GetDrugNo"); }
        }

        /// <summary>
        /// 患者姓名
        /// </summary>
        [JsonProperty]
        public string PatientName
        {
            get { return GetString("PatientName"); }
            set { SetValue(value, "PatientName"); }
        }

        /// <summary>
        /// 药品编码
        /// </summary>
        [JsonProperty] 
        public string DrugCode
        {
            get { return GetString("DrugCode"); }
            set { SetValue(value, "DrugCode"); }
        }

        /// <summary>
        /// 发药数量
        /// </summary>
        [JsonProperty] 
        public decimal? GetDrugQuantity
        {
            // The quantity is unboxed from the raw slot: a null stays null and a boxed decimal
            // gives its value. A decimal? passed to the setter boxes to exactly one of these.
            get { return (decimal?)GetValue("GetDrugQuantity"); }
            set { SetValue(value, "GetDrugQuantity"); }
        }

        /// <summary>
        /// 挂号号/处方号/住院号
        /// </summary>
        [JsonProperty]
        public string RecordNo
        {
            get { return GetString("RecordNo"); }
            set { SetValue(value, "RecordNo"); }
        }

        /// <summary>
        /// 医疗机构编码
        /// </summary>
        [JsonProperty] 
        public string HospitalCode
        {
            get { return GetString("HospitalCode"); }
            set { SetValue(value, "HospitalCode"); }
        }

        /// <summary>
        /// 执行标识
        /// </summary>
        [JsonProperty]
        public long? ExecIndex
        {
            // ExecIndex follows the same nullable pattern with long, while PharmacyId below uses
            // GetLong and is not nullable.
            get { return (long?)GetValue("ExecIndex"); }
            set { SetValue(value, "ExecIndex"); }
        }

        /// <summary>
        /// 药房【YF_Pharmacy】
        /// </summary>
        [JsonProperty]
        public long PharmacyId
        {
            get { return GetLong("PharmacyId"); }
            set { SetValue(value, "PharmacyId"); }
        }
    }
}
