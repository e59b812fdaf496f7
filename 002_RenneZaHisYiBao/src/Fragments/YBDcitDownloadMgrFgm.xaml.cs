using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using RenneZa.Common;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model;
using RenneZa.Common.Model.Property;
using RenneZa.Controls.Window;
using RenneZa.Controls.Window.Model;
using RenneZa.Controls.Window.Tools;
using RenneZa.Controls.Window.Windows;
using RenneZa.Models;
using RenneZa.His.Common.Config;
using RenneZa.His.Emr.Common;
using RenneZa.His.Emr.Common.Message;
using RenneZa.His.YiBao.Common;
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
            // Model is the DataContext declared in XAML and is only assigned inside
            // InitializeComponent, so this call must come first.
            InitializeComponent();
            // Set before Init, so the view model already holds this fragment while it initialises.
            Model.Fragment = this;
            Model.Init();
        }
    }
}
