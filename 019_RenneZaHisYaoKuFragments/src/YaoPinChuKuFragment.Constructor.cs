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
    public partial class YaoPinChuKuFragment : FragmentList
    {
#if false // repeat: the parameterless constructor is built from YaoPinChuKuFragment.cs (the fuller copy, which also loads the data)
        public YaoPinChuKuFragment()
        {
            // Title is set after InitializeComponent, so it overrides any title given in the XAML.
            InitializeComponent();
            Title = "药品出库";
        }
#endif

		
    }
}
