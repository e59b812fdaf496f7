/*
 * Hosts a patient-history tab fragment whose view model wraps the embedded patient management
 * view's model, filled from a name, registration id and ID number.
 */
using RenneZa.Common.Fragments;
using RenneZa.Common.Model.View;
using RenneZa.Common.Model;
using RenneZa.Common;
using RenneZa.Emr.Main.Fragments.HuanZhe;
using System.Windows;


namespace RenneZa.Emr.Main.Fragments
{
    public class PatientHistoryMgrFragmentVM : BingLiMgrVM
    {

    }


    public partial class PatientHistoryMgrFragment : TabControlFragment
    {
        public static readonly int MODULE_ID = 901000;

        /// <summary>
        /// Only this parameterless path assigns MODULE_ID to Model.ModuleId.
        /// </summary>
        private PatientHistoryMgrFragment()
            : base()
        {
            InitializeComponent();

            Model.ModuleId = MODULE_ID;
        }

        public PatientHistoryMgrFragment(string name, string registerId, string idNo)
        {
            InitializeComponent();
            // Hands the control declared in markup to the base class, which reads it through its
            // own TabControl property.
            base.TabControl = TabControl;
            Model.Fragment = this;
            HuanZheMgrView.ParentFragment = this;
            var huanZheMgrVM = HuanZheMgrView.Model;
            Model.HuanZheMgrVM = huanZheMgrVM;
            Model.HuanZheMgrVM.Mode = BingLiEditMode.Edit;
            huanZheMgrVM.Name = name;
            huanZheMgrVM.RegisterId = registerId;
            huanZheMgrVM.IdNo = idNo;
            // The child model is initialized only after its search fields are set, and the outer
            // Model.Init runs last, once HuanZheMgrVM has been assigned.
            huanZheMgrVM.Init();
            Model.Init();
        }
    }
}
