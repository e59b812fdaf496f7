/*
 * Hosts a list fragment whose only logic is to have its model load data once the fragment has been
 * loaded.
 */
using System.Windows;
using System.Windows.Controls;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model;
using RenneZa.His.Common;
using RenneZa.His.Models;

namespace RenneZa.Admin.Fragments.Admin
{
    /// <summary>
    /// UserUploadFilesFragment.xaml 的交互逻辑
    /// </summary>
    public partial class UserUploadFilesFragment : FragmentList
    {
        /// <summary>
        /// 初始化界面
        /// </summary>
        public UserUploadFilesFragment()
        {
            InitializeComponent();
        }

        #region 界面事件

        /// <summary>
        /// 界面加载事件
        /// </summary>
        protected override void OnFragmentLoaded(object sender, RoutedEventArgs e)
        {
            // The base FragmentList load handling runs first, and only afterwards does InitDatas
            // fill the model.
            base.OnFragmentLoaded(sender, e);
            //初始化数据
            this.Model.InitDatas();
        }
        #endregion
    }
}
