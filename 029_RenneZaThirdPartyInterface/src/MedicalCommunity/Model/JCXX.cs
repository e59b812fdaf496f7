using System;

namespace RenneZa.ThirdParty.Interface.MedicalCommunity.Model
{
    /// <summary>
    /// 检查信息
    /// </summary>
    public class JCXX
    {
        /// <summary>
        /// Only these six strings start as empty; every other string member starts null.
        /// XmlSerializer writes an empty element for an empty string but leaves a null one out
        /// entirely. On a fresh record these six therefore always appear in the XML, and the rest
        /// appear only once assigned. Setting one of the six to null later drops it again.
        /// </summary>
        public JCXX()
        {
            jcyzxmdm = "";
            jcybzbxmdm = "";
            hrxmdm = "";
            hrxmmc = "";
            ynjcbwbm = "";
            ynjcbwmc = "";
        }

        /// <summary>
        /// 检查唯一号(住院号+yyMMddmmss)
        /// </summary>
        private string jclsh;
        /// <summary>
        /// 检查唯一号(住院号+yyMMddmmss)
        /// </summary>
        public string JCLSH
        {
            // Stored exactly as given. Nothing in this class builds or checks the composite form
            // described above, so the caller must supply it already composed.
            get { return jclsh; }
            set { jclsh = value; }
        }
        /// <summary>
        /// 医嘱项目代码
        /// </summary>
        private string jcyzxmdm;
        /// <summary>
        /// 医嘱项目代码
        /// </summary>
        public string JCYZXMDM
        {
            get { return jcyzxmdm; }
            set { jcyzxmdm = value; }
        }
        /// <summary>
        /// 医院内项目代码
        /// </summary>
        private string jcynxmdm;
        /// <summary>
        /// 医院内项目代码
        /// </summary>
        public string JCYNXMDM
        {
            // Starts null, while the similar HRXMDM starts empty. Code copying one into the other
            // sees different defaults on a fresh record.
            get { return jcynxmdm; }
            set { jcynxmdm = value; }
        }
        /// <summary>
        /// 医嘱项目名称
        /// </summary>
        private string jcxmmc;
        /// <summary>
        /// 医嘱项目名称
        /// </summary>
        public string JCXMMC
        {
            get { return jcxmmc; }
            set { jcxmmc = value; }
        }
        /// <summary>
        /// 医保项目代码
        /// </summary>
        private string jcybzbxmdm;
        /// <summary>
        /// 医保项目代码
        /// </summary>
        public string JCYBZBXMDM
        {
            get { return jcybzbxmdm; }
            set { jcybzbxmdm = value; }
        }
        /// <summary>
        /// 平台检查项目代码
        /// </summary>
        private string jcptzxxmdm;
        /// <summary>
        /// 平台检查项目代码
        /// </summary>
        public string JCPTZXXMDM
        {
            get { return jcptzxxmdm; }
            set { jcptzxxmdm = value; }
        }
        /// <summary>
        /// 院内项目代码
        /// </summary>
        private string hrxmdm;
        /// <summary>
        /// 院内项目代码
        /// </summary>
        public string HRXMDM
        {
            get { return hrxmdm; }
            set { hrxmdm = value; }
        }
        /// <summary>
        /// 院内项目名称
        /// </summary>
        private string hrxmmc;
        /// <summary>
        /// 院内项目名称
        /// </summary>
        public string HRXMMC
        {
            get { return hrxmmc; }
            set { hrxmmc = value; }
        }
        /// <summary>
        /// 项目金额
        /// </summary>
        private decimal xmje;
        /// <summary>
        /// 项目金额
        /// </summary>
        public decimal XMJE
        {
            // Not nullable, so an unset amount reads 0 and is always serialised as 0 rather than
            // left out. A real zero amount cannot be told apart from one never assigned.
            get { return xmje; }
            set { xmje = value; }
        }
        /// <summary>
        /// 申请时间
        /// </summary>
        private DateTime? sqsj;
        /// <summary>
        /// 申请时间
        /// </summary>
        public DateTime? SQSJ
        {
            // Nullable, so an unset request time stays null, unlike RYXX.RYRQ, which has no empty
            // state. Reading Value while it is null throws, so callers check HasValue first.
            get { return sqsj; }
            set { sqsj = value; }
        }
        /// <summary>
        /// 院内检查部位代码
        /// </summary>
        private string ynjcbwbm;
        /// <summary>
        /// 院内检查部位代码
        /// </summary>
        public string YNJCBWBM
        {
            get { return ynjcbwbm; }
            set { ynjcbwbm = value; }
        }
        /// <summary>
        /// 院内检查部位名称
        /// </summary>
        private string ynjcbwmc;
        /// <summary>
        /// 院内检查部位名称
        /// </summary>
        public string YNJCBWMC
        {
            get { return ynjcbwmc; }
            set { ynjcbwmc = value; }
        }
        /// <summary>
        /// 检查部位代码
        /// </summary>
        private string jcbwdm;
        /// <summary>
        /// 检查部位代码
        /// </summary>
        public string JCBWDM
        {
            // JCBWDM and JCBWMC start null, whereas the in-hospital pair YNJCBWBM/YNJCBWMC starts
            // empty. Mapping between the two pairs must allow for both defaults.
            get { return jcbwdm; }
            set { jcbwdm = value; }
        }
        /// <summary>
        /// 检查部位名称
        /// </summary>
        private string jcbwmc;
        /// <summary>
        /// 检查部位名称
        /// </summary>
        public string JCBWMC
        {
            get { return jcbwmc; }
            set { jcbwmc = value; }
        }
        /// <summary>
        /// 申请医疗机构代码
        /// </summary>
        private string sqyljgdm;
        /// <summary>
        /// 申请医疗机构代码
        /// </summary>
        public string SQYLJGDM
        {
            get { return sqyljgdm; }
            set { sqyljgdm = value; }
        }
        /// <summary>
        /// 申请医疗机构名称
        /// </summary>
        private string sqyljgmc;
        /// <summary>
        /// 申请医疗机构名称
        /// </summary>
        public string SQYLJGMC
        {
            get { return sqyljgmc; }
            set { sqyljgmc = value; }
        }
        /// <summary>
        /// 院内科室代码
        /// </summary>
        private string ynsqksbm;
        /// <summary>
        /// 院内科室代码
        /// </summary>
        public string YNSQKSBM
        {
            get { return ynsqksbm; }
            set { ynsqksbm = value; }
        }
        /// <summary>
        /// 院内科室名称
        /// </summary>
        private string ynsqksmc;
        /// <summary>
        /// 院内科室名称
        /// </summary>
        public string YNSQKSMC
        {
            get { return ynsqksmc; }
            set { ynsqksmc = value; }
        }
        /// <summary>
        /// 申请科室代码（患者就诊时科室）
        /// </summary>
        private string sqksdm;
        /// <summary>
        /// 申请科室代码（患者就诊时科室）
        /// </summary>
        public string SQKSDM
        {
            get { return sqksdm; }
            set { sqksdm = value; }
        }
        /// <summary>
        /// 申请科室名称（患者就诊时科室）
        /// </summary>
        private string sqksmc;
        /// <summary>
        /// 申请科室名称（患者就诊时科室）
        /// </summary>
        public string SQKSMC
        {
            get { return sqksmc; }
            set { sqksmc = value; }
        }
        /// <summary>
        /// 申请医生工号
        /// </summary>
        private string sqysgh;
        /// <summary>
        /// 申请医生工号
        /// </summary>
        public string SQYSGH
        {
            get { return sqysgh; }
            set { sqysgh = value; }
        }
        /// <summary>
        /// 申请医生姓名
        /// </summary>
        private string sqysxm;
        /// <summary>
        /// 申请医生姓名
        /// </summary>
        public string SQYSXM
        {
            get { return sqysxm; }
            set { sqysxm = value; }
        }
    }
}
