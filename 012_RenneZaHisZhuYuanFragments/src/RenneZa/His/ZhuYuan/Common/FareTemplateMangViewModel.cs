/*
 * Backs the fare template commands: add, update and delete act on the template list view model
 * held in TemplateModel, which the hosting fragment assigns along with Fragment. InitCommand must
 * run before any command is bound, since the command properties are null until then. Add and
 * update open FareTemplateEditFragment on a fragment stack and hand it SaveSuccess, so a
 * successful save re-runs the template query. Update and delete first require a selected template
 * row, and delete is handed on to TemplateModel.
 */
using System.Windows;
using System.Windows.Input;
using RenneZa.Common.Command;
using RenneZa.Common.Fragments;
using RenneZa.Controls;
using RenneZa.His.Models.Db;
using RenneZa.His.ZhuYuan.Fragments.DoctorsAdvice;
using RenneZa.His.ZhuYuan.Fragments.Fare;

namespace RenneZa.His.ZhuYuan.Common
{
    /// <summary>
    /// 费用模板管理ViewModel
    /// </summary>
    public class FareTemplateMangViewModel : ListViewModel<object>
    {
        //模板界面
        public NurseTemplatesViewModel TemplateModel;

        /// <summary>
        /// Host fragment. AddTemplate pushes onto its stack and UpdateTemplate onto its parent's
        /// stack, so both must be set before those commands run.
        /// </summary>
        public Fragment Fragment;

        public ICommand CommandAddTemplate
        {
            get => GetValue<ICommand>();
            set => SetValue(value);
        }

        public ICommand CommandUpdateTemplate
        {
            get => GetValue<ICommand>();
            set => SetValue(value);
        }

        public ICommand CommandDelete
        {
            get => GetValue<ICommand>();
            set => SetValue(value);
        }

        internal void InitCommand()
        {
            CommandAddTemplate = new ActionCommand(AddTemplate, 500);
            CommandUpdateTemplate = new ActionCommand(UpdateTemplate, 500);
            CommandDelete = new ActionCommand(DeleteTemplate, 500);
        }

        //新增模板 按钮
        private void AddTemplate(object obj)
        {
            var FareTemplateEditFragment = new FareTemplateEditFragment();

            // Given to the editor as its success callback so the template list can be reloaded
            // afterwards.
            FareTemplateEditFragment.ActionFragmentSuccess = SaveSuccess;

            Fragment.FragmentStackPush(new FragmentHolder(FareTemplateEditFragment), -1);
        }

        //回退后刷新模板
        private void SaveSuccess()
        {
            // Reuses the template view model's own query command with a null parameter to refresh
            // the list shown in the panel.
            TemplateModel.CommandQueryTemplate.Execute(null);
        }

        //选择模板
        private bool CheckTemplateRow()
        {
            // Shared guard for update and delete: it shows a warning and returns false when no
            // template row is selected.
            if (TemplateModel.NurseTemplateRow == null)
            {
                Messager?.Warning("请选择模板!");
                return false;
            }
            return true;
        }

        private void UpdateTemplate(object obj)
        {
            if (!CheckTemplateRow()) { return; }

            // A null detail collection is refused, but an empty non-null one still reaches the
            // editor.
            if (TemplateModel.TemplateDetailDatas == null)
            {
                Messager?.Warning("记录集为空!");
                return;
            }

            var nurseCost = TemplateModel.NurseTemplateRow;

            var dictModel = TemplateModel.NurseTemplateRow;

            nurseCost.ModelId     = dictModel.ModelId;
            nurseCost.ModelName   = dictModel.ModelName;
            nurseCost.Disease     = dictModel.Disease;
            nurseCost.UsePlace    = dictModel.UsePlace;

            // Edit mode passes the selected row and its detail rows, unlike the parameterless
            // constructor used for adding.
            var FareTemplateEditFragment = new FareTemplateEditFragment(nurseCost, TemplateModel.TemplateDetailDatas);

            FareTemplateEditFragment.ActionFragmentSuccess = SaveSuccess;

            // Unlike AddTemplate, this pushes onto the parent fragment's stack, so ParentFragment
            // must be set.
            Fragment.ParentFragment.FragmentStackPush(new FragmentHolder(FareTemplateEditFragment), -1);

        }

        private void DeleteTemplate(object obj)
        {
            if (!CheckTemplateRow()) { return; }
            // The command parameter is passed through unchanged, and the deletion itself happens
            // in TemplateModel.
            TemplateModel.DeleteTemplate(obj);
        }
    }
}
