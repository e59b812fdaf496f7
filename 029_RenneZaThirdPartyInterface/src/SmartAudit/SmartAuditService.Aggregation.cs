using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using RenneZa.His.Common;

namespace RenneZa.ThirdParty.Interface.SmartAudit
{
    public partial class SmartAuditService
    {
        /// <summary>
        /// 住院医嘱保存前的智能审方：病人与全部医嘱费用明细一次交给审方接口，不通过则不保存
        /// </summary>
        /// <param name="reqParam">病人信息 (patientCode, name, sex)</param>
        /// <param name="orderDetails">医嘱费用明细，字段已是审方接口的名称</param>
        public async Task<bool> CheckAggregationNew(dynamic reqParam, List<object> orderDetails)
        {
            // Nothing to audit passes without contacting the service, as ZyShouFeiRegister does.
            if (orderDetails == null || orderDetails.Count == 0)
            {
                return true;
            }
            try
            {
                return await Task.FromResult(this.Interface.AuditMedicalOrder(reqParam, orderDetails));
            }
            catch (Exception ex)
            {
                // On any failure the user's answer decides whether saving continues.
                return WdWinUtils.WinConfirm("智能审方执行异常：" + ex.Message + "，是否继续？", "提示");
            }
        }
    }
}
