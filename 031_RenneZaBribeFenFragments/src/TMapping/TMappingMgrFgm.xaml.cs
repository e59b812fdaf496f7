namespace RenneZa.BribeFen.Fragments.TMapping
{
    using System.Windows;
    using System.Windows.Controls;

    using RenneZa.Common.Fragments;

    /// <summary>
    /// TMappingMgrFgm.xaml 的交互逻辑
    /// </summary>
    public partial class TMappingMgrFgm : FragmentModal
    {
        /// <summary>The view model declared in the fragment's resources (key "Model").</summary>
        public TMappingMgrFgmVM Model => (TMappingMgrFgmVM)Resources["Model"];

        public TMappingMgrFgm()
        {
            this.InitializeComponent();
            // Model exists only after InitializeComponent. MgrFgm is set before Init so that Init
            // already sees this fragment.
            this.Model.MgrFgm = this;
            this.Model.Init();
        }
    }
}
