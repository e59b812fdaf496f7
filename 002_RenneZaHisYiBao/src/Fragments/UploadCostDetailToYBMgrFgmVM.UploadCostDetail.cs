/*
 * Uploads the selected patient's cost details to medical insurance, then submits a settlement
 * status for that upload. After the patient check and the upload, the UploadId result picks the
 * path: with an id, an admin login is required and a yes/no prompt submits status "9"; without
 * one, a dialog prefilled from the upload's CaseInfo lets the user choose the status. Errors from
 * the upload or the submission are shown in an alert.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using RenneZa.Common.Fragments;
using RenneZa.His.YiBao.Model;
using RenneZa.His.YiBao.Util;
using RenneZa.His.Common;

namespace RenneZa.His.YiBao.Fragments
{
    public partial class UploadCostDetailToYBMgrFgmVM : ListViewModel<object>, IYbProcessMessage
    {
        private async Task UploadCostDetail()
        {
            // Stops before any upload when there is no patient or when IsZiFei returns true for
            // the patient's ZF_BIE.
            if (Patient == null || YBCommUtil.IsZiFei((int)Patient.ZF_BIE))
            {
                ShowErrorMsg("请选择自费病人后进行相关操作", RenneZa.Common.Constant.IconType.Error);
                return;
            }
            try
            {
                LoadingEx?.Show("正在上传费用明细...");
                YBUploadCostDetail _YBUploadCostDetail = await UploadYbCostDetailAsync((int)Patient.ZF_BIE, YBPanelVM.NewContext(), Patient);

                if (!string.IsNullOrEmpty(_YBUploadCostDetail.UploadId))
                {
                    // Only IS_ADMIN equal to "1" passes; the cost details are already uploaded
                    // before this check.
                    if (!"1".Equals(Patient.IS_ADMIN))
                    {
                        ShowErrorMsg("请以管理身份登录医保配置！", RenneZa.Common.Constant.IconType.Error);
                        return;
                    }
                    if (WdWinUtils.AskYesNo("费用明细上传成功，是否进行费用明细状态提交?", "提示") == MessageBoxResult.Yes)
                    {
                        await UploadCostDetailToYB(_YBUploadCostDetail, "9");
                    }
                }
                else
                {
                    EditUploadCostDetailStatusFgm edit = new EditUploadCostDetailStatusFgm();
                    edit.Model.PSN_NO = (string)_YBUploadCostDetail.CaseInfo.psn_no;
                    edit.Model.SETL_ID = (string)_YBUploadCostDetail.CaseInfo.setl_id;
                    edit.Model.STAS_TYPE = (string)_YBUploadCostDetail.CaseInfo.stas_type;
                    // Restricts the status choice to the two codes "1" (pending settlement) and
                    // "9" (settled).
                    edit.Model.STAS_TYPE_Map = new Dictionary<string, string> { { "1", "待结算" }, { "9", "已结算" } };
                    var dialog = new FragmentDialogWindow(edit, null);
                    if (dialog.ShowDialog() == true)
                    {
                        await UploadCostDetailToYB(_YBUploadCostDetail, edit.Model.STAS_TYPE);
                    }
                }
            }
            catch (Exception e)
            {
                WdWinUtils.Alert("上传费用明细失败：" + e.Message, "错误");
            }
            finally
            {
                // Runs on the early returns inside the try too, so the loading indicator is always
                // hidden.
                LoadingEx?.Hide();
            }
        }
    }
}
