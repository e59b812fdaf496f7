/*
 * Top-level page for the other comprehensive fees. The constructor sets the module ID and a
 * back-reference to this page on its model before the page loads. Once loading finishes, the base
 * load logic runs first and then the model's data initialisation.
 */
using System.Windows;
using System.Windows.Controls;
using RenneZa.Common;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model.View;
using RenneZa.Emr.Main.Constant;
using RenneZa.His.Common;
using RenneZa.His.Models.Db;

namespace RenneZa.His.ZhuYuan.Fragments.Fare
{
    /// <summary>
    /// 其他综合费主页面
    /// </summary>
    public partial class ZyOtherFareMainFragment : FragmentList
    {
        /// <summary>
        /// Fragment ID
        /// </summary>
        public static int MODULE_ID = 805500;

        public ZyOtherFareMainFragment()
        {
            InitializeComponent();
            // The model learns its module ID and owning page here, so both are already set when
            // the load handler later calls InitDatas.
            Model.ModuleId = MODULE_ID;
            Model.Fragment = this;
        }

        protected override void OnFragmentLoaded(object sender, RoutedEventArgs e)
        {
            base.OnFragmentLoaded(sender, e);

            // This runs after the base handler, so the model's setup comes after any loading work
            // the base class does.
            Model.InitDatas();
        }
    }
}
