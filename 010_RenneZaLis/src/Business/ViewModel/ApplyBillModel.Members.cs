using System;
using System.Threading.Tasks;
using RenneZa.Common.Fragments;
using RenneZa.Lis.Third;
using RenneZa.Lis.Utils;
using RenneZa.Lis.Valid;

namespace RenneZa.Lis.Business.ViewModel
{
    internal partial class ApplyBillModel : ModalViewModel
    {
        /// <summary>校验病人与申请单，不通过时提示第一条错误。</summary>
        internal bool Valid()
        {
            if (Patient == null || ApplyInfo == null)
            {
                Messager?.Warning("请先选择或新建申请单！");
                return false;
            }
            // As in SaveApplyInfo: the patient rules read the patient source chosen on the bill.
            Patient.PatientSource = ApplyInfo.PatientSource;
            if (!Patient.Validate())
            {
                Messager?.Warning(Patient.ErrorMessage);
                return false;
            }
            if (!ApplyInfo.Validate())
            {
                Messager?.Warning(ApplyInfo.ErrorMessage);
                return false;
            }
            return true;
        }

        /// <summary>撤销（删除）当前申请单；成功时返回 true。</summary>
        internal async Task<bool> DeleteApply()
        {
            if (string.IsNullOrEmpty(ApplyInfo?.ApplyCode))
            {
                Messager?.Warning("请先选择申请单！");
                return false;
            }
            try
            {
                await LisApiUtils.DeleteApplyInfo(ApplyInfo.ApplyCode);
                return true;
            }
            catch (Exception ex)
            {
                Messager?.Warning(ex.Message);
                return false;
            }
        }

        /// <summary>医保登记后：把登记的费用与参保人写入当前申请单。</summary>
        internal void ApplyRegister(HisApplyInfo applyInfo)
        {
            if (applyInfo == null || ApplyInfo == null)
            {
                return;
            }
            ApplyInfo.YiBaoInfo = applyInfo.ApplyInfoJson;
            if (!string.IsNullOrEmpty(applyInfo.PersonnelName) && Patient != null)
            {
                Patient.PatientName = applyInfo.PersonnelName;
            }
        }

        /// <summary>保存申请单的医保信息；成功时返回 true。</summary>
        internal async Task<bool> UpdateApplyInfoAsync(HisApplyInfo applyInfo, PatientInfo patient)
        {
            try
            {
                ApplyRegister(applyInfo);
                await LisApiUtils.UpdateApplyData(patient ?? Patient, ApplyInfo);
                return true;
            }
            catch (Exception ex)
            {
                Messager?.Warning(ex.Message);
                return false;
            }
        }
    }
}
