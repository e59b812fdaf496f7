/*
 * A dialog fragment that hands a user id and a list of right ids to the view model in its
 * resources, starts that model's data loading once the fragment loads, and rebuilds the model's
 * tree after a selection change.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using RenneZa.Common.Fragments;

namespace RenneZa.His.WeiHu.Dialogs
{
    /// <summary>
    /// SetRightPermissionsFragment.xaml 的交互逻辑
    /// </summary>
    public partial class SetRightPermissionsFragment : FragmentList
    {
        /// <summary>The view model declared in the fragment's resources (key "Model").</summary>
        public SetRihgtPermissionsModal Model => (SetRihgtPermissionsModal)Resources["Model"];

        public static int MODULE_ID = 203002;

        public SetRightPermissionsFragment(long userId, List<string> rightIds)
        {
            InitializeComponent();

            // Model is looked up in Resources, so this must follow InitializeComponent, which
            // loads the XAML resources.
            Model.UserId = userId;
            Model.RightIds = rightIds;
            Model.Fragment = this;
            Model.ModuleId = MODULE_ID;
        }

        protected override void OnFragmentLoaded(object sender, RoutedEventArgs e)
        {
            base.OnFragmentLoaded(sender, e);
            // InitData runs after the base handling, with the constructor's values already on the
            // model.
            Model.InitData();
        }


        private async void Right_Selected_Changed(object sender, RoutedEventArgs e)
        {
            // The handler returns at this await; BuildTree runs 100 ms later on the captured UI
            // context.
            await Task.Delay(100);
            Model.BuildTree();
        }
    }
}
