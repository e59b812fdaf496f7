/*
 * Wires a modal nursing-record editor to its model: the constructor sets the module id, binds both
 * report controls and names the focus bounds, and template-tree selection is passed on to the
 * template view model.
 */
using Axgregn6Lib;
using Newtonsoft.Json;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using RenneZa.Api.V2.Emr.Api;
using RenneZa.Common;
using RenneZa.Common.Fragments;
using RenneZa.Controls.Component;
using RenneZa.Emr.Models.Db;

namespace RenneZa.Emr.Main.Fragments.BingLi
{
    public partial class BabyBLHuLiRecordFgm : HuLiBaseFragmentModal
    {
        public static int MODULE_ID = 901001;

        public BabyBLHuLiRecordFgm()
        {
            InitializeComponent();

            Model.ModuleId = MODULE_ID;
            Model.Report.Binding(Report);
            Model.CaldaBexReport.Binding(CaldaBexReport);

            Model.ColorTextBox = this.txtInfo;
            this.FirstControl = this.dtHuLi;
            this.LastControl = this.txtInfo;
        }

        private void TemplateTree_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // A selection that is not a WDTreeItem reaches SelectElement as null through the as
            // cast.
            Model.TemplateVM.SelectElement(e.NewValue as WDTreeItem);
        }
    }
}
