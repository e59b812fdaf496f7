/*
 * WPF list fragment whose constructor loads its XAML layout, then gives the inherited Model this
 * module's number and a reference back to the fragment before initializing it.
 */
using System.Windows;
using System.Windows.Controls;
using RenneZa.His.YiBao.Model;
using RenneZa.His.Common;
using RenneZa.Controls;
using System.Windows.Threading;
using RenneZa.Common.Fragments;
using RenneZa.Common;

namespace RenneZa.His.YiBao.Fragments
{
    /// <summary>
    /// YiBaoXiangMuMappingMgrFgm.xaml 的交互逻辑
    /// </summary>
    public partial class YiBaoXiangMuMappingMgrFgm : FragmentList
    {
        public static int MODULE_ID = 500006;

        public YiBaoXiangMuMappingMgrFgm()
        {
            InitializeComponent();

            // Module id and fragment are assigned before Init, so Init runs with both already set.
            this.Model.ModuleId = MODULE_ID;
            this.Model.Fragment = this;
            this.Model.Init();
        }
    }
}
