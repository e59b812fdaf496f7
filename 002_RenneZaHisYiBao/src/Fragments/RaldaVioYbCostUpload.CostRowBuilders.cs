/*
 * Turns surgery records, diagnoses and cost properties into medical-insurance upload data:
 * surgeries become YBSurgery objects and diagnoses become YBDiagnosis entries, while diagnosis and
 * surgery DataTable rows are filled separately. Doctor and anesthetist job codes are resolved by
 * exact name match against a cached doctor list through DoctorMatcher. Call order matters: the
 * first surgery added is marked main and the first diagnosis added gets type "1". The first
 * surgery row also gets special values in two looked-up columns, because counters and flags
 * advance with each call.
 */
using System;
using System.Collections.Generic;
using System.Data;
using RenneZa.His.YiBao.Model;
using RenneZa.His.Common.HisCache;
using RenneZa.His.Models.Db;
using RenneZa.Emr.Models.Model;

namespace RenneZa.His.YiBao.Fragments
{
    public partial class RaldaVioYbCostUpload : IUploadYbCostDetailInterface
    {
        /// <summary>
        /// 生成上传手术信息
        /// </summary>
        private sealed partial class CostBuildState
        {
            /// <summary>
            /// The insurance code and name replace the local ones only when non-empty. The type is
            /// "1" while isMainSurgery is set, otherwise "2".
            /// </summary>
            internal void AddSurgery(PatientSurgeryRecModel s)
            {
                // The matcher holds this record so its methods can serve as List.Find predicates
                // over the cached doctors.
                DoctorMatcher matcher = new DoctorMatcher();
                matcher.Record = s;
                YBSurgery surgery = new YBSurgery();
                surgery.Id = s.Id.ToString();
                surgery.Code = !string.IsNullOrEmpty(s.YbCode) ? s.YbCode : s.Code;
                surgery.Name = !string.IsNullOrEmpty(s.YbName) ? s.YbName : s.Name;
                surgery.Date = s.SurgeryDate;
                surgery.Type = isMainSurgery ? "1" : "2";
                surgery.DoctorName = s.Doctor;
                // A null list or no name match leaves DoctorId unset; Find takes the first doctor
                // whose name matches.
                CachedDoctor doctor = hospDoctorList?.Find(matcher.MatchesDoctorName);
                if (doctor != null)
                {
                    surgery.DoctorId = doctor.JobCode;
                }
                surgery.AnesthesiaType = s.AnesthesiaType;
                surgery.AnesthesiaDoctorName = s.AnesthesiaDoctor;
                doctor = hospDoctorList?.Find(matcher.MatchesAnesthesiaDoctorName);
                if (doctor != null)
                {
                    surgery.AnesthesiaDoctorId = doctor.JobCode;
                }
                surgery.Begin = s.SgrBegin;
                surgery.End = s.SgrEnd;
                surgery.AnesthesiaBegin = s.AnesthesiaBegin;
                surgery.AnesthesiaEnd = s.AnesthesiaEnd;
                surgeries.Add(surgery);
                // Clearing the flag makes every later surgery a secondary one ("2") unless the
                // flag is set again elsewhere.
                isMainSurgery = false;
            }
        }

        /// <summary>
        /// 按姓名匹配手术医生、麻醉医生
        /// </summary>
        private sealed class DoctorMatcher
        {
            /// <summary>
            /// Must be assigned before either predicate runs, since both read it.
            /// </summary>
            public PatientSurgeryRecModel Record;

            internal bool MatchesDoctorName(CachedDoctor d)
            {
                // Exact, case-sensitive comparison; a cached doctor with a null Name would throw
                // here.
                return d.Name.Equals(Record.Doctor);
            }

            internal bool MatchesAnesthesiaDoctorName(CachedDoctor d)
            {
                return d.Name.Equals(Record.AnesthesiaDoctor);
            }
        }

        /// <summary>
        /// Both fields must be assigned before use; the methods write into them.
        /// </summary>
        private sealed class CostUploadContext
        {
            public Dictionary<string, string> ybCostProperties;
            public YBUploadCostDetail detail;

            internal void AddCostProperty(YbMzJsxx02 p)
            {
                // The indexer overwrites, so a duplicate code keeps the last value seen.
                ybCostProperties[p.Code] = p.ValueCode;
            }

            internal void AddDiagnosis(object diag)
            {
                dynamic item = diag;
                // Diagnoses whose code starts with this prefix are skipped entirely.
                if (!((string)item.ICDDiagnoseCode).StartsWith("院感医院"))
                {
                    YBDiagnosis fy = new YBDiagnosis();
                    // The type depends on what detail.Diagnoses already holds, so the first
                    // diagnosis stored is "1" and each later one is "2".
                    fy.Type = detail.Diagnoses.Count == 0 ? "1" : "2";
                    fy.ICDCode = (string)item.ICDDiagnoseCode;
                    fy.Name = (string)item.DianoseDesc;
                    fy.InStatus = "1";
                    detail.Diagnoses.Add(fy);
                }
            }
        }

        private sealed class PropertyCollector
        {
            public Dictionary<string, string> ybCostProperties;

            internal void CollectCostProperty(YbMzJsxx02 p)
            {
                ybCostProperties[p.Code] = p.ValueCode;
            }
        }

        private sealed partial class CostRowBuilder
        {
            public DataTable mzDiagnosis;
            public DataTable surgeries;
            public int RowIndex;
            public DataTable cost;

            /// <summary>
            /// Members are read through dynamic binding, so a missing member fails only at runtime.
            /// </summary>
            internal void FillDiagnosisRow(object c)
            {
                dynamic item = c;
                DataRow dr = mzDiagnosis.NewRow();
                dr["DIAGNOSIS"] = item.DianoseDesc;
                dr["ICD_CODE"] = item.ICDDiagnoseCode;
                dr["ICD_NAME"] = item.ICDDiagnoseName;
                dr["DIET_FLAG"] = item.DiagnoseType;
                mzDiagnosis.Rows.Add(dr);
            }

            internal void FillSurgeryRow(YBSurgery s)
            {
                // The format string is fetched by key and reused for both time ranges below.
                string dateFormat = StringTable.StringLookup.Lookup(121272);
                DataRow dr = surgeries.NewRow();
                dr["OPER_TYPE"] = s.Type; //1为主手术2为孪生手术
                dr["OPER_NAME"] = s.Name; //手术名称
                dr["OPER_CODE"] = s.Code; //手术编码
                dr["OPER_DATE"] = s.Date; //手术日期
                dr["OPER_LEVEL"] = s.AnesthesiaType; //手术级别
                dr["OPERATOR"] = s.DoctorName; //手术医生姓名
                dr["OPERATOR_ID"] = s.DoctorId; //手术医生编码
                dr["ANAS_DOCNAME"] = s.AnesthesiaDoctorName; //麻醉医生姓名
                dr["ANAS_DOCID"] = s.AnesthesiaDoctorId; //麻醉医生编码
                // For the first row (RowIndex 0) this column gets a fixed looked-up value. Each
                // later row gets a looked-up prefix plus the index, e.g. RowIndex 2 gives prefix +
                // "2".
                dr[StringTable.StringLookup.Lookup(438200)] = RowIndex == 0
                    ? StringTable.StringLookup.Lookup(438246)
                    : StringTable.StringLookup.Lookup(438224) + RowIndex.ToString();
                dr[StringTable.StringLookup.Lookup(438268)] = RowIndex == 0
                    ? StringTable.StringLookup.Lookup(438314)
                    : StringTable.StringLookup.Lookup(438292) + RowIndex.ToString();
                //用时 开始到结束时间
                dr["TIME_COST"] = s.Begin == null || s.End == null
                    ? ""
                    : s.Begin?.ToString(dateFormat) + "~~" + s.End?.ToString(dateFormat);
                //麻醉时长
                dr["ANAS_COST"] = s.AnesthesiaBegin == null || s.AnesthesiaEnd == null
                    ? ""
                    : s.AnesthesiaBegin?.ToString(dateFormat) + "~~" + s.AnesthesiaEnd?.ToString(dateFormat);
                // TIME_COST and ANAS_COST stay empty unless both ends are present; otherwise they
                // read "begin~~end".
                surgeries.Rows.Add(dr);
                // Incremented only after the row is added, so the next row is numbered one higher.
                RowIndex++;
            }
        }
    }
}
