/*
 * Code-behind for a list fragment that loads its XAML, hands itself to its view model and only
 * then initializes that model.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using RenneZa.Common;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model;
using RenneZa.His.YiBao.Model;

namespace RenneZa.His.YiBao.Fragments
{
    /// <summary>
    /// YBDcitDownloadMgrFgm.xaml 的交互逻辑
    /// </summary>
    public partial class YBDcitDownloadMgrFgm : FragmentList
    {
        public YBDcitDownloadMgrFgm()
        {
            InitializeComponent();
            // The model is given this fragment before Init runs, so initialization can reach the
            // view.
            Model.Fragment = this;
            Model.Init();
        }
    }
}
