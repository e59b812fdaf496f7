using RenneZa.Common.Fragments;
using RenneZa.His.Models.Db;

namespace RenneZa.His.ZhuYuan.Fragments.Surgery
{
    /// <summary>
    ///     手术室排班	HIS.901020
    /// </summary>
    public partial class SurgeryScheduleFragment
    {
        // The view model is a XAML resource (a resource gets no field), so it is read from Resources.
        internal SurgeryScheduleViewModel Model => (SurgeryScheduleViewModel)Resources["Model"];
        public static int MODULE_ID = 901020;

        public SurgeryScheduleFragment()
        {
            InitializeComponent();

            Model.ModuleId = MODULE_ID;
            Model.Fragment = this;
        }

        public SurgeryScheduleFragment(ZySurgerySchedule surgerySchedule, bool isAddOrUpdate) : this()
        {
            // A null schedule skips InitData, so the model gets no schedule, mode or commands.
            if (surgerySchedule != null) Model.InitData(surgerySchedule, isAddOrUpdate);
        }
    }
}
