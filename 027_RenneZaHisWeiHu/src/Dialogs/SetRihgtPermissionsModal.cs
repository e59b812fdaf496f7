/*
 * Lets an operator choose the rights of one user and shows which menus those rights open. The
 * caller sets UserId and RightIds before InitData. InitData loads every right into OriDatas and
 * marks the ones in RightIds as selected. FilterDatas then turns OriDatas into the searchable
 * RightDatas, the menu settings become DataList, and BuildTree turns DataList into TreeList.
 * CommandSave compares the selected rights with RightIds and posts the list only when it differs.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Windows.Input;
using RenneZa.Common.Command;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Controls.Component;
using RenneZa.His.Models.Db;
using RenneZa.His.Models.View;
using Renneza.Service.Client;

namespace RenneZa.His.WeiHu.Dialogs
{
    /// <summary>
    /// 赋权弹框
    /// </summary>
    public class SetRihgtPermissionsModal : RenneZa.Common.Fragments.ModalViewModel
    {
        #region propert

        /// <summary>
        /// Every right, not just the filtered ones; the IsSelected flags on these objects are the
        /// only selection state, read by BuildTreeData and CommandSave.
        /// </summary>
        private List<BaseRightExt> oriDatas = new List<BaseRightExt>();
        /// <summary>
        /// 原始数据源
        /// </summary>
        public List<BaseRightExt>  OriDatas
        {
            get { return oriDatas; }
            set
            {
                oriDatas = value;
            }
        }

        /// <summary>
        /// Rights the user already holds; they are used to preselect rows in InitData and to detect
        /// changes in CommandSave.
        /// </summary>
        internal long UserId { get; set; }
        internal List<string> RightIds = new List<string>();
        /// <summary>
        /// 数据源
        /// </summary>
        public ObservableCollection<BaseRightExt> RightDatas
        {
            get { return (ObservableCollection<BaseRightExt>)GetValue(); }
            set { SetValue(value);  }
        }

        /// <summary>
        /// 搜索关键词
        /// </summary>
        public string SearchKeywords
        {
            get { return GetString(); }
            // Refilters on every change; before InitData, OriDatas is an empty list, so RightDatas
            // becomes empty.
            set { SetValue(value);FilterDatas(); }
        }
        /// <summary>
        /// 操作完毕
        /// </summary>
        public Action ActionSubmited { get; set; }

        /// <summary>
        /// Holds the single synthetic root item that BuildTree rebuilds.
        /// </summary>
        public ObservableCollection<WDTreeItem> TreeList
        {
            get { return (ObservableCollection<WDTreeItem>)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// Flat list of menu items linked by PID to a parent ID; BuildTreeData reuses these same
        /// objects as tree nodes.
        /// </summary>
        List<WDTreeItem> DataList { get; set; }

        /// <summary>
        /// Stays false until DataList is loaded, so BuildTree does nothing before then or after a
        /// failed load.
        /// </summary>
        bool IsInited { get; set; }

        /// <summary>
        /// 初始化数据
        /// </summary>
        public async void InitData()
        {
            // Created before any request, so the tree is empty rather than null if loading fails.
            TreeList = new ObservableCollection<WDTreeItem>();
            try
            {
                List<WDTreeItem> list = new List<WDTreeItem>();
                Loading?.Show();
                /* 初始化角色权限数据 */
                OriDatas = await ServiceRequestV2.Get(UrlConst.AllRight).Arg("userId", 0)
                       .RequestList<BaseRightExt>();
                // 对每个item的IsSelected赋值,RightIds为已拥有的权限
                foreach (var item in OriDatas)
                {
                    // Each flag is set either way, e.g. RightIds {"A"} marks right A selected and
                    // right B unselected.
                    if (RightIds.Contains(item.RightId))
                    {
                        item.IsSelected = true;
                    }
                    else
                    {
                        item.IsSelected = false;
                    }
                }
                // Runs before the menu request, so the right list still appears if that request
                // fails.
                FilterDatas();
                var data = await ServiceRequestV2.Get(UrlConst.ROLEMENU).RequestList<GyHosMenuSetting>();
                data.ForEach(item =>
                {

                    // Data keeps the menu's right as a string so BuildTreeData can match it to
                    // RightId; the Type given here is overwritten by BuildTreeData for every item
                    // it visits.
                    list.Add(new WDTreeItem()
                    {
                        ID = item.Id.ToString(),
                        PID = item.PId.ToString(),
                        Name = item.Name ?? "",
                        Type = item.IsNode ? 0 : 1,
                        Data = item.Right.ToString(),
                        IsExpanded = true,
                        IsSelected = false,
                    });
                });

                DataList = list;
                IsInited = true;
                BuildTree();
            }
            catch (Exception e)
            {
                // Any failure shows a warning and leaves IsInited unchanged; finally still hides
                // the loading indicator.
                Messager?.Warning(e.Message);
                return;
            }
            finally
            {
                Loading?.Hide();
            }
        }




        /// <summary>
        /// Resets every DataList item, fills a fresh root from DataList, then replaces TreeList's
        /// contents with that root.
        /// </summary>
        internal void BuildTree()
        {
            if (!IsInited)
            {
                return;
            }

            // ID "-1" makes menus whose PId is -1 the top level of the tree.
            WDTreeItem item = new WDTreeItem()
            {
                ID = "-1",
                Name = "货架",
                Type = 1,
                IsExpanded = true,
                IsSelected = true,
            };
            // Items are reused between rebuilds, so old children and flags must be cleared or
            // stale nodes would remain.
            foreach (var a in DataList)
            {
                a.IsSelected = false;
                a.Children?.Clear();
            }

            BuildTreeData(item);
            TreeList.Clear();
            TreeList.Add(item);
        }

        private void BuildTreeData(WDTreeItem treeItem)
        {

            // Type becomes 1 whenever DataList has any child, even if none of them is selected and
            // attached.
            List<WDTreeItem> list = DataList.FindAll(deb => string.Equals(deb.PID, treeItem.ID));
            treeItem.Type = list.Count > 0 ? 1 : 0;
            foreach (var item in list)
            {
                item.IsSelected = false;
                string right = item.Data as string;
                // Only menus whose right is selected are attached and recursed into, so an
                // unselected menu hides its whole subtree. For example, menu M with selected right
                // R1 and child C with unselected R2 shows M without C.
                if (OriDatas.FirstOrDefault(a => a.IsSelected && a.RightId.Equals(right)) != null)
                {
                    item.IsSelected = false;
                    item.Children?.Clear();
                    BuildTreeData(item);
                    item.IsSelected = true;
                    item.Parent = treeItem;
                    // The ID check keeps the same menu from being added twice to one parent.
                    if (treeItem.Children.FirstOrDefault(a => a.ID == item.ID) == null)
                    {
                        treeItem.Children.Add(item);
                    }
                }
            }
        }


        private void FilterDatas()
        {
            List<BaseRightExt> all = OriDatas;
            if (all == null)
            {
                return;
            }

            // Only the key is lowercased; PyCode, Name and RightId are compared as stored, and a
            // null PyCode counts as no match.
            string key = this.SearchKeywords?.ToLower();
            List<BaseRightExt> result = all;
            if (!string.IsNullOrEmpty(key))
            {
                result = all.FindAll((a) =>
                {
                    return (a.PyCode?.Contains(key) ?? false)
                    || a.Name.Contains(key)
                    || a.RightId.Contains(key);
                });
            }

            // A new collection of the same objects, so ticking a row in RightDatas changes
            // OriDatas too.
            this.RightDatas = new ObservableCollection<BaseRightExt>(result);
        }

        /// <summary>
        /// Affects only the rows the current filter shows; hidden rows keep their flags.
        /// </summary>
        private void ChangeRowSlected(bool isSelect)
        {
            var dataList = RightDatas;
            if (dataList == null)
            {
                return;
            }
            dataList.ToList().ForEach(item =>
            {
                item.IsSelected = isSelect;
            });
        }



        #endregion

        public ICommand CommandAllCancel
        {
            get
            {
                // Each read of the property returns a new command object.
                return new ActionCommand(obj =>
                {
                    ChangeRowSlected(false);
                });
            }
        }
        public ICommand CommandAllSelect
        {
            get
            {
                return new ActionCommand(obj =>
                {
                    ChangeRowSlected(true);
                });
            }
        }

        public ICommand CommandSave
        {
            get
            {
                return new ActionCommand(async obj =>
                {

                    try
                    {
                        Loading?.Show();
                        var change = false;

                        // Read from OriDatas, so rights hidden by the search filter are still
                        // included.
                        var selects = OriDatas.FindAll(a => a.IsSelected).Select(a => new
                        {
                            RightId = a.RightId
                        }).ToList();

                        // The user had no rights and none are selected, so success is reported
                        // without a request.
                        if (selects.Count == 0 && RightIds.Count == 0)
                        {
                            Messager?.Success("保存成功");
                            return;
                        }
                        // A change is a different count, or equal counts with any selected id
                        // missing from RightIds, e.g. RightIds {A,B} and selection {A,C}.
                        if (selects.Count() != RightIds.Count)
                        {
                            change = true;
                        }
                        else
                        {
                            foreach (var item in selects)
                            {
                                if (!RightIds.Contains(item.RightId))
                                {
                                    change = true;
                                    break;
                                }
                            }
                        }

                        if (!change)
                        {
                            Messager?.Info("未更改任何权限");
                            return;
                        }

                        List<string> list = new List<string>();
                        foreach (var item in selects)
                        {
                            list.Add(item.RightId);
                        }

                        // isExit tells the service whether the user already had rights; the full
                        // selected list is sent, not a difference.
                        await ServiceRequestV2.Post(UrlConst.SetUserRights).Json()
                                    .Add("rights", list, false)
                                    .Add("isExit", RightIds.Count > 0, false)
                                    .Add("userId", UserId, false)
                                    .RequestAsync();
                        Messager?.Success("保存成功");


                        // Runs only after a successful post: notifies the caller, then closes this
                        // dialog's fragment.
                        ActionSubmited?.Invoke();
                        Fragment.ParentFragment?.FragmentClose(Fragment);
                    }
                    catch (Exception e)
                    {
                        // Failures are shown through Message and MessageLevel, and the dialog
                        // stays open.
                        Message = "保存失败-" + e.Message;
                        MessageLevel = IconType.Error;
                    }
                    finally
                    {
                        Loading?.Hide();
                    }
                });
            }
        }
        /// <summary>
        /// View
        /// </summary>
        public Fragment Fragment { get; internal set; }

        /// <summary>
        /// 初始化
        /// </summary>
        public SetRihgtPermissionsModal()
        {
        }
    }
}
