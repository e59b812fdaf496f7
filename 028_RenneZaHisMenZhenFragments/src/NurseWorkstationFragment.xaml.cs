/*
 * Defines an empty list view model for the nurse workstation, and a fragment that stamps its Model
 * with the module number and itself, binds PrintReport to the Reporter, then calls Model.InitData
 * once loaded.
 */
using System.Windows;
using RenneZa.Common.Fragments;

namespace RenneZa.His.MenZhen.Fragments
{
    /// <summary>
    /// 护士工作站
    /// </summary>
    public partial class NurseWorkstationViewModel : ListViewModel<object>
    {
    }

    /// <summary>
    /// NurseWorkstationFragment.xaml 的交互逻辑
    /// </summary>
    public partial class NurseWorkstationFragment
    {
        /// <summary>
        /// 模块编号
        /// </summary>
        public static int MODULE_ID = 102000;

        public NurseWorkstationFragment()
        {
            InitializeComponent();
            // MODULE_ID is a mutable static, so each instance takes whatever value it holds at
            // construction time.
            Model.ModuleId = MODULE_ID;
            Model.Fragment = this;
            Model.Reporter.Binding(PrintReport, true, "");
        }

        protected override void OnFragmentLoaded(object sender, RoutedEventArgs e)
        {
            base.OnFragmentLoaded(sender, e);
            // Runs after the base load handler, so data is set up on load rather than in the
            // constructor.
            Model.InitData();
        }
    }
}
