using RenneZa.Common.Fragments;

namespace RenneZa.Emr.Main.Fragments.BingLi
{
    /// <summary>
    /// EditSurgeryFgm.xaml 的交互逻辑: the surgery editor opened by PatientSurgeryMgrFgmVM (add and
    /// edit); its caller fills Model and takes the result in ActionSubmited.
    /// </summary>
    public partial class EditSurgeryFgm : DialogFragmentModal
    {
        public EditSurgeryFgm()
        {
            InitializeComponent();
        }
    }
}
