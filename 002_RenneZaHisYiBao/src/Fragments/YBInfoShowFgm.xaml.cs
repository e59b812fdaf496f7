/*
 * Backs an information dialog. The view model holds property lists and turns a list of property
 * groups into a display table. The dialog closes through the model's cancel command when Space,
 * Escape or Enter is released.
 */
using System.Collections.Generic;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using RenneZa.Common;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model.View;
using RenneZa.His.YiBao.Model;

namespace RenneZa.His.YiBao.Fragments
{
    public class YBInfoShowFgmVM : ModalViewModel
    {
        public YBInfoShowFgmVM()
        {
            Title = "信息";
        }

        public List<YBProperty> ShowProperties
        {
            get { return (List<YBProperty>)GetValue(); }
            set { SetValue(value); }
        }

        public List<YBPropertyGroupShowInfo> ShowPropertiesGroup
        {
            get { return (List<YBPropertyGroupShowInfo>)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// Builds a single data row shared by all groups. Columns come from the first group's
        /// ShowName values, and every group writes into that same row, so later values win:
        /// [[A=1,B=2],[A=3,B=4]] gives one row with A=3, B=4. An empty list gives a table with no
        /// columns or rows.
        /// </summary>
        public YBPropertyGroupShowInfo BuildPropertiesGroupShowInfo(string name, List<List<YBProperty>> group)
        {
            DataTable table = new DataTable();
            if (group.Count > 0)
            {
                group[0].ForEach(p => table.Columns.Add(p.ShowName));
                DataRow row = table.NewRow();
                group.ForEach(g => g.ForEach(p => row[p.ShowName] = p.ValueCode));
                table.Rows.Add(row);
            }
            return new YBPropertyGroupShowInfo { Name = name, YBProperyList = group, DataTableInfo = table };
        }
    }
    /// <summary>
    /// 信息框
    /// </summary>
    public partial class YBInfoShowFgm : DialogFragmentModal
    {
        /// <summary>
        /// Read in the constructor, so it must be set before the dialog is created.
        /// </summary>
        public static int MODULE_ID = -1;

        public YBInfoShowFgm()
        {
            InitializeComponent();
            Model.ModuleId = MODULE_ID;
        }

        protected override void OnKeyUp(KeyEventArgs e)
        {
            if (e.Key == Key.Space || e.Key == Key.Escape || e.Key == Key.Enter)
            {
                Model.CommandCancel.Execute(null);
            }
        }
    }
}
