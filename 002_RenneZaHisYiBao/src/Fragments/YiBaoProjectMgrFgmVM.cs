/*
 * View model for a paged, keyword-filtered list of rows fetched through YbTordaVioetailApi, with
 * add, edit and delete through an EditYbProjectFgm dialog. Init sets the page size to 50 and loads
 * the first page. Each command handler finishes by calling LoadData, which replaces ProjectList
 * and the paging values. The handlers share the selected row in Project, the Keyword filter and
 * PageIndex. LoadData is async void, so callers go on without waiting for the request, and it
 * reports its own errors.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using RenneZa.Api.V2.His.Api;
using System.Windows;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using Renneza.Service.Client.Data;
using RenneZa.Api.V2.His.Api.Auto;
using RenneZa.His.Models.Db;
using RenneZa.Common.Command;
using RenneZa.Common.Constant;

namespace RenneZa.His.YiBao.Fragments
{
    /// <summary>
    /// Fragment数据模型视图
    /// </summary>
    public class YiBaoProjectMgrFgmVM : ListViewModel<dynamic>
    {
        /// <summary>
        /// Each command property is assigned once here and points at the private handler with the
        /// same role.
        /// </summary>
        public YiBaoProjectMgrFgmVM()
        {
            SearchCommand = new ActionCommand(OnSearchCommand);
            AddCommand = new ActionCommand(OnAddCommand);
            PageCommand = new ActionCommand(OnPageCommand);
            EditCommand = new ActionCommand(OnEditCommand);
            DeleteCommand = new ActionCommand(OnDeleteCommand);
        }

        /// <summary>
        /// Command values live in the base class store through GetValue/SetValue, keyed by the
        /// property name; nameof keeps that key matching the property.
        /// </summary>
        public ICommand AddCommand
        {
            get
            {
                return (ICommand)GetValue(nameof(AddCommand));
            }
            set
            {
                SetValue(value, nameof(AddCommand));
            }
        }

        public ICommand PageCommand
        {
            get
            {
                return (ICommand)GetValue(nameof(PageCommand));
            }
            set
            {
                SetValue(value, nameof(PageCommand));
            }
        }

        public ICommand SearchCommand
        {
            get
            {
                return (ICommand)GetValue(nameof(SearchCommand));
            }
            set
            {
                SetValue(value, nameof(SearchCommand));
            }
        }

        public ICommand EditCommand
        {
            get
            {
                return (ICommand)GetValue(nameof(EditCommand));
            }
            set
            {
                SetValue(value, nameof(EditCommand));
            }
        }

        public ICommand DeleteCommand
        {
            get
            {
                return (ICommand)GetValue(nameof(DeleteCommand));
            }
            set
            {
                SetValue(value, nameof(DeleteCommand));
            }
        }

        /// <summary>
        /// Holds only the current page of rows. LoadData replaces the whole list after each
        /// successful query.
        /// </summary>
        public List<dynamic> ProjectList
        {
            get
            {
                return (List<dynamic>)GetValue(nameof(ProjectList));
            }
            set
            {
                SetValue(value, nameof(ProjectList));
            }
        }

        /// <summary>
        /// The selected row. Edit and delete read LegalProjectCode, ItemCode, ItemName and
        /// ItemClass from it, and add copies it when its parameter is "详细".
        /// </summary>
        public dynamic Project
        {
            get
            {
                return GetValue(nameof(Project));
            }
            set
            {
                SetValue(value, nameof(Project));
            }
        }

        /// <summary>
        /// A plain backing field, so unlike the other properties it does not go through the
        /// GetValue/SetValue store.
        /// </summary>
        private Fragment fragment;
        public Fragment Fragment
        {
            get
            {
                return fragment;
            }
            set
            {
                fragment = value;
            }
        }

        /// <summary>
        /// Sent as the only filter in LoadData. OnAddCommand overwrites it with the new item's
        /// code.
        /// </summary>
        public string Keyword
        {
            get
            {
                return GetString("Keyword");
            }
            set
            {
                SetValue(value, "Keyword");
            }
        }

        /// <summary>
        /// Fragment初始化事件
        /// </summary>
        public void Init()
        {
            // LoadData returns at its first await, so this finally clears WaitMessage before the
            // query completes. Query errors are reported inside LoadData, not here.
            try
            {
                PageSize = 50;
                LoadData(0);
            }
            catch (Exception ex)
            {
                ShowErrorMsg("初始化失败：" + ex.Message);
            }
            finally
            {
                WaitMessage = null;
            }
        }

        /// <summary>
        /// 加载数据
        /// </summary>
        /// <param name="index">页数</param>
        private async void LoadData(int index)
        {
            try
            {
                Loading?.Show("加载中，请稍后...");
                // The index is passed straight through to the API. Init and search pass 0 for the
                // first page.
                var pageData = await YbTordaVioetailApi.List(
                    new Dictionary<string, object>
                    {
                            { "Keyword", Keyword }
                    }, PageSize, index);
                //pageconfig的回写赋值
                PageIndex = index;
                // These assignments run only after the await succeeds, so a failed query leaves
                // the previous page, total and list in place.
                PageTotal = pageData.Total;
                ProjectList = pageData.DataList;
                // If the API returns a null list, the count part of the message is empty.
                ShowErrorMsg("共查询" + ProjectList?.Count + "项", IconType.Success);
            }
            catch (Exception ex)
            {
                ShowErrorMsg("查询失败" + ex.Message);
            }
            finally
            {
                // Runs on failure too, so the loading indicator never stays visible.
                Loading?.Hide();
            }
        }

        /// <summary>
        /// 搜索事件
        /// </summary>
        /// <param name="obj">参数</param>
        private void OnSearchCommand(dynamic obj)
        {
            // A search always restarts from page 0 with the current Keyword.
            LoadData(0);
        }

        /// <summary>
        /// 添加事件
        /// </summary>
        /// <param name="obj">参数</param>
        private async void OnAddCommand(object obj)
        {
            try
            {
                // An ExpandoObject viewed as a dictionary lets fields be set by string key and
                // still be read as dynamic by the dialog.
                IDictionary<string, object> data = new System.Dynamic.ExpandoObject();
                // The form is prefilled only when the parameter is exactly the string "详细" and a
                // row is selected. Any other call opens a blank form.
                if ("详细".Equals(obj) && Project != null)
                {
                    //如果点击的是详情，携带基本信息
                    IDictionary<string, object> dir = Project;
                    foreach (var i in dir)
                    {
                        data[i.Key] = dir[i.Key];
                    }
                }
                //其他的默认值赋值
                if (!data.ContainsKey("ItemCode")) data["ItemCode"] = "";
                // Copied values are kept, and only the keys that are still missing get an empty
                // string, so the form always receives every field.
                if (!data.ContainsKey("ItemName")) data["ItemName"] = "";
                if (!data.ContainsKey("ItemPrice")) data["ItemPrice"] = "";
                if (!data.ContainsKey("SelfRatio")) data["SelfRatio"] = "";
                if (!data.ContainsKey("InsuranceClass")) data["InsuranceClass"] = "";
                if (!data.ContainsKey("InsuranceLevel")) data["InsuranceLevel"] = "";
                if (!data.ContainsKey("MedItemCode")) data["MedItemCode"] = "";
                if (!data.ContainsKey("MedItemName")) data["MedItemName"] = "";
                if (!data.ContainsKey("LegalProjectCode")) data["LegalProjectCode"] = "";

                // Only a true dialog result continues. false or null cancels without saving
                // anything.
                var dlg = new EditYbProjectFgm();
                dlg.Model.Data = data;
                FragmentDialogWindow window = new FragmentDialogWindow(dlg);
                if (window.ShowDialog() != true)
                {
                    return;
                }
                // The dialog's data is read back after it closes and converted to a
                // YbTordaVioetail entity.
                IDictionary<string, object> reData = dlg.Model.Data;
                var menu = DbDataConvert.ParseCamelCase<YbTordaVioetail>(reData);
                // Validation runs after the dialog has closed, so an empty code or name discards
                // what was entered.
                if (String.IsNullOrEmpty(menu.ItemCode) || String.IsNullOrEmpty(menu.ItemName))
                {
                    ShowErrorMsg("请输入项目编码和名称！");
                    return;
                }
                await YbTordaVioetailAutoApi.Insert(menu);
                ShowSuccessMsg("新增成功！");
                //刷新数据
                Keyword = menu.ItemCode;
                // Keyword was just set to the new item's code, so this reload from page 0 shows
                // the inserted row.
                LoadData(0);
            }
            catch (Exception ex)
            {
                ShowErrorMsg("添加失败：" + ex.Message);
            }
            finally
            {
                // This method never shows Loading, but hiding it here is harmless.
                Loading?.Hide();
            }
        }

        /// <summary>
        /// 分页事件
        /// </summary>
        /// <param name="obj">分页按钮对象</param>
        private void OnPageCommand(dynamic obj)
        {
            // obj is ignored. The handler reloads whatever page PageIndex holds at this moment.
            LoadData(PageIndex);
        }

        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="obj">点击删除的按钮</param>
        private async void OnDeleteCommand(dynamic obj)
        {
            try
            {
                // Rows with a non-empty LegalProjectCode are treated the same as having no
                // selection.
                if (Project == null || !string.IsNullOrEmpty(Project.LegalProjectCode))
                {
                    ShowInfoMsg("请选择数据后点击删除");
                    return;
                }
                // Any answer other than Yes aborts the delete.
                if (WdWinUtils.AskYesNo($"确定要删除『{Project.ItemName}』（{Project.ItemCode}）吗？", "确认删除") != MessageBoxResult.Yes)
                {
                    return;
                }

                // The row is identified by ItemClass plus ItemCode. If either dynamic value cannot
                // be cast to string, the exception is caught below.
                await YbTordaVioetailApi.Delete((string)Project.ItemClass, (string)Project.ItemCode);
                ShowSuccessMsg("删除成功");
                // The reload stays on the current page with the same Keyword.
                LoadData(PageIndex);
            }
            catch (Exception ex)
            {
                ShowErrorMsg("删除失败：" + ex.Message);
            }
            finally
            {
                Loading?.Hide();
            }

        }

        /// <summary>
        /// 编辑
        /// </summary>
        /// <param name="obj">编辑按钮</param>
        private async void OnEditCommand(dynamic obj)
        {
            //如果没有选中可编辑的列，则提示后不做处理
            if (Project == null || !string.IsNullOrEmpty(Project.LegalProjectCode))
            {
                ShowInfoMsg("请选择数据后点击编辑");
                return;
            }
            // The selection check sits outside this try, so only the copy, dialog and update steps
            // report through the failure message.
            try
            {
                IDictionary<string, object> data = new System.Dynamic.ExpandoObject();
                IDictionary<string, object> dir = Project;
                // The dialog works on a separate dictionary, not the selected row, so cancelling
                // leaves Project's keys as they were.
                foreach (var i in dir)
                {

                    data[i.Key] = dir[i.Key];
                }
                var dlg = new EditYbProjectFgm();
                dlg.Model.Data = data;
                FragmentDialogWindow window = new FragmentDialogWindow(dlg);
                if (window.ShowDialog() != true)
                {
                    return;
                }
                IDictionary<string, object> reData = dlg.Model.Data;
                var menu = DbDataConvert.ParseCamelCase<YbTordaVioetail>(reData);
                if (String.IsNullOrEmpty(menu.ItemCode) || String.IsNullOrEmpty(menu.ItemName))
                {
                    ShowErrorMsg("请输入项目编码和名称！");
                    return;
                }
                // No defaults are filled in here as they are in add, so the entity is built only
                // from the keys the selected row had plus what the dialog set.
                await YbTordaVioetailAutoApi.Update(menu);
                ShowSuccessMsg("编辑成功！");
                //刷新数据
                LoadData(PageIndex);
            }
            catch (Exception ex)
            {
                ShowErrorMsg("编辑失败：" + ex.Message);
            }
            finally
            {
                Loading?.Hide();
            }
        }
    }
}
