/*
 * Code-behind for a modal fragment that loads its XAML, sets itself as Model.MgrFgm, and only then
 * calls Model.Init.
 */
using System.Windows;
using System.Windows.Controls;

namespace RenneZa.BribeFen.Fragments.TDataWork
{
    /// <summary>
    /// TDataWorkMgrFgm.xaml 的交互逻辑
    /// </summary>
    public partial class TDataWorkMgrFgm : RenneZa.Common.Fragments.FragmentModal
    {
        public TDataWorkMgrFgm()
        {
            InitializeComponent();
            Model.MgrFgm = this;
            Model.Init();
        }
    }
}
