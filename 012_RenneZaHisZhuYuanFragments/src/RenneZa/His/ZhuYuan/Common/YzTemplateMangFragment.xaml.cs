/*
 * Runs the order-template management page. The fragment links its view model to the embedded
 * templates control, so both share one selected template, its detail rows and the template list.
 * Add and edit open a YiZhuTemplateFragment as a new tab in the parent fragment, and the list is
 * queried again when that tab reports success. Delete, enable and disable act on the selected row:
 * each calls a service endpoint and then updates the local row or list to match. The command
 * properties stay null until InitCommand runs in OnFragmentLoaded.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;
using RenneZa.Common.Command;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model.View;
using RenneZa.His.Common;
using RenneZa.His.Models.View;
using RenneZa.His.ZhuYuan.Fragments.DoctorsAdvice;
using Renneza.Service.Client;

namespace RenneZa.His.ZhuYuan.Common
{
    /// <summary>
    /// YzTemplateMangFragment.xaml 的交互逻辑
    /// </summary>
    public partial class YzTemplateMangFragment : FragmentList
    {
        public static int MODULE_ID = 805100;

        /// <summary>
        /// InitializeComponent must run first so that YzTemplate exists. The handlers later rely on
        /// Fragment (for ParentFragment) and TemplateModel, so both are set here.
        /// </summary>
        public YzTemplateMangFragment()
        {
            InitializeComponent();
            this.Model.ModuleId = MODULE_ID;
            this.Model.Fragment = this;
            this.YzTemplate.ParentFragment = this;
            this.YzTemplate.Model.Fragment = this;
            this.Model.TemplateModel = this.YzTemplate.Model;
        }

        protected override void OnFragmentLoaded(object sender, RoutedEventArgs e)
        {
            base.OnFragmentLoaded(sender, e);
            // The commands are created on load, not in the constructor, so they are unset until
            // the fragment has loaded.
            this.Model.InitCommand();
            // The list opens on the templates page's current order type, dated now.
            this.YzTemplate.InitDatas(this.YzTemplate.Model.YiZhuType, DateTime.Now);
        }
    }

    public class YzTemplateMangViewModel : ListViewModel<object>
    {
        public ICommand CommandAddTemplate
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }

        public ICommand CommandUpdateTemplate
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }

        public ICommand CommandDelete
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }

        public ICommand CommandEnable
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }

        public ICommand CommandDisable
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// The embedded templates control's view model, shared with this one. The handlers read and
        /// change its selected row, detail rows and template list.
        /// </summary>
        public YiZhuTemplatesViewModel TemplateModel;
        public Fragment Fragment;

        internal void InitCommand()
        {
            CommandAddTemplate = new ActionCommand(AddTemplate);
            CommandUpdateTemplate = new ActionCommand(UpdateTemplate);
            CommandDelete = new ActionCommand(DeleteTemplate);
            CommandEnable = new ActionCommand(EnableTemplate);
            CommandDisable = new ActionCommand(DisableTemplate);
        }

        #region 按钮事件

        /// <summary>
        /// Passing null for both the row and the details opens the tab for a new, empty template.
        /// </summary>
        private void AddTemplate(object obj)
        {
            var frag = new YiZhuTemplateFragment(null, null);
            frag.ActionFragmentSuccess = SaveSuccess;
            Fragment.ParentFragment.FragmentPushTab(frag, "YzTemplateAdd", frag.GetType().FullName);
        }
        
        /// <summary>
        /// Running the templates query again reloads the list after the tab saves, so it shows the
        /// added or edited template.
        /// </summary>
        private void SaveSuccess()
        {
            this.TemplateModel.CommandQueryTemplate.Execute(null);
        }

        /// <summary>
        /// Update, delete, enable and disable all use this guard. It shows a warning and returns
        /// false when no template row is selected.
        /// </summary>
        private bool CheckTemplateRow()
        {
            if (TemplateModel.YiZhuTemplateRow == null)
            {
                Messager?.Warning("请选先模板");
                return false;
            }

            return true;
        }

        private void UpdateTemplate(object obj)
        {
            if (!CheckTemplateRow())
            {
                return;
            }

            if (TemplateModel.YiZhuDetailDatas == null)
            {
                Messager?.Warning("请选先模板");
                return;
            }

            // The detail rows go into a new collection, so adding or removing rows in the edit tab
            // does not change the collection this page holds.
            ObservableCollection<PatientYiZhuRec> oldData =
                new ObservableCollection<PatientYiZhuRec>(TemplateModel.YiZhuDetailDatas);
            var frag = new YiZhuTemplateFragment(TemplateModel.YiZhuTemplateRow, oldData);
            frag.ActionFragmentSuccess = SaveSuccess;
            Fragment.ParentFragment.FragmentPushTab(frag, "YzTemplateAdd", frag.GetType().FullName);
        }

        private async void DeleteTemplate(object obj)
        {
            if (!CheckTemplateRow())
            {
                return;
            }

            var row = TemplateModel.YiZhuTemplateRow;
            if (WdWinUtils.AlertConfirm("欢迎您删除【" + row.Name + "】模板，请确认删除", "提示"))
            {
                return;
            }

            // UsePlace 2 needs right SYS_Right_5000000020 and UsePlace 3 needs
            // SYS_Right_5000000021. Any other value skips the rights check.
            if (row.UsePlace == 2) //全院医嘱，检查权限
            {
                if (!RenneZa.His.Common.His.HaveRight(HisSysRight.SYS_Right_5000000020))
                {
                    WdWinUtils.Alert(this.Messager,
                        $"您没有权限删除全院医嘱模板,请分配权限【{HisSysRight.SYS_Right_5000000020}】给您",
                        IconType.Error,
                        "提示");
                    return;
                }
            }
            else if (row.UsePlace == 3) //全科医嘱，检查权限
            {
                if (!RenneZa.His.Common.His.HaveRight(HisSysRight.SYS_Right_5000000021))
                {
                    WdWinUtils.Alert(this.Messager,
                        $"您没有权限删除全科医嘱模板,请分配权限【{HisSysRight.SYS_Right_5000000021}】给您",
                        IconType.Error,
                        "提示");
                    return;
                }
            }

            try
            {
                var ret = await ServiceRequestV2.Post("/API/ZhuYuan/DoctorsAdvice/TemplateInfoDel")
                    .Add("ModelId", row.ModelId)
                    .RequestAsync();

                Messager.Success("模板删除成功");
                // After the request succeeds, the row is removed from the local list with no new
                // query. The selection then moves to the first remaining template, or is not
                // reassigned here when none remain.
                TemplateModel.YiZhuTemplateDatas.Remove(TemplateModel.YiZhuTemplateRow);
                if (TemplateModel.YiZhuTemplateDatas?.Count > 0)
                {
                    TemplateModel.YiZhuTemplateRow = TemplateModel.YiZhuTemplateDatas[0];
                }
            }
            catch (Exception ex)
            {
                // Any exception from the request is shown as an error, and the local list is left
                // unchanged.
                Messager.Error(ex.Message);
            }
        }

        /// <summary>
        /// Refuses a template that is already enabled. It sends UseFlag 1 and sets IsUse to true
        /// only when the request finishes without throwing.
        /// </summary>
        private async void EnableTemplate(object obj)
        {
            if (!CheckTemplateRow())
            {
                return;
            }

            var row = TemplateModel.YiZhuTemplateRow;
            if (row.IsUse)
            {
                WdWinUtils.Alert("当前【" + row.Name + "】模板是【启用】的状态", "提示");
                return;
            }

            if (WdWinUtils.AlertConfirm("欢迎您启用【" + row.Name + "】模板，请确认启用", "提示"))
            {
                return;
            }

            try
            {
                await TemplateUpdateUseFlag(row.ModelId, 1);

                Messager.Success("模板启用成功");

                row.IsUse = true;
            }
            catch (Exception ex)
            {
                Messager.Error(ex.Message);
            }
        }

        /// <summary>
        /// Mirrors EnableTemplate: refuses a template that is already disabled, sends UseFlag 0 and
        /// clears IsUse only after the request succeeds.
        /// </summary>
        private async void DisableTemplate(object obj)
        {
            if (!CheckTemplateRow())
            {
                return;
            }

            var row = TemplateModel.YiZhuTemplateRow;
            if (!row.IsUse)
            {
                WdWinUtils.Alert("当前【" + row.Name + "】模板是【停用】的状态", "提示");
                return;
            }

            if (WdWinUtils.AlertConfirm("欢迎您停用【" + row.Name + "】模板，请确认停用", "提示"))
            {
                return;
            }

            try
            {
                await TemplateUpdateUseFlag(row.ModelId, 0);

                Messager.Success("模板停用成功");

                row.IsUse = false;
            }
            catch (Exception ex)
            {
                Messager.Error(ex.Message);
            }
        }

        /// <summary>
        /// Posts the template's ModelId with the flag (1 to enable, 0 to disable). The response is
        /// not read, so callers learn of a failure only through an exception.
        /// </summary>
        private async System.Threading.Tasks.Task TemplateUpdateUseFlag(long id, int useFlag)
        {
            var ret = await ServiceRequestV2.Post("/API/ZhuYuan/DoctorsAdvice/TemplateInfoUpdUseFlag")
                .Add("ModelId", id)
                .Add("UseFlag", useFlag)
                .RequestAsync();
        }

        #endregion
    }
}
