/*
 * Shows a modal tree of the hospital's case archive directories and accepts only a leaf directory,
 * plus a case type while IsShowType is on. Init fetches the directory records asynchronously and
 * turns each into a WDTreeItem for the tree. It then loads the type choices from the local cache
 * group "CaseArchiveDirType". Validate runs when the dialog is submitted and blocks it with a
 * message until its checks pass. The code-behind routes tree events to the model: right-click and
 * selection change both select a node, Enter in the search box runs a search, and Enter on the
 * tree submits.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using RenneZa.Controls;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.Api.V2.Emr;
using RenneZa.Api.V2.Emr.Api;
using System.Collections.ObjectModel;
using System.Windows.Threading;
using RenneZa.Emr.Models.Db;
using RenneZa.Controls.Component;
using RenneZa.His.Common.HisCache;

namespace RenneZa.Emr.Main.Fragments.HuanZhe
{
    public class PatientGuiDangDirFgmVM : TreeDialogFragmentVM
    {
        public PatientGuiDangDirFgmVM()
        {
            Title = "病历归档分类目录";
            ResultMode = ResultMode.Node;
            IsOnlyShowFilterItem = false;
            TreeList = new ObservableCollection<WDTreeItem>();
            IsShowType = true;
        }

        public List<Object> BingLiTypeList
        {
            get
            {
                return (List<Object>)GetValue();
            }
            set
            {
                SetValue(value);
            }
        }

        public String BingLiTypeId
        {
            get
            {
                return GetString();
            }
            set
            {
                SetValue(value);
            }

        }
        public Boolean IsShowType
        {
            get
            {
                return GetBool();
            }
            set
            {
                SetValue(value);
            }
        }

        /// <summary>
        /// Because this is async void, the dialog's constructor returns before the list arrives.
        /// Load errors are caught here and shown as a message, since they cannot reach any caller.
        /// </summary>
        internal async void Init()
        {
            try
            {
                List<DictCaseArchiveDir> list = await DictCaseArchiveDirApi.List(RenneZa.His.Common.His.his.HospitalCode);
                // The numeric Id and Pid become strings, so a record with Id 12 and Pid 3 yields
                // ID "12" and PID "3". Type is fixed at 1 for every node.
                SetDataList<DictCaseArchiveDir>(list, data =>
                {
                    WDTreeItem item = new WDTreeItem()
                    {
                        ID = data.Id + "",
                        PID = data.Pid + "",
                        Name = data.Name,
                        Type = 1,
                        Data = data,
                    };
                    return item;
                }, "0");

                BingLiTypeList = HisLocalCacheUtil.LoadGroupData("CaseArchiveDirType");
            }
            catch (Exception e)
            {
                ShowErrorMsg("加载病历归档分类错误:" + e.Message);
            }
        }

        public override bool Validate()
        {
            if (SelectedItem == null)
            {
                ShowErrorMsg("请选择病历归档分类目录");
                return false;
            }
            // Only leaf directories are accepted: a node with one or more children is refused.
            if (SelectedItem.Children.Count>0)
            {
                ShowErrorMsg("请选择下一级的目录");
                return false;
            }
           

            // The case type is required only while the type selector is shown.
            if (IsShowType)
            {
                if (String.IsNullOrEmpty(this.BingLiTypeId))
                {
                    ShowErrorMsg("请选择病例类型");
                    return false;
                }
            }

            // The base check runs only after every local check has passed.
            return base.Validate();
        }
    }

    /// <summary>
    /// PatientGuiDangDirFgm.xaml 的交互逻辑
    /// </summary>
    public partial class PatientGuiDangDirFgm : DialogFragmentModal
    {
        public static int MODULE_ID = 903300;
        public PatientGuiDangDirFgm()
        {
            InitializeComponent();
            Model.ModuleId = MODULE_ID;
            Model.Init();
        }

        private void TreeViewItem_PreviewMouseRightButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // The click can land on text or a border inside the row, so the search climbs from
            // there to the enclosing TreeViewItem.
            TreeViewItem item = VisualUpwardSearch<TreeViewItem>(e.OriginalSource as DependencyObject) as TreeViewItem;
            if (item != null)
            {
                item.Focus();
                // Marking the event handled stops the right-click from being processed further
                // along its route after the node has been selected.
                e.Handled = true;
                Model.OnSelectedItem((WDTreeItem)item.DataContext);
            }
        }
        /// <summary>
        /// Compares exact runtime types, so a subclass of T does not match. It returns null when it
        /// reaches the top of the visual tree without a match.
        /// </summary>
        private static DependencyObject VisualUpwardSearch<T>(DependencyObject source)
        {
            while (source != null && source.GetType() != typeof(T))
            {
                source = VisualTreeHelper.GetParent(source);
            }
            return source;
        }

        private void DETree_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // When the selection is cleared, SelectedItem is null and null is passed on.
            WDTreeItem node = (WDTreeItem)DETree.SelectedItem;
            Model.OnSelectedItem(node);
        }



        private void ButtonEdit_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                Model.OnSearch(null);
            }
        }

        private void DETree_Selected(object sender, RoutedEventArgs e)
        {
            TreeViewItem treeViewItem = e.OriginalSource as TreeViewItem;
            if (treeViewItem != null)
            {
                // Scrolls a newly selected item into view, for example after keyboard navigation
                // past the visible area.
                treeViewItem.BringIntoView();
            } 
        }

        private void DETree_KeyUp(object sender, KeyEventArgs e)
        {
            // CanExecute is checked first, so Enter does nothing while the submit command is
            // unavailable.
            if (e.Key == Key.Enter && Model.CommandSubmit.CanExecute(null))
            {
                Model.CommandSubmit.Execute(null);
            }
        }
    }
}
