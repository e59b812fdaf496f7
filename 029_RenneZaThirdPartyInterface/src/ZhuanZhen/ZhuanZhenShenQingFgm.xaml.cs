/*
 * Code-behind for a modal dialog whose logic lives in Model. The constructors register the dialog
 * with Model, and the two-argument form also stores the visit type and number before display.
 * Loading the fragment then calls Model.InitData.
 */
using System;
using System.Windows;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;

namespace RenneZa.ThirdParty.Interface.ZhuanZhen
{
    /// <summary>
    /// 转真申请
    /// </summary>
    public partial class ZhuanZhenShenQingFgm : DialogFragmentModal
    {
        public ZhuanZhenShenQingFgm()
        {
            InitializeComponent();
            Model.Install = this;
        }

        /// <summary>
        /// 初始化转真申请
        /// <param name="mzOrZy">门诊或者住院</param>
        /// <param name="id">门诊号或者住院号</param>
        /// </summary>
        public ZhuanZhenShenQingFgm(int mzOrZy, String id) : this()
        {
            // Set before the fragment loads, so InitData can read them.
            Model.mzOrZy = mzOrZy;
            Model.id = id;
        }

        protected override void OnFragmentLoaded(object sender, RoutedEventArgs e)
        {
            base.OnFragmentLoaded(sender, e);
            Model.InitData();
        }
    }
}
