/*
 * View model for the standalone record editor window. It holds the editor's TEmrEditorVM and
 * exposes commands for toggling design mode, adding a list-editor table through the editor's
 * worker, and exporting, plus two trace flags. Property values are kept by name in the base
 * class's GetValue/SetValue store. The trace setters also push the value straight to
 * EditorVM.EmrView, so EditorVM must be assigned before they are set.
 */
using RenneZa.Common.Fragments;
using RenneZa.Common.Model;
using RenneZa.Common.Constant;
using System.Windows.Input;
using RenneZa.His.Models;
using RenneZa.Common.Command;
using BribeFen.TDataList;
using Newtonsoft.Json;
using BribeFen.Utils;
using RenneZa.BribeFen.Utils;
using HC.View;
using EMRView;
using RenneZa.Emr.View;

namespace RenneZa.BribeFen.Fragments.Emr
{
    /// <summary>
    /// 单机版病历编辑
    /// </summary>
    public class TEmrEditorFgmVM : ModalViewModel
    {
        private TEmrEditorVM FEditorVM;

        public TEmrEditorFgmVM()
            : base()
        {
            // ModeName holds one of two labels: this one while DesignModeEx is false and the other
            // while it is true, as set in OnChangeModeCommand.
            this.ModeName = "设计模式";
            this.ChangeModeCommand = new ActionCommand(OnChangeModeCommand, 500);
            this.AddListEditorCommand = new ActionCommand(OnAddListEditorCommand, 500);
        }

        /// <summary>
        /// 病历编辑器数据
        /// </summary>
        public TEmrEditorVM EditorVM
        {
            get { return this.FEditorVM; }
            set { this.FEditorVM = value; }
        }

        /// <summary>
        /// 切换设计模式和非设计模式
        /// </summary>
        public ICommand ChangeModeCommand
        {
            get { return (ICommand)this.GetValue("ChangeModeCommand"); }
            set { this.SetValue(value, "ChangeModeCommand"); }
        }

        /// <summary>
        /// 文档模式名称
        /// </summary>
        public string ModeName
        {
            get { return this.GetString("ModeName"); }
            set { this.SetValue(value, "ModeName"); }
        }

        /// <summary>
        ///  添加列表编辑器
        /// </summary>
        public ICommand AddListEditorCommand
        {
            get { return (ICommand)this.GetValue("AddListEditorCommand"); }
            set { this.SetValue(value, "AddListEditorCommand"); }
        }

        /// <summary>
        /// 导出Pdf
        /// </summary>
        public ICommand ExportPdfCommand
        {
            get { return (ICommand)this.GetValue("ExportPdfCommand"); }
            set { this.SetValue(value, "ExportPdfCommand"); }
        }

        /// <summary>
        /// 留痕
        /// </summary>
        public bool IsTrace
        {
            get { return this.GetBool("IsTrace"); }
            set
            {
                this.SetValue(value, "IsTrace");
                // This step is skipped while EmrView is not yet set, but the stored value still
                // changes.
                if (this.EditorVM.EmrView != null)
                {
                    EditorVM.EmrView.Trace = value;
                }
            }
        }

        /// <summary>
        /// 隐藏留痕
        /// </summary>
        public bool IsHideTrace
        {
            get { return this.GetBool("IsHideTrace"); }
            set
            {
                this.SetValue(value, "IsHideTrace");
                if (this.EditorVM.EmrView != null)
                {
                    EditorVM.EmrView.HideTrace = value;
                }
            }
        }

        private void OnChangeModeCommand(object obj)
        {
            // Flips design mode on the view, which decides in TEmrCaseDocWorker.OnMenuInvoke
            // whether the template or the rows are edited, then updates the label and shows it as
            // an info message.
            EditorVM.EmrView.DesignModeEx = !EditorVM.EmrView.DesignModeEx;
            this.ModeName = EditorVM.EmrView.DesignModeEx ? "审核" : "设计模式";
            this.ShowErrorMsg("切换到模式：" + this.ModeName, IconType.Info);
        }

        private void OnAddListEditorCommand(object obj)
        {
            try
            {
                // AddListEditor has no try block of its own, so failures in the designer or during
                // insertion are caught here and shown as an error.
                this.EditorVM.Worker.AddListEditor();
            }
            catch (System.Exception ex)
            {
                this.ShowErrorMsg("添加列表编辑器发生异常：" + ex.Message, IconType.Error);
            }
        }
    }
}
