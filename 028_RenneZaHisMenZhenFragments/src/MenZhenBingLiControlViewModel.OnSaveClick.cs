using System.Windows;
using System.Windows.Controls;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.His.Models;
using RenneZa.His.Models.Db;
using System;
using RenneZa.Controls;
using RenneZa.Emr.View;
using RenneZa.ThirdParty.Interface.IntelligentAssistant;
using RenneZa.Common;
using System.Security;
using System.Windows.Interop;
using Renneza.Service.Client;

namespace RenneZa.His.MenZhen.Fragments
{
    public partial class MenZhenBingLiControlViewModel : ListViewModel<object>
    {
        /// <summary>
        /// Handles the save action. Because it is async void, errors from the request are caught
        /// below and shown as a message rather than escaping to the caller.
        /// </summary>
        public async void OnSaveClick()
        {
            // The checks run in order: patient, diagnosis list, vital signs, then the diagnosis
            // rules. Each one that fails returns early, so nothing is sent until all of them pass.
            if (patientInfo == null)
            {
                Fragment.Messager.Warning("请选择病人");
                return;
            }
            // The list is re-read from the diagnosis fragment when saving, so the record holds
            // whatever is selected at that moment.
            ICDList = Fragment1.GetIDCList();
            if (ICDList == null || ICDList.Count == 0)
            {
                Fragment.Messager.Warning("请选择疾病诊断");
                return;
            }

            if (!CheckVitalSigns())
            {
                return;
            }
            if (!CheckICDList())
            {
               return;
            }
            // Appending an empty string turns the register id into text for parsing. The same flow
            // number keys the case record, the allergy record and the plug-in notice.
            long flowNo = NumberUtil.ToLong(patientInfo.registerId + "");
            GetQtDiag(out string qtDiagCode, out string qtDiagName);
            string chuli = ChuLi;
            MzCaseRec mzCaseRec = new MzCaseRec();
            mzCaseRec.FlowNo = flowNo;//流水号(主键)  
            mzCaseRec.InfectDiseasesDescribe = ""; //传染病描述
            mzCaseRec.IsCrb = false;   //IsCrb 是否传染病
            mzCaseRec.DealOpinion = chuli;//DealOpinion 处理意见
            mzCaseRec.MainSymptom = caseRec.MainSymptom;//MainSymptom  主诉
            mzCaseRec.DiagnosisDescribe = caseRec.DiagnosisDescribe;//DiagnosisDescribe  病情描述
            // The first entry is taken as the main diagnosis, and GetQtDiag supplies the other
            // diagnoses. The whole list is also posted as icdRecords.
            mzCaseRec.MzDiagnosisCode = ICDList[0].Icd;//MzDiagnosisCode  门诊诊断代码
            mzCaseRec.MzDiagnosis = ICDList[0].IcdName;//MzDiagnosis      门诊诊断名词
            mzCaseRec.MzQtDiagCode = qtDiagCode;//MzQtDiagCode      门诊其他诊断代码
            mzCaseRec.MzQtDiag = qtDiagName;//MzQtDiag            门诊其他诊断名词
            mzCaseRec.IsGm = IsGuoMingShi;//IsGm            是否过敏
            mzCaseRec.AllergyHistory = GuoMingShi;
            mzCaseRec.HospitalCode = Common.His.his.HospitalCode;
            mzCaseRec.OperatorId = Common.His.his.UserId;
            mzCaseRec.OperatorName = Common.His.his.UserName;
            mzCaseRec.CaseThing = "";
            // The blood pressure text is left empty. The readings go into BloodHigh, BloodLow and
            // BloodAverage below.
            mzCaseRec.BloodPressure = "";

            mzCaseRec.BloodSugar = XueTang;//BloodSugar    血糖值
            mzCaseRec.PostprandialBloodSugar = CanHouXueTang;//PostprandialBloodSugar   餐后血糖值
            // A blank vital-sign field leaves its numeric property unset. Non-blank text is
            // converted with 0 given as the default.
            if (!string.IsNullOrWhiteSpace(MaiBo))
            {
                mzCaseRec.Pulse = NumberUtil.ToInt(MaiBo, 0);//Pulse             脉搏
            }
            if (!string.IsNullOrWhiteSpace(HuXi))
            {
                mzCaseRec.Breath = NumberUtil.ToInt(HuXi, 0);//Breath            呼吸
            }
            if (!string.IsNullOrWhiteSpace(TiWen))
            {
                mzCaseRec.Temperate = NumberUtil.ToDecimal(TiWen);//Temperate        体温
            }
            mzCaseRec.PhysicalExam = TiJian;//PhysicalExam       体检
            mzCaseRec.Narration = ZhuSu;//Narration           主诉
            mzCaseRec.MedicalHistory = BingShi;//MedicalHistory      病史
            mzCaseRec.JiWangShi = JiWangShi;//JiWangShi           既往史
            if (!string.IsNullOrWhiteSpace(XueYang))
            {
                mzCaseRec.BloodOxygen = NumberUtil.ToInt(XueYang, 0);//BloodOxygen        血氧
            }
            if (!string.IsNullOrWhiteSpace(PingJunYa))
            {
                mzCaseRec.BloodAverage = NumberUtil.ToInt(PingJunYa, 0);//BloodAverage       血压平均值
            }
            if (!string.IsNullOrWhiteSpace(XueYaDi))
            {
                mzCaseRec.BloodLow = NumberUtil.ToInt(XueYaDi, 0);//BloodLow           血压低
            }
            if (!string.IsNullOrWhiteSpace(XueYaGao))
            {
                mzCaseRec.BloodHigh = NumberUtil.ToInt(XueYaGao, 0);//BloodHigh          血压高
            }
            if (!string.IsNullOrWhiteSpace(XinLv))
            {
                mzCaseRec.HeartRate = NumberUtil.ToInt(XinLv, 0);//HeartRate           心率
            }
            mzCaseRec.Height = ShenGao;//Height              身高
            mzCaseRec.Weight = TiZhong;//Weight              体重
            mzCaseRec.Bmi = BMI;//Bmi                 BMI
            mzCaseRec.RandomBloodSugar = SuiJiXueTang;//RandomBloodSugar     随机血糖指
            mzCaseRec.RgihtEyeVision = YouYanShiLi;//RgihtEyeVision       右眼视力
            mzCaseRec.RightEyeCorrectedVision = YouYanJiaoZhengShiLi;//RightEyeCorrectedVision  右眼矫正视力
            mzCaseRec.IopOd = YouYanYanYa;//IopOd                右眼眼压
            mzCaseRec.LeftEyeVision = ZuoYanShiLi;//LeftEyeVision         左眼视力
            mzCaseRec.LeftEyeCorrectedVision = ZuoYanJiaoZhengShiLi;//LeftEyeCorrectedVision  左眼矫正视力
            mzCaseRec.IopOs = ZuoYanYanYa;//IopOs                 左眼眼压

            #region
            // This stays null when no allergy is flagged, and null is still posted under
            // mzAllergyRec.
            MzAllergyRec mzAllergyRec = null;
            if (IsGuoMingShi)
            {
                mzAllergyRec = new MzAllergyRec();
                mzAllergyRec.FlowNo = flowNo;
                mzAllergyRec.RegisterId = patientInfo.registerId + "";
                mzAllergyRec.SickName = patientInfo.patientname;
                mzAllergyRec.IdentifyType = patientInfo.idtype;
                mzAllergyRec.IdentifyCode = patientInfo.idnumber;
                mzAllergyRec.AllergyRecord = GuoMingShi;
                mzAllergyRec.OperatorId = Common.His.his.UserId;
                mzAllergyRec.OperatorName = Common.His.his.UserName;
                mzAllergyRec.HospitalCode = Common.His.his.HospitalCode;
            }
            #endregion

            MzRegisterInfo regInfo = new MzRegisterInfo();
            regInfo.RegisterId = patientInfo.registerId.ToString();
            regInfo.HospitalCode = Common.His.his.HospitalCode;
            regInfo.IcdCode = ICDList[0].Icd;
            regInfo.IcdName = ICDList[0].IcdName;

            try
            {
                // Loading may be null. The finally block hides it after both success and failure.
                Loading?.Show();

                var result = await ServiceRequestV2.Post($"{Config.WebDomain}/api/MenZhen/Bingli/Save")
                        .Json().Add("registerInfo", regInfo, true)
                        .Add("caseRec", mzCaseRec, true)
                        .Add("mzAllergyRec", mzAllergyRec, true)
                        .Add("icdRecords", ICDList, true)
                        .RequestAsync("", true, 1);

                // A failed status is thrown so the catch shows the server message. The fragment
                // callback and the plug-in notice below are then skipped.
                if (result.Status)
                {
                    //保存成功
                    Fragment.Messager.Success("操作成功");                
                    CheckCRBIDList();
                }
                else
                {
                    throw new Exception(result.Message);
                }
                // This runs only after a successful save, with the same register info that was
                // posted.
                Fragment1.SaveBingLi?.Invoke(regInfo);

                IFlytekPlug.MedicalVisitInfo(flowNo.ToString());
            }
            catch (Exception ex)
            {
                Fragment.Messager.Error(ex.Message);
            }
            finally
            {
                Loading?.Hide();
            }
        }
    }
}
