using System;
using System.Collections.Generic;

namespace RenneZa.His.YiBao.Model
{
    /// <summary>
    /// Outpatient prescription record. TotalAmount is a plain stored value and is never computed
    /// from the item list, so the caller must keep it consistent with the details. The date fields
    /// are nullable, and null means the value was never set. ChuFangItemDetails is a public field,
    /// not a property, and has no initializer, so it stays null until assigned. Code that reads it
    /// must handle null as well as an empty list.
    /// </summary>
    public class YBMenZhenChuFang
    {
        #region 处方基本信息

        /// <summary>
        /// 处方流水号。
        /// </summary>
        public string ChuFangNo { get; set; }

        /// <summary>
        /// 医嘱记录ID
        /// </summary>
        public string YiZhuRecNo { get; set; }

        /// <summary>
        /// 开单日期
        /// </summary>
        public DateTime? KaiDanDate { get; set; }

        /// <summary>
        /// 开单科室ID
        /// </summary>
        public string KaiDanDeptId { get; set; }

        /// <summary>
        /// 开单科室
        /// </summary>
        public string KaiDanDeptName { get; set; }

        /// <summary>
        /// 开单医生ID
        /// </summary>
        public string KaiDanDoctorId { get; set; }

        /// <summary>
        /// 开单医生姓名
        /// </summary>
        public string KaiDanDoctorName { get; set; }

        /// <summary>
        /// 开单医生省局ID/身份证号
        /// </summary>
        public string KaiDanDoctorIdNo { get; set; }

        /// <summary>
        /// 开单医生医保医师编码
        /// </summary>
        public string KaiDanDoctorYBCode { get; set; }

        /// <summary>
        /// 接单科室ID
        /// </summary>
        public string JieDanDeptId { get; set; }

        /// <summary>
        /// 接单科室
        /// </summary>
        public string JieDanDeptName { get; set; }

        /// <summary>
        /// 接单医生医保医师编码
        /// </summary>
        public string JieDanDoctorId { get; set; }

        /// <summary>
        /// 接单医生姓名。药剂师姓名
        /// </summary>
        public string JieDanDoctorName { get; set; }

        /// <summary>
        /// 接单医生省局ID/身份证号。药剂师身份证号
        /// </summary>
        public string JieDanDoctorIdNo { get; set; }

        /// <summary>
        /// 收费时间
        /// </summary>
        public DateTime? ShouFeiDate { get; set; }

        /// <summary>
        /// 外配处方有效使用日期，有效范围内省内跨机构使用，审方时间+有效天数
        /// </summary>
        public DateTime? ChuFangYouXiaoDate { get; set; }

        /// <summary>
        /// 处方备注说明信息
        /// </summary>
        public string Remarks { get; set; }

        #endregion

        #region 额外字段

        /// <summary>
        /// 处方总价
        /// </summary>
        public decimal TotalAmount { get; set; }

        /// <summary>
        /// 医保医院编码
        /// </summary>
        public string YBHospitalCode { get; set; }

        #endregion

        #region 处方明细列表

        /// <summary>
        ///  处方明细列表
        /// </summary>
        public List<YBMenZhenChuFangDetails> ChuFangItemDetails;

        #endregion
    }
}
