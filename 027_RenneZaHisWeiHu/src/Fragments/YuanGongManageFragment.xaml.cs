/*
 * Sets up a list fragment under module 216000 that fills its model when loaded and, through the
 * model's history command, opens a web view page for the selected row, or shows a message when no
 * row is selected.
 */
using System.Net.NetworkInformation;
using System.Windows;
using System.Windows.Controls;
using RenneZa.Common.Command;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model.View;
using RenneZa.Controls;
using RenneZa.His.Common.Fragments;
using RenneZa.His.Models.Db;

namespace RenneZa.His.WeiHu.Fragments
{
    /// <summary>
    /// YuanGongManageFragment.xaml 的交互逻辑
    /// </summary>
    public partial class YuanGongManageFragment : FragmentList
    {
        public static int MODULE_ID = 216000;

        public YuanGongManageFragment()
        {
            InitializeComponent();

            // These are set in the constructor, so the model has its module id and owning fragment
            // before OnFragmentLoaded calls InitData.
            Model.ModuleId = MODULE_ID;
            Model.Fragment = this;
        }

        protected override void OnFragmentLoaded(object sender, RoutedEventArgs e)
        {
            base.OnFragmentLoaded(sender, e);

            Model.InitData();
        }

        protected override void InitialCommand()
        {
            Model.CommandHistoryData = new ActionCommand(HistoryData, 500);
        }

        void HistoryData(object obj)
        {
            // The row is read into a local so that the deferred action below builds its URL from
            // the row selected at click time, even if the selection changes before the web view
            // loads.
            var ypRow = Model.YuanGongSelItem;
            if (ypRow == null)
            {
                this.Loading?.Show("您没有选中任何员工");
                return;
            }

            var fragment = new WebViewFragment(768, 1024);
            fragment.FragmentLoadedAction = () =>   // 需要等fragment完成初始化之后，里面的WebBrasser才会初始化
            {
                fragment.CallUrlFromSys($"renneza-his/toQinXiWebPage/yuangongqinxi/{ypRow.Id}", "员工情况", false);
            };

            FragmentStackPush(new FragmentHolder(fragment, false), -1);
        }
    }
}
