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
            Model.ModuleId = MODULE_ID;
            Model.Fragment = this;
            Model.ZhenDuanVM = zdPanel.ViewModel;
            Model.ZhenDuanVM.DefaultTreatmentEffectCode = RenneZa.Emr.Models.InHospital.BianYiQiDictionary.TreatmentEffect.Cure;
            Model.ZhenDuanVM.OnAddZhenDuanEvent += Model.Domain_OnSelfDiagnosisAddHandle;
            Model.Init();
        }
        //防止点击右上角关闭按钮，触发 CancelSelect 动作， 导致病人结算状态变更
        private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The items are PatientCostTypeList's pairs (Key: the cost type). With nothing selected before, the form
            // held a type the list lacks: the cleared self-pay type NewInfo sets (the view model may already have
            // stored the new type, as the ID-card read does). A cleared selection adds nothing.
            if (handleSelection && e.AddedItems.Count > 0)
            {
                dynamic newM = e.AddedItems[0];
                int oldValue = e.RemovedItems.Count > 0 ? ((dynamic)e.RemovedItems[0]).Key : SysYllbConstant.ZiFei;
                int newValue = newM.Key;
                int result = this.Model.PatientCostTypeChanged(oldValue, newValue);
                this.Model.PatientCostType = result;
                // A result equal to the old value (when it differs from the new one) means the change was
                // refused, so the old item is put back. The flag is cleared first so the SelectionChanged
                // raised by that reset skips the check; it is set again below, also when putting back
                // raised none (the selection already cleared).
                if (result.Equals(oldValue) && !result.Equals(newValue))
                {
                    handleSelection = false;
                    ((ComboBox)sender).SelectedItem = e.RemovedItems.Count > 0 ? e.RemovedItems[0] : null;
                }
            }
            handleSelection = true;
        }

    }
}
