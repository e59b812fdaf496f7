/*
 * Loads the doctor's order templates for the current department, user and hospital into a fixed
 * set of group roots and drives the template window with them. InitData wires the commands and
 * calls LoadData, which fetches the flat template list into DataList and links each item under the
 * root or item whose ID equals its PID through BuildTree. Selecting a node sets SelTreeItem, which
 * the save, add, edit, delete and reorder operations read. Permission for those operations is
 * checked per group by HaveRightOpt. Search builds a filtered copy of TreeListInit into TreeList,
 * and an empty key restores the full tree.
 */
namespace RenneZa.His.MenZhen.Fragments.DoctorWorkstation
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Windows;
    using System.Windows.Input;
    using RenneZa.Common;
    using RenneZa.Common.Command;
    using RenneZa.Common.Fragments;
    using RenneZa.Common.Util;
    using RenneZa.Controls.Component;
    using RenneZa.His.Common;
    using RenneZa.His.MenZhen.ViewModel;
    using RenneZa.His.Models.Db;
    using RenneZa.His.Models.Model;

    /// <summary>
    /// View model behind MenZhenYiZhuMuBanWindow. Type and Window must be assigned before InitData
    /// runs, because InitData reads both.
    /// </summary>
    public class MenZhenYiZhuMuBanModel : ListViewModel<object>
    {
        /// <summary>
        /// Mode switch. When it is 0, the top panel is collapsed, editing is switched off through
        /// HidEditFunction(false), and templates load with the flag set to true.
        /// </summary>
        public int Type = 1;
        public MenZhenYiZhuMuBanWindow Window;

        /// <summary>
        /// Flat list of every loaded template, in server order. BuildTree takes children from it in
        /// this order, so its sequence is the display order within a group.
        /// </summary>
        private ObservableCollection<WDTreeItem> DataList { get; set; }

        /// <summary>
        /// Set by selection through HaveRightOpt without a warning. It is false whenever no
        /// template (Type 1) is selected.
        /// </summary>
        public bool HaveRightEdit
        {
            get { return GetBool(nameof(HaveRightEdit)); }
            set { SetValue(value, nameof(HaveRightEdit)); }
        }
        /// <summary>
        /// Defaults to Visible until a value is first stored, so only Type 0 ever hides the panel.
        /// </summary>
        public Visibility TopStackPanelVis
        {
            get
            {
                if (GetValue("TopStackPanelVis") != null)
                {
                    return (Visibility)GetValue("TopStackPanelVis");
                }
                //默认
                return Visibility.Visible;
            }
            set { SetValue(value, "TopStackPanelVis"); }
        }
        public WDTreeItem SelTreeItem
        {
            get { return (WDTreeItem)GetValue("SelTreeItem"); }
            set { SetValue(value, "SelTreeItem"); }
        }
        public ObservableCollection<WDTreeItem> TreeList
        {
            get
            {
                return (ObservableCollection<WDTreeItem>)GetValue("TreeList");
            }
            set { SetValue(value, "TreeList"); }
        }
        /// <summary>
        /// Holds the unfiltered tree. It is built from the same root objects as TreeList, so the
        /// search can always start again from the full set.
        /// </summary>
        public ObservableCollection<WDTreeItem> TreeListInit
        {
            get
            {
                return (ObservableCollection<WDTreeItem>)GetValue("TreeListInit");
            }
            set { SetValue(value, "TreeListInit"); }
        }
        /// <summary>
        /// Bound text is stored under the key "Keys", not "Key".
        /// </summary>
        public string Key
        {
            get
            {
                return this.GetString("Keys");
            }
            set
            {
                this.SetValue(value, "Keys");
            }
        }
        /// <summary>
        /// Entry point. Errors from command setup or from starting the load are shown in an alert
        /// instead of being thrown.
        /// </summary>
        internal void InitData()
        {
            try
            {
                if (Type == 0)
                {
                    TopStackPanelVis = Visibility.Collapsed;
                }
                // Passes false when Type is 0 and true otherwise.
                Window.HidEditFunction(Type != 0);
                CommandUpAndDown = new ActionCommand(TemplateUpAndDown);
                CommandSearch = new ActionCommand(OnCommandSearch);
                LoadData();
            }
            catch (Exception e)
            {
                WdWinUtils.Alert(e.Message);
            }
        }

        /// <summary>
        /// Fetches the templates and rebuilds both tree collections. It runs again after add, edit,
        /// delete and refresh, so each of those rebuilds the whole tree and any previous selection
        /// points at old nodes.
        /// </summary>
        async void LoadData()
        {
            try
            {
                Loading.Show();
                // The department, user and hospital of the logged-in session scope the query.
                var his = RenneZa.His.Common.His.his;
                string nurseId = his.PostName; //岗位ID
                var datas = await Renneza.Service.Client.ServiceRequestV2
                        .Get("/MzYz/SelectMobanApiPage")
                        .Arg("deptId", his.DepartmentId)
                        .Arg("empId", RenneZa.His.Common.His.his.UserId.ToString())
                        .Arg("hospitalCode", RenneZa.His.Common.His.his.HospitalCode)
                        .RequestList<MzDictYzTemplateInfo>("加载模板");
                //医嘱模板
                if (datas != null && datas.Count > 0)
                {
                    DataList = [];
                    // Each template becomes a Type 1 node. Its PID is UsePlace, which files it
                    // under the root whose ID has the same string value.
                    datas.ForEach(c =>
                    {
                        var item = new WDTreeItem
                        {
                            ID = c.Id.ToString(),
                            PID = c.UsePlace.ToString(),
                            Name = c.Name.PadRight(20, ' ') + c.OperatorName,
                            Type = 1,
                            Data = c,
                            OrderNo = NumberUtil.ToInt(c.OrderNo, 1),
                        };
                        DataList.Add(item);
                    });
                }
                // The six roots are plain group nodes with fixed negative IDs. No Type is set on
                // them here, and each one collects only the templates whose PID equals its ID.
                List<WDTreeItem> structures = [];

                var root = new WDTreeItem
                {
                    ID = "-20",
                    Name = "我的"
                };
                BuildTree(root);
                structures.Add(root);


                var root2 = new WDTreeItem
                {
                    ID = "-21",
                    Name = "常用"
                };
                BuildTree(root2);
                structures.Add(root2);
                var root3 = new WDTreeItem
                {
                    ID = "-300",
                    Name = "全院"
                };
                BuildTree(root3);
                structures.Add(root3);
                var root4 = new WDTreeItem
                {
                    ID = "-100",
                    Name = "科室"
                };
                BuildTree(root4);
                structures.Add(root4);
                var root5 = new WDTreeItem
                {
                    ID = "-301",
                    Name = "科室分享"
                };
                BuildTree(root5);
                structures.Add(root5);
                var root6 = new WDTreeItem
                {
                    ID = "-102",
                    Name = "共享"
                };
                BuildTree(root6);
                structures.Add(root6);
                // Both collections wrap the same root instances, so a node changed in one is seen
                // in the other.
                TreeList = new ObservableCollection<WDTreeItem>(structures);
                TreeListInit = new ObservableCollection<WDTreeItem>(structures);
            }
            catch (Exception e)
            {
                WdWinUtils.Alert(e.Message);
            }
            finally
            {
                Loading.Hide();
            }

        }

        /// <summary>
        /// Appends to root.Children every DataList item whose PID equals root.ID, recursing first
        /// so that items can nest under items. It does not clear Children, so calling it twice on
        /// the same node adds the children twice.
        /// </summary>
        private void BuildTree(WDTreeItem root)
        {
            if (DataList == null)
            {
                return;
            }

            // ToList takes a snapshot, so the loop works on a copy of the list rather than on
            // DataList itself.
            foreach (var child in DataList.ToList().FindAll(deb => string.Equals(deb.PID, root.ID)))
            {
                //递归是为了解释无线下级的--下级有下级
                if (child != null)
                {
                    var temp = child;
                    BuildTree(temp);
                }
                child.Parent = root;
                root.Children.Add(child);//添加子元素 children
            }
        }

        /// <summary>
        /// Called on tree selection. Only a Type 1 node loads its template contents into the
        /// window.
        /// </summary>
        public async void OnSelectedItem(WDTreeItem wDTreeItem)
        {
            SelTreeItem = wDTreeItem;
            if (SelTreeItem == null || SelTreeItem.Type != 1)
            {
                //如果没有选择模板
                //隐藏保存 模板编辑权限
                HaveRightEdit = false;
                return;
            }
            try
            {
                Loading.Show();
                //是否有权限
                HaveRightEdit = HaveRightOpt(SelTreeItem, false);
                //查询
                await Window.LoadTemplate(SelTreeItem.ID, Type == 0);
            }
            catch (Exception e)
            {
                ShowErrorMsg(e, RenneZa.Common.Constant.IconType.Error);
            }
            finally
            {
                Loading.Hide();
            }


        }
        /// <summary>
        /// Saves the edited orders and their fee rows into the selected template.
        /// </summary>
        public async void SubmitTemplate(List<MzYzRecViewModel> yzLst, List<MzYzCostRecViewModel> yzFyLst)
        {
            if (SelTreeItem == null || SelTreeItem.Type != 1)
            {
                WdWinUtils.Alert("请选择要保存的模板", "提示");
                return;
            }
            try
            {
                Loading.Show();
                // Keeps only the fee rows whose YzCode matches one of the orders being saved. For
                // example, with orders A and B and fees on A, B and C, the fees for C are dropped.
                var yzCodeLst = yzFyLst.FindAll(c => yzLst.Any(t => string.Equals(c.YzCode, t.YzCode)));
                var rsp = await Renneza.Service.Client.ServiceRequestV2.Post("/MzYz/SaveMobanApi")
                     .Json()
                     .Add("id", SelTreeItem.ID)
                     .Add("empId", RenneZa.His.Common.His.his.UserId)
                     .Add("empName", RenneZa.His.Common.His.his.UserName)
                     .Add("hospitalCode", RenneZa.His.Common.His.his.HospitalCode)
                     .Add("yzLst", yzLst, true)
                     .Add("fpLst", yzCodeLst, true)
                     .RequestAsync();
                // A failed status is turned into an exception, so the catch below shows the server
                // message in the same alert as transport errors.
                if (rsp.Status)
                {
                    Messager.Info("保存成功");

                }
                else
                {
                    throw new Exception(rsp.Message);
                }
            }
            catch (Exception e)
            {
                WdWinUtils.Alert(e.Message);
            }
            finally
            {
                Loading.Hide();
            }
        }
        /// <summary>
        /// Passes the ticked orders and their fee rows to the window's ImportTemplate callback,
        /// then closes the window.
        /// </summary>
        public void ImportTemplate(List<MzYzRecViewModel> yzLst, List<MzYzCostRecViewModel> yzFyLst)
        {
            List<MzYzRecViewModel> chexkYzLst = [];
            List<MzYzCostRecViewModel> checkYzFyLst = [];
            yzLst.ForEach(c =>
            {
                if (c.IsSelect)
                {
                    chexkYzLst.Add(c);
                    // Fee rows are attached by YzCode, so every fee row whose code matches a
                    // ticked order comes along with it.
                    checkYzFyLst.AddRange(yzFyLst.Where(t => string.Equals(t.YzCode, c.YzCode)));
                }
            });
            if (chexkYzLst == null || chexkYzLst.Count == 0)
            {
                WdWinUtils.Alert("请选择医嘱进行导入", "提示");
                return;
            }
            Window.ImportTemplate?.Invoke(chexkYzLst, checkYzFyLst);
            Window.Close();
        }
        /// <summary>
        /// The getter returns a new command on each read.
        /// </summary>
        public ICommand CommandAddTemplate
        {
            get
            {
                return new ActionCommand(param =>
                {
                    if (SelTreeItem == null)
                    {
                        Messager.Warning("请选择模板");
                        return;
                    }
                    // A new template goes into the selected group, or into the parent of the
                    // selected template. The permission check follows that group.
                    WDTreeItem upitem = SelTreeItem.Type == 0 ? SelTreeItem : SelTreeItem.Parent;
                    //新增时是根据 开单科室 新增
                    if (!HaveRightOpt(upitem))
                    {
                        return;
                    }

                    AddMuBanNameWindow addMuBanNameWindow = new(upitem, false);
                    // Reloads the tree once the name dialog closes, whether or not anything was
                    // saved.
                    addMuBanNameWindow.Closed += (a, c) =>
                    {
                        try
                        {
                            LoadData();
                        }
                        catch (Exception e)
                        {
                            WdWinUtils.Alert(e.Message);
                        }

                    };
                    Window.FragmentStackPush(new FragmentHolder(addMuBanNameWindow));
                });
            }
        }

        public ICommand CommandEditTemplate
        {
            get
            {
                return new ActionCommand(param =>
                {
                    if (SelTreeItem == null)
                    {
                        Messager.Warning("请选择模板");
                        return;
                    }
                    if (SelTreeItem.Type != 1)
                    {
                        Messager.Warning("请选择模板");
                        return;
                    }
                    if (!HaveRightOpt(SelTreeItem))
                    {
                        return;
                    }

                    // true opens the same dialog in edit mode for the selected template.
                    AddMuBanNameWindow mb = new(SelTreeItem, true);
                    mb.Closed += (a, c) =>
                    {
                        try
                        {
                            LoadData();
                        }
                        catch (Exception e)
                        {
                            WdWinUtils.Alert(e.Message);
                        }

                    };
                    Window.FragmentStackPush(new FragmentHolder(mb));
                });
            }
        }
        /// <summary>
        /// Deletes the selected template on the server and reloads the tree when the server reports
        /// success.
        /// </summary>
        public ICommand CommandDelTemplate
        {
            get
            {
                return new ActionCommand(async param =>
                {
                    if (SelTreeItem == null)
                    {
                        Messager.Warning("请选择模板");
                        return;
                    }
                    if (SelTreeItem.Type != 1)
                    {
                        Messager.Warning("请选择模板");
                        return;
                    }
                    //删除时 根据模板ID查询这个模板的开单科室得到权限
                    if (!HaveRightOpt(SelTreeItem))
                    {
                        return;
                    }
                    if (WdWinUtils.AlertConfirm("是否确定要删除模板"))
                    {
                        return;
                    }
                    try
                    {
                        Loading.Show();
                        var rsp = await Renneza.Service.Client.ServiceRequestV2.Post("/MzYz/DelMobanApi")
                         .Json()
                         .Add("id", SelTreeItem.ID)
                         .Add("empId", RenneZa.His.Common.His.his.UserId)
                         .Add("hospitalCode", RenneZa.His.Common.His.his.HospitalCode)
                         .RequestAsync();
                        if (rsp.Status)
                        {
                            LoadData();
                            Messager.Info("删除成功");
                        }
                        else
                        {
                            throw new Exception(rsp.Message);
                        }
                    }
                    catch (Exception e)
                    {
                        WdWinUtils.Alert(e.Message);
                    }
                    finally
                    {
                        Loading.Hide();
                    }
                });
            }
        }
        /// <summary>
        /// Returns the edit permission for the group that item belongs to: the item itself when its
        /// Type is 0, otherwise its parent. Only the groups named 我的 and 共享 need the system right.
        /// Any other group, or an item with no parent, returns true.
        /// </summary>
        internal bool HaveRightOpt(WDTreeItem item, bool showMsg = true)
        {
            bool resp = true;
            //获取源 是哪个分组里的
            WDTreeItem ss = (item.Type == 0 ? item : item.Parent);
            if (ss != null)
            {
                if ("我的".Equals(ss.Name) || "共享".Equals(ss.Name))
                {
                    resp = RenneZa.His.Common.His.HaveRight(HisSysRight.SYS_Right_5000000002);
                }
            }
            if (showMsg && !resp)
            {
                Messager.Warning( "没有模板编辑权限");
            }
            return resp;
        }
        public ICommand CommandRefreshTemplate
        {
            get
            {
                return new ActionCommand(param =>
                {
                    try
                    {
                        LoadData();
                    }
                    catch (Exception e)
                    {
                        WdWinUtils.Alert(e.Message);
                    }

                });
            }
        }

        /// <summary>
        /// Set in InitData to TemplateUpAndDown. It is stored so the binding can pick it up.
        /// </summary>
        public ICommand CommandUpAndDown
        {
            get { return (ICommand)GetValue("CommandUpAndDown"); }
            set { SetValue(value, "CommandUpAndDown"); }
        }
        /// <summary>
        /// Swaps the selected template with its neighbour among the templates that share its PID. A
        /// parameter whose text is "-21" means move up, and anything else means move down.
        /// </summary>
        async void TemplateUpAndDown(object obj)
        {
            try
            {
                if (SelTreeItem != null && SelTreeItem.Type == 1)
                {
                    bool tag = ("-21").Equals(obj.ToString()); //true 上移
                    WDTreeItem selectItem = SelTreeItem;
                    if (selectItem == null)
                    {
                        return;
                    }
                    //--根据当前列表
                    //当前列表 筛选出是同一父级的 子文件夹下的模板
                    List<WDTreeItem> yunXuXZList = DataList.ToList().FindAll(deb => deb.PID == selectItem.PID);
                    int curIndex = yunXuXZList.IndexOf(selectItem);
                    // Moving up from the first position, or down from the last, does nothing.
                    if (tag && curIndex == 0)
                    {
                        //第一个 要上移
                        return;
                    }
                    if (!tag && curIndex == yunXuXZList.Count - 1)
                    {
                        //最后一个
                        return;
                    }
                    int newIndex = 0;
                    if (tag)
                    {
                        newIndex = curIndex - 1;
                    }
                    else
                    {
                        newIndex = curIndex + 1;
                    }

                    Loading?.Show();
                    // The indexes are switched from positions in the sibling list to positions in
                    // DataList, because the swap is done in DataList.
                    WDTreeItem changeTIem = yunXuXZList[newIndex];
                    curIndex = DataList.IndexOf(selectItem);
                    newIndex = DataList.IndexOf(changeTIem);
                    var rsp = await Renneza.Service.Client.ServiceRequestV2.Post("/MzYz/MobanUpAndDown")
                        .Json()
                        .Add("templateId", SelTreeItem.ID)
                        .Add("upOrderNo", changeTIem.OrderNo)
                        .Add("upTemplateId", changeTIem.ID)
                        .Add("downOrderNo", selectItem.OrderNo)
                        .Add("hospitalCode", RenneZa.His.Common.His.his.HospitalCode)
                        .RequestAsync();//调整顺序 发送到后台
                    //交换顺序

                    int epchangeNo = selectItem.OrderNo;
                    selectItem.OrderNo = changeTIem.OrderNo;
                    DataList[newIndex] = selectItem;
                    DataList[curIndex] = changeTIem;
                    changeTIem.OrderNo = epchangeNo;
                    // The children are cleared before BuildTree rebuilds them from the reordered
                    // DataList, because BuildTree only appends.
                    selectItem.Parent.Children.Clear(); //先清空
                    BuildTree(selectItem.Parent);
                    // DataList[newIndex] now holds the moved item, so it stays selected.
                    SelTreeItem = DataList[newIndex];
                    SelTreeItem.IsSelected = true;
                }
            }
            catch (Exception e)
            {
                WdWinUtils.Alert(e.Message);
            }
            finally
            {
                Loading?.Hide();
            }
        }
        #region 搜索
        public ICommand CommandSearch
        {
            get { return (ICommand)GetValue("CommandSearch"); }
            set { SetValue(value, "CommandSearch"); }
        }
        /// <summary>
        /// Filters each root of TreeListInit into a copied tree and expands every root that still
        /// has a match. A blank or whitespace-only key shows the full tree again.
        /// </summary>
        private void OnCommandSearch(object obj)
        {
            try
            {
                string searchKey = Key?.Trim();
                if (!string.IsNullOrEmpty(searchKey))
                {
                    ObservableCollection<WDTreeItem> data = [];
                    foreach (var node in TreeListInit)
                    {
                        WDTreeItem filteredNode = FindNodeWithChildren(node, searchKey);
                        if (filteredNode != null)
                        {
                            filteredNode.IsExpanded = true;
                            data.Add(filteredNode);
                        }
                    }
                    TreeList = data;
                }
                else
                {
                    TreeList = TreeListInit;
                }
            }
            catch (Exception e)
            {
                WdWinUtils.Alert(e.Message);
            }
            finally
            {
                Loading?.Hide();
            }
        }
        /// <summary>
        /// Returns a copy of node that keeps only the matching subtrees, or null when neither the
        /// node nor any descendant contains the key, ignoring case. For example, with the key
        /// "abc", a root that does not match but has one child named "ABC…" comes back as a root
        /// copy with only that child.
        /// </summary>
        private WDTreeItem FindNodeWithChildren(WDTreeItem node, string searchKey)
        {
            // A null Name counts as no match, because the null comparison is false.
            bool matchesSearch = node.Name?.IndexOf(searchKey, StringComparison.OrdinalIgnoreCase) >= 0;
            List<WDTreeItem> matchingChildren = [];
            if (node.Children != null)
            {
                foreach (var child in node.Children)
                {
                    WDTreeItem childResult = FindNodeWithChildren(child, searchKey);
                    if (childResult != null)
                    {
                        matchingChildren.Add(childResult);
                    }

                }
            }
            if (matchesSearch || matchingChildren.Any())
            {
                // The copy carries only Name, Type, ID and the matching children, whose Parent is
                // set to the copy. Data and OrderNo are not assigned, so the filtered tree is
                // built from new nodes and TreeListInit stays whole.
                WDTreeItem filteredNode = new()
                {
                    Name = node.Name,
                    Type = node.Type,
                    ID = node.ID,
                    Children = new ObservableCollection<WDTreeItem>(matchingChildren)
                };
                foreach (var child in matchingChildren)
                {
                    child.Parent = filteredNode;
                }
                return filteredNode;

            }
            return null;
        }
        #endregion
    }
}
