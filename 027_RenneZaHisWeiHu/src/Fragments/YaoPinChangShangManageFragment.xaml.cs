/*
 * Runs the supplier list page: the constructor gives its Model this page's MODULE_ID and a
 * reference back to the fragment, then loading the page runs base loading first and starts
 * Model.InitData afterwards.
 */
using System.Windows;
using System.Windows.Controls;
using Renneza.Service.Client;
using RenneZa.Common;
using RenneZa.Common.Command;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.Models.Db;
using RenneZa.His.WeiHu.Dialogs;

namespace RenneZa.His.WeiHu.Fragments
{
    /// <summary>
    /// YaoPinChangShangManageFragment.xaml 的交互逻辑
    /// </summary>
    public partial class YaoPinChangShangManageFragment : FragmentList
    {
        public static int MODULE_ID = 213000;
        public YaoPinChangShangManageFragment()
        {
            InitializeComponent();
            Model.ModuleId = MODULE_ID;
            Model.Fragment = this;
        }

        protected override void OnFragmentLoaded(object sender, RoutedEventArgs e)
        {
            base.OnFragmentLoaded(sender, e);
            Model.InitData();
        }
    }
}
