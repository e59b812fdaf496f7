/*
 * Describes one operation log entry as a dictionary-backed model: each property is a thin accessor
 * over the inherited DictionaryModel store, and every key is spelled exactly like its property
 * name. The record carries who performed an operation, on which machine, when, and who received
 * it. Newtonsoft.Json writes every marked property and uses JavaDateTimeConvert for the date.
 */
using System;
using System.Text;
using Newtonsoft.Json;
using RenneZa.Common.Converter;
using RenneZa.Common.Model;

namespace RenneZa.His.Models.Db
{
    /// <summary>
    /// OperateFunction and OperateDate unbox the raw stored object, so their entries must hold null
    /// or, respectively, a boxed int or a boxed DateTime; a boxed long or a string under either key
    /// throws InvalidCastException instead of converting, while the text properties go through
    /// GetString.
    /// </summary>
    public class TeShuCaoZuoRiZhi : DictionaryModel
    {
        /// <summary>
        /// 医疗机构代码
        /// </summary>
        [JsonProperty]
        public string HospitalCode { get { return this.GetString("HospitalCode"); } set { this.SetValue(value, "HospitalCode"); } }

        /// <summary>
        /// 操作名称
        /// </summary>
        [JsonProperty]
        public string ChosName { get { return this.GetString("ChosName"); } set { this.SetValue(value, "ChosName"); } }

        /// <summary>
        /// 操作功能
        /// </summary>
        [JsonProperty]
        public int? OperateFunction { get { return (int?)this.GetValue("OperateFunction"); } set { this.SetValue(value, "OperateFunction"); } }

        /// <summary>
        /// 接收人
        /// </summary>
        [JsonProperty]
        public string ShouRightPerson { get { return this.GetString("ShouRightPerson"); } set { this.SetValue(value, "ShouRightPerson"); } }

        /// <summary>
        /// 接收人手机号
        /// </summary>
        [JsonProperty]
        public string ShouRightCellphoneCode { get { return this.GetString("ShouRightCellphoneCode"); } set { this.SetValue(value, "ShouRightCellphoneCode"); } }

        /// <summary>
        /// 操作员
        /// </summary>
        [JsonProperty]
        public string Operator { get { return this.GetString("Operator"); } set { this.SetValue(value, "Operator"); } }

        /// <summary>
        /// 操作机器
        /// </summary>
        [JsonProperty]
        public string OperateJiQi { get { return this.GetString("OperateJiQi"); } set { this.SetValue(value, "OperateJiQi"); } }

        /// <summary>
        /// 附加说明
        /// </summary>
        [JsonProperty]
        public string AssistShuoMing { get { return this.GetString("AssistShuoMing"); } set { this.SetValue(value, "AssistShuoMing"); } }

        /// <summary>
        /// 操作时间
        /// </summary>
        [JsonProperty]
         [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? OperateDate { get { return (DateTime?)this.GetValue("OperateDate"); } set { this.SetValue(value, "OperateDate"); } }
    }
}
