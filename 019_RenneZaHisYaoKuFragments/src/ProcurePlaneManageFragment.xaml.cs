/*
 * Gives its view model a fixed module id at construction, then on load points the model back at
 * this fragment, runs the base load handler and calls the model's InitData.
 */
using RenneZa.Common.Fragments;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace RenneZa.His.YaoKu.Fragments
{
    public partial class ProcurePlaneManageFragment : FragmentList
    {
        /// <summary>
        /// Not readonly, so the constructor copies whatever value this holds at that moment.
        /// </summary>
        public static int MODULE_ID = 401700;

        public ProcurePlaneManageFragment()
        {
            InitializeComponent();
            Model.ModuleId = MODULE_ID;
        }

        protected override void OnFragmentLoaded(object sender, RoutedEventArgs e)
        {
            // Set first, so the model already refers to this fragment when the base handler and
            // InitData run.
            Model.Fragment = this;
            base.OnFragmentLoaded(sender, e);
            Model.InitData();
        }
    }
}
