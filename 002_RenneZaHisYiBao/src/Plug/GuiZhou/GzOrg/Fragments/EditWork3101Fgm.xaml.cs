/*
 * Backs the outpatient data registration dialog: the view model only sets the title, while the
 * view exposes its named XAML elements so code outside the class can reach each section.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RenneZa.Common.Fragments;
using RenneZa.His.Models;

namespace RenneZa.His.YiBao.Plug.GuiZhou.GzOrg.Fragments {
    public class EditWork3101FgmVM: ModalViewModel {
        public EditWork3101FgmVM() {
            Title = "门诊数据登记";
        }
    
    }

    /// <summary>
    /// EditWork3101Fgm.xaml 的交互逻辑
    /// </summary>
    public partial class EditWork3101Fgm : DialogFragmentModal {
        public EditWork3101Fgm() {
            InitializeComponent();
        }
        
        /// <summary>
        /// Each property returns a field filled by InitializeComponent, so they hold the elements
        /// only after the constructor has run.
        /// </summary>
        public TabItem DataItem {get {return data;}}
        public TabItem PatientDtos { get { return patient_dtos; }}
        /// <summary>
        /// Unlike the other sections, this one is a ScrollViewer, not a TabItem, so TabItem members
        /// such as Header are not available on it.
        /// </summary>
        public ScrollViewer FsiEncounterDtos { get { return fsi_encounter_dtos; } }
        public TabItem FsiDiagnoseDtos { get { return fsi_diagnose_dtos; } }
        public TabItem FsiOrderDtos { get { return fsi_order_dtos; } }
        public TabItem FsiOperationDtos { get { return fsi_operation_dtos; } }
        public TabItem Result { get { return result; } }
        public TabItem Judge_result_detail_dtos { get { return judge_result_detail_dtos; } }
    }
}
