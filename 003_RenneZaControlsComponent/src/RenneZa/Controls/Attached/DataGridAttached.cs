/*
 * Adds an "export to Excel" entry to a DataGrid's context menu once the attached boolean is set to
 * true. The entry passes the grid and the application's main window to the export routine and then
 * shows a success message.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using RenneZa.Common.Attach;
using RenneZa.Controls.Excel;

namespace RenneZa.Controls.Attached
{
    public class DataGridAttached
    {
        public static readonly DependencyProperty DataGridToExcelProperty = DependencyProperty.RegisterAttached(
            "DataGridToExcel", typeof(bool), typeof(DataGridDoubleClickBehavior), new PropertyMetadata(
                false,
                OnDataGridToExcelChanged));

        private static void OnDataGridToExcelChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var dataGrid = d as DataGrid;
            // Only a change to true adds an item. Setting false later leaves the item in place,
            // and each later change back to true adds another one.
            if (dataGrid != null && Equals(e.NewValue, true))
            {
                // A grid without a menu gets an empty one. An existing menu keeps its items and
                // gains this one at the end.
                if (dataGrid.ContextMenu == null)
                    dataGrid.ContextMenu = new ContextMenu();
                var menuItem = new MenuItem {Header = "导出Excel"};
                menuItem.Click += (sender, args) =>
                {
                    try
                    {
                        ExcelExport.ExportExcel(Application.Current.MainWindow, dataGrid, "导出Excel", false);
                        MessageBox.Show("导出成功了");
                    }
                    catch (Exception ex)
                    {
                        // A failed export is only written to the console, and the success message
                        // is skipped because the exception is thrown before it.
                        Console.WriteLine(ex.Message);
                    }
                };
                dataGrid.ContextMenu.Items.Add(menuItem);
            }
        }

        public static bool GetDataGridToExcel(DependencyObject obj)
        {
            return (bool) obj.GetValue(DataGridToExcelProperty);
        }

        public static void SetDataGridToExcel(DependencyObject obj, bool value)
        {
            obj.SetValue(DataGridToExcelProperty, value);
        }
    }
}
