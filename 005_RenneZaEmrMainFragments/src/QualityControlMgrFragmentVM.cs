/*
 * Handles actions on patient nodes in the quality-control screen. Each option string leads to a
 * confirmation prompt, sometimes a dialog, then one awaited PatientInfoApi call, after which the
 * shared HuanZheMgrVM list is reloaded with LoadData(0, null). If the sender is not a PatientNode,
 * or the option is unknown, the action goes to the BingLiMgrVM handler. Cancelling any prompt
 * returns with no API call and no reload, and any exception becomes an error message.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Emr.Main.Fragments.BingLiSystemSettings;
using RenneZa.Emr.Main.Fragments.HuanZhe;
using RenneZa.His.Common;
using RenneZa.BribeFen;

namespace RenneZa.Emr.Main.Fragments
{
    /// <summary>
    /// Every completed branch calls LoadData on HuanZheMgrVM, so that property must be set before
    /// any operation runs.
    /// </summary>
    public class QualityControlMgrFragmentVM : BingLiMgrVM
    {
        public QualityControlMgrFragmentVM()
        {
        }

        /// <summary>
        /// Callers cannot await an async void method, so the try/catch around the whole body is
        /// what turns API and parse failures into a visible message.
        /// </summary>
        protected override async void OnOperate(string option, object sender)
        {
            try
            {
                var node = sender as PatientNode;
                // The cast gives null both for a null sender and for any other sender type, and
                // both fall back to the base handler whatever the option is.
                if (node == null)
                {
                    base.OnOperate(option, sender);
                    return;
                }
                switch (option)
                {
                    case "同步病历库":
                        if (WdWinUtils.AskYesNo(string.Format("是否确定同步病历库?"), "操作确认") != MessageBoxResult.Yes)
                        {
                            return;
                        }
                        // Only the node Id is sent for this sync; the patient code is not needed
                        // here.
                        await RenneZa.Api.V2.Emr.Api.PatientInfoApi.FengCun(node.Id);

                        this.HuanZheMgrVM.LoadData(0,null);
                        break;
                    case "打印目录":
                        if (WdWinUtils.AskYesNo(string.Format("是否需要打印病历目录?"), "操作确认") != MessageBoxResult.Yes)
                        {
                            return;
                        }

                        // A non-empty result is shown to the user for confirmation, with any
                        // "PDFPath\" text removed from the prompt only; an empty result goes
                        // straight to the audit call.
                        var yiQi = await RenneZa.Api.V2.Emr.Api.PatientInfoApi.CheckArchive(node.Id, node.Info.PatientCode);
                        if (!string.IsNullOrEmpty(yiQi))
                        {
                            if (WdWinUtils.AskYesNo("将采用：[" + yiQi.Replace("PDFPath\\","") + "] 吗?", "操作确认") != MessageBoxResult.Yes)
                            {
                                return;
                            }
                        }


                        // A false flag and a null remark mark this as the non-reject audit path,
                        // while the reject branch below passes true and a remark.
                        await RenneZa.Api.V2.Emr.Api.PatientInfoApi.AuditArchive(node.Id, node.Info.PatientCode, false,null);

                        this.HuanZheMgrVM.LoadData(0,null);
                        break;
                    case "驳回":
                        var dlg = new PatientRejectGuiDang();
                        // The remark is prefilled and can be edited in the dialog; the value is
                        // read after the dialog closes and passed to the reject call.
                        dlg.Model.Remark = "信息错漏";
                        var b = new FragmentDialog(dlg).ShowDialog();
                        // A null dialog result counts as cancel, just like false.
                        if (!b.GetValueOrDefault())
                        {
                            return;
                        }

                        await RenneZa.Api.V2.Emr.Api.PatientInfoApi.AuditArchive(node.Id, node.Info.PatientCode, true, dlg.Model.Remark);

                        this.HuanZheMgrVM.LoadData(0,null);
                        break;

                    case "撤消封存":
                        if (WdWinUtils.AskYesNo(string.Format("是否需要撤消病历封存?"), "操作确认") != MessageBoxResult.Yes)
                        {
                            return;
                        }

                        await RenneZa.Api.V2.Emr.Api.PatientInfoApi.UndoAuditArchive(node.Id, node.Info.PatientCode);

                        this.HuanZheMgrVM.LoadData(0,null);
                        break;

                    case "归档":
                        // Archiving is allowed only when CaseStatus is 8, and this is checked
                        // before any prompt appears.
                        if (node.Info.CaseStatus != 8)
                        {
                            this.ShowErrorMsg("选择的病案号错误,无法归档。",IconType.Error);
                            return;
                        }
                        if (WdWinUtils.AskYesNo(string.Format("是否需要归档患者 : {0}?", node.Name), "操作确认") != MessageBoxResult.Yes)
                        {
                            return;
                        }
                        var fgm = new PatientGuiDangDirFgm();
                        var b1 = new FragmentDialog(fgm).ShowDialog();
                        if (!b1.GetValueOrDefault())
                        {
                            return;
                        }
                        // If the selected ID is not numeric, long.Parse throws, and the catch
                        // block reports the error with no archive call made.
                        await RenneZa.Api.V2.Emr.Api.PatientInfoApi.Archive(node.Id, long.Parse(fgm.Model.SelectedItem.ID), fgm.Model.BingLiTypeId);

                        MessageBox.Show("归档成功");
                        this.HuanZheMgrVM.LoadData(0,null);
                        break;
                    case "撤消归档":
                        if (node.Info.CaseStatus != 9)
                        {
                            this.ShowErrorMsg("选择的病案号错误,无法撤消归档。",IconType.Error);
                            return;
                        }
                        if (WdWinUtils.AskYesNo("是否需要撤消归档患者?", "操作确认") != MessageBoxResult.Yes)
                        {
                            return;
                        }
                        var fgm1 = new PatientGuiDangDirFgm();
                        // IsShowType is set to false before the dialog is shown; MoveArchive then
                        // receives only the directory ID and no BingLiTypeId.
                        fgm1.Model.IsShowType = false;
                        var b2 = new FragmentDialog(fgm1).ShowDialog();
                        if (!b2.GetValueOrDefault())
                        {
                            return;
                        }
                        await RenneZa.Api.V2.Emr.Api.PatientInfoApi.MoveArchive(node.Id, long.Parse(fgm1.Model.SelectedItem.ID));

                        MessageBox.Show("归档成功");
                        this.HuanZheMgrVM.LoadData(0,null);
                        break;
                    // Uses the same CaseStatus 9 check as the option above but opens no directory
                    // dialog; UndoArchive takes only the node Id.
                    case "撤消归档2":
                        if (node.Info.CaseStatus != 9)
                        {
                            this.ShowErrorMsg("选择的病案号错误,无法撤消归档。", IconType.Error);
                            return;
                        }

                        if (WdWinUtils.AskYesNo("是否需要撤消归档患者?", "操作确认") != MessageBoxResult.Yes)
                        {
                            return;
                        }
                        await RenneZa.Api.V2.Emr.Api.PatientInfoApi.UndoArchive(node.Id);
                        MessageBox.Show("操作成功");
                        this.HuanZheMgrVM.LoadData(0,null);
                        break;

                    default:
                        base.OnOperate(option, sender);
                        break;
                }
                return;
            }
            catch (Exception ex)
            {
                // The exception text is appended, so the user sees the message from whichever
                // await or parse failed.
                this.ShowErrorMsg("操作当前节点失败 : " + ex.Message, IconType.Error);
                return;
            }
        }
    }
}
