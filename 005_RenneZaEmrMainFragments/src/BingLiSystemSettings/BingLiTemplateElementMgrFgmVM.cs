/*
 * Backs a modal screen that manages medical-record templates as a folder tree. LoadData pulls the
 * template records for the current hospital, adds four fixed folder records, re-parents top-level
 * records into those folders and builds WDTreeItem nodes into BLTypes. Selecting a node runs Open,
 * which first offers to save the template open in EmrVM and then loads the chosen template's
 * content into it. The add, edit and delete commands call the remote APIs and then patch the
 * in-memory tree instead of reloading it. EmrVM must be assigned before any node is selected,
 * because Open and SaveTemplateContent dereference it without a null check.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Dynamic;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using RenneZa.Api.V2.Emr.Api;
using RenneZa.Api.V2.Emr.Api.Auto;
using RenneZa.Common.Command;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.Controls.Component;
using RenneZa.Emr.Main.ViewModel;
using RenneZa.Emr.Models.Db;
using RenneZa.Emr.View;
using RenneZa.His.Common;
using RenneZa.His.Models;

namespace RenneZa.Emr.Main.Fragments.BingLiSystemSettings
{
    public class BingLiTemplateElementMgrFgmVM : ModalViewModel
    {
        /// <summary>
        /// Flat list of every node made in the last LoadData, including the four fixed folders;
        /// BuildTree links nodes from it by matching PID to ID, and a node whose PID matches no
        /// reachable ID stays here but never appears in the tree.
        /// </summary>
        List<WDTreeItem> BLList;

        BingLiTemplateElementMgrFgm inm;

        public BingLiTemplateElementMgrFgmVM()
        {
            // BLTypes starts empty so bindings have a collection before LoadData replaces it.
            BLTypes = new ObservableCollection<WDTreeItem>();
            RefreshCommand = new ActionCommand(OnRefreshCommand);
            DeleteCommand = new ActionCommand(OnDeleteCommand);
            OpenCommand = new ActionCommand(OnOpenCommand);
            AddTypeCommand = new ActionCommand(OnAddTypeCommand);
            AddTemplateCommand = new ActionCommand(OnAddTemplateCommand);
            EditTemplateCommand = new ActionCommand(OnEditTemplateCommand);
        }

        public ICommand RefreshCommand
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }

        public ICommand DeleteCommand
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }

        public ICommand OpenCommand
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }

        public ICommand AddTypeCommand
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }

        public ICommand AddTemplateCommand
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }

        public ICommand EditTemplateCommand
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }

        public ObservableCollection<WDTreeItem> BLTypes
        {
            get { return (ObservableCollection<WDTreeItem>)GetValue(); }
            set { SetValue(value); }
        }

        public string TypePath
        {
            get { return (string)GetValue(); }
            set { SetValue(value); }
        }

        public List<ExpandoObject> TemplateList
        {
            get { return (List<ExpandoObject>)GetValue(); }
            set { SetValue(value); }
        }

        public WDTreeItem SelectedType
        {
            get { return (WDTreeItem)GetValue(); }
            set
            {
                // Setting the selection, from the view or from SelectType, runs Open at once, so a
                // selection change can show a save prompt and start a content load; Open is async
                // void, so the setter returns before loading finishes.
                SetValue(value);
                Open(value);
            }
        }

        public WDEmrBaseVM EmrVM
        {
            get { return (WDEmrBaseVM)GetValue(); }
            set
            {
                SetValue(value);
                if (value != null)
                {
                    // Routes the editor's save action to SaveTemplateContent, which saves under
                    // the ID of the node held in EmrVM.Data.
                    value.OnSave = OnSave;
                }
            }
        }

        /// <summary>
        /// 刷新列表
        /// </summary>
        public async void LoadData()
        {
            // LoadData is async void, so callers cannot await the refresh; failures are reported
            // through Message, and the finally block clears WaitMessage even on the early return
            // for a null result.
            try
            {
                WaitMessage = "正在加载数据...";

                var ret = await DictDeCaseTmplApi.List(His.Common.His.his.HospitalCode);
                if (ret == null)
                {
                    Message = "加载数据失败:网络错误";
                    return;
                }

                // Four fixed folders with IDs -1 to -4 are appended to the server list; their Pid
                // of -99 decides which node they attach under, and records stored with Pid 0 are
                // re-parented into them below.
                var deb = new DictDeCaseTmpl()
                {
                    Pid = -99,//模板文件夹ID，不会变的
                    Id = -1,
                    Name = "通用文件夹",
                    Type = 1,
                };
                ret.Add(deb);
                deb = new DictDeCaseTmpl()
                {
                    Pid = -99,//模板文件夹ID，不会变的
                    Id = -2,
                    Name = "科室文件夹",
                    Type = 1,
                };
                ret.Add(deb);
                deb = new DictDeCaseTmpl()
                {
                    Pid = -99,//模板文件夹ID，不会变的
                    Id = -3,
                    Name = "病区文件夹",
                    Type = 1,
                };
                ret.Add(deb);
                deb = new DictDeCaseTmpl()
                {
                    Pid = -99,//模板文件夹ID，不会变的
                    Id = -4,
                    Name = "个人文件夹",
                    Type = 1,
                };
                ret.Add(deb);
                BLList = new List<WDTreeItem>();
                for (int i = 0; i < ret.Count; i++)
                {
                    DictDeCaseTmpl res = ret[i];
                    long pid = res.Pid;

                    // Only records stored with Pid 0 are re-parented, and the first matching
                    // branch wins. Example: Pid 0, DeptId 0, UserId 0 and HospCode equal to the
                    // current hospital code but not to Constants.HOSPITAL_CODE gives pid -2. A Pid
                    // 0 record that matches no branch keeps PID "0" and is left out of the tree
                    // unless the root ID is also "0".
                    if (res.Pid == 0)
                    {
                        if (res.DeptId == 0 && Constants.HOSPITAL_CODE.Equals(res.HospCode) && res.UserId == 0)
                        {
                            pid = -1;
                        }
                        else if (res.DeptId == 0 && His.Common.His.his.HospitalCode.Equals(res.HospCode) && res.UserId == 0)
                        {
                            pid = -2;
                        }
                        else if (His.Common.His.his.DepartmentIdInt == res.DeptId && His.Common.His.his.HospitalCode.Equals(res.HospCode) && res.UserId == 0)
                        {
                            pid = -3;
                        }
                        else if (res.DeptId == 0 && His.Common.His.his.HospitalCode.Equals(res.HospCode) && His.Common.His.his.UserId == res.UserId)
                        {
                            pid = -4;
                        }

                    }


                    // Any record Type other than 1 becomes a leaf with Type 0, which Open treats
                    // as a loadable template; records added with type 2 by OnAddTemplateCommand
                    // map to 0.
                    var deb2 = new WDTreeItem()
                    {
                        Name = res.Name,
                        ID = res.Id.ToString(),
                        PID = pid.ToString(),
                        Type = res.Type == 1 ? 1 : 0,
                        Data = res
                    };
                    BLList.Add(deb2);
                }

                // Hidden root; only its Children become BLTypes.
                var root = new WDTreeItem()
                {
                    ID = Constants.HOSPITAL_TEMPLATE_FOLDER_ID.ToString(),
                    Name = "电子病历模板",
                    Type = 1
                };

                BuildTree(root);

                /// 电子病历通用文件夹永远不会变，所以特殊处理一下
                if (!Constants.HOSPITAL_CODE.Equals(His.Common.His.his.HospitalCode))
                    root.Children.RemoveAt(0);
                // Top-level nodes lose their link to the hidden root, so the delete command cannot
                // remove them from the view through Parent, and the edit dialog shows no parent
                // name for them.
                foreach (var w in root.Children)
                {
                    w.Parent = null;
                }

                // Empties the previous collection, then swaps in root.Children, the collection
                // BuildTree filled.
                BLTypes.Clear();
                BLTypes = root.Children;
                // The count includes the four fixed folders: 10 server records report 14.
                Message = $"成功加载{ret.Count}条数据";
                MessageLevel = IconType.Success;
            }
            catch (Exception e)
            {
                Message = "加载数据失败：" + e.Message;
                MessageLevel = IconType.Error;
            }
            finally
            {
                WaitMessage = null;
            }
        }

        /// <summary>
        /// 保存内容
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void OnSave(object sender, EventArgs e)
        {
            // Runs inside an async void handler, so the editor's save call returns before the
            // upload finishes.
            await SaveTemplateContent();
        }

        /// <summary>
        /// 构建病历树
        /// </summary>
        /// <param name="root"></param>
        private void BuildTree(WDTreeItem root)
        {
            // Matches PID to ID by string equality and builds each child's subtree before
            // attaching it, so the tree is built depth first; the parent links must form a tree,
            // since a cycle would keep the recursion from ending.
            var result = BLList.FindAll(deb => deb.PID.Equals(root.ID));
            foreach (var t in result)
            {
                if (t != null)
                {
                    var deb = t;
                    BuildTree(deb);
                }

                root.Children.Add(t);
                t.Parent = root;
            }
        }

        /// <summary>
        /// 选择病历类别
        /// </summary>
        /// <param name="element"></param>
        public void SelectType(WDTreeItem element)
        {
            // Goes through the SelectedType setter, so Open starts before IsSelected is set on the
            // node.
            SelectedType = element;
            if (element != null)
            {
                element.IsSelected = true;
            }
        }

        /// <summary>
        /// 刷新
        /// </summary>
        /// <param name="obj"></param>
        private void OnRefreshCommand(object obj)
        {
            // LoadData is not awaited; the command returns at once.
            LoadData();
        }

        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="obj"></param>
        private async void OnDeleteCommand(object obj)
        {
            if (SelectedType == null)
            {
                ShowErrorMsg("请选择要删除的元素!");
                return;
            }

            // The first check compares the node ID with the hospital code constant; IsSysDir
            // covers the IDs in Constants.TemplateFolders.
            if (Constants.HOSPITAL_CODE.Equals(SelectedType.ID) || IsSysDir())
            {
                ShowErrorMsg("系统文件夹，不允许操作");
                return;
            }

            // Only nodes without in-memory children can be deleted, whether folders or templates.
            if (SelectedType.Children.Count > 0)
            {
                ShowErrorMsg("无法删除有子元素的文件夹!");
                return;
            }

            var ret = WdWinUtils.AskYesNo("确定要删除" + SelectedType.Name + "吗?", "询问");
            if (ret != MessageBoxResult.Yes)
                return;

            try
            {
                // The row is not removed: it is updated under key = node ID with isenable 0 and a
                // new updatetime.
                await DictDeCaseTmplApi.Update(new Dictionary<string, dynamic>
                {
                    { "key", SelectedType.ID },
                    { "isenable", 0 },
                    { "updatetime", DateTime.Now }
                });

                // Only the parent's Children list changes; top-level nodes have no Parent after
                // LoadData, so they stay visible until the next refresh.
                SelectedType.Parent?.Children.Remove(SelectedType);
            }
            catch (Exception e)
            {
                Message = "删除数据失败:" + e.Message;
                MessageLevel = IconType.Error;
            }
        }

        private bool IsSysDir()
        {
            // Uses a null-conditional, so with no selection it checks whether TemplateFolders
            // contains null.
            return Constants.TemplateFolders.Contains(SelectedType?.ID);
        }

        /// <summary>
        /// 打开
        /// </summary>
        /// <param name="obj"></param>
        private void OnOpenCommand(object obj)
        {

        }

        /// <summary>
        /// 添加类别
        /// </summary>
        /// <param name="obj"></param>
        private async void OnAddTypeCommand(object obj)
        {
            if (SelectedType == null)
            {
                ShowErrorMsg("请选择添加的目录!");
                return;
            }

            // Type 0 nodes are templates; new items may only be added under folders.
            if (SelectedType.Type == 0)
            {
                ShowErrorMsg("无法在非病历目录下添加病历类别!");
                return;
            }

            var dialog = new EditTreeItemFgm();
            dialog.Model.Title = "添加病历类别配置";
            dialog.Model.ParentName = SelectedType.Name;
            var ret = new FragmentDialog(dialog).ShowDialog();
            if (ret != true) return;

            try
            {
                // The ID is made on the client so the new tree node can carry the same ID without
                // a reload.
                long id = SnowflakeTool.NextId();
                // DeptId and UserId come from the current session only when the top node's ID
                // matches the department or personal folder constant. Pid comes from
                // GetSelectedTypeId, so a folder made directly in a fixed folder is stored with
                // Pid 0 and placed by LoadData's rules. Idx is the current child count: 3 existing
                // children give Idx 3, putting the new item last.
                await DictDeCaseTmplAutoApi.Insert(new DictDeCaseTmpl
                {
                    Name = dialog.Model.Name,
                    Remark = dialog.Model.Remark,
                    Type = 1,
                    DeptId = IsKeShi() ? His.Common.His.his.DepartmentIdInt : 0,
                    Id = id,
                    Pid = GetSelectedTypeId(),
                    PyCode = PyWbCode.getPyCode(dialog.Model.Name),
                    WbCode = PyWbCode.getWbCode(dialog.Model.Name),
                    Idx = SelectedType.Children.Count,
                    IsEnable = true,
                    UserId = IsPrivate() ? His.Common.His.his.UserId : 0,
                    UpdateTime = DateTime.Now,
                    HospCode = His.Common.His.his.HospitalCode
                });

                // The local node gets only ID, Name and Type; its other fields stay at their
                // defaults until the next LoadData.
                var result = new WDTreeItem()
                {
                    ID = id.ToString(),
                    Name = dialog.Model.Name,
                    Type = 1//目录类型
                };
                SelectedType.AddChild(result);
                SelectedType.IsExpanded = true;
            }
            catch (Exception e)
            {
                ShowErrorMsg("新增病历模板类别失败：" + e.Message);
            }
        }

        /// <summary>
        /// 添加病历模块
        /// </summary>
        /// <param name="obj"></param>
        private async void OnAddTemplateCommand(object obj)
        {
            if (SelectedType == null)
            {
                ShowErrorMsg("请选择添加的目录!");
                return;
            }

            if (SelectedType.Type == 0)
            {
                ShowErrorMsg("无法在非病历目录下添加病历类别!");
                return;
            }

            var dialog = new EditTreeItemFgm();
            dialog.Model.Title = "添加病历模板";
            dialog.Model.ParentName = SelectedType.Name;
            var ret = new FragmentDialog(dialog).ShowDialog();
            if (ret != true) return;

            // Same fields as a new folder, but sent as a dictionary through DictDeCaseTmplApi.Add,
            // with type 2 and an empty document as the initial content so Open has something to
            // load. These values, including GetSelectedTypeId's long.Parse, are computed before
            // the try, so a failure there is not caught by it.
            long id = SnowflakeTool.NextId();
            var data = new Dictionary<string, dynamic>
            {
                ["name"] = dialog.Model.Name,
                ["remark"] = dialog.Model.Remark,
                ["type"] = 2,
                ["deptId"] = IsKeShi()? His.Common.His.his.DepartmentIdInt : 0,
                ["id"] = id,
                ["pid"] = GetSelectedTypeId(),
                ["pyCode"] = PyWbCode.getPyCode(dialog.Model.Name),
                ["wbCode"] = PyWbCode.getWbCode(dialog.Model.Name),
                ["idx"] = SelectedType.Children.Count,
                ["isEnable"] = 1,
                ["userId"] = IsPrivate()? His.Common.His.his.UserId : 0,
                ["updateTime"] = DateTime.Now,
                ["hospCode"] = His.Common.His.his.HospitalCode,
                ["content"] = WDEmrViewVM.GetEmptyTemplateBase64String()
            };

            try
            {
                await DictDeCaseTmplApi.Add(data);

                // Type 0 makes the new node a leaf, so selecting it opens it in the editor.
                var result = new WDTreeItem()
                {
                    ID = id.ToString(),
                    Name = dialog.Model.Name,
                    Type = 0//病历节点
                };
                SelectedType.AddChild(result);
                SelectedType.IsExpanded = true;
            }
            catch (Exception e)
            {
                ShowErrorMsg("新增病历模板失败：" + e.Message);
            }
        }

        /// <summary>
        /// 编辑病历模块
        /// </summary>
        /// <param name="obj"></param>
        private async void OnEditTemplateCommand(object obj)
        {
            if (SelectedType == null)
            {
                ShowErrorMsg("请选择要编辑的病历模块信息!");
                return;
            }

            if (Constants.HOSPITAL_CODE.Equals(SelectedType.ID))
            {
                ShowErrorMsg("系统文件夹，不允许操作");
                return;
            }

            try
            {
                // Fetches the stored record so the dialog starts from its saved name and remark
                // rather than the node's display name.
                var result = await DictDeCaseTmplAutoApi.Get(SelectedType.ID);
                if (result == null)
                {
                    ShowErrorMsg("获取病历信息失败：网络错误!");
                    return;
                }

                var dialog = new EditTreeItemFgm();
                dialog.Model.Title = SelectedType.Type == 1 ? "编辑病历类别" : "编辑病历模块";
                dialog.Model.ParentName = SelectedType.Parent?.Name;
                dialog.Model.Name = result.Name;
                dialog.Model.Remark = result.Remark;
                var ret = new FragmentDialog(dialog).ShowDialog();
                if (ret != true) return;

                // Only the name, remark, their PyWbCode codes and the update time are sent; the
                // record's place in the tree is unchanged.
                await DictDeCaseTmplApi.Edit(new Dictionary<string, dynamic>
                {
                    ["name"] = dialog.Model.Name,
                    ["remark"] = dialog.Model.Remark,
                    ["pyCode"] = PyWbCode.getPyCode(dialog.Model.Name),
                    ["wbCode"] = PyWbCode.getWbCode(dialog.Model.Name),
                    ["updateTime"] = DateTime.Now,
                    ["id"] = result.Id
                });

                // Only the node's Name is updated locally; its Data is not refreshed.
                SelectedType.Name = dialog.Model.Name;
            }
            catch (Exception e)
            {
                ShowErrorMsg("编辑病历模板信息失败：" + e.Message);
            }
        }

        /// <summary>
        /// 打开病历模块
        /// </summary>
        /// <param name="item"></param>
        public async void Open(WDTreeItem item)
        {
            if (item == null)
                return;

            // Any unsaved edit to the open template is offered for saving first, even when a
            // folder is chosen, and only then does a folder return.
            await SaveTemplateContent();
            if (item.Type != 0)
                return;

            try
            {
                // ReadOnly stays true while the content is fetched, so SaveTemplateContent returns
                // at once if it runs meanwhile; if the fetch throws, ReadOnly is left true and
                // saves are skipped until a later Open succeeds.
                EmrVM.ReadOnly = true;
                string emrBase64 = (await DictDeCaseTmplContentApi.Get(item.ID)).GetContent();
                EmrVM.ReadOnly = false;
                EmrVM.SetContent(emrBase64);
                // Data records which node the editor shows; SaveTemplateContent uses its ID as the
                // save key.
                EmrVM.Data = item;
                EmrVM.SetReadOnly();
                // Cleared after SetContent and SetReadOnly so that loading the document does not
                // count as an edit.
                EmrVM.EmrView.IsChanged = false;
            }
            catch (Exception e)
            {
                EmrVM.EmrView.IsChanged = false;
                ShowErrorMsg("打开病历文件错误：" + e.Message);
            }
        }

        /// <summary>
        /// 保存病历模块
        /// </summary>
        private async Task SaveTemplateContent()
        {
            // Returns without prompting when the editor is read-only or unchanged; IsChanged is
            // not reset here after a successful save.
            if (EmrVM.ReadOnly || !EmrVM.EmrView.IsChanged)
                return;

            var data = EmrVM.Data as WDTreeItem;
            // If the user declines, the edit stays unsaved; Open then loads new content and clears
            // IsChanged, so the edit is discarded.
            if (data == null || WdWinUtils.AskYesNo("您修改了模板，是否保存？", "询问") != MessageBoxResult.Yes)
                return;

            try
            {
                await DictDeCaseTmplContentApi.Update(new Dictionary<string, dynamic>
                {
                    ["key"] = data.ID,
                    ["content"] = EmrVM.SaveBase64String()
                });
            }
            catch (Exception e)
            {
                ShowErrorMsg("保存病历模块失败" + e.Message);
            }
        }

        #region 其他

        public WDTreeItem GetTopType()
        {
            // Delegates to WDTreeItem.GetTopType with the current selection; IsHospital, IsKeShi
            // and IsPrivate compare the ID of the returned node with folder constants.
            return WDTreeItem.GetTopType(SelectedType);
        }

        public bool IsHospital()
        {
            WDTreeItem root = GetTopType();
            return Constants.HOSPITAL_TEMPLATE_FOLDER_ID.Equals(root.ID);
        }

        public bool IsKeShi()
        {
            WDTreeItem root = GetTopType();
            return Constants.TEMPLATE_INDIVIDUAL_ZHKS.Equals(root.ID);
        }

        public bool IsPrivate()
        {
            WDTreeItem root = GetTopType();
            return Constants.TEMPLATE_INDIVIDUAL_ZHGR.Equals(root.ID);
        }

        public long GetSelectedTypeId()
        {
            // IDs listed in Constants.TemplateFolders map to 0, so items made directly in a fixed
            // folder are stored with Pid 0 and placed by LoadData's Pid 0 rules; any other ID is
            // parsed, and long.Parse throws on an ID that is not numeric.
            if (!Constants.TemplateFolders.Contains(SelectedType.ID))
                return long.Parse(SelectedType.ID);

            return 0;
        }

        #endregion

        /// <summary>
        /// Backed by inm; only code in the same assembly can set it.
        /// </summary>
        public BingLiTemplateElementMgrFgm Fragment { get => inm; internal set => inm = value; }
    }
}
