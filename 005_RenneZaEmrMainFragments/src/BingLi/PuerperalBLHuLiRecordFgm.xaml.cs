/////////////////////////////////////////////////////////////////
///描 述：产后病历-护理记录
/////////////////////////////////////////////////////////////////

using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using RenneZa.Controls.Component;
using RenneZa.Emr.Models.Db;
using RenneZa.His.Models.Db;

namespace RenneZa.Emr.Main.Fragments.BingLi
{
    /// <summary>
    /// PuerperalBLHuLiRecordFgm.xaml 的交互逻辑
    /// </summary>
    public partial class PuerperalBLHuLiRecordFgm : HuLiBaseFragmentModal
    {
        public static int MODULE_ID = 901103;
        public PuerperalBLHuLiRecordFgm()
        {
            // Model, Report, CaldaBexReport, txtInfo and dtHuLi are all created by the XAML here, so
            // this call must come before the lines below.
            InitializeComponent();
            Model.ModuleId = MODULE_ID;
            Model.Report.Binding(Report);
            // CaldaBexReport is the print viewer. Report is the display viewer.
            Model.CaldaBexReport.Binding(CaldaBexReport);
            Model.ColorTextBox = txtInfo;
            FirstControl = dtHuLi;
            LastControl = txtInfo;
        }

        private void TemplateTree_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            Model.TemplateVM.SelectElement(e.NewValue as WDTreeItem);
        }
    }
}
