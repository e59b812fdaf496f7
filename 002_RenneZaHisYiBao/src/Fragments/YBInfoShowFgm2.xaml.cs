/*
 * Backs an information dialog whose view model turns a list of property groups into a table with
 * one row per group. The dialog closes through the model's cancel command when Space, Escape or
 * Enter is released.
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
    public class YBInfoShowFgm2VM : ModalViewModel
    {
        public YBInfoShowFgm2VM()
        {
            Title = "信息";
        }

        public List<YBPropertyGroupShowInfo> ShowPropertiesGroup
        {
            get { return (List<YBPropertyGroupShowInfo>)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// Columns come from the first group's ShowName values and each group becomes its own row,
        /// so [[A=1,B=2],[A=3,B=4]] gives two rows. A later group lacking one of those names leaves
        /// that cell empty, and an empty list yields a table with no columns or rows.
        /// </summary>
        public YBPropertyGroupShowInfo BuildPropertiesGroupShowInfo(string name, List<List<YBProperty>> group)
        {
            DataTable table = new DataTable();
            if (group.Count > 0)
            {
                group[0].ForEach(p => table.Columns.Add(p.ShowName));
                group.ForEach(g =>
                {
                    DataRow row = table.NewRow();
                    g.ForEach(p => row[p.ShowName] = p.ValueCode);
                    table.Rows.Add(row);
                });
            }
            return new YBPropertyGroupShowInfo { Name = name, YBProperyList = group, DataTableInfo = table };
        }
    }
    /// <summary>
    /// 信息框
    /// </summary>
    public partial class YBInfoShowFgm2 : DialogFragmentModal
    {
        /// <summary>
        /// Copied into the model in the constructor, so it must be assigned before the dialog is
        /// built.
        /// </summary>
        public static int MODULE_ID = -1;

        public YBInfoShowFgm2()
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
