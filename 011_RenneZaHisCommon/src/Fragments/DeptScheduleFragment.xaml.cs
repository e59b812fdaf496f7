/*
 * Displays a department schedule grid and offers a right-click menu of schedule types for it. The
 * constructor gives the model its module id, the grid and this fragment before calling InitData,
 * so they are in place when InitData runs. Selecting cells copies the grid's current cell into the
 * model. A right click builds a menu from the model's DateSetting types, and each menu item runs
 * the model's day-schedule command with that type's code.
 */
using System.Windows.Controls;
using System;
using System.Collections.ObjectModel;
using System.Windows.Input;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model.View;
using RenneZa.His.Common.Fragments.Schedule;


namespace RenneZa.His.Common.Fragments
{
    /// <summary>
    /// DeptScheduleFragment.xaml 的交互逻辑
    /// </summary>
    public partial class DeptScheduleFragment : FragmentList
    {
        /// <summary>
        /// 科室排班
        /// </summary>
        public static int MODULE_ID = 801009;
        public DeptScheduleFragment()
        {
            InitializeComponent();
            Model.ModuleId = MODULE_ID;
            Model.DeptSchedule = DeptSchedule;
            Model.Fragment = this;
            Model.InitData();
        }
        
        private void DataGrid_SelectedCellsChanged(object sender, SelectedCellsChangedEventArgs e)
        {
            Model.CurrentCell = DeptSchedule.CurrentCell;;
        }

        private void DeptSchedule_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {

            ObservableCollection<DeptScheduleType> deptScheduleTypes = Model.DateSetting;
            // With no schedule types loaded, the right click opens no menu.
            if(deptScheduleTypes == null || deptScheduleTypes.Count == 0)
            {
                return;
            }
            ContextMenu contextMenu = new ContextMenu();
            foreach (DeptScheduleType type in deptScheduleTypes)
            {
                // Each item passes its own TypeCode to the one shared command, and the menu is
                // rebuilt on every right click, so it always reflects the current DateSetting.
                MenuItem item = new MenuItem()
                {
                    Header = type.TypeName,
                    Command = Model.CommandDoctorDaySchedule,
                    CommandParameter = type.TypeCode,
                };
                contextMenu.Items.Add(item);
            }
            contextMenu.IsOpen = true;
        }
    }
}
