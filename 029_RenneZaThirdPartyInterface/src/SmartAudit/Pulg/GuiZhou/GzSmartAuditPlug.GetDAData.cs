/*
 * Builds one DAData audit request from a patient, a visit, a fee-detail list and a diagnosis list,
 * all passed as dynamic, so member names are bound only at runtime. The request holds one patient
 * with one encounter, and that encounter carries the diagnoses, the orders built by GetMzOrderDtos
 * and the fee totals. The mzOrZy flag picks how diagnoses are read: 1 treats the list as
 * MzDiagRecord items and numbers them, and any other value copies each item's own fields. Facility
 * identity comes from His.Common.His.his, and doctor and department codes come from HisUtils
 * lookups.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.His.Models.Db;
using RenneZa.ThirdParty.Api.Busi.MSISS.Domain;
using RenneZa.ThirdParty.Interface.SmartAudit.Interface;

namespace RenneZa.ThirdParty.Interface.SmartAudit.Pulg.GuiZhou
{
    public partial class GzSmartAuditPlug : SmartAuditBase
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private DAData GetDAData(dynamic ybPatientInfo, dynamic jiuZhenInfo, dynamic dateilLst, dynamic diagRecLst, string trigScen, int mzOrZy=1 )
	{
		var paData = new DAData();
		{
			paData.SysCode = sysCode;
			paData.TtrigScen = trigScen;
			paData.TaskId = GetTaskID();
			var patientDtos = new List<DAPatientInfo>();
			var patien = new DAPatientInfo();
			{
				patien.PatnId = ybPatientInfo.PatientCode;
				patien.PatnName = ybPatientInfo.PatientName;
				patien.Gend = NumberUtil.ToInt(ybPatientInfo.Sex).ToString();
				patien.Brdy = DateTimeUtil.GetDateTime(ybPatientInfo.BirthDate).ToString(DateTimeUtil.DateFormatShort);
				patien.PoolArea = ybPatientInfo.Address;
				patien.CurrMdtrtId = jiuZhenInfo.OutPatientNo;
				var fsiEncounterDtos = new List<DAFsiEncounter>();
				var fsiEncounter = new DAFsiEncounter();
                {
                    fsiEncounter.MdtrtId = jiuZhenInfo.OutPatientNo;
                    fsiEncounter.MedinsId=His.Common.His.his.PointOrgCode;
                    fsiEncounter.MedinsName= His.Common.His.his.PointOrgName;
                    fsiEncounter.MedinsAdmdvs=His.Common.His.his.YBCenterCode;
                    // A type value of "企业" is sent as code "06", and any other value passes
                    // through unchanged.
                    fsiEncounter.MedinsType= His.Common.His.his.MedinsTypeValue == "企业" ? "06"
                        : His.Common.His.his.MedinsTypeValue;
                    fsiEncounter.MedinsLv = GetMedinsLv();
                    fsiEncounter.WardareaCodg = jiuZhenInfo.PointOrgCode;
					fsiEncounter.WardNo = jiuZhenInfo.DepartWardCode;
					fsiEncounter.BedNo = jiuZhenInfo.BedNo;
					fsiEncounter.AdmDate =  DateTimeUtil.GetDateTime(jiuZhenInfo.AdmissionTime).ToString(DateTimeUtil.DateFormatLong);
					fsiEncounter.DscgDate =  DateTimeUtil.GetDateTime(jiuZhenInfo.DischargeTime).ToString(DateTimeUtil.DateFormatLong);
					fsiEncounter.DscgMainDiseCodg = jiuZhenInfo.MainDoseCode;
					fsiEncounter.DscgMainDiseName = jiuZhenInfo.MainDoseName;
					var fsiDiagnoseDtos = new List<DAFsiDiagnose>();
					if(mzOrZy==1)
					{
						// Numbering starts at 1 and follows list order, so three records get
						// DiseId values 1, 2 and 3 whatever their Ord values are.
						var i = 1;
						// The loop casts each item to MzDiagRecord, so an item of any other
						// runtime type throws InvalidCastException.
						foreach (MzDiagRecord diagRec in diagRecLst) {

							var fsiDiagnose = new DAFsiDiagnose();
							fsiDiagnose.DiseId = i.ToString();
							fsiDiagnose.InoutDiseType = "1";
							// Only a record whose Ord prints as "1" is the main diagnosis, so Ord
							// 2 gives "0".
							fsiDiagnose.MaindiseFlag = "1".Equals(diagRec.Ord.ToString() ?? "") ? "1" : "0";
							fsiDiagnose.DiasSrtNo = diagRec.Ord.ToString();
							fsiDiagnose.DiseCodg = diagRec.Icd;
							fsiDiagnose.DiseName = diagRec.IcdName;
							// These records carry no date of their own, so each one takes the
							// visit's admission time.
							fsiDiagnose.DiseDate =  DateTimeUtil.GetDateTime(jiuZhenInfo.AdmissionTime).ToString(DateTimeUtil.DateFormatLong);
							fsiDiagnoseDtos.Add(fsiDiagnose);
							i++;
						}
					}
					else
					{
						// Each diag is dynamic, so an item lacking one of these members fails with
						// a runtime binder error, not at compile time.
						foreach (var diag in diagRecLst)
						{
							var fsiDiagnose = new DAFsiDiagnose();
							fsiDiagnose.DiseId = diag.DiseId;
							fsiDiagnose.InoutDiseType = diag.InoutDiseType;
							fsiDiagnose.MaindiseFlag = diag.MaindiseFlag;
							fsiDiagnose.DiasSrtNo = diag.DiasSrtNo;
							fsiDiagnose.DiseCodg = diag.DiseCodg;
							fsiDiagnose.DiseName = diag.DiseName;
							fsiDiagnose.DiseDate =  DateTimeUtil.GetDateTime(diag.DiseDate).ToString(DateTimeUtil.DateFormatLong);
							fsiDiagnoseDtos.Add(fsiDiagnose);
						}
					}
					fsiEncounter.FsiDiagnoseDtos = fsiDiagnoseDtos;
					// A null id is passed to the lookup as null, not as an empty string.
					fsiEncounter.DrCodg = HisUtils.FindJobNumberById(jiuZhenInfo.DoctorId?.ToString());
					fsiEncounter.AdmDeptCodg = HisUtils.FindDeptYBCodeById(jiuZhenInfo.AdmDeptId?.ToString());
					fsiEncounter.AdmDeptName = HisUtils.FindDeptNameById(jiuZhenInfo.AdmDeptId?.ToString());

                    fsiEncounter.DscgDeptCodg = HisUtils.FindDeptYBCodeById(jiuZhenInfo.DeptId?.ToString());
                    fsiEncounter.DscgDeptName = HisUtils.FindDeptNameById(jiuZhenInfo.DeptId?.ToString());

                    fsiEncounter.MedMdtrtType = jiuZhenInfo.OutPatientType;
                    fsiEncounter.MedType = jiuZhenInfo.PatientTypeValue;
					fsiEncounter.FsiOrderDtos = GetMzOrderDtos(dateilLst);
					fsiEncounter.MatnStas = jiuZhenInfo.PregnancyTerm;
					// dateilLst must really be a List<dynamic>, and each Amount must cast to
					// decimal. For example, amounts 12.5 and 7.5 give "20.0", and an empty list
					// gives "0".
					fsiEncounter.MedfeeSumamt = ((List<dynamic>)dateilLst).Select(p => (decimal)p.Amount).Sum(p => p).ToString();
					fsiEncounter.OwnpayAmt = "0";
					fsiEncounter.SelfpayAmt = "0";
					fsiEncounter.AcctPayamt = "0";
					fsiEncounter.MaAmt = "0";
					fsiEncounter.SetlTotlNum = NumberUtil.ToInt(jiuZhenInfo.SetlTotlNum).ToString();

					fsiEncounter.InsuType =GetInsuType(ybPatientInfo.PatientInsuranceType);
					// The fund payment is set to the whole fee total, which matches the four other
					// amounts above being fixed at "0".
					fsiEncounter.HifpPayAmt = fsiEncounter.MedfeeSumamt;
					fsiEncounter.ReimFlag =jiuZhenInfo.ChargeType;
					// Concatenating with "" turns a null into "", so only a value whose text is
					// exactly "0" yields "0", and null or anything else yields "1".
					fsiEncounter.OutSetlFlag = string.Equals(ybPatientInfo.IsOutTowSettle + "", "0") ? "0" : "1";
					fsiEncounter.FsiOperationDtos =new List<DAFsiOperation>();
				}
				fsiEncounterDtos.Add(fsiEncounter);
				patien.FsiEncounterDtos = fsiEncounterDtos;
			}
			patientDtos.Add(patien);
			paData.PatientDtos = patientDtos;
			// The request goes out with empty rule and operation lists rather than null ones.
			paData.RuleIds = new List<DARuleIds>();
		}
		return paData;
	}
    }
}
