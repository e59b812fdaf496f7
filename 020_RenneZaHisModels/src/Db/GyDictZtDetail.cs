/*
 * A typed wrapper over a DictionaryModel row for the antibiotic professional-reason dictionary.
 * Each property reads or writes one uppercase column key in the base model, and [JsonProperty]
 * marks it for Newtonsoft.Json.
 */
using Newtonsoft.Json;
using System;
using System.Text;
using RenneZa.Common.Model;

namespace RenneZa.His.Models.Db
{
    /// <summary>
    /// 抗菌药物专业理由字典表model
    /// </summary>
    public class GyDictZtDetail : DictionaryModel
    {
        /// <summary>
        /// 序号
        /// </summary>
        [JsonProperty]
        public long Id
        {
            get { return this.GetLong("ID"); }
            set { this.SetValue(value, "ID"); }
        }
        /// <summary>
        /// 项目代码
        /// </summary>
        [JsonProperty]
        public string ProjectCode
        {
            get { return this.GetString("PROJECT_CODE"); }
            set { this.SetValue(value, "PROJECT_CODE"); }
        }
        /// <summary>
        /// 顺序号-抗菌专科登记
        /// </summary>
        [JsonProperty]
        public Nullable<long> Quantity
        {
            // The type is nullable, so an empty QUANTITY column comes back as null rather than as
            // a number.
            get { return (Nullable<long>)this.GetValue("QUANTITY"); }
            set { this.SetValue(value, "QUANTITY"); }
        }
    }
}
