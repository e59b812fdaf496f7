using RenneZa.ThirdParty.Interface.SmartAudit.Model;

namespace RenneZa.ThirdParty.Interface.SmartAudit.Interface
{
    /// <summary>
    /// Patient and cost data pass as untyped objects except in MzRegister, which takes a typed
    /// MzPatientInfo. Both Mz and Zy have separate pre-settlement and settlement calls.
    /// </summary>
    public interface ISmartAuditInterface
    {
        //1. 调用此方法进行初始化
        void Init();

        //门诊挂号
        bool MzGuaHao(object patient, object costList);
        //门诊挂号登记
        bool MzRegister(MzPatientInfo patientInfo);
        //门诊收费登记
        bool MzShouFeiRegister(object patient, object costList);
        //住院登记
        bool ZyRegister(object patient, object costList);
        //住院收费登记
        bool ZyShouFeiRegister(object patient, object costList);
        //住院医嘱执行
        bool ZyYiZhuExecution(object patient, object costList);
        

        //门诊结算
        bool MzJieSuan(object patient, object costList);
        //门诊预结算
        bool MzYuJieSuan(object patient, object costList);
        //住院结算
        bool ZyJieSuan(object patient, object costList);
        //住院预结算
        bool ZyYuJieSuan(object patient, object costList);

        //退出接口
        bool SignOut();

        bool SignIn();

        // The calls SmartAuditService makes; SmartAuditBase routes each to the hook above that
        // does its work, so a plug-in only overrides the hooks.
        //门诊用药登记
        System.Threading.Tasks.Task<bool> RegisterPrescription(object patientInfo, System.Collections.Generic.List<object> drugs);
        //住院费用登记
        System.Threading.Tasks.Task<bool> RegisterWholePayList(object patientInfo, System.Collections.Generic.List<object> drugs);
        //住院预结算
        System.Threading.Tasks.Task<bool> PreWorkflowSettlement();
        //门诊处方审查
        bool MzYaoPinJianCha(object patientInfo, object smartAudit);
        //门诊用药审查（登记结果）
        bool SmartAuditInterface(object patientInfo, object serverResult);
        //医嘱审查
        bool AuditMedicalOrder(object patientInfo, object medicalOrders);
        //病例审查
        bool AuditCase(object patientInfo, object audit);
        //住院结算合理用药
        bool OnValidateByDbAsync(object patientInfo, object extendInfo);

       
    }
}
