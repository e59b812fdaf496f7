/*
 * Sets up a modal fragment whose model keeps a reference back to it and loads its dictionaries on
 * construction. ShowPatient rebuilds the columns of one of three grids from a query result's field
 * map.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.YiBao.Model;

namespace RenneZa.His.YiBao.Fragments
{
    /// <summary>
    /// YiBaoDuiZhangGZFgm2.xaml 的交互逻辑
    /// </summary>
    public partial class YiBaoDuiZhangGZFgm2 : FragmentModal
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public YiBaoDuiZhangGZFgm2()
        {
            InitializeComponent();
            Model.Fragment = this;

            Model.LoadDictionaries();
        }

        /// <summary>
        /// 自动生成DataGrid字段
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void ShowPatient(YBZhuYuanPatientQueryResult data, int tabIndex)
        {
            DataGridTextColumn dgc = new DataGridTextColumn()
            {
                Header = "序号",
                Binding = new System.Windows.Data.Binding("Index")
            };

            DataGrid dgv = dgvZongZhang;
            // Tab 1 selects dgvMingXi, tab 2 selects dgvYDMingXi, and any other value, such as 0
            // or 5, leaves dgvZongZhang.
            if (tabIndex == 1)
            {
                dgv = dgvMingXi;
            }
            else if (tabIndex == 2)
            {
                dgv = dgvYDMingXi;
            }            

            //清空所有列
            dgv.Columns.Clear();

            // The sequence column is added right after clearing, so it is always leftmost.
            dgv.Columns.Add(dgc);

            // Each entry becomes a column whose binding path is the Key and whose header is the
            // Value, in the map's enumeration order.
            foreach (var o in data.ShowFields)
            {
                dgv.Columns.Add(new DataGridTextColumn()
                {
                    Header = o.Value,
                    Binding = new System.Windows.Data.Binding(o.Key)
                });
            }
            
        }

    }
}
