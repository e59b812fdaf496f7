using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.His.YiBao.Dip.HljYxDip;
using RenneZa.His.YiBao.Model;
using RenneZa.His.YiBao.Service;

namespace RenneZa.His.YiBao.Fragments
{
    /// <summary>
    /// Members of the cost-upload page that its pieces call and no piece holds, written from their callers.
    /// </summary>
    public partial class UploadCostDetailToYBMgrFgmVM : ListViewModel<object>, IYbProcessMessage
    {
        /// <summary>
        /// Loads the insurance panel of the chosen insurer into the page (InitYbPanel runs it on the UI thread), as the
        /// other insurance pages build theirs: the panel replaces the one shown and its model becomes YBPanelVM.
        /// </summary>
        private sealed class YbPanelLoader
        {
            public UploadCostDetailToYBMgrFgmVM Owner;
            public List<int> ids;

            internal void LoadYbPanel()
            {
                YBContextPanel panel = YBService.CreateYbContextPanel(ids, null);
                Owner.YBPanelVM = panel.Model;
                Owner.Fragment?.ybPanel.Children.Clear();
                Owner.Fragment?.ybPanel.Children.Add(panel);
            }
        }

        /// <summary>
        /// Builds the patient's cost detail with the insurer's cost builder (the Guizhou builder through its own choice of
        /// outpatient/inpatient and local/non-local builder, UploadYbCostDetail) and uploads it through the insurer's plug-in
        /// (IYBInterface.UploadCaseCostDetail), which sets the detail's UploadId when the centre takes it and throws when it
        /// refuses it.
        /// </summary>
        private async Task<YBUploadCostDetail> UploadYbCostDetailAsync(int ybId, YBContext context, object patient)
        {
            context.Messager = this;
            IUploadYbCostDetailInterface builder = GetUploadInstance(ybId);
            YBUploadCostDetail detail = builder is GzOrgYbCostUpload gzOrgBuilder
                ? await gzOrgBuilder.UploadYbCostDetail(context, patient)
                : await builder.GetUploadQueryCostDetail(context, patient);
            YBService.New(ybId, context, true).Interface.UploadCaseCostDetail(detail);
            return detail;
        }

        /// <summary>
        /// Runs when the case upload (CaseUploadApi) has finished: the list is read again at the current page.
        /// </summary>
        private void ReloadAfterError()
        {
            LoadData(PageIndex);
        }

        /// <summary>
        /// Hands the DIP upload the cost detail of the patient being uploaded (the one .20's upload sets), else of the
        /// selected patient, built by the insurer's cost builder.
        /// </summary>
        private async Task<object> OnGetYxDipRequestData(YxDipApi send, object param)
        {
            dynamic patient = YxDipPatient ?? Patient;
            if (patient == null)
            {
                ShowErrorMsg("没有选择病人", IconType.Error);
                return null;
            }
            YBContext context = YBPanelVM.NewContext();
            context.Messager = this;
            YBUploadCostDetail detail = await GetUploadInstance((int)patient.TypeCode).GetUploadQueryCostDetail(context, patient);
            return detail;
        }

        /// <summary>
        /// Shows the DIP upload's summary.
        /// </summary>
        private void NotifyError(string message)
        {
            ShowErrorMsg(message, IconType.Info);
        }

        /// <summary>
        /// 更新医保状态: the selected patient's cost detail is built, the user picks the settlement state
        /// (EditUploadCostDetailStatusFgm, as the upload does when it can't submit it itself) and .22's
        /// UploadCostDetailToYB sends it and writes it back to the register or settlement.
        /// </summary>
        private async void OnUpdateStatusCommand(object obj)
        {
            if (Patient == null)
            {
                ShowErrorMsg("请选择要审核的病人！");
                return;
            }
            try
            {
                YBUploadCostDetail detail = await GetUploadInstance((int)Patient.TypeCode).GetUploadQueryCostDetail(YBPanelVM.NewContext(), Patient);
                EditUploadCostDetailStatusFgm edit = new EditUploadCostDetailStatusFgm();
                edit.Model.PSN_NO = (string)detail.CaseInfo.psn_no;
                edit.Model.SETL_ID = (string)detail.CaseInfo.setl_id;
                edit.Model.STAS_TYPE = (string)detail.CaseInfo.stas_type;
                edit.Model.STAS_TYPE_Map = new Dictionary<string, string> { { "1", "待结算" }, { "9", "已结算" } };
                var dialog = new FragmentDialogWindow(edit, null);
                if (dialog.ShowDialog() == true)
                {
                    await UploadCostDetailToYB(detail, edit.Model.STAS_TYPE);
                    ShowSuccessMsg("切换成功");
                }
            }
            catch (Exception e)
            {
                ShowErrorMsg("切换异常：" + e.Message);
            }
            finally
            {
                LoadingEx?.Hide();
            }
        }

        /// <summary>
        /// 查询医保状态: asks the insurer for the upload state of the selected patient's cost detail
        /// (IYBInterface.QueryUpdateCaseCostDetail) and shows the settlement id it returns.
        /// </summary>
        private async void OnQueryUpdateCommand(object obj)
        {
            if (Patient == null)
            {
                ShowErrorMsg("请选择要审核的病人！");
                return;
            }
            try
            {
                LoadingEx?.Show("查询中");
                int ybId = (int)Patient.TypeCode;
                YBContext context = YBPanelVM.NewContext();
                YBUploadCostDetail detail = await GetUploadInstance(ybId).GetUploadQueryCostDetail(context, Patient);
                YBUploadCostDetailQueryResult result = YBService.New(ybId, context, true).Interface.QueryUpdateCaseCostDetail(detail);
                if (result?.Result == null)
                {
                    ShowErrorMsg("返回结果为空，无法获取返回结果");
                    return;
                }
                ShowSuccessMsg("查询成功，结算ID：" + result.setlinfo?["setl_id"]);
            }
            catch (Exception e)
            {
                ShowErrorMsg("查询异常：" + e.Message);
            }
            finally
            {
                LoadingEx?.Hide();
            }
        }
    }
}
