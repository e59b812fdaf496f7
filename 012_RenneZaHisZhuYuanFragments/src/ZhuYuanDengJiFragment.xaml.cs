using System.Windows;
using System.Windows.Controls;
using RenneZa.His.Common;
using RenneZa.His.Common.Fragments;
using RenneZa.His.Models;
using RenneZa.Common.Model.View;

namespace RenneZa.His.ZhuYuan.Fragments
{
    /// <summary>
    /// Interaction logic for ZhuYuanDengJiFragment.xaml
    /// </summary>
    public partial class ZhuYuanDengJiFragment : MoveFocusFragmentModal
    {
        public static int MODULE_ID = 803000;
        private bool handleSelection;
        public ZhuYuanDengJiFragment()
        {
            handleSelection = true;
            this.InitializeComponent();
            FirstControl = this.dtpInDate;
            LastControl = this.txtRemark;
            ((ViewModelModule)Model).ModuleId = MODULE_ID;
            Model.Fragment = this;
            Model.ZhenDuanVM = zdPanel.ViewModel;
            Model.ZhenDuanVM.DefaultTreatmentEffectCode = RenneZa.Emr.Models.InHospital.BianYiQiDictionary.TreatmentEffect.Cure;
            Model.ZhenDuanVM.OnAddZhenDuanEvent += Model.Domain_OnSelfDiagnosisAddHandle;
            Model.Init();
        }
        //防止点击右上角关闭按钮，触发 CancelSelect 动作， 导致病人结算状态变更
        private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // A first selection removes nothing, so it is not treated as a cost-type change.
            if (handleSelection && e.RemovedItems.Count > 0)
            {
                dynamic oldM = e.RemovedItems[0];
                dynamic newM = e.AddedItems[0];
                int oldValue = oldM.PatCostChgType;
                int newValue = newM.PatCostChgType;
                int result = this.Model.PatientCostTypeChanged(oldValue, newValue);
                this.Model.PatientCostType = result;
                // A result equal to the old value means the change was refused, so the old item is
                // put back. The flag is cleared first so the SelectionChanged raised by that reset
                // skips the check. That nested call sets the flag back to true.
                if (result.Equals(oldValue))
                {
                    handleSelection = false;
                    ((ComboBox)sender).SelectedItem = e.RemovedItems[0];
                    return;
                }
            }
            handleSelection = true;
        }

    }
}
