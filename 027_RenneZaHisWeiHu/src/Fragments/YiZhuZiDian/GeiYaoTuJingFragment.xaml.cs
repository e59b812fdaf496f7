/*
 * Code-behind for a list fragment that gives its model a back-reference to the fragment and module
 * id 201003 at construction, then initializes the model's data when the fragment has loaded.
 */
using Renneza.Service.Client;
using System.Dynamic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using RenneZa.Common.Command;
using RenneZa.Common.Constant;
using RenneZa.Common.Extension;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model.View;
using RenneZa.His.Common;
using RenneZa.His.Models;
using RenneZa.His.Models.Db;

namespace RenneZa.His.WeiHu.Fragments.YiZhuZiDian
{
    /// <summary>
    /// GeiYaoTuJingFragment.xaml 的交互逻辑
    /// </summary>
    public partial class GeiYaoTuJingFragment : FragmentList
    {
        public static int MODULE_ID = 201003;

        public GeiYaoTuJingFragment()
        {
            InitializeComponent();
            Model.Fragment = this;
            Model.ModuleId = MODULE_ID;
        }

        protected override void OnFragmentLoaded(object sender, RoutedEventArgs e)
        {
            // The base handler runs first, then InitData builds the model's data each time this
            // callback fires.
            base.OnFragmentLoaded(sender, e);
            Model.InitData();
        }
    }
}
