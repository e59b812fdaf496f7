/*
 * Hosts the doctor schedule grid for a list fragment: the constructor stamps the Model with the
 * module id, loading calls Model.InitData, cell selection is copied into Model.CurrentCell, and a
 * right click opens a menu built from Model.DateSetting.
 */
using RenneZa.Common.Fragments;
using System.Windows.Controls;
using RenneZa.His.Common.Fragments.Schedule;
using System.Windows.Input;

namespace RenneZa.His.Common.Fragments
{
    /// <summary>
    /// DeptDoctorRegistSettingFragment.xaml 的交互逻辑
    /// </summary>
    public partial class DeptDoctorRegistSettingFragment : FragmentList
    {

        public static int MODULE_ID = 801009;

        public DeptDoctorRegistSettingFragment()
        {
            InitializeComponent();
            Model.ModuleId = MODULE_ID;
        }

        protected override void OnFragmentLoaded(object sender, System.Windows.RoutedEventArgs e)
        {
            base.OnFragmentLoaded(sender, e);
            Model.InitData();
        }


        private void DataGrid_SelectedCellsChanged(object sender, SelectedCellsChangedEventArgs e)
        {
            Model.CurrentCell = DoctorSchedule.CurrentCell;
        }

        private void DoctorSchedule_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            var list = Model.DateSetting;
            // With no date settings, the right click opens no menu at all.
            if (list == null || list.Count == 0) return;
            var menu = new ContextMenu();
            foreach (var item in list)
            {
                // Each entry runs the same day-schedule command; only its TypeCode parameter tells
                // the entries apart.
                var i = new MenuItem() { Header = item.TypeName ,Command = Model.CommandDoctorDaySchedule, CommandParameter = item.TypeCode};
                menu.Items.Add(i);
            }
            menu.IsOpen = true;
        }
    }
}
