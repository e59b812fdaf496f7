/*
 * Reverses an inpatient insurance settlement; confirming one does nothing here, and undoing one
 * runs the same refund path. The refund sends the patient's insurance identifiers to the "payplug"
 * service, then reverses the discharge and deletes the stored cost details. Any failure reaches
 * the caller as a YBException.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using RenneZa.His.YiBao.Exceptions;
using RenneZa.His.YiBao.Interface;
using RenneZa.His.YiBao.Model;
using Renneza.Service.Client;

namespace RenneZa.His.YiBao.Plug.HeiLongJiang
{
    public partial class RaldaVioYbPlug : YBBase
    {
        /// <summary>
        /// Shared context passed to CallService and attached to any non-insurance exception that is
        /// wrapped.
        /// </summary>
        private YBContext context;
        /// <summary>
        /// 确认住院结算
        /// </summary>
        /// <param name="patient">病人信息</param>
        /// <param name="jieSuanInfo">结算信息</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void ZhuYuanJieSuanConfirm(YBZhuYuanPatient patient, YBZhuYuanJieSuan jieSuanInfo)
        {
        }

        /// <summary>
        /// 取消住院结算
        /// </summary>
        /// <param name="patient">病人信息</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void ZhuYuanJieSuanUndo(YBZhuYuanPatient patient)
        {
            // Undo has no call of its own, so undo and refund behave the same way.
            this.ZhuYuanJieSuanRefund(patient);
        }

        /// <summary>
        /// 住院退费
        /// </summary>
        /// <param name="patient">病人信息</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void ZhuYuanJieSuanRefund(YBZhuYuanPatient patient)
        {
            try
            {
                Dictionary<string, object> param = new Dictionary<string, object>();
                Dictionary<string, object> inparam = new Dictionary<string, object>();
                inparam["YiBaoId"] = patient.YiBaoId;
                inparam["jiesuanjh"] = patient.YBJieSuanId;
                inparam["yiyuanzyh"] = patient.YiBaoPatientId;
                // The service expects one "inparam" entry holding the insurance id, settlement id
                // and hospitalization number.
                param["inparam"] = inparam;
                YBException exception = null;
                string resultstr = null;
                string url = "payplug";
                exception = CallService(this.context, url, "住院退费", param, ref resultstr, patient["iszhuanyuan"].ToString(), false, "");
                // A non-null result means the service refused the refund, so the local reversal
                // steps are skipped.
                if (exception != null)
                {
                    throw exception;
                }
                // Local records change only after the remote refund succeeds.
                this.ChuYuanUndo(patient);
                this.DeleteZhuYuanCostDetail(patient);
            }
            catch (YBException)
            {
                // Rethrown as is, so it is not wrapped a second time.
                throw;
            }
            catch (Exception e)
            {
                this.context.Exception = e;
                throw new YBException(e.Message, this.context);
            }
        }
    }
}
