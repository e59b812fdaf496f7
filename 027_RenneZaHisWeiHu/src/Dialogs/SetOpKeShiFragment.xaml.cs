/*
 * Dialog that edits a user's departments: the constructor gives the view model the user id, this
 * fragment and the module id, and loading the fragment starts the model's data load.
 */
using System.Windows.Controls;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model.View;

namespace RenneZa.His.WeiHu.Dialogs
{
    public partial class SetOpKeShiFragment : DialogFragmentModal
    {
        public static int MODULE_ID = 203004;
        public SetOpKeShiFragment(long userId)
        {
            InitializeComponent();
            Model.UserId = userId;
            Model.Fragment = this;
            Model.ModuleId = MODULE_ID;
        }

        protected override void OnFragmentLoaded(object sender, System.Windows.RoutedEventArgs e) {
            base.OnFragmentLoaded(sender, e);
            Model.InitData();
        }
    }
}
