using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.ComponentModel;
using System.Windows.Documents;
using System.Windows.Input;

using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Collections.ObjectModel;
using RenneZa.Common.Fragments;
using RenneZa.Common.Command;
using RenneZa.Common.Constant;

namespace RenneZa.Controls.Component
{
    public class TreeDialogFragmentVM : ModalViewModel
    {
        public TreeDialogFragmentVM()
        {
            this.Title = "Title";
            this.ResultMode = ResultMode.All;
            this.IsOnlyShowFilterItem = false;

            TreeList = new ObservableCollection<WDTreeItem>();
            SearchCommand = new ActionCommand(this.OnSearch, 500, null);
        }

        ICommand searchCommand;
        /// <summary>
        /// 搜索指令
        /// </summary>
        public ICommand SearchCommand
        {
            get { return searchCommand;}
            set { searchCommand = value; }
        }

        /// <summary>
        /// 搜索指令
        /// </summary>
        /// <param name="obj"></param>
        public void OnSearch(object obj)
        {
            // Each call with the same keywords moves to the next match and wraps around. With 3
            // matches, FilterIndex goes -1→0→1→2→0.
            var dic = System.Windows.Data.CollectionViewSource.GetDefaultView(TreeList);
            // Empty keywords only remove the view filter, and only when IsOnlyShowFilterItem is
            // set. Match state is left as it is.
            if (string.IsNullOrEmpty(Keywords))
            {
                if (IsOnlyShowFilterItem)
                    dic.Filter = null;
                return;
            }
            // Matches are computed once per keyword. The Keywords setter sets FilterList back to
            // null so the next search recomputes them.
            if(DataList != null && FilterList == null)
            {
                // A fresh random tag marks this search's matches. The view filter compares against
                // it, so tags left from earlier searches do not match.
                ShowTag = new Random().Next(Int32.MaxValue);
                FilterList = DataList.FindAll(a=>{
                    bool isFilter = Filter(a);
                    if (isFilter)
                        a.ShowTag = ShowTag;
                    return isFilter;
                });

                if (IsOnlyShowFilterItem)
                    dic.Filter = (a) => { return ((WDTreeItem)a).ShowTag == ShowTag; };
            }
            // With zero matches, the selection is left unchanged.
            if(FilterList != null && FilterList.Count > 0)
            {
                FilterIndex++;
                if(FilterIndex >= FilterList.Count)
                {
                    FilterIndex = 0;
                }
                OnSelectedItem(FilterList[FilterIndex]);
            }
        }

        /// <summary>
        /// 搜索过滤
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        private bool Filter(WDTreeItem item)
        {
            if (FilterEvent != null)
                return FilterEvent(item,Keywords);
            // The default test is a case-insensitive substring match on Name. FilterEvent, when
            // set, replaces it entirely.
            return item.Name.ToLower().Contains(Keywords.ToLower());
        }

        /// <summary>
        /// 展开并选中Item
        /// </summary>
        /// <param name="element"></param>
        public void OnSelectedItem(WDTreeItem element)
        {
            // Only this item is expanded and selected. Its ancestors are not touched.
            element.IsExpanded = true;
            element.IsSelected = true;
            SelectedItem = element;
        }

        public override bool Validate()
        {
            if(SelectedItem == null)
            {
                this.ShowErrorMsg("请选择一项！", IconType.Error);
                this.AddError("请选择一项！", "SelectedItem");
                return false;
            }
            // ResultMode.All accepts any item, Type requires Type == 1, and Node requires Type ==
            // 0. Any other mode returns false.
            if (ResultMode == ResultMode.All ||
               (ResultMode == ResultMode.Type && SelectedItem.Type == 1) ||
               (ResultMode == ResultMode.Node && SelectedItem.Type == 0))
                return base.Validate();
            return false;
        }

        public WDTreeItem SelectedItem
        {
            get { return (WDTreeItem)GetValue("SelectedItem"); }
            set { SetValue(value, "SelectedItem"); }
        }

        public ObservableCollection<WDTreeItem> TreeList
        {
            get { return (ObservableCollection<WDTreeItem>)GetValue("TreeList"); }
            set { SetValue(value, "TreeList"); }
        }

        public string Keywords
        {
            get { return this.GetString("Keywords"); }
            set { 
                SetValue(value, "Keywords"); 
                // Only a changed keyword resets the match cycle to FilterIndex -1. _Keywords holds
                // the last value seen.
                if(!string.Equals(_Keywords, value))
                {
                    FilterList = null;
                    FilterIndex = -1;
                    _Keywords = value;
                }
            }
        }


        private ResultMode _ResultMode;
        /// <summary>
        /// 结果类型
        /// </summary>
        public ResultMode ResultMode
        {
            get { return _ResultMode; }
            set { _ResultMode = value; }
        }

        private bool isOnlyShowFilterItem;
        /// <summary>
        /// 是否只显示过滤的项
        /// </summary>
        public bool IsOnlyShowFilterItem
        {
            get { return isOnlyShowFilterItem; }
            set { isOnlyShowFilterItem = value; }
        }

        /// <summary>
        /// 树数据列表
        /// </summary>
        private List<WDTreeItem> DataList { get; set; }

        /// <summary>
        /// 搜索符合结果列表
        /// </summary>
        private List<WDTreeItem> FilterList { get; set; }

        /// <summary>
        /// 搜索下标
        /// </summary>
        private int FilterIndex { get; set; }

        public void SetDataList<T>(List<T> dataList, BuildTreeItemDelegate<T> buildTreeItemFunc,string rootId)
        {
            // rootId may be null. In that case, items whose PID is null become top-level.
            if (dataList == null || buildTreeItemFunc == null)
            {
                throw new ArgumentNullException();
            }

            List<WDTreeItem> trees = new List<WDTreeItem>();
            for (int i = 0; i < dataList.Count; i++)
            {
                trees.Add(buildTreeItemFunc(dataList[i]));
            }
            DataList = trees;

            // The root is a synthetic item and is not in DataList. Top-level items are those whose
            // PID equals rootId, and their Parent is this root.
            WDTreeItem root = new WDTreeItem { ID = rootId};
            BuildTree(root);
            this.TreeList.Clear();
            this.TreeList = root.Children;
            // select the first item
            if (root.Children.Count > 0)
                OnSelectedItem(root.Children[0]);
        }

        private string _Keywords;

        public delegate WDTreeItem BuildTreeItemDelegate<T>(T data);


        public delegate bool FilterDelegate(WDTreeItem item,string keywords);

        public FilterDelegate FilterEvent;

        /// <summary>
        /// Recursive. Each level scans all of DataList, and the PID links must not form a cycle or
        /// the recursion never ends.
        /// </summary>
        private void BuildTree(WDTreeItem root)
        {
            var deps = DataList.FindAll(deb => string.Equals(deb.PID, root.ID));

            foreach (var item in deps)
            {
                if (item != null)
                {
                    WDTreeItem temp = item;
                    BuildTree(temp);
                }
                item.Parent = root;
                root.Children.Add(item);
            }
        }

        private int ShowTag;
    }

    /// <summary>
    /// TreeDialogFragment.xaml 的交互逻辑
    /// </summary>
    public partial class TreeDialogFragment
    {
    }
}
