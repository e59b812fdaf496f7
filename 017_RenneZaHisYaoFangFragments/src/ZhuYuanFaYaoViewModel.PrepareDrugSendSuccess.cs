using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using RenneZa.Api.V2.His.Api;
using RenneZa.Common.Fragments;
using RenneZa.His.Common.Fragments;
using RenneZa.His.Models;
using RenneZa.His.Models.Model;
using RenneZa.His.Models.View;
using W = System.Windows;

namespace RenneZa.His.YaoFang.Fragments
{
    /// <summary>
    /// 住院发药（明细交易）
    /// </summary>
    public partial class ZhuYuanFaYaoViewModel : RenneZa.Common.Fragments.ListViewModel<ExpandoObject>
    {
        /// <summary>
        /// 配伍禁忌单据（用于临时保存避免重复确认）
        /// </summary>
        private Tuple<string,List<string>> contraIndicationsData = null;

#if false // only PrepareDrugSendSuccess below reads it
        /// <summary>
        /// 处方医保登记记录
        /// </summary>
        private PrescriptionBindAgent prescriptionBindAgent = null;

#endif
        /// <summary>
        /// 发药
        /// </summary>
        public async void DrugSend()
        {
            await DrugSendBindAgent();
        }

        /// <summary>
        /// 登记医保代领人（单笔处方）
        /// </summary>
        /// <returns></returns>
        public async Task<bool> DrugSendBindAgent()
        {
            var prescriptionRow = this.PrescriptionRow;
            if (prescriptionRow == null) return false;

            var detailDatas = PrescriptionDetailDatas;
            // Only prescriptions containing a drug that HaveDrugJs matches get a prescription
            // number here; otherwise cfCode stays empty and no agent dialog is shown.
            var cfCode = HaveDrugJs(detailDatas) ? prescriptionRow.PrescriptNo : "";
            if (string.IsNullOrEmpty(cfCode)) return false;


            // The patient's phone and ID number are offered as the dialog's second set of
            // defaults.
            var patient = await RenneZa.Api.V2.His.Api.Auto.ZyRegisterInfoAutoApi
                .Get(prescriptionRow.PatientCode, Common.His.his.HospitalCode);

            var dialog = new Common.Fragments.BindAgentFragment(
                    prescriptionRow.AgentName, prescriptionRow.AgentPhone, prescriptionRow.AgentIdNo,
                        prescriptionRow.Name, patient.Telephone, patient.IdNo)
            {
                ActionSubmited = async (name, phone, idNo) =>
                {
                    // cfCode is captured when the dialog is built, so the agent is saved against
                    // that prescription even if the selected row changes later.
                    await YfBindAgentApi.Save(2, cfCode, name, phone, idNo);
                },
            };
            // True means the dialog was pushed, not that an agent was saved. Saving happens only
            // if the user submits.
            this.Fragment.FragmentStackPush(new FragmentHolder(dialog, false), -1);

            return true;
        }
    
#if false // hooks of another version's base view model (override of PrepareDrugSendSuccess, called by nothing here) and a private check nothing calls, written against names no part has (PrescriptionBindAgent, YfBindAgentApi.Send, YfTracingCodeApi, CreateUploadTracingData, ContraIndicationsUtil, FragmentUtil)
        /// <summary>
        /// 摆药成功（该方法作为一个独立方法，方便自定义覆盖）
        /// </summary>
        /// <param name="prescriptionDetailDatas"></param>
        public override async Task PrepareDrugSendSuccess(IEnumerable<ZyYaoFangPrescriptionDetail> prescriptionDetailDatas)
        {
            #region ================= 数据中心：状态变更（用于同步医保登记信息）

            if (prescriptionDetailDatas != null)
            {
                //医保登记单据
                var prescriptionBindAgent = this.prescriptionBindAgent;
                if (prescriptionBindAgent != null)
                {
                    await RenneZa.Api.V2.His.Api.YfBindAgentApi.Send(prescriptionBindAgent);
                }
            }

            #endregion

            #region ======== 住院追溯登记

            if (prescriptionDetailDatas != null)
            {
                var tracingDatas = CreateUploadTracingData();
                if (tracingDatas != null && tracingDatas.Count > 0)
                {
                    bool savingSucc = await RenneZa.Api.V2.His.Api.YfTracingCodeApi.Save(tracingDatas);
                    // A failed save does not stop dispensing. It only shows a message, and the
                    // codes can be registered later from the tracing screen.
                    if (!savingSucc)
                    {
                        MessageBox.Show($"对应避免追溯数据保存失败！{Environment.NewLine}这可能导致当前行未能成功进行追溯上传！{Environment.NewLine}该问题可通过【追溯登记】功能进行问题处理。", "追溯码数据保存提示");
                    }
                }
            }

            #endregion
        }

        /// <summary>
        /// 配伍禁忌判断
        /// </summary>
        /// <param name="prescriptionDetailDatas"></param>
        /// <returns></returns>
        private async Task ContraIndications(List<ZyYaoFangPrescriptionDetail> prescriptionDetailDatas)
        {
            #region 配伍禁忌检测

            if (prescriptionDetailDatas != null)
            {
                var itemCode = prescriptionDetailDatas.FirstOrDefault()?.ItemCode;
                // The cache is keyed on the first detail's item code, so re-checking a
                // prescription with the same first item skips the lookup and the confirmation. An
                // empty list gives a null key.
                if (contraIndicationsData == null || contraIndicationsData.Item1 != itemCode)
                {
                    contraIndicationsData = await RenneZa.His.YaoFang.Utils.ContraIndicationsUtil.Init(prescriptionDetailDatas);
                    if (contraIndicationsData == null || contraIndicationsData.Item2.Count == 0)
                    {
                        // With no conflicts the cache is cleared, so the next call checks again.
                        contraIndicationsData = null;
                        return;
                    }

                    var msg = $"【中药】本处方共发现{contraIndicationsData.Item2.Count}组配伍禁忌信息：";
                    msg += Environment.NewLine;
                    msg += RenneZa.His.YaoFang.Utils.ContraIndicationsUtil.GetMsg(contraIndicationsData.Item2);

                    await FragmentUtil.Confirm("配伍禁忌", msg);
                }
            }

            #endregion
        }
#endif
    }
}
