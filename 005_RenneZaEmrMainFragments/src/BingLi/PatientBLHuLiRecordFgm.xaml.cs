/*
 * Code-behind for a nursing-record fragment. The constructor builds the XAML, gives the view model
 * this module id, binds its two report objects to the matching controls, hands it the info text
 * box, and marks the date control and that text box as first and last controls. Template-tree
 * selections are passed to the model's template view model.
 */
using log4net;
using System.Security.Policy;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using RenneZa.Common;
using RenneZa.Common.Model.View;
using RenneZa.Controls.Component;
using RenneZa.Emr.Main.ViewModel;


namespace RenneZa.Emr.Main.Fragments.BingLi
{
    /// <summary>
    /// PatientBLHuLiRecordFgm.xaml 的交互逻辑
    /// </summary>
    public partial class PatientBLHuLiRecordFgm : HuLiBaseFragmentModal
    {
        public static int MODULE_ID = 901002;

        public PatientBLHuLiRecordFgm()
        {
            // This must run first, because Report, CaldaBexReport, txtInfo and dtHuLi are created
            // here.
            InitializeComponent();

            Model.ModuleId = MODULE_ID;

            Model.Report.Binding(Report);
            Model.CaldaBexReport.Binding(CaldaBexReport);

            Model.ColorTextBox = txtInfo;
            this.FirstControl = dtHuLi;
            this.LastControl = txtInfo;
        }

        private void TemplateTree_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // A new value that is not a WDTreeItem becomes null and is passed on as null.
            Model.TemplateVM.SelectElement(e.NewValue as WDTreeItem);
        }
    }
}
