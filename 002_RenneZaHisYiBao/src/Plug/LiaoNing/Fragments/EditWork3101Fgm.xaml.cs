/*
 * Backs a modal dialog whose constructor loads the markup and then exposes named parts of it
 * through read-only properties, so outside code can fill or switch the tabs. The view model sets
 * only the dialog title.
 */
namespace RenneZa.His.YiBao.Plug.LiaoNing.Fragments
{
    using RenneZa.Common.Fragments;

    /// <summary>
    /// EditWork3101Fgm.xaml
    /// </summary>
    public partial class EditWork3101Fgm : DialogFragmentModal
    {
        /// <summary>
        /// Each getter returns the element generated from the markup name, and these fields are
        /// assigned inside InitializeComponent, so they are null until the constructor has run.
        /// </summary>
        public System.Windows.Controls.TabItem DataItem
        {
            get { return this.data; }
        }

        public System.Windows.Controls.TabItem PatientDtos
        {
            get { return this.patient_dtos; }
        }

        /// <summary>
        /// Unlike its neighbours, this property is typed as ScrollViewer, so callers get the scroll
        /// container rather than a tab.
        /// </summary>
        public System.Windows.Controls.ScrollViewer FsiEncounterDtos
        {
            get { return this.fsi_encounter_dtos; }
        }

        public System.Windows.Controls.TabItem FsiDiagnoseDtos
        {
            get { return this.fsi_diagnose_dtos; }
        }

        public System.Windows.Controls.TabItem FsiOrderDtos
        {
            get { return this.fsi_order_dtos; }
        }
        public System.Windows.Controls.TabItem FsiOperationDtos
        {
            get { return this.fsi_operation_dtos; }
        }

        public System.Windows.Controls.TabItem Result
        {
            get { return this.result; }
        }

        public System.Windows.Controls.TabItem Judge_result_detail_dtos
        {
            get { return this.judge_result_detail_dtos; }
        }

        public EditWork3101Fgm()
        {
            InitializeComponent();
        }
    }

    /// <summary>
    /// 住院外伤事件报案
    /// </summary>
    public class EditWork3101FgmVM : ModalViewModel
    {
        /// <summary>
        /// No data properties are declared here; the view model supplies only the dialog title.
        /// </summary>
        public EditWork3101FgmVM()
        {
            Title = "伤害事故护士登记卡";
        }
    }
}
