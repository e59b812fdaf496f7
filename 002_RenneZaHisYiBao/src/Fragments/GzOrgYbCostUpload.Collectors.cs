using System.Collections.Generic;
using System.Dynamic;
using RenneZa.Emr.Models.Model;
using RenneZa.His.Models.Db;
using RenneZa.His.YiBao.Model;

namespace RenneZa.His.YiBao.Fragments
{
    /// <summary>
    /// The builders' helper classes that no piece holds, written from their callers (.6's BuildInfoYd, .7's
    /// BuildMzInfo, .9's builder choice); their rules follow .5's BuildInfo, which builds the same record inline.
    /// </summary>
    public partial class GzOrgYbCostUpload
    {
        /// <summary>
        /// The yes/no strings stored in the context by UploadYbCostDetail ("1"/"0", as the cost-upload
        /// page stores its outpatient flag).
        /// </summary>
        private static class Constant
        {
            public const string NUMBER_STR_YES = "1";
            public const string NUMBER_STR_NO = "0";
        }

        private sealed partial class DiagnosisBuilder
        {
            public List<YBDiagnosis> diagnoses;
            public string zdError;
        }

        private sealed partial class UploadContext2
        {
            public List<object> FUND_SBIT;

            /// <summary>
            /// One fund entry of the case record: its code and value, under the keys the other builder
            /// version writes them with.
            /// </summary>
            internal void AddFundRecord(string code, string value)
            {
                IDictionary<string, object> item = new ExpandoObject();
                item[StringTable.StringLookup.Lookup(426416)] = code;
                item[StringTable.StringLookup.Lookup(259202)] = value;
                FUND_SBIT.Add(item);
            }
        }

        /// <summary>
        /// Turns the insurance-side surgery records into upload entries (.5's first surgery branch).
        /// </summary>
        private sealed class SurgeryListCollector
        {
            public UploadContext2 Owner;
            public List<YBSurgery> surgeries;

            internal void AddFromPatientSurgery(YbPatientSurgery s)
            {
                YBSurgery item = new YBSurgery();
                item.Code = s.OprnOprtCode;
                item.Name = s.OprnOprtName;
                item.Date = s.OprnOprtBegntime.GetValueOrDefault().Date;
                item.Begin = s.OprnOprtBegntime;
                item.End = s.OprnOprtEndtime;
                item.DoctorId = s.OperDrCode.ToString();
                item.DoctorName = s.OperDrName;
                // Every surgery gets the fixed anaesthesia type "3", as in BuildInfo.
                item.AnesthesiaType = "3";
                item.AnesthesiaDoctorId = s.AnstDrCode?.ToString();
                item.AnesthesiaDoctorName = s.AnstDrName;
                item.AnesthesiaBegin = s.AnstBegntime;
                item.AnesthesiaEnd = s.AnstEndtime;
                item.Type = "1".Equals(s.OprnOprtType) ? "1" : "0";
                surgeries.Add(item);
            }
        }

        /// <summary>
        /// Turns the record's surgeries into upload entries when the insurance side has none (.5's second
        /// branch): the first one in list order is the main operation.
        /// </summary>
        private sealed class MainSurgeryCollector
        {
            public UploadContext2 Owner;
            public List<YBSurgery> surgeries;
            public bool isMainSurgery;

            internal void AddFromEmrRecord(PatientSurgeryRecModel m)
            {
                YBSurgery item = new YBSurgery();
                item.Code = m.Code;
                item.Name = m.Name;
                item.Date = m.SurgeryDate;
                item.DoctorId = m.DoctorId?.ToString();
                item.DoctorName = m.Doctor;
                item.AnesthesiaType = "3";
                item.AnesthesiaDoctorId = m.AnesthesiaDoctorId?.ToString();
                item.AnesthesiaDoctorName = m.AnesthesiaDoctor;
                item.IncisType = m.HealingLevel;
                item.OperatLesRislvl = m.DangerLevel;
                switch (m.DangerLevel)
                {
                    case "轻度危险":
                        item.OperatLesRislvl = "1";
                        break;
                    case "中度危险":
                        item.OperatLesRislvl = "2";
                        break;
                    case "重度危险":
                        item.OperatLesRislvl = "3";
                        break;
                }

                item.Type = isMainSurgery ? "1" : "0";
                isMainSurgery = false;
                surgeries.Add(item);
            }
        }

        /// <summary>
        /// State of the outpatient builder (.7's BuildMzInfo): the settlement properties and the record built.
        /// </summary>
        private sealed class CostUploadContext
        {
            public Dictionary<string, string> ybCostProperties;
            public YBUploadCostDetail detail;

            /// <summary>A later row with the same Code overwrites an earlier one.</summary>
            internal void StoreMzProperty(YbMzJsxx02 p)
            {
                ybCostProperties[p.Code] = p.ValueCode;
            }

            /// <summary>
            /// One disease-info row becomes a diagnosis entry through UploadState.FillDiagnosis (.4), which
            /// maps such rows.
            /// </summary>
            internal void AddDiagnosis(object dise)
            {
                var state = new UploadState { diagnoses = detail.Diagnoses, zdError = "" };
                state.FillDiagnosis(dise);
            }
        }
    }
}
