using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using RenneZa.Common.Fragments;
using RenneZa.Lis.Utils;
using RenneZa.Lis.Valid;

namespace RenneZa.Lis.Business.ViewModel
{
    partial class ApplyPatientModel : ModalViewModel
    {
        /// <summary>结果审核校验服务</summary>
        internal RiqBillService RiqBillService { get; } = new RiqBillService();

        /// <summary>申请单表单（ApplyModel 交给它），它的病人与申请单就是当前的。</summary>
        internal ApplyBillModel BillModel;

        /// <summary>
        /// 当前申请单的病人：表单上的病人，即选中行的病人，新建时是新病人；没有表单时为选中行的病人。
        /// </summary>
        internal PatientInfo CurrentPatient
        {
            get { return BillModel?.Patient ?? PatientItem?.Patient; }
            set
            {
                if (BillModel != null)
                {
                    BillModel.Patient = value;
                }
                else if (PatientItem != null)
                {
                    PatientItem.Patient = value;
                }
            }
        }

        /// <summary>
        /// 保存当前病人到他的申请单；失败时提示（isAlert）并返回 false。还没保存过的新病人（没有 Id）
        /// 随申请单一起保存，这里不用更新。
        /// </summary>
        internal async Task<bool> SavePatient(bool isAlert)
        {
            var patient = CurrentPatient;
            var apply = BillModel?.ApplyInfo ?? PatientItem?.ApplyInfo;
            if (patient == null || apply == null || string.IsNullOrEmpty(patient.Id))
            {
                return true;
            }
            try
            {
                await LisApiUtils.PatientApplyUpdate(patient, apply);
                if (isAlert)
                {
                    Messager?.Success("病人信息已保存");
                }
                return true;
            }
            catch (Exception ex)
            {
                Messager?.Warning(ex.Message);
                return false;
            }
        }

        /// <summary>保存病人信息（isWsControl：是否由工作站界面发起并提示）。</summary>
        internal Task<bool> SavePatientInfoAsync(bool isWsControl = true)
        {
            return SavePatient(isWsControl);
        }

        /// <summary>
        /// 重新加载病人申请列表；onlyNewApply 只留未接收的申请单（状态 2 以下），
        /// applyCode 选中该条码的申请单。
        /// </summary>
        internal async Task LoadNeedApplyAsync(bool onlyNewApply = false, string applyCode = null)
        {
            await LoadPatintApplyDatas();
            if (PatientDatas == null)
            {
                return;
            }
            if (onlyNewApply)
            {
                PatientDatas = new ObservableCollection<ApplyPatientInfo>(PatientDatas.Where(p => (p.ApplyInfo?.State ?? 0) < 2));
            }
            if (!string.IsNullOrEmpty(applyCode))
            {
                var item = PatientDatas.FirstOrDefault(p => string.Equals(p.ApplyInfo?.ApplyCode, applyCode, StringComparison.OrdinalIgnoreCase));
                if (item != null)
                {
                    PatientItem = item;
                }
            }
        }
    }

    /// <summary>
    /// The result-audit checks of a request (clinic, city card, insurance card and ID numbers,
    /// alerts): each is a call "RiqBillService/&lt;check&gt;" with its title and values, giving
    /// back the service's answer.
    /// </summary>
    internal class RiqBillService
    {
        private static async Task<object> Check(string check, string title, object values, bool isAlert)
        {
            var response = await Net.LisClient.This.Request(nameof(RiqBillService), check, new { title, values, isAlert });
            Net.JsonHelper.Util.CheckRseponse(response);
            return response.Data;
        }

        internal Task<object> ValidResultByClinic(string title, object values, bool isAlert = true) => Check(nameof(ValidResultByClinic), title, values, isAlert);

        internal Task<object> ValidResultBySjCard(string title, object values, bool isAlert = true) => Check(nameof(ValidResultBySjCard), title, values, isAlert);

        internal Task<object> ValidResultByMedicalCrad(string title, object values, bool isAlert = true) => Check(nameof(ValidResultByMedicalCrad), title, values, isAlert);

        internal Task<object> ValidResultByOneIdNo(string title, object values, bool isAlert = true) => Check(nameof(ValidResultByOneIdNo), title, values, isAlert);

        internal Task<object> ValidResultByIdNo(string title, object values, bool isAlert = true) => Check(nameof(ValidResultByIdNo), title, values, isAlert);

        internal Task<object> ValidResultByTwoIdNo(string title, object values, bool isAlert = true) => Check(nameof(ValidResultByTwoIdNo), title, values, isAlert);

        internal Task<object> IsAlert1(string title, object values, bool isAlert = true) => Check(nameof(IsAlert1), title, values, isAlert);
    }
}
