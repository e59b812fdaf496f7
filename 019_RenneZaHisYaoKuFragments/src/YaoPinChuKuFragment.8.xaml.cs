using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using RenneZa.Common.Constant;
using RenneZa.Common.Extension;
using RenneZa.Common.Fragments;

namespace RenneZa.His.YaoKu.Fragments
{
    /// <summary>
    /// YaoPinChuKuFragment.xaml 的交互逻辑
    /// </summary>
	[DesignTimeVisible(false)]
    public partial class YaoPinChuKuFragment : FragmentList
    {
        public YaoPinChuKuFragment()
        {
            // Title is set after InitializeComponent, so it overrides any title given in the XAML.
            InitializeComponent();
            Title = "药品出库";
        }

		
    }
}
