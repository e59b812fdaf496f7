using System.Collections.Generic;

namespace RenneZa.ThirdParty.Interface.MedicalCommunity.Pulg
{
    #region JSON数据结构类
    /// <summary>
    /// One entry of MedicalRecord.OtherDiagnoses, carried under the key mzqtzdList. The drug item
    /// below uses two styles: properties without JsonProperty, such as ypgg, yytj, sycjl and
    /// syjldw, go out under their C# names, so renaming any of them changes its JSON key.
    /// </summary>
    public class MzqtzdListItem
    {
        /// <summary>
        /// 疾病代码
        /// </summary>
        [Newtonsoft.Json.JsonProperty("zddm")]
        public string DiseaseCode { get; set; }

        /// <summary>
        /// 疾病名称
        /// </summary>
        [Newtonsoft.Json.JsonProperty("zdmc")]
        public string DiseaseName { get; set; }
    }

    /// <summary>
    /// 药品信息列表项
    /// </summary>
    public class YpxxListItem
    {
        /// <summary>
        /// uuid
        /// </summary>
        [Newtonsoft.Json.JsonProperty("uuid")]
        public string Uuid { get; set; }

        /// <summary>
        /// 药品名称
        /// </summary>
        [Newtonsoft.Json.JsonProperty("ypmc")]
        public string DrugName { get; set; }

        /// <summary>
        /// 药品规格
        /// </summary>
        public string ypgg { get; set; }

        /// <summary>
        /// 用药途径
        /// </summary>
        public string yytj { get; set; }

        /// <summary>
        /// 用药频次
        /// </summary>
        [Newtonsoft.Json.JsonProperty("yypc")]
        public string Usage { get; set; }

        /// <summary>
        /// 药品单位
        /// </summary>
        [Newtonsoft.Json.JsonProperty("dw")]
        public string Unit { get; set; }

        /// <summary>
        /// 药品总量
        /// </summary>
        [Newtonsoft.Json.JsonProperty("ypzl")]
        public int Quantity { get; set; }

        /// <summary>
        /// 整包单位
        /// </summary>
        [Newtonsoft.Json.JsonProperty("zldw")]
        public string PackageUnit { get; set; }

        /// <summary>
        /// 剂量
        /// </summary>
        public string sycjl { get; set; }

        /// <summary>
        /// 剂量单位
        /// </summary>
        public string syjldw { get; set; }

        /// <summary>
        /// 药品金额
        /// </summary>
        [Newtonsoft.Json.JsonProperty("ypje")]
        public double Amount { get; set; }
    }
    #endregion

    /// <summary>
    /// One prescription record as exchanged with the platform. The JSON key names come only from
    /// the JsonProperty attributes, so the C# properties can be renamed without changing the wire
    /// format, but the attribute strings must stay as they are. When a key is missing on input, the
    /// strings and both lists stay null and Age stays 0, so callers cannot rely on getting an empty
    /// list.
    /// </summary>
    public class MedicalRecord
    {
        /// <summary>
        /// 处方ID
        /// </summary>
        [Newtonsoft.Json.JsonProperty("cfzid")]
        public string RecordId { get; set; }

        /// <summary>
        /// 患者姓名
        /// </summary>
        [Newtonsoft.Json.JsonProperty("hzxm")]
        public string PatientName { get; set; }

        /// <summary>
        /// 身份证号
        /// </summary>
        [Newtonsoft.Json.JsonProperty("sfzh")]
        public string IdCard { get; set; }

        /// <summary>
        /// 年龄
        /// </summary>
        [Newtonsoft.Json.JsonProperty("age")]
        public int Age { get; set; }

        /// <summary>
        /// 就诊流水号
        /// </summary>
        [Newtonsoft.Json.JsonProperty("jzlsh")]
        public string VisitNumber { get; set; }

        /// <summary>
        /// 门诊主诊断编码
        /// </summary>
        [Newtonsoft.Json.JsonProperty("mzzzdbm")]
        public string MainDiagnosisCode { get; set; }

        /// <summary>
        /// 门诊主诊断名称
        /// </summary>
        [Newtonsoft.Json.JsonProperty("mzzzdmc")]
        public string MainDiagnosisName { get; set; }

        /// <summary>
        /// 门诊其他诊断列表
        /// </summary>
        [Newtonsoft.Json.JsonProperty("mzqtzdList")]
        public List<MzqtzdListItem> OtherDiagnoses { get; set; }

        /// <summary>
        /// 主诉
        /// </summary>
        [Newtonsoft.Json.JsonProperty("zs")]
        public string ChiefComplaint { get; set; }

        /// <summary>
        /// 开方机构名称
        /// </summary>
        [Newtonsoft.Json.JsonProperty("kfjgmc")]
        public string HospitalName { get; set; }

        /// <summary>
        /// 开方机构编码
        /// </summary>
        [Newtonsoft.Json.JsonProperty("kfjgbm")]
        public string HospitalCode { get; set; }

        /// <summary>
        /// 开方科室名称
        /// </summary>
        [Newtonsoft.Json.JsonProperty("kfksmc")]
        public string DepartmentName { get; set; }

        /// <summary>
        /// 开方科室编码
        /// </summary>
        [Newtonsoft.Json.JsonProperty("kfksbm")]
        public string DepartmentCode { get; set; }

        /// <summary>
        /// 药品信息列表
        /// </summary>
        [Newtonsoft.Json.JsonProperty("ypxxList")]
        public List<YpxxListItem> Medications { get; set; }
    }
}
