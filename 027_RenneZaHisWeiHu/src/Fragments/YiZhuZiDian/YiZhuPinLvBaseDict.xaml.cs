/*
 * Code-behind for the frequency dictionary list fragment. It sets the same module id as
 * BaseDictFragment and starts the model's data initialisation from a Loaded handler.
 */
using System.Windows;
using System.Windows.Controls;
using RenneZa.His.Common;
using RenneZa.Common.Fragments;
using RenneZa.Common.Constant;


namespace RenneZa.His.WeiHu.Fragments.YiZhuZiDian
{
    /// <summary>
    /// 类 YiZhuPinLvBaseFragment 的交互逻辑
    /// </summary>
    public partial class YiZhuPinLvBaseFragment : FragmentList
    {

        public static int MODULE_ID = 201007;

        /// <summary>
        /// 构造方法
        /// </summary>
        public YiZhuPinLvBaseFragment() : base()
        {
            InitializeComponent();
            this.Model.ModuleId = MODULE_ID;
        }

        /// <summary>
        /// 当Fragment载入时
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FragmentList_Loaded(object sender, RoutedEventArgs e)
        {
            // Unlike BaseDictFragment, this is a private event handler and not an override, so no
            // base loading logic runs before InitData.
            this.Model.InitData();
        }
    }
}
