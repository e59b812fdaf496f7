/*
 * A list fragment that registers its module id and itself with its Model, takes an integer from
 * posted parameters, and hands it to Model.InitData once loaded; PostParams must run before
 * loading for that value to be used.
 */
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using RenneZa.Common.Fragments;

namespace RenneZa.His.YaoFang.Fragments
{
    /// <summary>
    /// 当前退退药申请信息
    /// </summary>
    internal class BackTotalInfo
    {
        internal string Name;
        internal string ItemName;
        internal string Specs;
        internal string ProduceBatchNo;
        internal int BackCount;
    }

    public partial class ZhuYuanTuiYaoAuthFragment : FragmentList
    {
        public static int MODULE_ID = 308000;
        private int ZyBack;
        public ZhuYuanTuiYaoAuthFragment()
        {
            InitializeComponent();
            Model.ModuleId = MODULE_ID;
            Model.Fragment = this;
        }

        protected override void OnFragmentLoaded(object sender, RoutedEventArgs e)
        {
            base.OnFragmentLoaded(sender, e);
            // ZyBack stays 0 unless PostParams ran first.
            Model.InitData(ZyBack);
        }

        public void PostParams(object type)
        {
            var param = type as NameValueCollection ?? new NameValueCollection();
            // A null or non-collection argument, or a missing "value" key, yields 0.
            ZyBack = int.Parse(param["value"] ?? "0");
        }
    }
}
