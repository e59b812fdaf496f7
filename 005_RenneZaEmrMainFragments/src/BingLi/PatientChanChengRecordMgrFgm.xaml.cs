/*
 * Code-behind for a modal fragment. It sets its module id on the model, points the model back at
 * this fragment, and binds the model's report to the Report element.
 */
using System.Windows.Controls;
using RenneZa.His.Common.Fragments;

namespace RenneZa.Emr.Main.Fragments.BingLi
{
    /// <summary>
    /// 患者产程记录单管理-碎片
    /// </summary>
    public partial class PatientChanChengRecordMgrFgm : MoveFocusFragmentModal
    {
        public static int MODULE_ID = 901012;
        public PatientChanChengRecordMgrFgm()
        {
            InitializeComponent();
            this.Model.ModuleId = MODULE_ID;

            this.Model.Fragment = this;
            this.Model.Report.Binding(Report);
        }
    }
}
