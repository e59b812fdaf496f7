/*
 * Helpers for the admission, discharge and transfer view model: they build the query dictionary
 * for bed lookups, provide predicates for filtering beds, patients and doctors, and tally
 * condition and nursing-level counts into the shared Summery object. The open command either opens
 * a workstation tab for the selected Bed or falls back to YuRuYuan, depending on a module
 * parameter.
 */
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Emr.Main.Fragments.BingLi;
using RenneZa.Emr.Main.Fragments.BingLiSystemSettings;
using RenneZa.His.Common;
using RenneZa.His.Models.Model;
using RenneZa.His.ZhuYuan.Fragments.Cost;
using RenneZa.His.YiBao.Service;
using RenneZa.His.Models.Db;
using RenneZa.His.ZhuYuan.Fragments.PatientInfo;
using RenneZa.His.ZhuYuan.Model;
using RenneZa.His.YiBao.Fragments;
using RenneZa.His.Common.HisCache;
using RenneZa.Emr.Main;
using System;
using System.Collections.Generic;
using System.Windows;
using RenneZa.His.YaoFang.Service;
using RenneZa.His.YaoFang.Fragments;

namespace RenneZa.His.ZhuYuan.Fragments {
    public partial class RuChuZhuanKeMgrFragmentVM : ModalViewModel {
        /// <summary>
        /// With no patient code, the query filters by PatientNameKey and DoctorId; a patient code
        /// replaces both filters. For example, BuildQueryData(5) yields hospital_code, dept_id 5,
        /// sharebed, patientname and doctorId.
        /// </summary>
        private Dictionary<string, object> BuildQueryData(long deptId, string patientCode = null) {
            var data = new Dictionary<string, object> {
                { "hospital_code", RenneZa.His.Common.His.his.HospitalCode },
                { "dept_id", deptId },
                { "sharebed", IsShareBedEnable?"1":"0" }
            };
            if (string.IsNullOrEmpty(patientCode)) {
                data["patientname"] = PatientNameKey;
                data["doctorId"] = DoctorId;
            } else {
                data["patientcode"] = patientCode;
            }
            return data;
        }

        private void OnSearchCommand(object obj) {
            LoadData("");
        }

        private bool IsBedFilterMatched(BedPatientModel b) {
            // A bed matches only when BedFilter.Equals returns true for the bed's Status.
            return BedFilter.Equals(b.Status);
        }

        /// <summary>
        /// Counters are only incremented here, so the caller must reset Summery before recounting.
        /// Each patient adds at most one condition count and one nursing count, and values matching
        /// no literal are not counted.
        /// </summary>
        private void CountSummery(BedPatientModel p) {
            if ("危".Equals(p.BingQing)) {
                Summery.BingWei++;
            } else if ("急".Equals(p.BingQing)) {
                Summery.BingJi++;
            }
            if ("特护".Equals(p.NurseLevel)) {
                Summery.HuLiTe++;
            } else if ("I级护理".Equals(p.NurseLevel)) {
                Summery.HuLi1++;
            } else if ("II级护理".Equals(p.NurseLevel)) {
                Summery.HuLi2++;
            } else if ("III级护理".Equals(p.NurseLevel)) {
                Summery.HuLi3++;
            }
        }

        private void OnOpenCommand(object obj) {
            if (Bed == null || string.IsNullOrEmpty(Bed.RegisterId)) {
                ShowErrorMsg("该床位无病人");
                return;
            }
            // Only the value "1" opens the workstation; any other value goes to YuRuYuan.
            if ("1".Equals(HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_100173))) {
                WorkStationFragment workStation = WorkStationFragment.CreateWorkStation(Bed.RegisterId, out bool isExist);
                // A new tab is pushed only when the workstation is not already open, and its title
                // depends on IsDoctor.
                if (!isExist) {
                    Fragment.ParentFragment.FragmentPushTab(workStation, RenneZa.His.Common.His.his.IsDoctor ? "医嘱查看" : "护理记录", workStation.GetType().FullName);
                }
            } else {
                YuRuYuan();
            }
        }

        private bool IsEnteredToday(BedPatientModel p) {
            var now = DateTime.Now;
            now = now.Date;
            // A null EnterTime becomes DateTime.MinValue, so it never counts as today.
            return now.Equals(p.EnterTime.GetValueOrDefault().Date);
        }

        private bool IsLeftToday(ZyRegisterInfo p) {
            var now = DateTime.Now;
            now = now.Date;
            return now.Equals(p.LeaveTime.GetValueOrDefault().Date);
        }

        private bool IsEmptyBed(BedPatientModel b) {
            return b.IsEmptyBed;
        }

        private bool IsOccupiedBed(BedPatientModel b) {
            // This is not a pure predicate: an occupied bed that has a PatientId is deselected as
            // a side effect.
            if (b.Status == 1) {
                if (b.PatientId != null) {
                    b.IsSelected = false;
                }
            }
            return b.Status == 1;
        }

        private bool IsHeadDoctor(CachedDoctor d) {
            return d.IsHead == 1;
        }
    }
}
