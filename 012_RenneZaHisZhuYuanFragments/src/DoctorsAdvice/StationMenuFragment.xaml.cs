/*
 * Sets up a fragment whose constructor gives its view model a module id, a tab-switch callback and
 * a WnDipApi bound to this fragment, then loads the model's data once the fragment has loaded. The
 * model changes the selected tab by calling back into the fragment.
 */
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Dynamic;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using RenneZa.Common.Fragments;
using RenneZa.Controls;
using RenneZa.ThirdParty.Api;
using RenneZa.ThirdParty.Interface;
using RenneZa.ThirdParty.Interface.WnDip;

namespace RenneZa.His.ZhuYuan.Fragments.DoctorsAdvice
{
    public partial class StationMenuViewModel : ListViewModel<ExpandoObject>
    {
    }

    public partial class StationMenuFragment : FragmentList
    {

        #region 常量数据
        public static int MODULE_ID = 804100;
        #endregion

        #region 构造方法
        public StationMenuFragment()
        {
            // Must run before the handler is used, since TabCtrl_Meun only exists after
            // InitializeComponent.
            InitializeComponent();

            Model.ModuleId = MODULE_ID;
            // The model calls this delegate with a tab index to switch the visible tab.
            Model.OnTabControlChange = TabControlSelectedChange;
            Model.WnDipApi = new WnDipApi(this);

        }
        #endregion

        #region 加载数据

        protected override void OnFragmentLoaded(object sender, RoutedEventArgs e)
        {
            base.OnFragmentLoaded(sender, e);

            // Runs after the base load handling, so data loads only once the fragment is loaded.
            Model.InitDatas();

        }
        #endregion

        #region 事件

        private void TabControlSelectedChange(int index)
        {
            TabCtrl_Meun.SelectedIndex = index;
        }
        #endregion
    }
}
