/*
 * Code-behind for a fragment that, once its XAML is built, gives its model a fixed module id,
 * binds two report controls to it, sets the colour text box and the first and last focus controls,
 * and passes template tree selections to the template view model.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using RenneZa.Controls.Component;
using RenneZa.Common;
using RenneZa.Emr.Models;
using RenneZa.Controls;
using Xceed.Wpf.AvalonDock.Layout;
using Axgregn6Lib;

namespace RenneZa.Emr.Main.Fragments.BingLi
{
    /// <summary>
    /// ChildBLHuLiRecordFgm.xaml 的交互逻辑
    /// </summary>
    public partial class ChildBLHuLiRecordFgm : HuLiBaseFragmentModal
    {
        public static int MODULE_ID = 901003;

        public ChildBLHuLiRecordFgm()
        {
            InitializeComponent();
            // Report, CaldaBexReport, txtInfo and dtHuLi are created by InitializeComponent, so
            // these steps must come after it.
            this.Model.ModuleId = MODULE_ID;
            this.Model.Report.Binding(Report,true);
            this.Model.CaldaBexReport.Binding(CaldaBexReport, true);

            Model.ColorTextBox = txtInfo;
            FirstControl = dtHuLi;
            LastControl = txtInfo;
        }

        private void TemplateTree_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // A cleared selection or an item that is not a WDTreeItem reaches SelectElement as
            // null through the as cast.
            Model.TemplateVM.SelectElement(e.NewValue as WDTreeItem);
        }
    }
}
