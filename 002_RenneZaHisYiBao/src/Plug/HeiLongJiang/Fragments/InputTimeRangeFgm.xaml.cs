/*
 * Dialog for entering a query time range. The constructor only loads its XAML view.
 */
using RenneZa.Common.Fragments;

namespace RenneZa.His.YiBao.Plug.HeiLongJiang.Fragments
{
    /// <summary>
	/// InputTimeRangeFgm.xaml 的交互逻辑
	/// </summary>
	public partial class InputTimeRangeFgm : DialogFragmentModal
    {
        public InputTimeRangeFgm()
        {
            InitializeComponent();
        }
    }
}
