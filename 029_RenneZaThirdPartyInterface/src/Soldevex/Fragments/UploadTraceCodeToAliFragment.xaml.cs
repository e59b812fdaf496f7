/*
 * A list fragment that builds its view, tags its model with MODULE_ID, and asks the model to load
 * its data when the fragment's load handler runs.
 */
using System.Windows;
using RenneZa.Common;
using RenneZa.Common.Fragments;

namespace RenneZa.ThirdParty.Interface.Soldevex.Fragments
{
    /// <summary>
    /// UploadTraceCodeToAliFragment.xaml 的交互逻辑
    /// </summary>
    public partial class UploadTraceCodeToAliFragment : FragmentList
    {
        public static int MODULE_ID = 500000;

        public UploadTraceCodeToAliFragment()
        {
            InitializeComponent();
            Model.ModuleId = MODULE_ID;
        }

        protected override void OnFragmentLoaded(object sender, RoutedEventArgs e)
        {
            base.OnFragmentLoaded(sender, e);
            // Called after the base handler, so data loading follows the base load steps.
            Model.InitData();
        }
    }
}
