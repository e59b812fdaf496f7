/*
 * Opens an editor dialog for the selected catalog mapping. The mapping's identifiers are copied
 * into a new EditContext, which then holds the editor, the dialog and the work object, and
 * supplies the callbacks for node selection, saving and submitting. A separate command flips the
 * error-display flag.
 */
using System;
using RenneZa.Common.Fragments;
using RenneZa.Common.WDDriver.Fragments;
using BribeFen.TDataDriver;
using RenneZa.His.Common;
using System.Windows;

namespace RenneZa.His.YiBao.Fragments
{
    public partial class YiBaoXiangMuMappingMgrFgmVM : ListViewModel<object>
    {
        private void OnEditCommand(dynamic obj)
        {
            EditContext context = new EditContext();
            context.Owner = this;
            // When no mapping is selected, nothing is opened: an error message is shown and the
            // method returns.
            if (MuLuMapping == null)
            {
                this.ShowErrorMsg("请先选择需要添加对照的目录", RenneZa.Common.Constant.IconType.Error);
                return;
            }
            dynamic mlm = MuLuMapping;

            context.ybId = mlm.ybId;
            context.hisCode = mlm.hisCode;
            context.ybCode = mlm.ybCode;

            context.Editor = new EditFragment();
            context.dialog = new FragmentDialogWindow(context.Editor);

            string hospitalCode = Common.His.his.HospitalCode;
            // Hospital codes that begin with "1407" use the ".hs" variant of the node id, which
            // gives "dev.model_lis.zuhelis.xiangmumulu.xiangmu.hs".
            bool isHs = hospitalCode.StartsWith("1407");
            context.nodeId = "dev.model_lis.zuhelis.xiangmumulu.xiangmu";
            if (isHs)
            {
                context.nodeId = context.nodeId + ".hs";
            }
            context.work = WorkDriverManager.GetWork("model_lis");

            context.work.BindingView(context.nodeId, context.Editor.ContentPanel)
                    .InitDataDriver(context.OnNodeSelected, context.IsNodeMatch);

            // Both submit hooks are set before the dialog is shown, so they are in place for as
            // long as the dialog is open.
            context.work.OnSubmitEvent = context.SaveMappingAsync;

            context.Editor.ActionSubmited = context.RunWorkSafely;

            context.dialog.ShowDialog();
        }

        private void ToggleShowError(object o)
        {
            this.IsShowErrorCommand = !this.IsShowErrorCommand;
        }
    }
}
