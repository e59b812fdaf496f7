/*
 * Assembles one insurance inpatient object for an admission number by reading the registration
 * record first and copying its fields, then filling in the parts that need further lookups.
 * Department and doctor names come from the maps on the passed domain. Those further lookups run
 * in order: cost totals, stored property groups, general and admission diagnosis lists, and
 * settlement info. Each of these adds to the same object, and the object is returned. Only the
 * settlement lookup is wrapped, so a failure there still returns the patient, while a failure in
 * any earlier call propagates to the caller.
 */
using System;
using System.Collections.Generic;
using RenneZa.His.Common;
using RenneZa.His.Models.Db;
using RenneZa.His.YiBao.Model;
using RenneZa.His.ZhuYuan.Fragments.Cost;
using RenneZa.Api.V2.Emr.Api;
using RenneZa.Emr.Models.Db;
using RenneZa.Api.V2.His.Api;
using Newtonsoft.Json;
using RenneZa.His.Models.Model;

namespace RenneZa.His.ZhuYuan.Api
{
    public class ZhuYuanCostApi
    {
        public async static System.Threading.Tasks.Task<YBZhuYuanPatient> BuildYBPatientWithProperty(CostDomain domain, String zhuYuanNo)
        {
            // The result is dereferenced on the following lines without a null check, so the
            // registration record must exist for this admission number.
            var zy = await ZyRegisterInfoApi.GetModel(RenneZa.His.Common.His.his.HospitalCode, zhuYuanNo);
            var ybPatient = new YBZhuYuanPatient
            {
                PatientName = zy.Name,
                IDNumber = zy.IdNo,
                ZhuYuanNo = zy.RegisterId,
                ZyCode = zy.ZyCode,
                RuYuanDateTime = zy.EnterTime,
                RuYuanZhenDuanCode = zy.EnterDiagCode,
                RuYuanZhenDuan = zy.EnterDiagName,
                BedNo = zy.BedNo,
            };

            // Falls back to an empty string when the admission department id is empty or missing
            // from the domain's department map; the same rule is applied to the discharge
            // department below.
            ybPatient.RuYuanKeShiName = !string.IsNullOrEmpty(zy.EnterDeptId) && domain.KeShiMap.ContainsKey(zy.EnterDeptId) ? domain.KeShiMap[zy.EnterDeptId].ToString() : "";

            // A missing medical type code leaves the cost type null, because default here is the
            // default of string.
            ybPatient.PatientCostType = zy.MedicalTypeCode.HasValue ? zy.MedicalTypeCode.GetValueOrDefault().ToString() : default;


            ybPatient.YiBaoPatientId = zy.PersonCode;
            ybPatient.YiBaoId = zy.YbRegisterCode;
            ybPatient.ChuYuanStatus = zy.LeaveStatus;
            // An open admission with no leave time is given the current time as its discharge
            // date.
            ybPatient.ChuYuanDate = zy.LeaveTime == null ? DateTime.Now : zy.LeaveTime.GetValueOrDefault();
            ybPatient.Cost2 = zy.NoPayMoney;
            ybPatient.ChuYuanZhenDuan = zy.LeaveDiagName;
            ybPatient.ChuYuanZhenDuanCode = zy.LeaveDiagCode;

            ybPatient.ZhuYuanDoctorId = zy.ZyDoctorId?.ToString();
            // The doctor id is converted to a string to match the map's keys; a null id or unknown
            // doctor yields an empty name.
            ybPatient.ZhuYuanDoctor = zy.ZyDoctorId != null && domain.DoctorMap.ContainsKey(zy.ZyDoctorId.ToString()) ? domain.DoctorMap[zy.ZyDoctorId.ToString()].ToString() : "";

            ybPatient.RuYuanKeShi = zy.EnterDeptId;
            ybPatient.YiLiaoType = zy.YbRecordType;
            ybPatient.YiBaoNo = zy.YiLiaoIdNo;
            ybPatient.YBJieSuanId = zy.YbSettlementNo;
            ybPatient.PatientId = zy.Id.ToString();
            ybPatient.ZhuYuanSurgery = zy.SurgeryName;
            ybPatient.ZhuYuanSurgeryId = zy.SurgeryCode;
            ybPatient.BingQing = zy.BingQing;
            ybPatient.BingZhongCode = zy.BingZhongCode;
            ybPatient.BingZhongName = zy.BingZhongName;

            ybPatient.ShengYuNo = zy.ShengYuNo;
            ybPatient.ShengYuType = zy.ShengYuType;
            ybPatient.ShengYuSurgeryType = zy.ShengYuSurgeryType;

            // Nullable flags and counts from the record default to false and 0, so the patient
            // object never carries nulls for these fields.
            ybPatient.IsWanYu = zy.IsWanYu ?? false;
            ybPatient.ShengYuWeeks = zy.ShengYuWeeks ?? 0;
            ybPatient.ShengYuCount = zy.ShengYuCount ?? 0;
            ybPatient.ShengYuBabies = zy.ShengYuBabies ?? 0;

            ybPatient.IsShengYuZaoChan = zy.IsShengYuZaoChan ?? false;
            ybPatient.BingZhongType = zy.BingZhongType;

            ybPatient.RuYuanZhenDuanList = zy.RuYuanZhengDuan;
            ybPatient.BabyBirthDay = zy.ChildBirthTime;

            ybPatient.ChuYuanKeShiName = !string.IsNullOrEmpty(zy.LeaveDeptId) && domain.KeShiMap.ContainsKey(zy.LeaveDeptId) ? domain.KeShiMap[zy.LeaveDeptId].ToString() : "";
            ybPatient.ChuYuanKeShi = zy.LeaveDeptId;
            ybPatient.InsureType = zy.InsureType;
            ybPatient.InsuplcAdmdvs = zy.InsuplcAdmdvs;
            ybPatient.AreaType = zy.AreaType ?? 0;
            ybPatient.Sex = zy.Sex;
            ybPatient.BirthDay = zy.Birthday;

            // The patient's own phone is preferred, and the contact person's phone is used when it
            // is null or empty.
            ybPatient.ParticipantTelecom = !string.IsNullOrEmpty(zy.Telephone) ? zy.Telephone : zy.ContactsTel;
            ybPatient.ParticipantName = zy.Contacts;
            ybPatient.PsnType = zy.PsnType;

            // The totals are read as dynamic, so the member names and casts below are checked only
            // at run time; a missing member or incompatible value throws instead of failing to
            // compile.
            dynamic cost = await ZyPrescriptionDetailApi.GetPatientTotalCost(RenneZa.His.Common.His.his.HospitalCode, zhuYuanNo, 2);
            if (cost != null)
            {
                ybPatient.Cost = (decimal)cost.TSubTotal;
                ybPatient.minpacunt_drug_trac_cnt = (int)cost.TMinPackUnitDrugFee;
                ybPatient.mcs_trac_cnt = (int)cost.TMcsTracCnt;
            }

            var map = new Dictionary<string, YBPropertyGroup<YBProperty>>();
            // The stored properties are only looked up when MedicalTypeCode has a value, matching
            // PatientCostType above; otherwise the list stays null and the map stays empty.
            var ybTyScxxList = zy.MedicalTypeCode.HasValue ? await YbTyScxxApi.ListPatientYbProperties(RenneZa.His.Common.His.his.HospitalCode, ybPatient.ZhuYuanNo,
                zy.MedicalTypeCode.Value, ybPatient.YiBaoId) : null;
            // Groups the property rows by GroupId, and the first row seen for a group sets its Id
            // and Name. For example, two rows with GroupId "A" produce one group holding both
            // entries.
            ybTyScxxList?.ForEach(p =>
                {
                    if (!map.ContainsKey(p.GroupId))
                    {
                        map[p.GroupId] = new RenneZa.His.YiBao.Model.YBPropertyGroup<RenneZa.His.YiBao.Model.YBProperty>();
                        map[p.GroupId].Id = p.GroupId;
                        map[p.GroupId].Name = p.GroupName;
                    }
                    map[p.GroupId].Add(p.Code, p.Name, p.Value, p.IsShow.GetValueOrDefault(), p.ShowName, p.ValueCode);
                    
                });
            ybPatient.YBPropertyMap = map;

            // Rows whose GroupId equals the admission number are also copied onto the patient
            // through its indexer, keyed by Code with ValueCode as the value; these rows stay in
            // the map as well.
            ybTyScxxList?.FindAll(p => zhuYuanNo.Equals(p.GroupId))
                ?.ForEach(p =>
                {
                    ybPatient[p.Code] = p.ValueCode;
                });

            // The second argument selects the list: false fills DiagnosisList, and true, in the
            // call further down, fills RuYuanDiagnosisList.
            var diagnoses = await PatientDiagnosisRecApi.List(long.Parse(ybPatient.PatientId), false);
            ybPatient.DiagnosisList = new List<YBDiagnosis>();
            diagnoses.ForEach(zd => ybPatient.DiagnosisList.Add(new YBDiagnosis
            {
                Type = zd.Type,
                Name = zd.YbName,
                ICDCode = zd.YbCode,
                InStatus = zd.RuYuanStatus,
                DischargedStatus = zd.ChuYuanStatus,
                Date = (DateTime)zd.DiagDate,
            }));

            diagnoses = await PatientDiagnosisRecApi.List(long.Parse(ybPatient.PatientId), true);
            ybPatient.RuYuanDiagnosisList = new List<YBDiagnosis>();
            diagnoses.ForEach(zd => ybPatient.RuYuanDiagnosisList.Add(new YBDiagnosis
            {
                Type = zd.Type,
                Name = zd.YbName,
                ICDCode = zd.YbCode,
                InStatus = zd.RuYuanStatus,
                DischargedStatus = zd.ChuYuanStatus,
                Date = (DateTime)zd.DiagDate,
            }));
            /*
                * 如果是入院诊断为空 从诊断里获取
            */
            if (string.IsNullOrEmpty(ybPatient.RuYuanZhenDuanList) && diagnoses?.Count > 0)
            {
                // At this point diagnoses holds the raw records from the second query, so the JSON
                // is built from those records and not from the YBDiagnosis objects.
                ybPatient.RuYuanZhenDuanList = JsonConvert.SerializeObject(diagnoses);
            }


            // Settlement info is fetched last, and an exception is only printed. In that case
            // Jsxx01 and IsGongJi keep whatever values they already had.
            try
            {
                var jsxx01 = await PatientCostApi.GetYbzyjsxx01(RenneZa.His.Common.His.his.HospitalCode, ybPatient.ZhuYuanNo, ybPatient.YBJieSuanId);
                ybPatient.Jsxx01 = jsxx01;
                if (jsxx01 != null)
                {
                    // IsGongJi is true only when Rc17 is exactly "0"; a null Rc17 gives false.
                    ybPatient.IsGongJi = "0".Equals(jsxx01.Rc17);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }

            return ybPatient;
        }


    }
}
