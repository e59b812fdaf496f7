using System.Collections.Generic;
using System.Windows;
using RenneZa.Common.Fragments;
using RenneZa.His.MenZhen.ViewModel;
using RenneZa.His.Models;
using RenneZa.His.Models.Db;
using RenneZa.His.Models.Model;

namespace RenneZa.His.MenZhen.Fragments
{
    /// <summary>
    /// Members of the doctor workstation page that its view model uses and the page's pieces don't declare, written
    /// from their uses.
    /// </summary>
    public partial class DoctorWorkstationFragment
    {
        /// <summary>The visit taken over from the visit SDK: its orders, diagnoses, vital signs and the SDK's ciphertexts.</summary>
        internal ShouJuInfo ShouJu { get; } = new ShouJuInfo();

        /// <summary>The consultation view of the report tab: the patient it shows and its page.</summary>
        internal ConsultationViewModel ConsultationVM { get; } = new ConsultationViewModel();

        /// <summary>Selected tab of the patient lists (0 waiting, 1 in visit, 2 visit ended).</summary>
        internal int SelMainTabControlIndex
        {
            get => SelMainTabControl.SelectedIndex;
            set => SelMainTabControl.SelectedIndex = value;
        }

        /// <summary>Selected tab of the work area (orders, case record, records, ...).</summary>
        internal int MainTabControlIndex
        {
            get => MainTabControl.SelectedIndex;
            set => MainTabControl.SelectedIndex = value;
        }

        /// <summary>
        /// Closes the pages pushed on the stack; top climbs parent levels as FragmentStackPush's does (0 this page, a
        /// negative value the outermost parent).
        /// </summary>
        internal void FragmentStackClear(int top = -1)
        {
            Fragment target = this;
            for (int level = top; level != 0 && target.ParentFragment != null; level = level > 0 ? level - 1 : level)
            {
                target = target.ParentFragment;
            }
            while (target.FragmentStackPop())
            {
            }
        }

        /// <summary>Shows the chosen visit's patient in the order entry, the case record, the health guide and the LIS, PACS and ECG result tabs.</summary>
        internal void InitSickInfo(dynamic patientInfo)
        {
            SetPatientInfo(patientInfo);
            _ = LoadBingLiRec(patientInfo);
            LoadHealthGuideRec(patientInfo);
            _ = LoadLis(patientInfo);
            _ = LoadPacs(patientInfo);
            _ = LoadEcg(patientInfo);
        }

        /// <summary>
        /// The order entry's template import ("协定方导入"): opens the order template window with the current orders and
        /// fee lines, which join the template chosen there (to be saved into it); the orders ticked there and imported
        /// go into the order entry (its ImportTemplateAction).
        /// </summary>
        private void OpenYzTemplateWindow(List<MzYzRecViewModel> yzList, List<MzYzCostRecViewModel> yzfyList)
        {
            var window = new DoctorWorkstation.MenZhenYiZhuMuBanWindow { ImportTemplate = YzControl.Model.ImportTemplateAction, HandedYzList = yzList, HandedYzfyList = yzfyList };
            window.HidEditFunction(false);
            FragmentStackPush(new FragmentHolder(window), -1);
        }

        /// <summary>Saves the case record (the record control's save), as its save button does.</summary>
        internal void BtnSaveClick(object sender, RoutedEventArgs e)
        {
            MzBingLi.Model.OnSaveClick();
        }
    }

    /// <summary>The visit taken over from the visit SDK, as the visit load fills it.</summary>
    internal class ShouJuInfo
    {
        public ShouJuInfo()
        {
            JiuZhenPatientInfo = new JiuZhenPatientInfoHolder();
            digRecordVM = new DiagRecordList();
            JiuZhenPatientVm = new JiuZhenVitalSigns();
        }

        /// <summary>The visit's orders as the SDK gave them.</summary>
        public List<MzYzRecViewModel> YzList { get; private set; } = new List<MzYzRecViewModel>();

        public MzJzRec SelectedJiuZhenItem { get; set; }
        public MzJzRec jzInfo { get; set; }

        public JiuZhenPatientInfoHolder JiuZhenPatientInfo { get; }
        public DiagRecordList digRecordVM { get; }
        public JiuZhenVitalSigns JiuZhenPatientVm { get; }

        public string yz_ciphertext { get; set; }
        public string di_ciphertext { get; set; }
        public string yz_check_val { get; set; }

        /// <summary>Takes the visit and its orders.</summary>
        public void Init(List<MzYzRecViewModel> yzList, MzJzRec visit)
        {
            YzList = yzList ?? new List<MzYzRecViewModel>();
            jzInfo = visit;
        }

        internal class JiuZhenPatientInfoHolder
        {
            /// <summary>The visit whose orders these are.</summary>
            public ShouJuInfo DoctorAdvice { get; set; }
        }

        internal class DiagRecordList
        {
            public List<MzDiagRecord> TheLstData { get; set; }
        }

        internal class JiuZhenVitalSigns
        {
            public decimal temperature { get; set; }
            public decimal weight { get; set; }
            public string SF { get; set; }
            public string ZL { get; set; }
            public string ZS { get; set; }
        }
    }

    /// <summary>The consultation view of the report tab.</summary>
    internal class ConsultationViewModel
    {
        public dynamic Patient { get; set; }

        /// <summary>Page of the consultation view shown.</summary>
        public int SelIndex { get; private set; }

        public void changeSelIndex(int index)
        {
            SelIndex = index;
        }
    }
}
