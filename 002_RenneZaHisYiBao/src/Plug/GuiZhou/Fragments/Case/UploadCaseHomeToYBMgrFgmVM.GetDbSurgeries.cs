/*
 * Turns a patient's EMR record into medical-insurance upload objects, then flattens them into
 * DataTables. GetDbSurgeries and GetDbCostDetail read the record's surgery and diagnosis
 * relations. Doctor IDs are found by reverse lookup in the class's DoctorMap.
 * DbSurgeriesToDataTable and DbCostToDataTable copy the resulting objects into tables with fixed
 * column names, one row per item, and DbCostToDataTable uses CostMap to translate type codes.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Collections.Generic;
using System.Windows.Interop;
using Microsoft.Win32;
using System.Net.Http;
using System.Web.Services.Description;
using System.Security.Cryptography;
using System.Data;

using RenneZa.Common.Fragments;
using RenneZa.Common;
using RenneZa.His.YiBao.Model;
using RenneZa.His.Models.Db;
using RenneZa.Emr.Models.Model;
using RenneZa.Emr.Models.Db;

namespace RenneZa.His.YiBao.Plug.GuiZhou.Fragments.Case {
	/// <summary>
	/// 医保上传住院病案管理Fgmvm
	/// </summary>
	public partial class UploadCaseHomeToYBMgrFgmVM : ListViewModel<object> {
        private List<YBSurgery> GetDbSurgeries(PatientRecModel patHomeRec) {
            List<YBSurgery> surgeries = new List<YBSurgery>();
            // The first relation in list order is treated as the main surgery. The flag is cleared
            // at the end of every iteration, so three relations get Type "10", "11", "11".
            bool isMainSurgery = true;
            patHomeRec.Dbs.EmrPatientSurgeryRecRelas.ForEach(s => {
                YBSurgery surgery = new YBSurgery();
                // The insurance code and name are used when non-empty; otherwise the local code
                // and name are used.
                surgery.Code = !string.IsNullOrEmpty(s.YbCode) ? s.YbCode : s.Code;
                surgery.Name = !string.IsNullOrEmpty(s.YbName) ? s.YbName : s.Name;
                surgery.Date = s.SurgeryDate;
                surgery.Type = isMainSurgery ? "10" : "11";
                surgery.DoctorName = (string)s.Doctor;
                // DoctorMap is searched by value (the doctor name) to recover its key as the ID.
                // The first match wins, and if nothing matches DoctorId keeps its default.
                // Equals(object, object) also compares null values without throwing.
                foreach (KeyValuePair<object, object> pair in DoctorMap)
                {
                    if (Equals(pair.Value, s.Doctor))
                    {
                        surgery.DoctorId = pair.Key.ToString();
                        break;
                    }
                }
                surgery.AnesthesiaType = s.AnesthesiaType;
                surgery.AnesthesiaDoctorName = (string)s.AnesthesiaDoctor;
                // This is the same reverse lookup as for the surgeon, applied to the anesthesia
                // doctor.
                foreach (KeyValuePair<object, object> pair in DoctorMap)
                {
                    if (Equals(pair.Value, s.AnesthesiaDoctor))
                    {
                        surgery.AnesthesiaDoctorId = pair.Key.ToString();
                        break;
                    }
                }
                surgery.Begin = s.SgrBegin;
                surgery.End = s.SgrEnd;
                surgery.AnesthesiaBegin = s.AnesthesiaBegin;
                surgery.AnesthesiaEnd = s.AnesthesiaEnd;
                surgeries.Add(surgery);
                // Clearing the flag here, after the first Add, marks only the first relation as
                // the main surgery.
                isMainSurgery = false;
            });
            return surgeries;
        }
        private YBUploadCostDetail GetDbCostDetail(PatientRecModel patHomeRec)
        {
            Dictionary<string, string> ybCostProperties = new Dictionary<string, string>();
            // Builds a map from code to ValueCode; when codes repeat, the later entry overwrites
            // the earlier one.
            YbMzJsxx02.Gets().ForEach(p => {
                ybCostProperties[p.Code] = p.ValueCode;
            });
            YBUploadCostDetail detail = new YBUploadCostDetail();
            patHomeRec.Dbs.EmrPatientDiagnosisRecRelas.ForEach(delegate (dynamic diag) {
                string diagName = diag.Name;
                // Skips blank names and names carrying the upload-delete prefix, so those
                // diagnoses are never sent.
                if (!string.IsNullOrEmpty(diagName) && !diagName.StartsWith("【上传删除】"))
                {
                    YBDiagnosis diagnosis = new YBDiagnosis
                    {
                        Type = detail.Diagnoses.Count == 0 ? "10" : "21",
                        ICDCode = diag.Code,
                        Name = diag.Name,
                        InStatus = "10"
                    };
                    detail.Diagnoses.Add(diagnosis);
                }
            });
            return detail;
        }

        private DataTable DbSurgeriesToDataTable(List<YBSurgery> surgeries)
        {
            DataTable table = new DataTable();
            table.Columns.Add("手术类型");
            table.Columns.Add("手术名称");
            table.Columns.Add("手术编码");
            table.Columns.Add("手术时间");
            table.Columns.Add("麻醉方式");
            table.Columns.Add("术者姓名");
            table.Columns.Add("术者ID");
            table.Columns.Add("麻醉医师姓名");
            table.Columns.Add("麻醉医师ID");
            // Adds one row per surgery, in the same order as the list, so the main surgery comes
            // first.
            surgeries.ForEach(srgery => {
                DataRow row = table.NewRow();
                row["手术类型"] = srgery.Type;
                row["手术名称"] = srgery.Name;
                row["手术编码"] = srgery.Code;
                row["手术时间"] = srgery.Date;
                row["麻醉方式"] = srgery.AnesthesiaType;
                row["术者姓名"] = srgery.DoctorName;
                row["术者ID"] = srgery.DoctorId;
                row["麻醉医师姓名"] = srgery.AnesthesiaDoctorName;
                row["麻醉医师ID"] = srgery.AnesthesiaDoctorId;
                table.Rows.Add(row);
            });
            return table;
        }

        private DataTable DbCostToDataTable(YBUploadCostDetail cost)
        {
            DataTable table = new DataTable();
            table.Columns.Add("billcode");
            table.Columns.Add("feeocdate");
            table.Columns.Add("financetype");
            table.Columns.Add("eu_feedetail");
            table.Columns.Add("feedocno");
            table.Columns.Add("ylxmid");
            table.Columns.Add("eu_hilist");
            table.Columns.Add("selfpayproportion");
            table.Columns.Add("xmmc");
            table.Columns.Add("cost_attr");
            // Fills only some columns per detail; billcode, feeocdate and feedocno are left empty.
            cost.Details.ForEach(s => {
                DataRow row = table.NewRow();
                row["eu_feedetail"] = s.YbTypeCode;
                // Translates the insurance type code through CostMap; codes missing from the map
                // are written unchanged.
                row["financetype"] = CostMap.ContainsKey(s.YbTypeCode) ? CostMap[s.YbTypeCode] : s.YbTypeCode;
                row["ylxmid"] = s.YbItemCode2;
                row["eu_hilist"] = s.NationalCode;
                row["selfpayproportion"] = s.SelfPayProportion;
                row["xmmc"] = s.Name;
                row["cost_attr"] = s.CostAttr;
                      table.Rows.Add(row);
            });
            return table;
        }
	}
}
