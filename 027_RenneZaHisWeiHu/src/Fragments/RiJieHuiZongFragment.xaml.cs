/*
 * WPF code-behind that takes its view model from the XAML resources, gives it a module id and
 * loads its data at construction, then passes double-clicks on three grids to matching view model
 * methods.
 */
using System.Windows.Input;
using RenneZa.Common.Fragments;
namespace RenneZa.His.WeiHu.Fragments
{
    public partial class RiJieHuiZongFragment : FragmentList
    {
        /// <summary>The view model declared in the fragment's resources (key "Model").</summary>
        public RiJieHuiZongViewModule Model => (RiJieHuiZongViewModule)Resources["Model"];

        public static int MODULE_ID = 211000;

        public RiJieHuiZongFragment()
        {
            // Must run first, since the "Model" resource only exists once the XAML is loaded.
            InitializeComponent();
            // The id is set before InitData is called.
            this.Model.ModuleId = MODULE_ID;
            this.Model.InitData();
        }

        private void DGMX_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            Model.DGMXCellDoubleClick();
        }

        private void DG_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {

            Model.DGCellDoubleClick();
        }

        private void HZDG_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            Model.HZDGCellDoubleClick();
        }
    }
}
