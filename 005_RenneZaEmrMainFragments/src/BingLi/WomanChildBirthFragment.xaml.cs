using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;

using RenneZa.Controls;
using RenneZa.His.Common;
using RenneZa.Emr.Models;
using RenneZa.Common.Interfaces;
using RenneZa.His.Models;
using Microsoft.Win32;
using RenneZa.Common.Fragments;
using RenneZa.Common;
using Newtonsoft.Json.Linq;

namespace RenneZa.Emr.Main.Fragments.BingLi
{
    /// <summary>
    /// 婴幼儿基础信息卡片
    /// </summary>
    public partial class WomanChildBirthFragmentVM : ModalViewModel
    {
    }

    /// <summary>
    /// WomanChildBirthFragment.xaml 的交互逻辑
    /// </summary>
    public partial class WomanChildBirthFragment : FragmentModal
    {
        /// <summary>
        /// 页面模块号
        /// </summary>
        public static int MODULE_ID = -1;

        /// <summary>
        /// 初始化 <see cref="WomanChildBirthFragment"/> 类的新实例。
        /// </summary>
        public WomanChildBirthFragment()
        {
            InitializeComponent();
            // Model is the view model declared in the XAML and is only assigned by
            // InitializeComponent, so this must follow it. MODULE_ID is static and read once here,
            // so a later change reaches only fragments created afterwards.
            Model.ModuleId = MODULE_ID;
        }

        /// <summary>
        /// 获取焦点时触发
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        protected override void OnFragmentLoaded(object sender, RoutedEventArgs e)
        {
            base.OnFragmentLoaded(sender, e);
            // Base load handling runs first, then the model loads its data.
            Model.InitData();
        }

    }
}
