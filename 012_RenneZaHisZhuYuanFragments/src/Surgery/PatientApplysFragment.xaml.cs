#region

using System.Windows;
using RenneZa.Common.Fragments;
using RenneZa.Controls.TabbedListView;
using RenneZa.His.Models.View;

#endregion

namespace RenneZa.His.ZhuYuan.Fragments.Surgery
{
    /// <summary>
    ///     住院手术申请
    /// </summary>
    public partial class PatientApplysFragment
    {
        public PatientApplysFragment()
        {
            InitializeComponent();

            Model.Fragment = this;
        }

        public PatientApplysFragment(ZhuYuanRegisterInfo registerInfo) : this()
        {
            Model.ZyRegisterInfo = registerInfo;
        }

        protected override void OnFragmentLoaded(object sender, RoutedEventArgs e)
        {
            base.OnFragmentLoaded(sender, e);
            // Runs on load, after the constructor has already set ZyRegisterInfo, so the register
            // info is present when the data loads.
            Model.InitData();
        }
    }
}
