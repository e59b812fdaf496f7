/*
 * Runs a page built around the tree KSTree. The constructor gives the shared Model this page's
 * MODULE_ID and a reference back to the fragment, and loading the page starts Model.InitData. The
 * refresh command is bound to Model.OnRefreshData, each tree selection change is passed to the
 * Model, and the newly selected node is scrolled into view.
 */
using Renneza.Service.Client;
using RenneZa.Common;
using RenneZa.Common.Command;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.WeiHu.Dialogs;
using System.Windows;
using System.Windows.Controls;
using RenneZa.His.Models.Db;
using RenneZa.Controls.Component;
using RenneZa.Common.Model.View;

namespace RenneZa.His.WeiHu.Fragments
{
    public partial class XinKeShiManageFragment : FragmentList
    {
        public static int MODULE_ID = 212000;
        public XinKeShiManageFragment()
        {
            InitializeComponent();
            Model.ModuleId = MODULE_ID;
            Model.Fragment = this;
        }
        protected override void OnFragmentLoaded(object sender, RoutedEventArgs e)
        {
            base.OnFragmentLoaded(sender, e);
            Model.InitData();
        }
        protected override void InitialCommand()
        {
            base.InitialCommand();
            Model.CommandRefresh = new ActionCommand(Model.OnRefreshData);
        }

        private void KSTree_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // This is a direct cast, so a selected item of any type other than WDTreeItem throws
            // InvalidCastException.
            var item = (WDTreeItem)KSTree.SelectedItem;
            Model.OnItemSelected(item);
        }

        private void KSTree_Selected(object sender, RoutedEventArgs e)
        {
            // Selected bubbles up from nested nodes, and OriginalSource is the node actually
            // selected; `as` yields null for any other source.
            var item = e.OriginalSource as TreeViewItem;
            if (item != null)
            {
                item.BringIntoView();
            }
        }
    }
}
