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

       
    }
}
