/*
 * Imports an outpatient admission application into the inpatient registration form. If a patient
 * name is already entered, the user must confirm first, because the import replaces the form's
 * data. A modal list dialog sharing this view model's Domain supplies the selected record. On
 * confirmation the form is reset with NewInfo and the record's fields are copied in, and any
 * exception is reported through ShowErrorMsg.
 */
using System;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.ZhuYuan.Fragments.PatientInfo;
using RenneZa.Emr.Main.Fragments.BingLiSystemSettings;
using RenneZa.Emr.Main.Fragments;
using RenneZa.Common.Constant;

namespace RenneZa.His.ZhuYuan.Fragments
{
    public partial class ZhuYuanDengJiFragmentVM : ModalViewModel
    {
        /// <summary>
        /// 导入门诊
        /// </summary>
        private void MenZhenRuYuan()
        {
            if (!string.IsNullOrEmpty(PatientName))
            {
                var dialogResult = WdWinUtils.AskYesNo(HisResources.DE5F7D87, HisResources.C9480854);
                if (dialogResult != System.Windows.MessageBoxResult.Yes)
                {
                    return;
                }
            }
            try
            {


                // The list model gets this view model's Domain and must be initialised before the
                // dialog is shown.
                var view = new MenZhenRuYuanShenQingListFgm() { Model = { Domain = Domain } };
                view.Model.Init();
                var dialog = new FragmentDialog(view);
                if (dialog.ShowDialog() == true)
                {
                    var selectedDataItem = view.Model.SelectedDataItem;
                    // NewInfo runs before the copies, so the imported values are written after
                    // whatever it sets.
                    NewInfo();

                    YiBaoNo = selectedDataItem.YbNo;
                    PatientName = selectedDataItem.PatientName;
                    IDNumber = selectedDataItem.DocNo;
                    BirthDay = selectedDataItem.BirthDt;
                    Address = selectedDataItem.Address;
                    OccupationId = selectedDataItem.OccupationCode;
                    EmployerOrganizationAddress = selectedDataItem.Address;
                    ParticipantName = selectedDataItem.Linkman;
                    ParticipantTelecom = selectedDataItem.Phone;
                    RuYuanZhenDuanCode = selectedDataItem.DisDiagnosisIcdCode;
                    RuYuanZhenDuan = selectedDataItem.DisDiagnosisName;
                    OtherZhenDuan = selectedDataItem.DisOtherDiagnosisName;
                    OtherZhenDuanId = selectedDataItem.DisOtherDiagnosisIcdCode;
                    MenZhenDoctorId = selectedDataItem.MenZhenDr;
                    // Uses the mapped doctor from Domain.DoctorMapLong when the id is present and
                    // known. Otherwise it uses the id's own text (id 42 not in the map gives
                    // "42"), or null when there is no id.
                    MenZhenDoctor = MenZhenDoctorId.HasValue && Domain.DoctorMapLong.ContainsKey(MenZhenDoctorId) ? Domain.DoctorMapLong[MenZhenDoctorId].ToString() : MenZhenDoctorId?.ToString();
                    RuYuanKeShi = selectedDataItem.RuYuanKeShiId?.ToString();
                    DengJiSource = 1;
                    DengJiSourceCode = selectedDataItem.OpNo;
                    Sex = selectedDataItem.SexCode;
                    MaritalStatus = selectedDataItem.MaritalStatusCode;
                    IdNoType = selectedDataItem.DocTypeCode;


                    // Appending "" turns the code into a string for int.Parse, so an empty or
                    // non-numeric code throws a FormatException that the catch below reports.
                    dynamic patientCostTypeCode = PatientCostTypeChanged(0, int.Parse(selectedDataItem.PatientCostTypeCode + ""));

                    // The flag is false only while PatientCostType is assigned and is set back to
                    // true afterwards.
                    IsFromPatientCostType = false;
                    PatientCostType = patientCostTypeCode;
                    IsFromPatientCostType = true;
                }
            }
            catch (Exception ex)
            {
                ShowErrorMsg(HisResources.ADEE115E + ex.Message, IconType.Error);
            }
        }
    }
}
