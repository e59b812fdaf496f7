/*
 * Builds a grid whose columns come from the keys of dynamic row objects, and tells the view model
 * which column the user last clicked. The constructor wires up the model and the grid's mouse-up
 * handler. FillData rebuilds the columns from the first row, and CreateDataGridTemplateColumn
 * makes each column's cell template in code. The clicked header goes into
 * Model.CurrentShuZhongColumn, where the view model can read it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using RenneZa.Common.Model.View;
using RenneZa.His.Common;
using RenneZa.His.Common.Fragments;

namespace RenneZa.Emr.Main.Fragments.BingLi
{
    /// <summary>  
    /// PatientAnesthesiaRecordMgrFgm.xaml 的交互逻辑
    /// </summary>
    public partial class PatientAnesthesiaRecordMgrFgm : MoveFocusFragmentModal
    {
        public static int MODULE_ID = 901011;

        #region 构造函数

        public PatientAnesthesiaRecordMgrFgm()
        {
            InitializeComponent();
            this.Model.ModuleId = MODULE_ID;
            this.Model.Fragment = this;

            this.Model.Report.Binding(Report);
            // Each mouse-up on the grid refreshes the stored column header.
            dgShuZhong.PreviewMouseUp += DgShuZhong_CurrentChanged;
            this.PreviewMouseUp += (sender, args) =>
            {
            };
        }
        #endregion
        public void FillData(List<object> shuZhongList)
        {
            // Columns are cleared before the empty check, so null or empty input leaves the grid
            // with no columns at all.
            dgShuZhong.Columns.Clear();
            if (shuZhongList == null || shuZhongList.Count == 0)
            {
                return;
            }
            // Only the first row's keys define the columns, in that dictionary's enumeration
            // order; the row must be a string-keyed dictionary such as an ExpandoObject, or the
            // cast throws.
            foreach (var item in (IDictionary<string, object>)(dynamic)shuZhongList[0])
            {
                if ("Id".Equals(item.Key))
                {
                    // For example, key Id yields a read-only column headed 编号 that is bound to Id.
                    dgShuZhong.Columns.Add(CreateDataGridTemplateColumn("编号", item.Key, true));

                } else if ("ShuZhongId".Equals(item.Key))
                {
                    // ShuZhongId never gets a column.
                    continue;
                }
                else
                {
                    // Any other key serves as both the header and the binding path of an editable
                    // column.
                    dgShuZhong.Columns.Add(CreateDataGridTemplateColumn(item.Key, item.Key));
                }
            }
        }
        private DataGridTemplateColumn CreateDataGridTemplateColumn(string header, string bindingPath, bool isReadonly = false)
        {
            // 创建容器 Grid
            var gridFactory = new FrameworkElementFactory(typeof(Grid));
            gridFactory.SetValue(Grid.HeightProperty, 25.0);

            DataTemplate cellTemplate;

            if (isReadonly)
            {
                // 创建只读的 TextBlock
                var textBlockFactory = new FrameworkElementFactory(typeof(TextBlock));
                textBlockFactory.SetBinding(TextBlock.TextProperty, new Binding(bindingPath));
                textBlockFactory.SetValue(FrameworkElement.VerticalAlignmentProperty, VerticalAlignment.Center);
                gridFactory.AppendChild(textBlockFactory);
            }
            else
            {
                // 创建 TextBox
                var textBoxFactory = new FrameworkElementFactory(typeof(TextBox));
                // PropertyChanged writes every keystroke into the row object at once, instead of
                // waiting for the TextBox to lose focus.
                textBoxFactory.SetBinding(TextBox.TextProperty, new Binding(bindingPath)
                {
                    Mode = BindingMode.TwoWay,
                    UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
                });
                textBoxFactory.SetValue(TextBox.VerticalContentAlignmentProperty, VerticalAlignment.Center);
                gridFactory.AppendChild(textBoxFactory);
            }

            // The template is built from factories because the binding path is only known at run
            // time.
            cellTemplate = new DataTemplate();
            cellTemplate.VisualTree = gridFactory;

            return new DataGridTemplateColumn
            {
                Header = header,  // 列标题
                CellTemplate = cellTemplate  // 单元格模板
            };
        }
        private void DgShuZhong_CurrentChanged(object sender, MouseButtonEventArgs args)
        {
            // A null current column or the 操作 column falls through and stores "", so readers see
            // "" whenever no data column applies.
            if (dgShuZhong.CurrentColumn != null && !("操作".Equals(dgShuZhong.CurrentColumn.Header)))
            {
                Model.CurrentShuZhongColumn = dgShuZhong.CurrentColumn.Header.ToString();
                return;
            }
            Model.CurrentShuZhongColumn = "";

        }
    }
}
