/*
 * Dialog whose constructor wires its view model to controls that exist only after
 * InitializeComponent has run. It gives the model the fragment, module id 802003, the PatientVM
 * panel's model, and the view models of zdPanel and cyzdPanel. Each panel's OnAddZhenDuanEvent
 * goes to its own model handler, and zdPanel's DefaultTreatmentEffectCode is set to
 * "TreatmentCuring".
 */
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model;
using RenneZa.Common.Model.View;
using System.Windows;
using System.Windows.Controls;
using RenneZa.Common.Converter;
using RenneZa.His.Common;
using RenneZa.Common;
using RenneZa.His.Models;
using RenneZa.Emr.Main.Fragments.BingLi;

namespace RenneZa.His.ZhuYuan.Fragments.PatientInfo
{
    /// <summary>
    /// PatientInfoEditFgm2.xaml 的交互逻辑
    /// </summary>
    public partial class PatientInfoEditFgm2 : DialogFragmentModal
    {
        public static int MODULE_ID = 802003;

        public PatientInfoEditFgm2()
        {
            InitializeComponent();
            Model.Fragment = this;
            Model.ModuleId = MODULE_ID;
            Model.PatientVM = this.PatientVM.Model;

            Model.ZhenDuanVM = zdPanel.ViewModel;
            Model.ZhenDuanVM.DefaultTreatmentEffectCode = "TreatmentCuring";
            Model.ZhenDuanVM.OnAddZhenDuanEvent += Model.OnAddZhenDuan;
            Model.ChuYuanZhenDuanVM = cyzdPanel.ViewModel;
            Model.ChuYuanZhenDuanVM.OnAddZhenDuanEvent += Model.OnAddChuYuanZhenDuan;
        }
    }
}
