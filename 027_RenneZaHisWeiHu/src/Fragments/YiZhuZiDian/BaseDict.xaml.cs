/*
 * Code-behind for a list fragment. The constructor tags the view model with this class's module
 * id, and the loaded override runs the base loading before asking the model to initialise its
 * data.
 */
using System.Windows;
using System.Windows.Controls;
using RenneZa.His.Common;
using RenneZa.Common.Fragments;
using RenneZa.Common.Constant;

namespace RenneZa.His.WeiHu.Fragments.YiZhuZiDian
{
    /// <summary>
    /// 类 BaseDictFragment 的交互逻辑
    /// </summary>
    public partial class BaseDictFragment : FragmentList
    {

        /// <summary>
        /// Static and writable, so a new value affects only fragments constructed afterwards.
        /// </summary>
        public static int MODULE_ID = 201007;

        /// <summary>
        /// 构造方法
        /// </summary>
        public BaseDictFragment() : base()
        {
            InitializeComponent();
            // Runs after InitializeComponent, so the model carries the id before any loaded event
            // can call InitData.
            this.Model.ModuleId = MODULE_ID;
        }

        /// <summary>
        /// 当Fragment载入时
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected override void OnFragmentLoaded(object sender, RoutedEventArgs e)
        {
            // The base handling runs first, and only then is the model's data initialised.
            base.OnFragmentLoaded(sender, e);

            //初始化数据
            this.Model.InitData();
        }

    }
}
