using System;
using RenneZa.Api.V2;

namespace RenneZa.His.YiBao.Model
{
    /// <summary>
    /// Date is not nullable and reads as DateTime.MinValue when unset. The begin and end times
    /// below are nullable, so null there means no time was recorded.
    /// </summary>
    public class YBSurgery : YBObject
    {
        /// <summary>
        /// His唯一标识
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// Name and Code are set separately, and nothing in this type keeps them consistent.
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// 编码
        /// </summary>
        public string Code { get; set; }
        /// <summary>
        /// 手术日期
        /// </summary>
        public DateTime Date { get; set; }
        /// <summary>
        /// 手术类型1.手术 2.操作编码ID
        /// </summary>
        public string Type { get; set; }
        /// <summary>
        /// 麻醉类型
        /// </summary>
        public string AnesthesiaType { get; set; }
        /// <summary>
        /// 医生姓名
        /// </summary>
        public string DoctorName { get; set; }
        /// <summary>
        /// 医生Id
        /// </summary>
        public string DoctorId { get; set; }
        /// <summary>
        /// 麻醉医生姓名
        /// </summary>
        public string AnesthesiaDoctorName { get; set; }
        /// <summary>
        /// 麻醉医生Id
        /// </summary>
        public string AnesthesiaDoctorId { get; set; }
        /// <summary>
        /// 手术开始时间
        /// </summary>
        public DateTime? Begin { get; set; }
        /// <summary>
        /// 手术完成时间
        /// </summary>
        public DateTime? End { get; set; }
        /// <summary>
        /// 麻醉开始时间
        /// </summary>
        public DateTime? AnesthesiaBegin { get; set; }
        /// <summary>
        /// 麻醉完成时间
        /// </summary>
        public DateTime? AnesthesiaEnd { get; set; }
        /// <summary>术者医师职称</summary>
        public string OprtDocSpec { get; set; }
        /// <summary>麻醉方式名称</summary>
        public string AnstMedName { get; set; }
        /// <summary>麻醉医师职称</summary>
        public string AnsDocSpec { get; set; }
        /// <summary>麻醉评价</summary>
        public string AnstEval { get; set; }
        /// <summary>麻醉并发症</summary>
        public string AnstCPLI { get; set; }
        /// <summary>输血标志</summary>
        public string BldtfOpsFlag { get; set; }
        /// <summary>输血量</summary>
        public string BldOpsCnt { get; set; }
        /// <summary>手术级别代码</summary>
        public string OprtOprnLvCode { get; set; }
        /// <summary>手术收费类型</summary>
        public string ApplyType { get; set; }
        /// <summary>第一助手</summary>
        public string Assistant1 { get; set; }
        /// <summary>第二助手</summary>
        public string Assistant2 { get; set; }
        /// <summary>是否急诊手术</summary>
        public string IsJzOp { get; set; }
        /// <summary>切口愈合类别</summary>
        public string IncisType { get; set; }
        /// <summary>手术风险等级</summary>
        public string OperatLesRislvl { get; set; }
        /// <summary>手术操作方法名称</summary>
        public string MethodName { get; set; }
        /// <summary>手术操作麻醉级别</summary>
        public string AnaesthesiaLevel { get; set; }
        /// <summary>ASA 麻醉分级</summary>
        public string Grade { get; set; }
        /// <summary>手术时间</summary>
        public string OperationTime { get; set; }
        /// <summary>上传日期（4101 病例上传 opt_indg_name）</summary>
        public string UploadDate { get; set; }
        /// <summary>手术序号</summary>
        public string OprnSN { get; set; }
        /// <summary>手术类型（HeiLongJiang 费用上传）</summary>
        public string OperationType { get; set; }
        /// <summary>麻醉方式描述</summary>
        public string AnaesthesiaMthodDesc { get; set; }
    }
}
