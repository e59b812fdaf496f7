/*
 * Code-behind for a modal fragment that forwards its UI events to its Model. Double-clicks on the
 * lists add or delete column bindings, or pick a table or column. Opening the fifth tab rebuilds
 * the SQL, and the data-field list's selection is mirrored into Model.DataFields.
 */
using System.Dynamic;
using System.Windows;
using System.Windows.Controls;
using Newtonsoft.Json;
using RenneZa.Common.Fragments;
using BribeFen.TDataWork;
using BribeFen.TDataWork.Model;

namespace RenneZa.BribeFen.Fragments.TDataWork
{
    /// <summary>
    /// TSqlBuilderMgrFgm.xaml 的交互逻辑
    /// </summary>
    public partial class TSqlBuilderMgrFgm : FragmentModal
    {
        public TSqlBuilderMgrFgm()
        {
            InitializeComponent();

            // The back-reference is set before Init, so anything Init reaches through MgrFgm
            // already sees this fragment.
            this.Model.MgrFgm = this;
            this.Model.Init();
        }

        private void lvTableColumns_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            Model.OnAddTableColumnBinding();
        }

        private void lvTableColumnBindings_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            Model.OnDeleteTableColumnBinding();
        }

        private void tcInfo_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Index 4 is the fifth tab, so the SQL is rebuilt each time that tab becomes selected
            // and picks up edits made on the other tabs.
            if (tcInfo.SelectedIndex == 4)
            {
                Model.BuildSql();
            }
        }

        private void lvTableSelectionColumns_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            this.Model.OnSelectionTableColumn(null, null);
        }

        private void lbSelectionTable_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            this.Model.OnSelectionTable();
        }

        /// <summary>
        /// The delete and copy commands act on the fields picked in the list (Model.DataFields).
        /// </summary>
        private void lbDataFields_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Applying only the removed and added items keeps Model.DataFields matching the list's
            // selection, as long as the two started out in step.
            foreach (global::BribeFen.TSqlBuilder.TDbDataFieldBinding field in e.RemovedItems) Model.DataFields.Remove(field);
            foreach (global::BribeFen.TSqlBuilder.TDbDataFieldBinding field in e.AddedItems) Model.DataFields.Add(field);
        }
    }
}
