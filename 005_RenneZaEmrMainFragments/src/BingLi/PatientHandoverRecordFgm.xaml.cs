/*
 * Wires its report controls and text box into the inherited model when constructed, then defers
 * focus setup and model initialisation until content has loaded; template tree selections are
 * passed to the template view model.
 */
using System.Windows;
using RenneZa.Common.Model.View;
using RenneZa.Controls.Component;

namespace RenneZa.Emr.Main.Fragments.BingLi
{
    /// <summary>
    /// PatientHandoverRecordMgrFgm.xaml 的交互逻辑
    /// </summary>
    public partial class PatientHandoverRecordMgrFgm : HuLiBaseFragmentModal
    {
        public static int MODULE_ID = 901013;

        public PatientHandoverRecordMgrFgm()
        {
            InitializeComponent();
            Model.ModuleId = MODULE_ID;
            Model.Report.Binding(Report, true);
            Model.CaldaBexReport.Binding(CaldaBexReport, true);
            Model.ColorTextBox = this.txtInfo;
            // Runs once the content has loaded, setting the first and last controls before
            // Model.Init.
            ViewModelBase.InitContentLoaded(this, () =>
                {
                    FirstControl = sbName;
                    LastControl = txtInfo;
                    Model.Init();
                }
            );
        }

        private void TemplateTree_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // A new value that is not a WDTreeItem reaches SelectElement as null.
            Model.TemplateVM.SelectElement(e.NewValue as WDTreeItem);
        }
    }
}
