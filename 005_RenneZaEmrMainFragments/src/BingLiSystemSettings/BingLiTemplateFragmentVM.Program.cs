using System;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Api.V2.Emr.Api;
using RenneZa.His.Common;

namespace RenneZa.Emr.Main.Fragments.BingLiSystemSettings
{
    /// <summary>
    /// The template page's commands on the program's API (the copies in BingLiTemplateFragmentVM.cs are written against
    /// a template service the program lacks).
    /// </summary>
    public partial class BingLiTemplateFragmentVM
    {
        /// <summary>
        /// Deletes the selected template (or category) after asking; the list drops it and the tree is reloaded.
        /// </summary>
        private async void OnDeleteTemplateCommand(object obj)
        {
            if (SelectedTemplate == null)
            {
                return;
            }
            if (WdWinUtils.AskYesNo("确定删除“" + SelectedTemplate.Name + "”吗？", "提示") != System.Windows.MessageBoxResult.Yes)
            {
                return;
            }
            try
            {
                await DictCaseTmplApi.Delete(SelectedTemplate.Id);
                TemplateList = TemplateList?.FindAll(t => t != SelectedTemplate);
                ShowErrorMsg("删除成功", IconType.Success);
                await LoadBLT();
            }
            catch (Exception ex)
            {
                ShowErrorMsg("删除失败：" + ex.Message, IconType.Error);
            }
        }

        /// <summary>
        /// Opens the hospital picker; its submit copies the chosen hospital's templates.
        /// </summary>
        private void OnCopyHospTemplateCommand(object obj)
        {
            var frag = new CopyHospTemplateFragment();
            frag.ActionSubmited += async vm => await CopyTemplatesToHospital(vm);
            Fragment.FragmentStackPush(new FragmentHolder(frag), -1);
        }

        /// <summary>
        /// The department root (BLTypes[1]) lists the templates of the login department.
        /// </summary>
        private void AddSecondTypeChild(BingLiTemplateType type)
        {
            if (type.DeptId != 0 && type.DeptId == RenneZa.His.Common.His.his.DepartmentIdInt)
            {
                BLTypes[1].Children.Add(type);
            }
        }
    }
}
