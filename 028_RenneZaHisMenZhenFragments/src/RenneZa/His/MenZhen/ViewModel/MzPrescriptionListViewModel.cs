/*
 * Prescription-list and settlement view models: a flat charge-line record, a prescription row with
 * selection flags, and settlement patient info. MzPrescriptionViewModel and
 * MzSettPatientInfoViewModel extend MzPrescription and MzSettlement. Most of their values go
 * through the inherited GetBool/GetString/GetInt/GetDecimal and SetValue helpers, under a string
 * key equal to the property name. MzJsFareModel and the last four settlement properties are plain
 * auto-properties. MzPrescriptionViewModel is written as two partial declarations that make up one
 * class.
 */
using RenneZa.His.Models.Db;

namespace RenneZa.His.MenZhen.ViewModel 
{
    /// <summary>
    /// Only auto-properties and no logic, so nothing is checked or derived here. Unset decimals
    /// read as 0 and unset strings as null.
    /// </summary>
    public class MzJsFareModel
    {
        public string 药品辅助编码 { get; set; }

        public string 类别 { get; set; }
        /// <summary>
        /// 项目编码
        /// </summary>
        public string 编码 { get; set; }
        /// <summary>
        /// 项目名称
        /// </summary>
        public string 名称 { get; set; }
        /// <summary>
        /// 项目单位
        /// </summary>
        public string 单位 { get; set; }
        /// <summary>
        /// 数量
        /// </summary>
        public decimal 数量 { get; set; }
        /// <summary>
        /// 价格
        /// </summary>
        public decimal 价格 { get; set; }
        /// <summary>
        /// 单价
        /// </summary>
        public decimal 单价 { get; set; }
        /// <summary>
        /// 执行单价
        /// </summary>
        public decimal 执行单价 { get; set; }
        /// <summary>
        /// 金额
        /// </summary>
        public decimal 金额 { get; set; }
        /// <summary>
        /// 规格
        /// </summary>
        public string 规格 { get; set; }
        /// <summary>
        /// 费用类别
        /// </summary>
        public string 费用类别 { get; set; }
        /// <summary>
        /// 医保编码
        /// </summary>
        public string YBCODE { get; set; }
        /// <summary>
        /// 医保费用名字
        /// </summary>
        public string YBFARENAME { get; set; }
        /// <summary>
        /// 药品 剂型
        /// </summary>
        public string 剂型 { get; set; }
        /// <summary>
        /// 药品或诊疗被叫科室
        /// </summary>
        public string 接单科室{ get; set; }
        /// <summary>
        /// 药品发药状态：已发-1，未发-0
        /// </summary>
        public string 发药状态{ get; set; }
        /// <summary>
        /// 退药数量
        /// </summary>
        public decimal 退药数量{ get; set; }
        /// <summary>
        ///  操作员：开药医生，划价员，划价费用人员
        /// </summary>
        public string 操作员 { get; set; }
        /// <summary>
        /// 医院唯一标识名称，医院编码
        /// </summary>
        public string cHosCode { get; set; }

        public string 电子处方号 { get; set; }

        public string 频次 { get; set; }

        public string 用法{ get; set; }

        public string 用量 { get; set; }

        public string 打包名{ get; set; }

        public string 打包ID { get; set; }
        /// <summary>
        /// Stored as decimal, like 数量 and 退药数量, so fractional values are representable.
        /// </summary>
        public decimal 付数{ get; set; }

        public string 药品本位码 { get; set; }

        public string 药房ID { get; set; }
        public string 药房 { get; set; }
        /// <summary>
        /// Unlike most members here, this has an English name and no doc comment.
        /// </summary>
        public string ItemSerialNumber { get; set; }
    }

    public partial class MzPrescriptionViewModel : MzPrescription
    {
        /// <summary>
        /// Kept under the key "isSelect", separate from IsCheck below. Setting one leaves the other
        /// unchanged, and code reading one will not see changes to the other.
        /// </summary>
        public bool isSelect
        {
            get { return GetBool("isSelect"); }
            set { SetValue(value, "isSelect"); }
        }

    }

    public partial class MzPrescriptionViewModel
    {
        /// <summary>
        /// Every property in this partial passes its own name as the key to both the getter and the
        /// setter. If a property is renamed and its key string is changed with it, it will read and
        /// write under the new key. Values already held under the old key will then no longer be
        /// read.
        /// </summary>
        public string Id { get { return GetString("Id"); } set { SetValue(value, "Id"); } }
        /// <summary>处方号</summary>
        public string PrescriptionCode { get { return GetString("PrescriptionCode"); } set { SetValue(value, "PrescriptionCode"); } }
        /// <summary>临时处方号(收费明细按它归属处方)</summary>
        public string ClinicSlipCode { get { return GetString("ClinicSlipCode"); } set { SetValue(value, "ClinicSlipCode"); } }
        /// <summary>勾选收费</summary>
        public bool IsCheck { get { return GetBool("IsCheck"); } set { SetValue(value, "IsCheck"); } }
    }

    /// <summary>
    /// Combines keyed properties, read and written through the base helpers, with ordinary
    /// auto-properties at the end.
    /// </summary>
    public class MzSettPatientInfoViewModel : MzSettlement
    {
      /// <summary>
      /// The key string must match in the get and set, or a written value would not be read back.
      /// </summary>
      public string FlowNo
        {
            get { return GetString("FlowNo"); }
            set { SetValue(value, "FlowNo"); }
        }
        public string No
        {
            get { return GetString("No"); }
            set { SetValue(value, "No"); }
        }
        /// <summary>
        /// Each of these keyed members follows the same pattern: the key matches the property name,
        /// including the spelling of YingShouMoeny.
        /// </summary>
        public string PatientId { get { return GetString("PatientId"); } set { SetValue(value, "PatientId"); } }
        /// <summary>挂号类别(Guid)</summary>
        public string RegType { get { return GetString("RegType"); } set { SetValue(value, "RegType"); } }
        /// <summary>票据类型</summary>
        public int Billing { get { return GetInt("Billing"); } set { SetValue(value, "Billing"); } }
        /// <summary>本次票据号</summary>
        public string Rp_NoOnce { get { return GetString("Rp_NoOnce"); } set { SetValue(value, "Rp_NoOnce"); } }
        /// <summary>结算流水号</summary>
        public string Sno { get { return GetString("Sno"); } set { SetValue(value, "Sno"); } }
        //应收金额
        public decimal YingShouMoeny { get { return GetDecimal("YingShouMoeny"); } set { SetValue(value, "YingShouMoeny"); } }

        //门诊No
        public string MzNo
        {
            get { return GetString("MzNo"); }
            set { SetValue(value, "MzNo"); }
        }
        /// <summary>
        /// From here down the values live in ordinary fields, not SetValue. Lookups by name through
        /// GetString or GetInt will not find them.
        /// </summary>
        public int AreaType { get; set; }
        public string AreaTypeName { get; set; }
        
        /// <summary>
        /// 医保
        /// </summary>
        public string InsuTypeName { get; set; }
        /// <summary>
        /// 挂号级别
        /// </summary>
        public string RegTypeName { get; set; }
    }
}
