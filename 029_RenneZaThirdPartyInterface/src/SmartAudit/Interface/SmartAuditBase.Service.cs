using System.Collections.Generic;
using System.Threading.Tasks;

namespace RenneZa.ThirdParty.Interface.SmartAudit.Interface
{
    /// <summary>
    /// The service's calls, each handed to the hook that does its work: outpatient drug
    /// registration and checks to the outpatient charge and pre-settlement hooks, inpatient fee
    /// registration, orders, case review and settlement checks to the inpatient hooks.
    /// </summary>
    public abstract partial class SmartAuditBase
    {
        public virtual Task<bool> RegisterPrescription(object patientInfo, List<object> drugs) => Task.FromResult(MzShouFeiRegister(patientInfo, drugs));

        public virtual Task<bool> RegisterWholePayList(object patientInfo, List<object> drugs) => Task.FromResult(ZyShouFeiRegister(patientInfo, drugs));

        public virtual Task<bool> PreWorkflowSettlement() => Task.FromResult(ZyYuJieSuan(null, null));

        public virtual bool MzYaoPinJianCha(object patientInfo, object smartAudit) => MzYuJieSuan(patientInfo, smartAudit);

        public virtual bool SmartAuditInterface(object patientInfo, object serverResult) => MzShouFeiRegister(patientInfo, serverResult);

        public virtual bool AuditMedicalOrder(object patientInfo, object medicalOrders) => ZyYiZhuExecution(patientInfo, medicalOrders);

        public virtual bool AuditCase(object patientInfo, object audit) => ZyRegister(patientInfo, audit);

        public virtual bool OnValidateByDbAsync(object patientInfo, object extendInfo) => ZyJieSuan(patientInfo, extendInfo);
    }

    /// <summary>
    /// 医保目录级别: the two level codes GetHilistLv turns into "Ⅲ级" and "Ⅲ".
    /// </summary>
    public enum EHilistLv
    {
        SanJi = 3,
        SanJiA = 31
    }
}
