/*
 * Fills a caller-supplied dictionary with a patient's itemised costs from the prescription detail
 * API, in two variants that call different cost-map endpoints and preset different fee keys. Each
 * method writes 0M under every fee key it knows, then overwrites entries from the returned rows,
 * so every preset key ends up holding a decimal even if the service did not report it. Both
 * methods write some shared keys such as OtherFee and CheckFee, so if they fill one dictionary,
 * the one awaited last decides those values.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using RenneZa.Api.V2.His.Api;
using RenneZa.Common;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;

namespace RenneZa.Emr.Main.Fragments.BingLi
{
    public partial class PatientBLHomeFgmVM : ModalViewModel
    {
        /// <summary>
        /// Awaits the N41 cost map for the patient at the current hospital code and merges it into
        /// detail in place, so the caller sees the changes.
        /// </summary>
        async Task GetPatientDayCostRP(string patientCode, IDictionary<string, object> detail) 
        {
            dynamic rp = await ZyPrescriptionDetailApi.FindPatientN41CostMap(RenneZa.His.Common.His.his.HospitalCode,
                patientCode);
            // The defaults are written only after the await, so if the API call throws, detail
            // keeps whatever it held before.
            detail["TreatmentFee"] = 0M;
            detail["OtherFee"] = 0M;
            detail["CheckFee"] = 0M;
            detail["LaboratoryFee"] = 0M;
            detail["RegistrationFee"] = 0M;
            detail["BloodFee"] = 0M;
            detail["BedsideFee"] = 0M;
            detail["WestMedicineCost"] = 0M;
            detail["HerbalMecicineCost"] = 0M;
            detail["AnestheticFee"] = 0M;
            detail["TestingFee"] = 0M;
            detail["TreatmentProjectFee"] = 0M;
            detail["DFTNutritionFee"] = 0M;
            detail["DFTMedicalConsumablesFee"] = 0M;
            detail["OTCCost"] = 0M;
            detail["TherapeuticClinicServicesFee"] = 0M;
            detail["BloodTransfusionServicesFee"] = 0M;
            detail["AdvancedTreatmentSetupInspectionFee"] = 0M;
            detail["SpecialInspectionFee"] = 0M;
            detail["DrugTypeFee"] = 0M;
            detail["ChemicalDrugCategoryCost"] = 0M;
            detail["AntibioticDrugCategoryCost"] = 0M;
            detail["ChineseHerbalMedicineCategoryCost"] = 0M;
            detail["ChinesePatentMedicineCategoryCost"] = 0M;
            detail["NutritionFee"] = 0M;
            detail["AnaestheticMedicineCategoryCost"] = 0M;
            detail["MedicalConsumablesFee"] = 0M;
            detail["OtherDrugCategoryCost"] = 0M;
            // rp is dynamic, so its enumeration and the FeeName and Cost members of each row are
            // bound at run time.
            foreach (var r in rp)
            {
                // Concatenating with "" turns Cost into text for decimal.Parse under the current
                // culture, so a Cost of 12.5 gives "12.5" and 12.5M replaces the 0M. A FeeName
                // outside the preset list adds a new key, a repeated FeeName keeps the last row's
                // value, and a null Cost gives "" and throws FormatException.
                detail[r.FeeName] = decimal.Parse(r.Cost + "");
            }
        }

        /// <summary>
        /// Does the same merge as the method above, but with the N42 cost map and a longer preset
        /// list that adds bed, nursing, surgical and anaesthesia fees.
        /// </summary>
        async Task GetPatientMonthCostRP(string patientCode, IDictionary<string, object> detail)
        {
            dynamic rp = await ZyPrescriptionDetailApi.FindPatientN42CostMap(RenneZa.His.Common.His.his.HospitalCode,
                patientCode);
            detail["BedFee"] = 0M;
            detail["NurseFee"] = 0M;
            detail["TreatmentItemFee"] = 0M;
            detail["OtherFee"] = 0M;
            detail["CheckFee"] = 0M;
            detail["LaboratoryFee"] = 0M;
            detail["RegistrationFee"] = 0M;
            detail["OperationManagementFee"] = 0M;
            detail["BedsideFee"] = 0M;
            detail["WestMedicineCost"] = 0M;
            detail["HerbalMecicineCost"] = 0M;
            detail["MaterialCost"] = 0M;
            detail["TestingFee"] = 0M;
            detail["DTFFee"] = 0M;
            detail["DFTNutritionFee"] = 0M;
            detail["DFTMedicalConsumablesFee"] = 0M;
            detail["DiagnosisTreatmentFee"] = 0M;
            detail["DTFDoctorFee"] = 0M;
            detail["DTFNurseFee"] = 0M;
            detail["DTFTechFee"] = 0M;
            detail["DFTAnesthesiaOperatingFee"] = 0M;
            detail["DFTAnesthesiaMonitoringFee"] = 0M;
            detail["DFTAnesthesiaRecoveryFee"] = 0M;
            detail["DTFDisposableMedicalSupplies"] = 0M;
            detail["RoutineHygieneNursingFee"] = 0M;
            detail["SpecialNursingFee"] = 0M;
            detail["BedsidePhysiotherapyFee"] = 0M;
            detail["TherapeuticClinicServicesFee"] = 0M;
            detail["BloodTransfusionServicesFee"] = 0M;
            detail["AdvancedTreatmentSetupInspectionFee"] = 0M;
            detail["SurgicalFee"] = 0M;
            detail["SpecialInspectionFee"] = 0M;
            detail["DrugTypeFee"] = 0M;
            detail["ChemicalDrugCategoryCost"] = 0M;
            detail["AntibioticDrugCategoryCost"] = 0M;
            detail["ChineseHerbalMedicineCategoryCost"] = 0M;
            detail["ChinesePatentMedicineCategoryCost"] = 0M;
            detail["BiologicalMedicineCategoryCost"] = 0M;
            detail["AnaestheticMedicineCategoryCost"] = 0M;
            detail["TestDrugsAndReagentsCategoryCost"] = 0M;
            detail["OtherDrugCategoryCost"] = 0M;
            foreach (var r in rp)
            {
                // Uses the same parsing and overwrite rules as the N41 loop above.
                detail[r.FeeName] = decimal.Parse(r.Cost + "");
            }
        }



    }

   
}
