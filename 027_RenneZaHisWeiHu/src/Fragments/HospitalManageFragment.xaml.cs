/*
 * Tabbed management view that gives the shared Model this fragment, a tab-switching delegate and
 * the module id, then initializes Model data and a back command on load.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using RenneZa.Common.Command;
using RenneZa.Common.Fragments;


namespace RenneZa.His.WeiHu.Fragments
{
    /// <summary>
    /// HospitalManageFragment.xaml 的交互逻辑
    /// </summary>
    public partial class HospitalManageFragment : FragmentList
    {
        public static int MODULE_ID = 201009;

        public HospitalManageFragment()
        {
            InitializeComponent();
            Model.Fragment = this;
            // The Model gets the delegate, so it can switch tabs without touching TC_JiGou_Datas
            // itself.
            Model.SelectTabControlIndex = SelectTabControlIndex;
            Model.ModuleId = MODULE_ID;
        }

        protected override void OnFragmentLoaded(object sender, RoutedEventArgs e)
        {
            base.OnFragmentLoaded(sender, e);

            // Data is initialized after the base load handling has run.
            Model.InitData();

            Model.CommandBack = new ActionCommand(OnCommandBack, 500);
        }

        private void OnCommandBack(object obj)
        {
            // Going back means showing the first tab.
            SelectTabControlIndex(0);
        }

        private void SelectTabControlIndex(int index)
        {
            TC_JiGou_Datas.SelectedIndex = index;
        }



        private void DataGrid_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // A grid double-click calls the Model's relation-deletion handler directly, with a
            // null parameter.
            Model.OnCommandDelRelation(null);
        }
    }
}
