/*
 * Manages page header and footer templates for the current hospital, showing them as a two-level
 * tree with a "页眉" group at index 0 and a "页脚" group at index 1. LoadData must fill
 * PageHeaderFooterList before add, edit or delete, because those handlers reach the groups by
 * those fixed positions. Selecting a leaf through OnSelectItem loads its stored document into the
 * shared editor EmrVM. The editor's save action is routed back to OnSave, which writes the edited
 * content to the selected record. Add and edit collect fields through an EditPHFFragment dialog,
 * and delete disables the record on the server.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Input;
using RenneZa.Api.V2.Emr.Api;
using RenneZa.Api.V2.Emr.Api.Auto;
using RenneZa.Common.Command;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.Emr.Main.ViewModel;
using RenneZa.Emr.Models.Db;
using RenneZa.Emr.View;
using RenneZa.His.Common;

namespace RenneZa.Emr.Main.Fragments.BingLiSystemSettings
{
    using His = RenneZa.His.Common.His;
    /// <summary>
    /// 页眉页脚管理的视图模型
    /// </summary>
    public class PageHeaderFooterMgrFragmentVM : ModalViewModel
    {

        /// <summary>
        /// 刷新按钮命令
        /// </summary>
        public ICommand RefreshCommand
        {
            // Stored through the base class's GetValue/SetValue, while AddCommand and EditCommand
            // are plain auto-properties.
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 删除一个模板
        /// </summary>
        public ICommand DeleteCommand
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }

       

        /// <summary>
        /// 添加命令
        /// </summary>
        public ICommand AddCommand { get; set; }

        /// <summary>
        /// 编辑命令
        /// </summary>
        public ICommand EditCommand
        {
            get;
            set;
        }

        /// <summary>
        /// 页眉页脚集合
        /// </summary>
        public ObservableCollection<PageHeaderFooter> PageHeaderFooterList
        {
            // Null until LoadData succeeds; after that it holds the header group at index 0 and
            // the footer group at index 1.
            get { return (ObservableCollection<PageHeaderFooter>)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 选中的页眉页脚对象
        /// </summary>
        public PageHeaderFooter SelectedPHFItem
        {
            // May be a group node (Type == PHFType.Type) as well as a leaf; save, delete and edit
            // refuse group nodes.
            get { return (PageHeaderFooter)GetValue(); }
            set { SetValue(value); }
        }

       



        /// <summary>
        /// 定义的Fragment
        /// </summary>
        public Fragment Fragment { get; internal set; }
        /// <summary>
        /// 需要保存的病程VM
        /// </summary>
        public WDEmrBaseVM EmrVM
        {
            get { return (WDEmrBaseVM)GetValue(); }
            set
            {
                SetValue(value);
                if (value != null)
                {
                    // Hooks this VM's OnSave into the editor, so saving in the editor writes to
                    // the selected header or footer; must be set before any item is selected,
                    // since GetPHFContent and OnSave dereference EmrVM.
                    value.OnSave = OnSave;
                }

            }
        }
        /// <summary>
        /// 构造方法
        /// </summary>
        public PageHeaderFooterMgrFragmentVM()
        {
            // Each command forwards its parameter to a private handler; none of the handlers uses
            // that parameter.
            RefreshCommand = new ActionCommand(OnRefreshCommand);
            AddCommand = new ActionCommand(OnAddCommand);
            DeleteCommand = new ActionCommand(OnDeleteCommand);
            EditCommand = new ActionCommand(OnEditCommand);
        }
        /// <summary>
        /// 加载页眉页脚列表
        /// </summary>
        public async void LoadData()
        {
          
               
            try
            {
                // WaitMessage stays set while the request runs and is cleared in finally, on both
                // success and failure.
                WaitMessage = "正在获取页眉页脚";
                var data = await DictCaseHeaderFooterApi.List(His.his.HospitalCode, null);
                // The two group nodes carry the PHFType.Type marker and no Id, which is how the
                // other handlers tell them apart from real records.
                var header = new PageHeaderFooter() { Type = PHFType.Type, IsHeader = true, Name = "页眉" };
                var footer = new PageHeaderFooter() { Type = PHFType.Type, IsHeader = false, Name = "页脚" };
                // A null result skips grouping, so the tree gets two empty groups and the message
                // reports 0.
                data?.ForEach(model =>
                {
                    PageHeaderFooter phf = new PageHeaderFooter();
                    phf.Name = model.Name;
                    phf.Id = model.Id;                   
                    phf.Remark = model.Remark;
                    phf.IsHeader = model.IsHeader;
                    phf.IsFooter = model.IsFooter;
                    phf.UserId = model.UserId;
                    phf.HospCode = model.HospCode;
                    // A null PageFormat becomes "", so the Replace calls in GetPHFContent never
                    // run on null.
                    phf.PageFormat = model.PageFormat ?? "";
                    // Only an IsHeader of exactly true goes to the header group; false or null
                    // lands under footers, and IsFooter is not consulted.
                    if (model.IsHeader == true)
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
                // The whole collection is replaced, so a refresh rebuilds the tree from scratch
                // instead of merging.
                PageHeaderFooterList = new ObservableCollection<PageHeaderFooter>();
                PageHeaderFooterList.Add(header);
                PageHeaderFooterList.Add(footer);
               
                // For example, 3 returned records give "获取到3个页眉页脚".
                Message = $"获取到{data?.Count ?? 0}个页眉页脚";
                MessageLevel = IconType.Info;

            }
            catch (Exception e)
            {
                Message = $"发生异常{e.Message}";
                MessageLevel = IconType.Error;
            }
            finally
            {
                WaitMessage = null;
            }
        }

        /// <summary>
        /// 点击保存按钮执行的事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal async void OnSave(object sender, EventArgs e)
        {
            //判断选中的应用表单
            if (SelectedPHFItem == null || SelectedPHFItem.Type == PHFType.Type)
            {
                ShowErrorMsg("您没有选中可保存的页眉页脚", IconType.Warning);
                return;
            }
            
            // Checks run in order: a leaf must be selected, the editor must be writable, and the
            // record must belong to this hospital; the first that fails shows its message and
            // stops the save.
            if (EmrVM.ReadOnly)
            {
                ShowErrorMsg("病程处于只读状态，您无法保存", IconType.Warning);
                return;
            }
            // Compares the current hospital code with the record's, so a record with a different
            // or null HospCode is refused.
            if (!His.his.HospitalCode.Equals(SelectedPHFItem.HospCode))
            {
                ShowErrorMsg("这个页眉页脚属于其他医院,您无权保存。", IconType.Error);
                return;
            }
            // Only a WDEmrViewVM sender is saved; any other sender ends the method silently.
            if(sender is WDEmrViewVM wdEmr)
            {
                try
                {
                    // Sends only id, content and update_time, so the name, remark and page format
                    // stay as they are on the server.
                    await DictCaseHeaderFooterApi.Edit(new Dictionary<string, object>()
                    {
                        {"id",SelectedPHFItem.Id},
                        {"content",wdEmr.GetContentBytes()},
                        {"update_time",DateTime.Now }
                    });
                    // ShowErrorMsg also serves for success, shown at Info level.
                    ShowErrorMsg($"当前页眉页脚保存成功", IconType.Info);
                }
                catch (Exception exp)
                {
                    ShowErrorMsg($"保存发生异常 :{exp.Message}", IconType.Error);
                }
            }
          

        }


        /// <summary>
        /// 刷新按钮命令
        /// </summary>
        /// <param name="obj"></param>
        private void OnRefreshCommand(object obj)
        {
            // LoadData is async void, so this returns before loading finishes; its errors are
            // reported inside LoadData.
            LoadData();
        }

        /// <summary>
        /// 删除按钮命令
        /// </summary>
        /// <param name="obj"></param>
        private async void OnDeleteCommand(object obj)
        {
           
            //判断选中的应用表单
            if (SelectedPHFItem == null || SelectedPHFItem.Type == PHFType.Type)
            {
                ShowErrorMsg("您没有选中可编辑的页眉页脚",IconType.Warning);
                return;
            }
          
            // Same ownership rule as saving; the message text is shared with the save path.
            if (!His.his.HospitalCode.Equals(SelectedPHFItem.HospCode))
            {
                ShowErrorMsg("这个页眉页脚属于其他医院,您无权保存。",IconType.Error);
                return;
            }
            // Closing the box or choosing No cancels the delete.
            if(MessageBox.Show($"确定删除 {SelectedPHFItem.Name} ?","询问",MessageBoxButton.YesNo) != MessageBoxResult.Yes)
            {
                return;
            }
            try
            {
                // Deletion is a soft disable: the record is edited with enable set to 0 rather
                // than removed.
                await DictCaseHeaderFooterApi.Edit(new Dictionary<string, object>()
                {
                    {"id", SelectedPHFItem.Id},
                    { "enable" , 0 },
                    { "update_time", DateTime.Now },
                });
                // Picks the group by the item's Type, matching LoadData's order: headers at index
                // 0, everything else at index 1.
                if(SelectedPHFItem.Type == PHFType.Header)
                {
                    PageHeaderFooterList[0].Children.Remove(SelectedPHFItem);
                }
                else
                {
                    PageHeaderFooterList[1].Children.Remove(SelectedPHFItem);
                }
                // Clears the selection without touching the editor's loaded content.
                OnSelectItem(null);

            }
            catch (Exception e)
            {
                Message = $"删除发生异常{e.Message}";
                MessageLevel = IconType.Error;
            }
           
        }

        /// <summary>
        /// 当选择项改变的时候触发
        /// </summary>
        /// <param name="item"></param>
        internal void OnSelectItem(PageHeaderFooter item)
        {
            // Group nodes can be selected too, but only leaves trigger a content load.
            SelectedPHFItem = item;
            if (item != null)
            {
                SelectedPHFItem.IsSelected = true;
                if (item.Type != PHFType.Type)
                {
                    GetPHFContent(item.Id);           
                }
            }            
        }

        /// <summary>
        /// 获取节点的文档数据
        /// </summary>
        /// <param name="id"></param>
        private async void GetPHFContent(long id)
        {
            try
            {
                // The editor is made writable before the fetch; the catch sets it back to
                // read-only, so OnSave refuses to save after a failed load.
                EmrVM.ReadOnly = false;
                var model = await DictCaseHeaderFooterAutoApi.Get(id);
                // Drops a stale reply: if A is selected, then B before A's fetch returns, A's
                // reply finds SelectedPHFItem.Id equal to B's id and is ignored.
                if (SelectedPHFItem == null || SelectedPHFItem.Id != id)
                {
                    return;
                }
                // The record's content is passed to the editor as a base64 string, with the other
                // two arguments left null.
                string base64String = model.GetContent();
                EmrVM.SetContent(base64String, null, null);
                // Turns stored placeholders into display text, e.g. "$(PAGENO)/$(PAGECOUNT)"
                // becomes "第 {PAGENO} 页/共 {PAGECOUNT} 页"; headers have an empty format and stay
                // "".
                EmrVM.EmrView.PageNoFormat = SelectedPHFItem.PageFormat.Replace("$(PAGENO)","第 {PAGENO} 页")
                    .Replace("$(PAGECOUNT)","共 {PAGECOUNT} 页");
                ShowErrorMsg("编辑页眉页脚", IconType.Info);
            }
            catch (Exception e)
            {
                EmrVM.ReadOnly = true;
                // The stack trace goes to the console, while the user sees only e.Message.
                Console.WriteLine(e.StackTrace);
                Message = $"发生异常{e.Message}";
                MessageLevel = IconType.Error;
            }
        }

        /// <summary>
        /// 添加一个页眉或者页脚
        /// </summary>
        /// <param name="obj"></param>
        private async void OnAddCommand(object obj)
        {
            EditPHFFragment fragment = new EditPHFFragment();
            FragmentDialog dialog = new FragmentDialog(fragment, Application.Current.MainWindow);
            // ShowDialog returns a nullable bool; only an explicit true continues.
            if (dialog.ShowDialog() != true)
            {
                return;
            }
            var vm = fragment.Model;

            try
            {
                WaitMessage = "正在添加";
                PageHeaderFooter model = new PageHeaderFooter();
                // The Id is generated locally with SnowflakeTool before the insert, so the new
                // item can be added to the tree and selected without reading an id back.
                model.Id = SnowflakeTool.NextId();
                model.Name = vm.Name;
                if (vm.IsHeader)
                {
                    model.IsHeader = true;
                    model.Type = PHFType.Header;
                    // Headers are always stored with an empty PageFormat; only footers keep the
                    // format entered in the dialog.
                    model.PageFormat = "";
                }
                else 
                {                   
                    model.IsHeader = false;
                    model.Type = PHFType.Footer;
                    model.PageFormat = vm.PageFormat;
                }              
                model.Remark = vm.Remark;
                model.UserId = His.his.UserId;
                model.HospCode = His.his.HospitalCode;
                // Pinyin and Wubi codes are derived from the name.
                model.PyCode = PyWbCode.getPyCode(model.Name);
                model.WbCode = PyWbCode.getWbCode(model.Name);
                // Written false for both kinds; LoadData groups only by IsHeader, so this does not
                // decide where the item appears.
                model.IsFooter = false;
                model.IsEnable = true;       
                model.UpdateTime = DateTime.Now;   
                //设置一个空白的内容
                model.Content = WDEmrViewVM.GetEmptyTemplateBase64String();
                await DictCaseHeaderFooterAutoApi.Insert(model);
                // After a successful insert the item joins its group, and OnSelectItem then
                // fetches the record just inserted into the editor.
                if( model.Type == PHFType.Header)
                {
                    PageHeaderFooterList[0].Children.Add(model);
                }
                else
                {
                    PageHeaderFooterList[1].Children.Add(model);
                }                
                OnSelectItem(model);
            }
            catch (Exception e)
            {
                Message = $"发生异常{e.Message}";
                MessageLevel = IconType.Error;
            }
            finally
            {
                WaitMessage = null;
            }
        }

     
        /// <summary>
        /// 修改页眉页脚
        /// </summary>
        /// <param name="obj"></param>
        private async void OnEditCommand(object obj)
        {
            // Same guards as delete: a leaf must be selected, and it must belong to this hospital.
            if (SelectedPHFItem == null || SelectedPHFItem.Type == PHFType.Type)
            {
                ShowErrorMsg("你没有选中编辑的对象", IconType.Warning);
                return;
            }
            if (!His.his.HospitalCode.Equals(SelectedPHFItem.HospCode))
            {
                ShowErrorMsg("这个页眉页脚属于其他医院,您无权保存。", IconType.Error);
                return;
            }          

            EditPHFFragment fragment = new EditPHFFragment();

            // The dialog is prefilled from the selection, with IsFooter set to the opposite of
            // IsHeader.
            fragment.Model.Name = SelectedPHFItem.Name;
            fragment.Model.IsHeader = SelectedPHFItem.IsHeader ;
            fragment.Model.IsFooter = !fragment.Model.IsHeader;
            fragment.Model.Remark = SelectedPHFItem.Remark;
            fragment.Model.PageFormat = SelectedPHFItem.PageFormat;

            FragmentDialog dialog = new FragmentDialog(fragment, Application.Current.MainWindow);
            if (dialog.ShowDialog() != true)
            {
                return;
            }
            var vm = fragment.Model;

            try
            {
                WaitMessage = "正在编辑";
                // A fresh object with the selected Id carries the edited fields; Content is not
                // set here.
                PageHeaderFooter model = new PageHeaderFooter();
                model.Id = SelectedPHFItem.Id;
                model.Name = vm.Name;
                if (vm.IsHeader)
                {
                    model.IsHeader = true;
                    model.Type = PHFType.Header;
                    model.PageFormat = "";
                }
                else
                {
                    model.IsHeader = false;
                    model.Type = PHFType.Footer;
                    model.PageFormat = vm.PageFormat;
                }
                model.Remark = vm.Remark;
                model.UserId = His.his.UserId;
                model.HospCode = His.his.HospitalCode;
                model.PyCode = PyWbCode.getPyCode(model.Name);
                model.WbCode = PyWbCode.getWbCode(model.Name);
                model.IsFooter = false;
                model.IsEnable = true;                
                model.UpdateTime = DateTime.Now;

                await DictCaseHeaderFooterAutoApi.Update(model);
                // The tree item is updated only after Update succeeds; if Update throws, the local
                // item stays unchanged.
                SelectedPHFItem.Name = model.Name;                
                SelectedPHFItem.Remark = model.Remark;
                SelectedPHFItem.PageFormat = model.PageFormat;
                var editedItem = SelectedPHFItem;
                // The old Type is captured before it is overwritten, because it decides which
                // group the item is removed from.
                var oldType = editedItem.Type;
                if (vm.IsHeader)
                {
                    SelectedPHFItem.IsHeader = true;
                    SelectedPHFItem.Type = PHFType.Header;
                }
                else
                {
                    SelectedPHFItem.IsHeader = false;
                    SelectedPHFItem.Type = PHFType.Footer;
                }               
                // Moves the item when its kind changed, e.g. a footer switched to a header is
                // removed from index 1 and added to index 0.
                if (oldType != model.Type)
                {
                    PageHeaderFooterList[oldType == PHFType.Header ? 0 : 1].Children.Remove(editedItem);
                    PageHeaderFooterList[model.Type == PHFType.Header ? 0 : 1].Children.Add(editedItem);
                }
                
            }
            catch (Exception e)
            {
                Message = $"发生异常{e.Message}";
                MessageLevel = IconType.Error;
            }
            finally
            {
                // Clears the busy message whether the update succeeded or failed.
                WaitMessage = null;
            }
           
        }

       
    }
}
