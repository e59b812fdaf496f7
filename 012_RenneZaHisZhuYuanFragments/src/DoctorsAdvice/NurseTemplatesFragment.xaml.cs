/*
 * Nurse template list fragment in WPF: the constructor and the load handler both give the shared
 * Model this module's id, and on load the Model gets this fragment, initialises its data, then
 * queries templates with a null argument.
 */
using System.Windows;
using System.Windows.Controls;
using RenneZa.Common.Fragments;

namespace RenneZa.His.ZhuYuan.Fragments.DoctorsAdvice
{
    /// <summary>
    /// NurseTemplatesFragment.xaml 的交互逻辑
    /// </summary>
    public partial class NurseTemplatesFragment : FragmentList
    {
        /// <summary>
        /// Public static and writable, so a changed value applies to fragments constructed or
        /// loaded afterwards.
        /// </summary>
        public static int MODULE_ID = 805230;

        public NurseTemplatesFragment()
        {
            InitializeComponent();
            Model.ModuleId = MODULE_ID;
        }

        protected override void OnFragmentLoaded(object sender, RoutedEventArgs e)
        {
            base.OnFragmentLoaded(sender, e);
            Model.ModuleId = MODULE_ID;
            // Set after the base load handler, before InitData and QueryTemplate run.
            Model.Fragment = this;
            Model.InitData();
            Model.QueryTemplate(null);
        }
    }
}
