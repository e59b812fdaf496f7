/*
 * Code-behind for a hospital-switch fragment: it hands the main window to its model, fills the
 * hospital list from the server API once loaded, and copies the password box text into the model
 * on each change. The copying is needed because PasswordBox.Password is not a dependency property
 * and cannot be bound.
 */
using RenneZa.Main.Windows;
using System.Windows;
using RenneZa.Common.Fragments;

namespace RenneZa.Main.Fragments
{
    /// <summary>
    /// ChangeToHospitalFragment.xaml 的交互逻辑
    /// </summary>
    public partial class ChangeToHospitalFragment : FragmentList
    {
        private MainWindow window;

        public ChangeToHospitalFragment(MainWindow window)
        {
            InitializeComponent();
            this.window = window;
            this.Model.Fragment = this;
        }

        protected override async void OnFragmentLoaded(object sender, RoutedEventArgs e)
        {
            base.OnFragmentLoaded(sender, e);

            // The model is set up with the window before the hospital list is awaited.
            Model.InitDatas(window);
            // The hospital picker lists the hospitals the server knows; choosing one sets HospitalRow.
            HospitalList.ItemsSource = await RenneZa.Api.V2.His.Api.GyDictHospitalInfoApi.Hospitals();
        }

        private void Password_PasswordChanged(object sender, RoutedEventArgs e) => Model.ChangeModel.Password = ((System.Windows.Controls.PasswordBox)sender).Password;
    }
}
