using System;

namespace RenneZa.His.YiBao.Model
{
    /// <summary>
    /// 医保诊断信息：one diagnosis of a stay as it is sent to the insurance centre.
    /// </summary>
    public class YBDiagnosis
    {
        /// <summary>
        /// HIS诊断记录ID
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// 诊断类别
        /// </summary>
        public string Type { get; set; }

        /// <summary>
        /// 诊断名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// ICD编码
        /// </summary>
        public string ICDCode { get; set; }

        /// <summary>
        /// 入院病情
        /// </summary>
        public string InStatus { get; set; }

        /// <summary>
        /// 出院情况
        /// </summary>
        public string DischargedStatus { get; set; }

        /// <summary>
        /// 诊断日期
        /// </summary>
        public DateTime Date { get; set; }

        /// <summary>
        /// 主诊断标志
        /// </summary>
        public string MaindiagFlag { get; set; }

        /// <summary>
        /// 病种编码（医保）
        /// </summary>
        public string DiseaseCode { get; set; }

        /// <summary>
        /// DRG上传标志
        /// </summary>
        public string UploadDrgFlag { get; set; }

        /// <summary>诊断医生编码</summary>
        public string Doctor { get; set; }

        /// <summary>诊断医生姓名</summary>
        public string Operator { get; set; }

        /// <summary>手术操作代码</summary>
        public string SurgicalCode { get; set; }

        /// <summary>手术操作名称</summary>
        public string SurgicalName { get; set; }

        /// <summary>手术操作日期</summary>
        public DateTime? StartTime { get; set; }

        /// <summary>业务标志</summary>
        public string BizMark { get; set; }

        /// <summary>结算经办机构</summary>
        public string SetlOptins { get; set; }

        /// <summary>是否并发症</summary>
        public string Comp { get; set; }

        /// <summary>是否手术诊断</summary>
        public bool IsOperation { get; set; }

        /// <summary>诊断科室</summary>
        public string Dept { get; set; }

        /// <summary>诊断排序号</summary>
        public string Order { get; set; }

        /// <summary>骨肿瘤标志（4101 病例上传 scty）</summary>
        public string BoneTumors { get; set; }

        /// <summary>疾病信息（HeiLongJiang 费用上传）</summary>
        public string DiseaseInfo { get; set; }

        /// <summary>医保疾病类型代码</summary>
        public string DiseaseTypeCode { get; set; }

        /// <summary>医保疾病类型名称</summary>
        public string DiseaseTypeName { get; set; }

        /// <summary>诊断记录时间</summary>
        public DateTime? Time { get; set; }

        /// <summary>确诊代码（疾病类型 02 为 1，04 为 2）</summary>
        public string ThoroughCode { get; set; }
    }
}
