/*
 * Code-behind for a modal dialog that loads its layout, then links itself with its view-model.
 */
using System.Windows;
using System.Windows.Controls;
using RenneZa.Common.Fragments;

namespace RenneZa.Emr.Main.Fragments.BingLi
{
    /// <summary>
    /// PatientZhenDuanMgrDialog.xaml 的交互逻辑
    /// </summary>
    public partial class PatientZhenDuanMgrDialog : DialogFragmentModal
    {
        public PatientZhenDuanMgrFgmVM ViewModel { get; set; }
        public PatientZhenDuanMgrDialog()
        {
            InitializeComponent();
            // ViewModel is set to the same object as Model, and that object's Fragment is then
            // pointed back at this dialog.
            this.ViewModel = this.Model;
            this.Model.Fragment = this;
        }
    }
}
