/*
 * Hosts the list fragment for uploading case home pages to the medical insurance system, wiring
 * its view model at construction and starting its load once loaded.
 */
using System.Windows;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model.View;

namespace RenneZa.His.YiBao.Plug.GuiZhou.Fragments.Case
{
    /// <summary>
    ///上传病案首页到医保系统
    /// </summary>
    public partial class UploadCaseHomeToYBMgrFgm : FragmentList
    {
        /// <summary>
        /// Copied into the model on each construction, so a later change affects only fragments
        /// created afterwards.
        /// </summary>
        public static int MODULE_ID = -1;

        #region 构造
        /// <summary>
        /// 构造函数
        /// </summary>
        public UploadCaseHomeToYBMgrFgm()
        {
            this.InitializeComponent();
            Model.ModuleId = MODULE_ID;
            this.Model.Fragment = this;
            this.Model.Init();
        }

        /// <summary>
        /// 加载
        /// </summary>
        protected override void OnFragmentLoaded(object sender, RoutedEventArgs e)
        {
            base.OnFragmentLoaded(sender, e);
            // Set before OnLoad runs, so the loading indicator is already on the model when
            // loading starts.
            this.Model.LoadingEx = this.Loading;
            this.Model.OnLoad();
        }

        #endregion
    }
}
