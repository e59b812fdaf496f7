/*
 * Modal dialog fragment whose code-behind only loads its XAML, leaving layout and behavior to the
 * markup and the DialogFragmentModal base.
 */
using RenneZa.Controls;
using System.Windows;
using System.Windows.Controls;
using RenneZa.Common;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.Models;

namespace RenneZa.His.YiBao.Plug.HeiLongJiang.Fragments
{
    /// <summary>
    /// EditRaldaVioZhuanYuanBeiAnFgm.xaml 的交互逻辑
    /// </summary>
    public partial class EditRaldaVioZhuanYuanBeiAnFgm : DialogFragmentModal
    {
        public EditRaldaVioZhuanYuanBeiAnFgm()
        {
            // Builds the XAML-defined element tree, which must exist before any named control is
            // used.
            InitializeComponent();
        }
    }
}
