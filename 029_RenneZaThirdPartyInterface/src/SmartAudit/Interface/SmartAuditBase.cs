using System;
using System.Collections.Generic;
using System.Linq;
using RenneZa.ThirdParty.Interface.SmartAudit.Model;

namespace RenneZa.ThirdParty.Interface.SmartAudit.Interface
{
    /// <summary>
    /// 智能审方接口基类
    /// </summary>
    public abstract partial class SmartAuditBase : ISmartAuditInterface
    {
        /// <summary>
        /// 初始化
        /// </summary>
        public abstract void Init();

        #region 挂号
        /// <summary>
        /// 门诊挂号
        /// </summary>
        /// <param name="patient">门诊病人费用结构</param>
        /// <param name="costList">门诊费用组</param>
        /// <returns></returns>
        public virtual bool MzGuaHao(object patient, object costList)
        {
            // Every hook in this base returns true unless overridden, so a plug-in that overrides
            // nothing never blocks registration, settlement or sign-in.
            return true;
        }
        #endregion

        #region 结算
        /// <summary>
        /// 门诊结算
        /// </summary>
        /// <param name="patient">门诊病人费用结构</param>
        /// <param name="costList">门诊费用组</param>
        /// <returns></returns>
        public virtual bool MzJieSuan(object patient, object costList)
        {
            return true;
        }

        /// <summary>
        /// 门诊病人建档
        /// </summary>
        /// <param name="patientInfo"></param>
        /// <returns></returns>
        public virtual bool MzRegister(MzPatientInfo patientInfo)
        {
            return true;
        }

        /// <summary>
        /// 门诊收费挂号接口
        /// </summary>
        /// <param name="patient">门诊病人费用结构</param>
        /// <param name="costList">门诊费用组</param>
        /// <returns></returns>
        public virtual bool MzShouFeiRegister(object patient, object costList)
        {
            return true;
        }

        /// <summary>
        /// 门诊预结算
        /// </summary>
        /// <param name="patient">门诊病人费用结构</param>
        /// <param name="costList">门诊费用组</param>
        /// <returns></returns>
        public virtual bool MzYuJieSuan(object patient, object costList)
        {
            return true;
        }

        /// <summary>
        /// 住院结算
        /// </summary>
        /// <param name="patient">病人费用结构</param>
        /// <param name="costList">费用组</param>
        /// <returns></returns>
        public virtual bool ZyJieSuan(object patient, object costList)
        {
            return true;
        }
        #endregion

        #region 住院
        /// <summary>
        /// 住院病人医保挂号
        /// </summary>
        /// <param name="patient">TjPatient</param>
        /// <param name="costList">List<DoctorAdviceExecution></param>
        ///<returns></returns>
        public virtual bool ZyRegister(object patient, object costList)
        {
            // The inpatient hooks take object parameters, so an override has to cast them itself
            // and nothing checks their types at compile time.
            return true;
        }

        /// <summary>
        /// 住院收费挂号接口
        /// </summary>
        /// <param name="patient"></param>
        /// <param name="costList"></param>
        ///<returns></returns>
        public virtual bool ZyShouFeiRegister(object patient, object costList)
        {
            return true;
        }

        /// <summary>
        /// 住院医嘱执行
        /// </summary>
        /// <param name="patient">TjPatient</param>
        /// <param name="costList">List<DoctorAdviceExecution></param>
        /// <returns></returns>
        public virtual bool ZyYiZhuExecution(object patient, object costList)
        {
            return true;
        }

        /// <summary>
        /// 住院预结算
        /// </summary>
        /// <param name="patient">TjPatient</param>
        /// <param name="costList">List<RecipeDetail></param>
        /// <returns></returns>
        public virtual bool ZyYuJieSuan(object patient, object costList)
        {
            return true;
        }
        #endregion

        #region 登录与退出
        /// <summary>
        /// 退出智能审方系统
        /// </summary>
        /// <returns></returns>
        public virtual bool SignOut()
        {
            return true;
        }

        /// <summary>
        /// 登录智能审方系统
        /// </summary>
        /// <returns></returns>
        public virtual bool SignIn()
        {
            return true;
        }
        #endregion

        /// <summary>
        /// 获取级别
        /// </summary>
        /// <param name="hilistLv"></param>
        /// <returns></returns>
        protected virtual string GetHilistLv(string hilistLv)
        {
            // 级别转换
            if (string.Equals(hilistLv, ((int)EHilistLv.SanJi).ToString()))
                hilistLv = "Ⅲ级";
            else if (string.Equals(hilistLv, ((int)EHilistLv.SanJiA).ToString()))
                return "Ⅲ";

            // A null level becomes "" and then "00", which falls through to "其他". A
            // single-character code such as "5" becomes "05". Values of two or more characters are
            // left unchanged.
            hilistLv = (hilistLv ?? "").PadLeft(2, '0');

            // 判断是否标准级别
            if (new[] { "Ⅲ级", "Ⅲ", "其他" }.Contains(hilistLv))
                return hilistLv;

            // 默认是其他
            return "其他";
        }
    }
}
