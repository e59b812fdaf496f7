/*
 * Declares the medical community contract: Init, sign-in and login, posting patient, examination,
 * lab, diagnosis and prescription data as untyped objects, and SignOut.
 */
namespace RenneZa.ThirdParty.Interface.MedicalCommunity
{
    public interface IMCInterface
    {
        /// <summary>
        /// Init returns void, so unlike the other calls it reports no success flag.
        /// </summary>
        void Init();

        //登入
        bool PostLoginInfo(int buzType);

        //上传用户个人信息
        bool PostPatientInfo(object patient,int buzType);

        //上传检查项目信息
        bool PostJCItems(object patient,object jcList,int buzType);

        //上传化验项目信息
        bool PostJYItems(object patient,object jyList,int buzType);

        //上传诊断信息
        bool PostDiagnosis(object patient,object diagnosis,int buzType);

        //上传处方信息
        bool PostPrescription(object patient, object prescriptionList, int buzType);

        //退出接口
        bool SignOut();

        bool SignIn();

    }
}
