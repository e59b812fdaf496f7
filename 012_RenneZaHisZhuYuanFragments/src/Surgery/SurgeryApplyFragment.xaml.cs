/*
 * Shows a modal surgery application view; each constructor first stamps the Model with a fixed
 * module id and a back-reference to this view, then optionally loads a patient and an existing
 * application.
 */
using System.Windows;
using RenneZa.Common.Fragments;
using RenneZa.His.Models.Db;
using RenneZa.His.Models.View;

namespace RenneZa.His.ZhuYuan.Fragments.Surgery {
    /// <summary>
    /// SurgeryApplyFragment.xaml 的交互逻辑
    /// </summary>
    public partial class SurgeryApplyFragment : FragmentModal {
        public static int MODULE_ID;
        static SurgeryApplyFragment() {
            MODULE_ID = 901020;
        }

        public SurgeryApplyFragment() {
            InitializeComponent();
            // Both parameterized constructors chain here, so the Model is wired before InitData
            // runs.
            Model.ModuleId = MODULE_ID;
            Model.Fragment = this;
        }

        public SurgeryApplyFragment(ZhuYuanRegisterInfo patient) : this() {
            // IsApply is set even when patient is null; only loading is skipped.
            Model.IsApply = true;
            if (patient != null) {
                Model.InitData(patient);
            }
        }

        public SurgeryApplyFragment(ZhuYuanRegisterInfo patient, ZySurgeryApply surgeryApply) : this() {
            Model.IsApply = true;
            // Both arguments must be non-null, otherwise the Model keeps its defaults.
            if (patient != null && surgeryApply!=null) {
                Model.InitData(patient, surgeryApply);
            }
        }

        /// <summary>
        /// Reloads data into an existing instance without changing IsApply.
        /// </summary>
        public void ViewApplyInfo(ZhuYuanRegisterInfo patient, ZySurgeryApply surgeryApply) {
            if (patient != null && surgeryApply != null) {
                Model.InitData(patient, surgeryApply);
            }
        }
    }
}
