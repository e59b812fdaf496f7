/*
 * Sets up the admission dialog: it tags the dialog's model with its module id and links the
 * patient view and diagnosis panel into that model, so diagnoses added in the panel reach the
 * model's handler.
 */
using RenneZa.Common.Fragments;
using RenneZa.Common.Model.View;
using RenneZa.His.Common;
using RenneZa.His.Models;
using System.Windows.Threading;
using RenneZa.Emr.Main.Fragments.BingLi;
using RenneZa.Common;
using RenneZa.Emr.Models.InHospital;

namespace RenneZa.His.ZhuYuan.Fragments.PatientInfo
{
    /// <summary>
    /// PatientRuKeFgm the interaction logic.
    /// </summary>
    public partial class PatientRuKeFgm2 : DialogFragmentModal
    {
        /// <summary>
        /// PatientRuKeFgm id in "Module" table.
        /// </summary>
        public static int MODULE_ID = 802004;

        /// <summary>
        /// Initialize a PatientRuKeFgm.
        /// </summary>
        public PatientRuKeFgm2() : base()
        {
            // Must run first, because PatientVM and zdPanel are created from the markup here.
            InitializeComponent();

            this.Model.ModuleId = MODULE_ID;

            this.Model.PatientVM = this.PatientVM.Model;
            this.Model.ZhenDuanVM = this.zdPanel.ViewModel;
            this.Model.ZhenDuanVM.DefaultTreatmentEffectCode = BianYiQiDictionary.TreatmentEffect.Cure;//t_code_list 医疗效果
            // Each diagnosis added in the panel now calls the model's OnAddZhenDuan.
            this.Model.ZhenDuanVM.OnAddZhenDuanEvent += this.Model.OnAddZhenDuan;
        }


    }
}
