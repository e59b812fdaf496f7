/*
 * Nested helpers of GzOrgYbCostUpload that turn cost items, grouped properties and patient
 * diagnoses into upload data. Each class exposes public fields that the caller must assign before
 * calling its methods. CostReportBuilder appends rows to a supplied DataTable, and UploadContext2
 * keeps only properties whose group matches the patient. DiagnosisCollector2 copies diagnosis
 * records into YBDiagnosis objects.
 */
using System;
using System.Collections.Generic;
using System.Data;
using RenneZa.His.YiBao;
using RenneZa.His.Models.Db;
using RenneZa.His.YiBao.Model;
using RenneZa.His.Common.HisCache;

namespace RenneZa.His.YiBao.Fragments
{
    public partial class GzOrgYbCostUpload : IUploadYbCostDetailInterface
    {
        private sealed class CostReportBuilder
        {
            public DataTable cost;

            /// <summary>
            /// Values are added by position, so the table's columns must follow this order; the
            /// second value is the CostMap entry for the code, or the code itself when it has none.
            /// </summary>
            internal void FillCostRow(dynamic s)
            {
                cost.Rows.Add(new object[]
                {
                    s.CostTypeCode,
                    !CostMap.ContainsKey(s.CostTypeCode) ? s.CostTypeCode : CostMap[s.CostTypeCode],
                    s.Name,
                    s.Spec,
                    s.Unit,
                    s.Price,
                    s.Amount
                });
            }
        }

        private sealed class CostMapEntry
        {
            public KeyValuePair<string, string> CostPair;

            internal bool HasCostKey(dynamic c)
            {
                // A default CostPair has a null Key, so the pair must be assigned before this
                // call.
                return CostPair.Key.Equals(c.CostTypeCode);
            }
        }

        private sealed partial class UploadContext2
        {
            public dynamic patient;
            public Dictionary<string, string> ybCostProperties;
            public List<CachedDoctor> hospDoctorList;

            internal bool MatchesGroup(YbZyJsxx02 p)
            {
                return patient.GroupId.Equals(p.GroupId);
            }

            internal void AddCostProperty(YbZyJsxx02 p)
            {
                // The indexer overwrites, so a repeated code keeps its last value instead of
                // throwing as Add would.
                ybCostProperties[p.Code] = p.ValueCode;
            }
        }

        private sealed class DiagnosisCollector2
        {
            public List<YBDiagnosis> diagnoses;

            internal void AddDiagnosis(YbPatientDiag zd)
            {
                diagnoses.Add(new YBDiagnosis
                {
                    Type = zd.DiagType,
                    Name = zd.DiagName,
                    ICDCode = zd.DiagCode,
                    InStatus = zd.AdmCondType,
                    Date = zd.DiagDate,
                    MaindiagFlag = zd.MaindiagFlag
                });
            }
        }

        private sealed partial class UploadState
        {
            public List<YBDiagnosis> diagnoses;
            public string zdError;
        }
    }
}
