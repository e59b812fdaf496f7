/*
 * Deletes the selected template, or the selected category when no template is selected. Before
 * deleting it checks that the row belongs to the current hospital; for a category it also checks
 * that the node exists in the loaded tree and has no children. It then asks the user to confirm.
 * After the server delete succeeds, it detaches the node locally and refreshes its parent's
 * template list. When no parent can be found, it reloads all data instead. Submitting a search
 * reloads through the same path.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using RenneZa.Common.Fragments;
using RenneZa.Common.Constant;
using RenneZa.DocView.ViewModels;
using RenneZa.DocView.Models;
using RenneZa.DocView.Common;

namespace RenneZa.DocView.Fragments
{
    public partial class DocTemplateFragmentVM : DocViewBaseViewModel
    {
		public async void DeleteTemplate_Clicked(object sender, EventArgs e)
		{
            // If neither a template nor a category is selected, it warns and stops before any
            // server call.
            if (SelectedTemplate == null && SelectedType==null)
            {
                ShowErrorMsg("请选择要删除的模板或者病理类型", IconType.Warning);
                return;
            }
            bool isType = false;
            long Id = 0;
            long Pid = 0;
            string postMsg = null;
            // When both a template and a category are selected, the template takes priority.
            if (SelectedTemplate !=null)
            {
                // isType is true only when the template is a category (IsType); only then
                // are the existence and empty checks applied.
                isType = SelectedTemplate.IsType;
                Id = SelectedTemplate.Id;
                Pid = SelectedTemplate.Pid;
                postMsg = SelectedTemplate.Name;
                // Rows whose HospCode differs from the current hospital's code are rejected before
                // the user is asked to confirm.
                if (!DocSysParam.HospitalCode.Equals(SelectedTemplate.HospCode))
                {
                    ShowErrorMsg("无权操作此数据，基础数据只能由院内管理员进行管理", IconType.Error);
                    return;
                }
            }
            else 
            {
                // A selected category always counts as a type, so it always goes through the
                // existence and child checks.
                isType = true;
                Id = SelectedType.Id;
                Pid = SelectedType.Pid;
                postMsg = SelectedType.Name;
                if (!DocSysParam.HospitalCode.Equals(SelectedType.HospCode))
                {
                    ShowErrorMsg("无权操作此数据，基础数据只能由院内管理员进行管理", IconType.Error);
                    return;
                }
            }
            // This stays null for an ordinary template. Later it decides whether the node is
            // detached directly or its parent is looked up by Pid.
            BingLiTemplateType nowType = null;
            if (isType)
            {
                nowType = FindType(Id);
                if (nowType == null)
                {
                    ShowErrorMsg("你要删除的病理类型不存在，不能删除", IconType.Error);
                    return;
                }
                // Any child node blocks deletion; a category with one child returns here.
                if (nowType.Children.Count > 0)
                {
                    ShowErrorMsg("你要删除分类下还有子分类或片段，不能删除", IconType.Warning);
                    return;
                }
            }
            // The delete proceeds only when the user answers Yes.
            if (MessageBox.Show("确定删除" + postMsg + "吗?", "提示", MessageBoxButton.YesNo) != MessageBoxResult.Yes)
            {
                return;
            }
            try 
            {
                // If Delete throws, the catch block reports the error and neither the tree nor the
                // list is changed.
                await Api().DictDocTmplApi.Delete(Id);
                ShowErrorMsg("删除成功", IconType.Info);
                BingLiTemplateType parent = null;
                if (nowType != null)
                {
                    parent = nowType.Parent;
                    // Removing the node from the parent's ObservableCollection raises a change
                    // notification that bound views follow. A root category has no parent, so it
                    // falls through to a full reload.
                    if (parent != null) parent.Children.Remove(nowType);
                }
                else
                {
                    // For a plain template, Pid gives its owning category. If that category is not
                    // in the tree, the currently selected category is used instead.
                    parent = FindType(Pid);
                    if (parent == null)
                    {
                        parent = SelectedType;
                    }
                }
                // With no parent known, all data is reloaded; otherwise only that parent's
                // template list is refreshed.
                if (parent == null)
                    {
                        await LoadData();
                    } else {
                        LoadTemplateList(parent);
                    }
            } 
            catch (Exception exc)
            {
                // Failures are reported through the Message and MessageLevel properties, not
                // through ShowErrorMsg.
                Message = "删除发生错误:" + exc.Message;
                MessageLevel = IconType.Error;
            }
        }

        /// <summary>
        /// Search simply reloads all data, the same way as the delete fallback.
        /// </summary>
        public async void SubmitSearch()
        {
            await LoadData();
        }
    }
}
