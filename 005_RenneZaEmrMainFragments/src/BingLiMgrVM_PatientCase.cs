/*
 * Opens one patient's case documents by code, switching the patient tree to single-patient mode
 * and reloading it.
 */
using System.Windows;
using System.Windows.Controls;
using RenneZa.Common.Fragments;
using RenneZa.Emr.Main.Fragments.BingLi;
using RenneZa.Emr.Main.Fragments.BingLiSystemSettings;
using RenneZa.Emr.Main.Fragments.HuanZhe;
using RenneZa.Emr.Main.Fragments.QualityControl;
using RenneZa.His.Common;
using RenneZa.Emr.Main.Constant;
using RenneZa.Api.V2.Emr.Api;

namespace RenneZa.Emr.Main.Fragments
{
    public partial class BingLiMgrVM : ModalViewModel
    {
        public void OpenPatientCaseDoc(string patientCode)
        {
            // Mode and code are set before LoadData so the reload runs with them.
            HuanZheMgrVM.IsPatientMode = true;
            HuanZheMgrVM.PatientCode = patientCode;
            HuanZheMgrVM.LoadData();
        }
    }
}
