using RenneZa.His.Common;
using RenneZa.His.Models;
using RenneZa.BribeFen;
using log4net;

namespace RenneZa.ThirdParty.Interface.MedicalCommunity
{
    /// <summary>
    /// Base for platform plugins: only Init must be written.
    /// </summary>
    public abstract partial class MCBase: IMCInterface
    {
        /// <summary>
        /// Left to each plugin to set itself up.
        /// </summary>
        public abstract void Init();

        #region 操作签到
        /// <summary>
        /// 登记签到-挂号
        /// </summary>
        /// <returns></returns>
        public virtual bool PostLoginInfo(int buzType)
        {
            return true;
        }

        /// <summary>
        /// 患者信息 
        /// </summary>
        /// <param name="patient"></param>
        /// <param name="buzType"></param>
        /// <returns></returns>
        public virtual bool PostPatientInfo(dynamic patient, int buzType)
        {
            return true;
        }

        /// <summary>
        /// 患者检查项目
        /// </summary>
        /// <param name="patient"></param>
        /// <param name="jcList"></param>
        /// <param name="buzType"></param>
        /// <returns></returns>
        public virtual bool PostJCItems(dynamic patient, dynamic jcList, int buzType)
        {
            return true;
        }

        /// <summary>
        /// 患者检验项目
        /// </summary>
        /// <param name="patient"></param>
        /// <param name="jyList"></param>
        /// <param name="buzType"></param>
        /// <returns></returns>
        public virtual bool PostJYItems(dynamic patient, dynamic jyList, int buzType)
        {
            return true;
        }

        /// <summary>
        /// 患者诊断信息
        /// </summary>
        /// <param name="patient"></param>
        /// <param name="diagnosis"></param>
        /// <param name="buzType"></param>
        /// <returns></returns>
        public virtual bool PostDiagnosis(dynamic patient, dynamic diagnosis, int buzType)
        {
            return true;
        }

        /// <summary>
        /// 患者处方信息
        /// </summary>
        /// <param name="patient"></param>
        /// <param name="prescriptionList"></param>
        /// <param name="buzType"></param>
        /// <returns></returns>
        public virtual bool PostPrescription(dynamic patient, dynamic prescriptionList, int buzType)
        {
            return true;
        }

        /// <summary>
        /// 登记签出
        /// </summary>
        /// <returns></returns>
        public virtual bool SignOut()
        {
            return true;
        }

        /// <summary>
        /// 登记签到（获取token）
        /// </summary>
        /// <returns></returns>
        public virtual bool SignIn()
        {
            return true;
        }
        #endregion
    }
}
