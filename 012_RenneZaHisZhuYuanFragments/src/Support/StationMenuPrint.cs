using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Xml;
using RenneZa.His.Common.Util;
using RenneZa.His.Models.View;

namespace RenneZa.His.ZhuYuan.Fragments.DoctorsAdvice
{
    /// <summary>
    /// The orders of the station menu as a table (one row per order: number, text, type, status, dates).
    /// </summary>
    internal class BchYizhuTableTransfer
    {
        public string TableName { get; set; }

        public List<PatientYiZhuRec> Data { get; set; }

        public DataTable ViewDataTable()
        {
            var table = new DataTable(TableName);
            table.Columns.Add("YzNo", typeof(long));
            table.Columns.Add("YzThing", typeof(string));
            table.Columns.Add("YzTypeCode", typeof(string));
            table.Columns.Add("Status", typeof(int));
            table.Columns.Add("SendDate", typeof(DateTime));
            foreach (var yz in Data ?? new List<PatientYiZhuRec>())
            {
                table.Rows.Add(yz.YzNo, yz.YzThing, yz.YzTypeCode, yz.Status, yz.SendDate);
            }
            return table;
        }
    }

    /// <summary>
    /// The ward's patients of a department as a table (bed, name, registration), loaded from the inpatient search.
    /// </summary>
    internal class PatientRoomSelectItems
    {
        private readonly string deptId;

        public PatientRoomSelectItems(string deptId)
        {
            this.deptId = deptId;
        }

        public DataTable ViewDataTable()
        {
            var query = new Dictionary<string, object>
            {
                { "HospitalCode", RenneZa.His.Common.His.his.HospitalCode },
                { "EnterDeptId", deptId },
            };
            var patients = Task.Run(() => ZhuYuanUtils.GetZhuYuanRegisterDatas(query)).Result;
            var table = new DataTable("PatientRoom");
            table.Columns.Add("BedNo", typeof(string));
            table.Columns.Add("Name", typeof(string));
            table.Columns.Add("RegisterId", typeof(string));
            foreach (var p in patients ?? new List<ZhuYuanRegisterInfo>())
            {
                table.Rows.Add(p.BedNo, p.Name, p.RegisterId);
            }
            return table;
        }
    }

    internal static class CommandProcNames
    {
        public const string PrintPageLandscapeSettingKey = "PrintPageLandscapeSetting";
    }

    /// <summary>
    /// Runs the station's named procedures: the landscape key switches the print page between portrait and
    /// landscape (BarcodePrintWindow prints with it).
    /// </summary>
    internal class CommandInvoker
    {
        public static bool PrintLandscape { get; private set; }

        public void Invoke(string name)
        {
            if (CommandProcNames.PrintPageLandscapeSettingKey.Equals(name))
            {
                PrintLandscape = !PrintLandscape;
            }
        }
    }

    internal static class DeepCopy
    {
        /// <summary>
        /// A deep copy of a WPF object (a grid column), written out as XAML and read back.
        /// </summary>
        public static T DeepCloneClass<T>(T source)
        {
            var xaml = XamlWriter.Save(source);
            using (var reader = XmlReader.Create(new StringReader(xaml)))
            {
                return (T)XamlReader.Load(reader);
            }
        }
    }

    internal static class DataGridTableExtensions
    {
        /// <summary>
        /// Adds the table's rows to the grid's rows.
        /// </summary>
        public static void AppendData(this DataGrid grid, DataTable table)
        {
            var current = (grid.ItemsSource as DataView)?.Table;
            if (current == null)
            {
                grid.ItemsSource = table.DefaultView;
                return;
            }
            current.Merge(table);
        }
    }

    /// <summary>
    /// Barcode print window of the order batch print: the rows in a grid and a print button.
    /// </summary>
    internal class BarcodePrintWindow : Window
    {
        public readonly DataGrid tableView2 = new DataGrid { AutoGenerateColumns = false, IsReadOnly = true };

        public BarcodePrintWindow()
        {
            Title = "条码打印";
            Width = 900;
            Height = 600;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            var print = new Button { Content = "打印", Width = 80, Margin = new Thickness(4), HorizontalAlignment = HorizontalAlignment.Right };
            print.Click += (s, e) => Print();
            var panel = new DockPanel();
            DockPanel.SetDock(print, Dock.Bottom);
            panel.Children.Add(print);
            panel.Children.Add(tableView2);
            Content = panel;
        }

        private void Print()
        {
            var dialog = new PrintDialog();
            if (dialog.ShowDialog() == true)
            {
                dialog.PrintTicket.PageOrientation = CommandInvoker.PrintLandscape
                    ? System.Printing.PageOrientation.Landscape : System.Printing.PageOrientation.Portrait;
                dialog.PrintVisual(tableView2, Title);
            }
        }
    }

    public partial class StationMenuViewModel
    {
        internal CommandInvoker CommandInvoker { get; } = new CommandInvoker();
    }
}
