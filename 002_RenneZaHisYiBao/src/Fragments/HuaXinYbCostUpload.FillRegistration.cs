/*
 * Fills the parts of an insurance cost-upload detail for outpatient (Mz) and inpatient (Zy)
 * visits, using PatientRecordService queries and a person lookup. The registration and
 * project-info methods set detail fields and the ybCostProperties dictionary. The cost methods
 * append YBCost items built from the same cost query with different flags. The surgery and
 * diagnosis methods build YBSurgery and YBDiagnosis entries, and FillFourSystem copies those lists
 * into caller-supplied DataTables whose columns are named in Chinese. Both project-info methods
 * clear ybCostProperties before refilling it, so entries added earlier, such as the one from
 * FillRegistration, are lost if those methods run afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Renneza.Service.Client;

using RenneZa.Common;
using RenneZa.His.Common;
using RenneZa.His.Common.HisCache;
using RenneZa.His.Models.Db;
using RenneZa.His.YiBao.Model;
using RenneZa.Emr.Models;
using RenneZa.Emr.Models.Model;

namespace RenneZa.His.YiBao.Fragments
{
    public partial class HuaXinYbCostUpload : IUploadYbCostDetailInterface
    {
        public void FillRegistration(YBUploadCostDetail detail, Dictionary<string, string> ybCostProperties, List<YbHospitalInfoRel> ybList, string clinicNo, string ybMedType)
        {
            // Add throws if "YBZZQBH" is already present, so a dictionary that already holds this
            // key cannot be passed in. The indexer on the next line throws KeyNotFoundException
            // when "ABO02" is missing, so that key is a precondition.
            ybCostProperties.Add("YBZZQBH", MyConfig.YbOrgId);
            detail.PersonIdentification = ybCostProperties["ABO02"];

            // The person is looked up by the same ABO02 value, and the telephone is copied only
            // when both the person and the number are non-null; otherwise TelNumber keeps whatever
            // it already held.
            PersonDetailInfoModel person = HisAnalyzeHelper.GetPerson(ybCostProperties["ABO02"], false);
            if (null != person && null != person.Telephone)
            {
                detail.TelNumber = person.Telephone;
            }
            // Diagnoses are queried by clinic number, with ConditionType and SubmitMark both fixed
            // to "0".
            var diags = PatientRecordService
                .GetMzPatientDiagnosis(new DiagnosisDTO()
                {
                    ConditionType = "0",
                    SubmitMark = "0",
                    ClinicNo = clinicNo,
                });
            if (diags != null && diags.Rows.Count > 0)
            {
                var rows = diags.Rows;
                foreach (System.Data.DataRow row in rows)
                {
                    // A row whose SFZD column is "是" is inserted at the front with Prod "Y", and
                    // any other row is appended. For rows A (not flagged), B (flagged) and C
                    // (flagged), the list goes [A], then [B, A], then [C, B, A], so the last
                    // flagged row ends up first.
                    if (row["SFZD"].ToString() == "是")
                    {
                        detail.Diagnoses.Insert(0, new YBDiagnosis()
                        {
                            Prod = "Y",
                            Name = row["Diag"].ToString(),
                            ICDCode = row["Code"].ToString()
                        });
                    }
                    else
                    {
                        detail.Diagnoses.Add(new YBDiagnosis()
                        {
                            Name = row["Diag"].ToString(),
                            ICDCode = row["Code"].ToString()
                        });
                    }

                }
            }
        }

        public void FillInHospitalProjectInfo(YBUploadCostDetail detail, Dictionary<string, string> ybCostProperties, List<YBDiagnosis> diags, List<YBSurgery> surgeries, List<YBAnesthesia> ansService, List<YbHospitalInfoRel> ybList, string treatNo, HosPatOrder order)
        {
            // Queries the inpatient cost rows with the ItemAndDrug flag for this treatment and
            // order, and wraps each row in a YBCost. The Select is lazy and is only enumerated by
            // AddRange.
            var items = PatientRecordService
                .GetInHospitalCost(new InHospitalCostDTO()
                {
                    HisLink = MyConfig.YbHospitalLink,
                    PatientNo = treatNo,
                    Flag = HisCostFlag.ItemAndDrug,
                    OrderNo = order.Ordernum
                })
                .Select(c => new YBCost(c));
            detail.CostItems.AddRange(items);
        }

        public void FillMzProjectInfo(YBUploadCostDetail detail, Dictionary<string, string> ybCostProperties, List<YBDiagnosis> diags, List<YBSurgery> surgeries, List<YBAnesthesia> ansService, List<YbHospitalInfoRel> ybList, HosPatOrder order, System.Data.DataTable mzDiagnosis_Get, System.Data.DataTable surgeries_Get)
        {
            // The properties are replaced, not merged: the dictionary is emptied and then refilled
            // from the rows matched by order number and order id. If a code repeats, the indexer
            // keeps the last value instead of throwing.
            ybCostProperties.Clear();
            foreach (var p in PatientRecordService.GetYbMzJsxx02(new YbMzJsxx02DTO()
            {
                OrderNo = order.Ordernum,
                OrderId = order.ID.ToString()
            }))
            {
                ybCostProperties[p.Code] = p.ValueCode;
            }
        }

        public void FillMzCostDetail(YBUploadCostDetail detail, string patientNo, string orderNo, System.Data.DataTable ybCostTable, HosPatOrder order, Dictionary<string, string> exParams)
        {
            // Uses the same cost query as the inpatient path, but with the Item flag and the
            // explicit patientNo and orderNo arguments instead of fields of order.
            var items = PatientRecordService
                .GetInHospitalCost(new InHospitalCostDTO()
                {
                    HisLink = MyConfig.YbHospitalLink,
                    PatientNo = patientNo,
                    Flag = HisCostFlag.Item,
                    OrderNo = orderNo
                })
                .Select(c => new YBCost(c));
            detail.CostItems.AddRange(items);
        }

        public void FillMzSurgery(System.Data.DataTable surgeries_Get, HosPatOrder order, System.Collections.Generic.List<HosProject> dbDrugItems, System.Collections.Generic.List<HosProject> dbSurgerys, System.Collections.Generic.List<RenneZa.Emr.Models.Db.PatientSurgeryRec> surgeryRecList, System.Collections.Generic.List<RenneZa.Emr.Models.Db.PatientAnesRec> anesthesiaRecList, List<YBSurgery> surgeries, List<YBAnesthesia> ansService, System.Collections.Generic.List<YbHospitalInfoRel> ybList)
        {
        }

        public void FillZySurgery(YBUploadCostDetail detail, OneTreatedPatientModel treatRec, System.Collections.Generic.List<CachedDoctor> hospDoctorList, System.Collections.Generic.List<PatientSurgeryRecModel> surgeryRecList, System.Collections.Generic.List<HosProject> dbYbItems, System.Collections.Generic.List<YBSurgery> surgeries, System.Collections.Generic.List<YBAnesthesia> ansService, System.Collections.Generic.List<YbHospitalInfoRel> ybList)
        {
            // Only the first record gets surgery type "1" and every later one gets "3". For three
            // records this gives "1", "3", "3", so the order of surgeryRecList decides which
            // surgery counts as the main one.
            bool isMainSurgery = true;
            surgeryRecList.ForEach(Record =>
            {
                var surgery = new YBSurgery();
                surgery.Id = Record.Id.ToString();
                // The insurance code and name are preferred when they are non-empty; otherwise the
                // local code and name are used.
                surgery.Code = !string.IsNullOrEmpty(Record.YbCode) ? Record.YbCode : Record.Code;
                surgery.Name = !string.IsNullOrEmpty(Record.YbName) ? Record.YbName : Record.Name;
                surgery.Date = Record.SurgeryDate;
                surgery.Type = isMainSurgery ? "1" : "3";
                surgery.DoctorName = Record.Doctor;
                // The doctor is matched by exact name, and Find returns the first match. If the
                // list is null or no name matches, DoctorId stays unset while DoctorName is still
                // filled.
                var Doctor = hospDoctorList?.Find(d => d.Name.Equals(Record.Doctor));
                if (Doctor != null)
                    surgery.DoctorId = Doctor.JobCode;

                surgery.AnesthesiaType = Record.AnesthesiaType;
                surgery.AnesthesiaDoctorName = Record.AnesthesiaDoctor;
                // The same variable is reused for the anesthetist lookup, which follows the same
                // matching rules.
                Doctor = hospDoctorList?.Find(d => d.Name.Equals(Record.AnesthesiaDoctor));
                if (Doctor != null)
                    surgery.AnesthesiaDoctorId = Doctor.JobCode;

                surgery.Begin = Record.SgrBegin;
                surgery.End = Record.SgrEnd;
                surgery.AnesthesiaBegin = Record.AnesthesiaBegin;
                surgery.AnesthesiaEnd = Record.AnesthesiaEnd;
                surgeries.Add(surgery);
                isMainSurgery = false;
            });
        }

        public void FillZyProjectInfo(YBUploadCostDetail detail, OneTreatedPatientModel treatRec, System.Data.DataTable mzDiagnosis, System.Data.DataTable surgeries, Dictionary<string, string> ybCostProperties, List<YBDiagnosis> diags, List<YBSurgery> surgeries_Add, List<YBAnesthesia> ansService, System.Collections.Generic.List<YbHospitalInfoRel> ybList, HosPatOrder order)
        {
            // Same replace-and-refill as the outpatient version, but keyed by the treatment number
            // instead of the order number.
            ybCostProperties.Clear();
            foreach (var p in PatientRecordService.GetYbMzJsxx02(new YbMzJsxx02DTO()
            {
                PatientNo = treatRec.TreatNo,
                OrderId = order.ID.ToString()
            }))
            {
                ybCostProperties[p.Code] = p.ValueCode;
            }

            // Diagnoses whose code starts with "无" are skipped. Type is "1" only when
            // detail.Diagnoses is still empty at that moment, so if detail already has entries,
            // every added diagnosis gets "2".
            diags._ForEach(diag =>
            {
                if (!((string)diag.ICDCode).StartsWith("无"))
                {
                    detail.Diagnoses.Add(new YBDiagnosis()
                    {
                        Type = detail.Diagnoses.Count == 0 ? "1" : "2",
                        ICDCode = (string)diag.ICDCode,
                        Name = (string)diag.Name,
                        InStatus = "1"
                    });
                }
            });
        }

        public void FillFourSystem(System.Data.DataTable mzDiagnosis, System.Data.DataTable surgeries, Dictionary<string, string> diagProperties, List<YBDiagnosis> diags, List<YBSurgery> sgrs, List<YBAnesthesia> ansService, List<YbHospitalInfoRel> ybList)
        {
            // Each table is filled only when it is supplied; a null table skips its section.
            if (mzDiagnosis != null)
            {
                diags._ForEach(c =>
                {
                    // NewRow uses the table's schema, so the table must already define these
                    // column names, or the assignments throw.
                    var dr = mzDiagnosis.NewRow();
                    dr["诊断名称"] = c.Name;
                    dr["诊断编码"] = c.ICDCode;
                    dr["诊断类型"] = c.Type;
                    dr["医保机构编码"] = c.OrgCode;
                    mzDiagnosis.Rows.Add(dr);
                });
            }

            if (surgeries != null)
            {
                // SurgeryIndex counts the rows written so far. The first row gets empty assistant
                // columns, and later rows get "助手1", "助手2" and so on; both assistant columns
                // receive the same text.
                int SurgeryIndex = 0;
                sgrs._ForEach(s =>
                {
                    var row = surgeries.NewRow();
                    row["手术类型"] = s.Type;
                    row["手术名称"] = s.Name;
                    row["手术编码"] = s.Code;
                    row["手术时间"] = s.Date;
                    row["麻醉方式"] = s.AnesthesiaType;
                    row["术者姓名"] = s.DoctorName;
                    row["术者工号"] = s.DoctorId;
                    row["麻醉医生姓名"] = s.AnesthesiaDoctorName;
                    row["麻醉医生工号"] = s.AnesthesiaDoctorId;
                    row["助手1排序号"] = SurgeryIndex == 0 ? "" : ("助手" + SurgeryIndex.ToString());
                    row["助手1姓名"] = SurgeryIndex == 0 ? "" : ("助手" + SurgeryIndex.ToString());
                    // The start and end times are joined as "yyyy-MM-dd HH:mm,yyyy-MM-dd HH:mm".
                    // If either value is null the cell is empty, so a half-known range is never
                    // written.
                    row["手术开始结束时间"] = s.Begin == null || s.End == null ? "" : $"{s.Begin.Value.ToString("yyyy-MM-dd HH:mm")},{s.End.Value.ToString("yyyy-MM-dd HH:mm")}";
                    row["麻醉开始结束时间"] = s.AnesthesiaBegin == null || s.AnesthesiaEnd == null ? "" : $"{s.AnesthesiaBegin.Value.ToString("yyyy-MM-dd HH:mm")},{s.AnesthesiaEnd.Value.ToString("yyyy-MM-dd HH:mm")}";
                    surgeries.Rows.Add(row);
                    SurgeryIndex++;
                });
            }
        }
    }
}
