/*
 * Manages page header and footer definitions. LoadData fetches the records and groups them under
 * two synthetic root nodes: headers at index 0 and footers at index 1. The commands then add,
 * edit, soft-delete or save content for the single selected entry. Selecting an entry loads its
 * stored content into the shared editor view model EmrVM. Saving from that editor returns here
 * through the OnSave callback, which the EmrVM setter installs. The handlers are async void, so
 * each one catches its own exceptions and reports them through Message/MessageLevel or
 * ShowErrorMsg. Add and delete index PageHeaderFooterList directly, so they depend on LoadData
 * having built it first.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;
using RenneZa.Common.Command;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.DocView.Common;
using RenneZa.DocView.Models;
using RenneZa.DocView.ViewModels;
using RenneZa.Emr.View;

namespace RenneZa.DocView.Fragments
{
    /// <summary>
    /// 页眉页脚管理VM
    /// </summary>
    public class PageHeaderFooterMgrFragmentVM : DocViewBaseViewModel
    {
        /// <summary>
        /// 刷新
        /// </summary>
        public ICommand RefreshCommand { get => (ICommand)GetValue(); set => SetValue(value); }

        /// <summary>
        /// 删除
        /// </summary>
        public ICommand DeleteCommand { get => (ICommand)GetValue(); set => SetValue(value); }

        /// <summary>
        /// 添加
        /// </summary>
        public ICommand AddCommand { get; set; }

        /// <summary>
        /// 编辑
        /// </summary>
        public ICommand EditCommand { get; set; }

        /// <summary>
        /// 页眉页脚列表
        /// </summary>
        public ObservableCollection<PageHeaderFooter> PageHeaderFooterList
        { get => (ObservableCollection<PageHeaderFooter>)GetValue(); set => SetValue(value); }

        /// <summary>
        /// 选中的项
        /// </summary>
        public PageHeaderFooter SelectedPHFItem { get => (PageHeaderFooter)GetValue(); set => SetValue(value); }

        /// <summary>
        /// 构造方法
        /// </summary>
        public PageHeaderFooterMgrFragmentVM()
        {
            // Each command wraps a private handler; the refresh command simply reruns LoadData.
            RefreshCommand = new ActionCommand(OnRefreshCommand);
            AddCommand = new ActionCommand(OnAddCommand);
            DeleteCommand = new ActionCommand(OnDeleteCommand);
            EditCommand = new ActionCommand(OnEditCommand);
        }

        /// <summary>
        /// 加载数据
        /// </summary>
        public async void LoadData()
        {
            try
            {
                // A non-null WaitMessage marks the busy state; the finally block clears it on both
                // success and failure.
                WaitMessage = "加载数据，请稍后......";

                // The request is made with the current session's hospital code.
                List<DictDocHeaderFooter> list = await Api().DictDocHeaderFooterApi.List(DocSysParam.HospitalCode);

                // The two root nodes have Type PHFType.Type and no Id. They only group the
                // entries, and every edit, delete and save handler rejects a selection of this
                // type.
                PageHeaderFooter header = new PageHeaderFooter()
                {
                    Type = PHFType.Type,
                    IsHeader = true,
                    Name = "页眉",
                };
                PageHeaderFooter footer = new PageHeaderFooter()
                {
                    Type = PHFType.Type,
                    IsHeader = false,
                    Name = "页脚",
                };

                list?.ForEach(model =>
                {
                    PageHeaderFooter phf = new PageHeaderFooter();
                    phf.Name = model.Name;
                    phf.Id = model.Id;
                    phf.Remark = model.Remark;
                    phf.IsHeader = model.IsHeader;
                    phf.IsFooter = model.IsFooter;
                    phf.UserId = model.UserId;
                    phf.HospCode = model.HospCode;
                    // A null PageFormat becomes an empty string, so the Replace calls in
                    // GetPHFContent have a string to work on.
                    phf.PageFormat = model.PageFormat ?? "";

                    // Grouping depends on IsHeader alone: any record whose IsHeader is false goes
                    // under the footer root, whatever IsFooter says.
                    if (model.IsHeader)
                    {
                        phf.Type = PHFType.Header;
                        header.Children.Add(phf);
                    }
                    else
                    {
                        phf.Type = PHFType.Footer;
                        footer.Children.Add(phf);
                    }
                });

                // Each load builds a new collection. The header root is added first and the footer
                // root second, which is the order that the index lookups in delete and add depend
                // on.
                PageHeaderFooterList = new ObservableCollection<PageHeaderFooter>();
                PageHeaderFooterList.Add(header);
                PageHeaderFooterList.Add(footer);
                // The count covers both groups, so three headers and two footers report 5.
                Message = $"加载成功，页眉页脚共计{list.Count}个";
                MessageLevel = IconType.Success;
            }
            catch (Exception ex)
            {
                Message = "出现异常，信息：" + ex.Message;
                MessageLevel = IconType.Error;
            }
            finally
            {
                WaitMessage = null;
            }
        }

        /// <summary>
        /// 编辑器内容影响后，重新获取最新的数据
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal async void OnSave(object sender, EventArgs e)
        {
            // The checks run in this order: a real entry must be selected, the editor must be
            // writable, and the entry must belong to the current hospital. Each failed check shows
            // a message and stops.
            if (SelectedPHFItem == null || SelectedPHFItem.Type == PHFType.Type)
            {
                ShowErrorMsg("请选中要编辑的项", IconType.Warning);
                return;
            }

            if (EmrVM.ReadOnly)
            {
                ShowErrorMsg("编辑器为只读，请求取消编辑保护后操作", IconType.Warning);
                return;
            }

            // Only entries whose HospCode equals the session's hospital code may be changed; edit
            // and delete apply the same rule.
            if (!DocSysParam.HospitalCode.Equals(SelectedPHFItem.HospCode))
            {
                ShowErrorMsg("不能修改其他机构数据", IconType.Error);
                return;
            }

            // Nothing is saved unless the sender is a WDEmrViewVM; any other sender is ignored
            // without a message.
            if (sender is WDEmrViewVM emrVM)
            {
                try
                {
                    // This is a partial update: only Id, the editor's content bytes and UpdateTime
                    // are sent, so name, remark and format are not touched.
                    Dictionary<string, object> param = new Dictionary<string, object>();
                    param.Add("Id", SelectedPHFItem.Id);
                    param.Add("Content", emrVM.GetContentBytes());
                    param.Add("UpdateTime", DateTime.Now);
                    await Api().DictDocHeaderFooterApi.Edit(param);
                    ShowErrorMsg("保存成功", IconType.Success);
                }
                catch (Exception ex)
                {
                    ShowErrorMsg("保存失败，信息：" + ex.Message, IconType.Error);
                }
            }
        }

        /// <summary>
        /// 刷新
        /// </summary>
        /// <param name="obj"></param>
        private void OnRefreshCommand(object obj)
        {
            LoadData();
        }

        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="obj"></param>
        private async void OnDeleteCommand(object obj)
        {
            // These are the same guards as OnSave, except that read-only editor state is not
            // checked here.
            if (SelectedPHFItem == null || SelectedPHFItem.Type == PHFType.Type)
            {
                ShowErrorMsg("请先点选要删除的项", IconType.Warning);
                return;
            }

            if (!DocSysParam.HospitalCode.Equals(SelectedPHFItem.HospCode))
            {
                ShowErrorMsg("不能修改其他机构数据", IconType.Error);
                return;
            }

            // A modal Yes/No prompt appears, and any answer other than Yes cancels the delete.
            if (MessageBox.Show($"是否删除 {SelectedPHFItem.Name} ？", "询问", MessageBoxButton.YesNo) != MessageBoxResult.Yes)
            {
                return;
            }

            try
            {
                // Deletion is soft: it goes through the Edit endpoint and sets IsEnable to 0
                // instead of removing the record.
                await Api().DictDocHeaderFooterApi.Edit(new Dictionary<string, object>
                {
                    { "Id", SelectedPHFItem.Id },
                    { "IsEnable", 0 },
                    { "UpdateTime", DateTime.Now }
                });

                // The entry is removed from the root that matches its Type, using the
                // header-then-footer order built by LoadData.
                if (SelectedPHFItem.Type == PHFType.Header)
                {
                    PageHeaderFooterList[0].Children.Remove(SelectedPHFItem);
                }
                else
                {
                    PageHeaderFooterList[1].Children.Remove(SelectedPHFItem);
                }
                // The selection is cleared so later commands see nothing selected; passing null
                // does not touch the editor content.
                OnSelectItem(null);
            }
            catch (Exception ex)
            {
                Message = "删除失败" + ex.Message;
                MessageLevel = IconType.Error;
            }
        }

        /// <summary>
        /// 点选项
        /// </summary>
        /// <param name="item"></param>
        internal void OnSelectItem(PageHeaderFooter item)
        {
            // The new selection is stored first. IsSelected is then set on the new item only, and
            // the previous item's flag is not reset here.
            SelectedPHFItem = item;

            if (item != null)
            {
                SelectedPHFItem.IsSelected = true;
                // Root nodes can be selected but have no content, so only real entries trigger a
                // fetch.
                if (item.Type != PHFType.Type)
                {
                    GetPHFContent(item.Id);
                }
            }
        }

        /// <summary>
        /// 获取页眉页脚内容
        /// </summary>
        /// <param name="id"></param>
        private async void GetPHFContent(long id)
        {
            try
            {
                // The editor is made writable before the fetch. On failure it is set back to
                // read-only, and that in turn makes OnSave refuse to save.
                EmrVM.ReadOnly = false;
                var model = await Api().DictDocHeaderFooterApi.Get(id);
                string content = model.GetContent();
                EmrVM.SetContent(content);

                // The literal markers "第：" and "[总共]" are stripped before the value becomes the
                // editor's page number format; for example, "第：X[总共]Y" becomes "XY".
                EmrVM.EmrView.PageNoFormat = SelectedPHFItem.PageFormat.Replace("第：", "").Replace("[总共]", "");
                ShowErrorMsg("加载成功", IconType.Success);
            }
            catch (Exception ex)
            {
                EmrVM.ReadOnly = true;
                Console.WriteLine(ex.StackTrace);
                Message = "出现异常，信息：" + ex.Message;
                MessageLevel = IconType.Error;
            }
        }

        /// <summary>
        /// 添加
        /// </summary>
        /// <param name="obj"></param>
        private async void OnAddCommand(object obj)
        {
            // The dialog is modal, and only a result of true continues; false or null leaves
            // everything unchanged.
            EditPHFFragment dialog = new EditPHFFragment();
            FragmentDialogWindow window = new FragmentDialogWindow(dialog, Application.Current.MainWindow);
            bool? result = window.ShowDialog();
            if (result == true)
            {
                EditPHFFragmentVM model = dialog.Model;

                try
                {
                    WaitMessage = "加载数据，请稍后......";

                    PageHeaderFooter phf = new PageHeaderFooter();
                    // The Id is generated on the client by SnowflakeTool before the insert, so the
                    // local node and the stored record share it.
                    phf.Id = SnowflakeTool.NextId();
                    phf.Name = model.Name;
                    // Headers always get an empty PageFormat, while footers keep the format
                    // entered in the dialog.
                    if (model.IsHeader)
                    {
                        phf.IsHeader = true;
                        phf.Type = PHFType.Header;
                        phf.PageFormat = "";
                    }
                    else
                    {
                        phf.IsHeader = false;
                        phf.Type = PHFType.Footer;
                        phf.PageFormat = model.PageFormat;
                    }
                    phf.Remark = model.Remark;
                    phf.UserId = DocSysParam.UserId;
                    phf.HospCode = DocSysParam.HospitalCode;
                    // PyCode and WbCode are derived from the name through PyWbCode.
                    phf.PyCode = PyWbCode.getPyCode(phf.Name, 9);
                    phf.WbCode = PyWbCode.getWbCode(phf.Name, 9);
                    phf.IsFooter = false;
                    phf.IsEnable = true;
                    phf.UpdateTime = DateTime.Now;
                    // A new entry starts with the editor's empty template as Base64 content, so
                    // selecting it opens a blank document.
                    phf.Content = WDEmrViewVM.GetEmptyTemplateBase64String();

                    // The node is added to the tree only after the insert succeeds; a failed
                    // insert leaves the tree unchanged.
                    await Api().DictDocHeaderFooterApi.Insert(phf);

                    if (phf.Type == PHFType.Header)
                    {
                        PageHeaderFooterList[0].Children.Add(phf);
                    }
                    else
                    {
                        PageHeaderFooterList[1].Children.Add(phf);
                    }
                    // Selecting the new entry loads its (empty) content into the editor right
                    // away.
                    OnSelectItem(phf);
                }
                catch (Exception ex)
                {
                    Message = "出现异常，信息：" + ex.Message;
                    MessageLevel = IconType.Error;
                }
                finally
                {
                    WaitMessage = null;
                }
            }
        }

        /// <summary>
        /// 编辑
        /// </summary>
        /// <param name="obj"></param>
        private async void OnEditCommand(object obj)
        {
            // These are the same selection and hospital ownership guards as delete and save.
            if (SelectedPHFItem == null || SelectedPHFItem.Type == PHFType.Type)
            {
                ShowErrorMsg("请选中要编辑的项", IconType.Warning);
                return;
            }

            if (!DocSysParam.HospitalCode.Equals(SelectedPHFItem.HospCode))
            {
                ShowErrorMsg("不能修改其他机构数据", IconType.Error);
                return;
            }

            // The dialog is prefilled from the selection, with IsFooter set to the opposite of
            // IsHeader.
            EditPHFFragment dialog = new EditPHFFragment();
            dialog.Model.Name = SelectedPHFItem.Name;
            dialog.Model.IsHeader = SelectedPHFItem.IsHeader;
            dialog.Model.IsFooter = !dialog.Model.IsHeader;
            dialog.Model.Remark = SelectedPHFItem.Remark;
            dialog.Model.PageFormat = SelectedPHFItem.PageFormat;
            FragmentDialogWindow window = new FragmentDialogWindow(dialog, Application.Current.MainWindow);
            bool? result = window.ShowDialog();
            if (result == true)
            {
                EditPHFFragmentVM model = dialog.Model;

                try
                {
                    WaitMessage = "加载数据，请稍后......";

                    // A fresh object carrying the selected Id is sent to Update. Content is not
                    // set on it, and the editor content is saved separately through OnSave.
                    PageHeaderFooter phf = new PageHeaderFooter();
                    phf.Id = SelectedPHFItem.Id;
                    phf.Name = model.Name;
                    if (model.IsHeader)
                    {
                        phf.IsHeader = true;
                        phf.Type = PHFType.Header;
                        phf.PageFormat = "";
                    }
                    else
                    {
                        phf.IsHeader = false;
                        phf.Type = PHFType.Footer;
                        phf.PageFormat = model.PageFormat;
                    }
                    phf.Remark = model.Remark;
                    phf.UserId = DocSysParam.UserId;
                    phf.HospCode = DocSysParam.HospitalCode;
                    phf.PyCode = PyWbCode.getPyCode(phf.Name, 9);
                    phf.WbCode = PyWbCode.getWbCode(phf.Name, 9);
                    phf.IsFooter = false;
                    phf.IsEnable = true;
                    phf.UpdateTime = DateTime.Now;

                    await Api().DictDocHeaderFooterApi.Update(phf);

                    // After a successful update the fields are copied onto the existing node in
                    // place. The node is not moved between the header and footer roots, so a type
                    // change shows up in the grouping only after LoadData runs again.
                    SelectedPHFItem.Name = phf.Name;
                    SelectedPHFItem.Remark = phf.Remark;
                    SelectedPHFItem.PageFormat = phf.PageFormat;

                    if (model.IsHeader)
                    {
                        SelectedPHFItem.IsHeader = true;
                        SelectedPHFItem.Type = PHFType.Header;
                    }
                    else
                    {
                        SelectedPHFItem.IsHeader = false;
                        SelectedPHFItem.Type = PHFType.Footer;
                    }
                }
                catch (Exception ex)
                {
                    Message = "出现异常，信息：" + ex.Message;
                    MessageLevel = IconType.Error;
                }
                finally
                {
                    WaitMessage = null;
                }
            }
        }

        /// <summary>
        /// 获取父级模块
        /// </summary>
        /// <returns></returns>
        public override string GetParentModule()
        {
            // This returns the ParentModule value unchanged.
            return ParentModule;
        }

        /// <summary>
        /// 窗体
        /// </summary>
        public Fragment Fragment { get; internal set; }

        /// <summary>
        /// 编辑器
        /// </summary>
        public WdDocViewViewModel EmrVM
        {
            get => (WdDocViewViewModel)GetValue();
            set
            {
                // Assigning an editor wires its OnSave to this view model's OnSave, so saves made
                // in the editor come back here. A null value skips the wiring.
                SetValue(value);
                if (value != null)
                    value.OnSave = OnSave;
            }
        }
    }
}
