/*
 * Shows a data grid whose columns are built at run time from a list of field definitions. The
 * constructor registers the fragment on its model.
 */
using System.Collections.Generic;
using System.Windows.Controls;
using RenneZa.Common.Fragments;
using BribeFen.TDataWork.Model;
using System.Windows.Data;

namespace RenneZa.BribeFen.Fragments
{
    /// <summary>
    /// TListObjectMgrFgm.xaml 的交互逻辑
    /// </summary>
    public partial class TListObjectMgrFgm : DialogFragmentModal
    {
        public TListObjectMgrFgm()
        {
            InitializeComponent();
            Model.MgrFgm = this;
        }

        public void BuildColumns(List<TDataField> dataFields)
        {
            // Clearing first makes repeated calls replace the columns rather than append to them.
            dgDataList.Columns.Clear();
            foreach (var field in dataFields)
            {
                // Hidden fields get no column at all, and each shown field is headed by its name.
                if (!field.IsHidden)
                {
                    // The column binds to the path named by the field's code.
                    var binding = new Binding(field.Code);

                    // A non-empty GbFormat takes precedence over Format; if both are empty the
                    // value shows unformatted.
                    var format = !string.IsNullOrEmpty(field.GbFormat) ? field.GbFormat : field.Format;
                    if (!string.IsNullOrEmpty(format))
                    {
                        binding.StringFormat = format;
                    }
                    dgDataList.Columns.Add(new DataGridTextColumn()
                    {
                        Header = field.Name,
                        Binding = binding
                    });
                }
            }
        }
    }
}
