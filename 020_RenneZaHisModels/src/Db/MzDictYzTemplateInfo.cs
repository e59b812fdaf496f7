using RenneZa.Common.Converter;
using RenneZa.Common.Model;
using System;
using Newtonsoft.Json;

namespace RenneZa.His.Models.Db
{
    /// <summary>
    /// 医嘱模板
    /// model
    /// </summary>
    public class MzDictYzTemplateInfo : DictionaryModel
    {

        /// <summary>
        /// 主键
        /// </summary>
        [JsonProperty]

        public Int64 Id { get { return GetLong("id"); } set { SetValue(value, "id"); } }

        /// <summary>
        /// 医嘱模板名称
        /// </summary>
        [JsonProperty]

        public string Name { get { return GetString("name"); } set { SetValue(value, "name"); } }

        /// <summary>
        /// 拼音码
        /// </summary>
        [JsonProperty]

        public string PyCode { get { return GetString("py_code"); } set { SetValue(value, "py_code"); } }

        /// <summary>
        /// 五笔码
        /// </summary>
        [JsonProperty]

        public string WbCode { get { return GetString("wb_code"); } set { SetValue(value, "wb_code"); } }

        /// <summary>
        /// 科室编号
        /// </summary>
        [JsonProperty]

        public Nullable<Int64> DeptId { get { return (Nullable<Int64>)GetValue("dept_id"); } set { SetValue(value, "dept_id"); } }

        /// <summary>
        /// 疾病名称
        /// </summary>
        [JsonProperty]

        public string DiseaseName { get { return GetString("disease_name"); } set { SetValue(value, "disease_name"); } }

        /// <summary>
        /// 备注
        /// </summary>
        [JsonProperty]

        public string Memo { get { return GetString("memo"); } set { SetValue(value, "memo"); } }

        /// <summary>
        /// 使用范围
        /// </summary>
        [JsonProperty]

        public int UsePlace { get { return GetInt("use_place"); } set { SetValue(value, "use_place"); } }

        /// <summary>
        /// 录入人
        /// </summary>
        [JsonProperty]

        public long OperatorId { get { return GetLong("operator_id"); } set { SetValue(value, "operator_id"); } }

        /// <summary>
        /// 录入人姓名
        /// </summary>
        [JsonProperty]

        public string OperatorName { get { return GetString("operator_name"); } set { SetValue(value, "operator_name"); } }

        /// <summary>
        /// 录入时间
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime RecDate { get { return GetDateTime("rec_date"); } set { SetValue(value, "rec_date"); } }

        /// <summary>
        /// 医院编号
        /// </summary>
        [JsonProperty]

        public string HospitalCode { get { return GetString("hospital_code"); } set { SetValue(value, "hospital_code"); } }

        /// <summary>
        /// 排序号
        /// </summary>
        [JsonProperty]

        public Nullable<Int64> OrderNo { get { return (Nullable<Int64>)GetValue("order_no"); } set { SetValue(value, "order_no"); } }


        /// <summary>
        /// constructor
        /// </summary>
        public MzDictYzTemplateInfo() : base()
        {
        }
    }
}
