/*
 * Assembles the medical-insurance cost-upload payload for one inpatient from a dynamic patient
 * object and several async repository reads. Treatment information comes first: the discharge
 * department, the diagnoses, and the surgeries. Diagnoses fall back to the admission diagnosis on
 * the first settlement detail row, and surgeries fall back from HIS records to EMR records. The
 * settlement header is then filled from the patient's SjxxZyModel, and the settlement details, lab
 * results and exam results are attached. Department codes are translated through
 * ConvertHisDeptCode2YBDepartmentCode using the two dictionaries passed in, and any exception
 * reaches the caller.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using RenneZa.Emr.Models.Db;
using RenneZa.Emr.Models.Model;
using RenneZa.His.Common;
using RenneZa.His.Common.HisCache;
using RenneZa.His.Models;
using RenneZa.His.Models.Db;
using RenneZa.His.YiBao.Model;
using YbLog = RenneZa.His.YiBao.Services.YiBaoLogger;

namespace RenneZa.His.YiBao.Fragments
{
    public partial class HuaXinYbCostUpload : IUploadYbCostDetailInterface
    {
        /// <inheritdoc/>
        async Task<YBUploadCostDetail> IUploadYbCostDetailInterface.GetUploadCostDetail(dynamic patient, Dictionary<string, string> hospDeptDic, Dictionary<string, int> ybDeptDic)
        {
            try
            {

                // The result object is returned only after every step below succeeds; a failure
                // anywhere leaves nothing partially returned.
                var uploadCost = new YBUploadCostDetail();
                // Because patient is dynamic, these member reads are bound at run time, and a
                // missing member throws instead of failing to compile.
                var sjxx = patient.SjxxZyModel;
                List<YbZyJsxx02> jsxx02Arr = patient.JsxxZyModel.Jsxx02;
                // Stays null unless surgeries are found, so the doctor list is fetched only when
                // there is something to match.
                List<CachedDoctor> hospDoctorList = null;


                // 诊疗信息
                var zlxx = new YBZlxx();


                // 出院科室
                zlxx.CyBkdms = ConvertHisDeptCode2YBDepartmentCode(patient.OutTreatDept, hospDeptDic, ybDeptDic);
                // 出院时间
                zlxx.Cysj = patient.PatientInfo.OutDate;

                // 入院诊断
                zlxx.Diags = new List<YBDiag>();
                // Each hospital diagnosis record becomes one YBDiag, and its description text is
                // mapped to the insurance category code.
                var hospDiags = await YiBaoDataRepository.GetDiagsByPatientId(patient.PatientInfo.ID, Guid.Empty);
                if (hospDiags?.Count > 0)
                {
                    // Diagnosis types not listed here fall back to "qtzd" below.
                    var ybDiagType = new Dictionary<string, string>
                    {
                        ["主要诊断"] = "zyzd",
                        ["次要诊断"] = "qtzd",
                        ["其他诊断"] = "qtzd",
                        ["并发症"] = "bfz",
                        ["术后并发症"] = "qtzd"
                    };
                    foreach (var hospdiag in hospDiags)
                    {
                        var diag = new YBDiag();
                        if (ybDiagType.TryGetValue(hospdiag.DiagTypeDesc, out string value))
                            diag.Lb = value;
                        else
                            diag.Lb = "qtzd";
                        diag.Zdmc = hospdiag.Name;
                        diag.Zddm = hospdiag.ICD10;
                        diag.Zdrq = hospdiag.CreateTime;
                        diag.Zdys = hospdiag.DoctorName;
                        // The diagnosing doctor's id is looked up in hospDeptDic; when the key is
                        // absent the code stays null instead of throwing.
                        diag.ZdysBm = hospDeptDic.ContainsKey(hospdiag.DoctorId) ? hospDeptDic[hospdiag.DoctorId] : null;
                        // The main diagnosis gives the discharge code and name; complications and
                        // other diagnoses do not.
                        if (diag.Lb == "zyzd")
                        {
                            // If more than one record maps to "zyzd", the discharge code and name
                            // come from the last one in list order.
                            zlxx.Cybhdm = diag.Zddm;
                            zlxx.Cybhmc = diag.Zdmc;
                        }
                        zlxx.Diags.Add(diag);
                    }

                }
                else
                {
                    YbLog.Log.Warn($"当前病人{patient.PatientInfo.Name}[{patient.PatientInfo.ID}]无诊断记录");
                    // This fallback reads the first settlement detail row, so Jsxx02 must hold at
                    // least one entry when the patient has no diagnosis records.
                    zlxx.Cybhdm = jsxx02Arr[0].Ryzbdm;
                    zlxx.Cybhmc = jsxx02Arr[0].Ryzdmc;
                    zlxx.Diags.Add(new YBDiag()
                    {
                        Lb = "zyzd",
                        // 入院00
                        Zddm = jsxx02Arr[0].Ryzbdm,
                        Zdmc = jsxx02Arr[0].Ryzdmc,
                        Xh = 1,
                        Zdrq = DateTime.Now,
                        Zdys = patient.PatientInfo.AreaDoctorName,
                        ZdysBm = hospDeptDic.ContainsKey(patient.PatientInfo.AreaDoctorId) ? hospDeptDic[patient.PatientInfo.AreaDoctorId] : null
                    });
                }


                // 手术信息
                var surgeries = new List<YBSurgery>();
                // Surgeries from HIS records are used first; EMR surgery records are read only
                // when this list is null or empty.
                var hospSurgs = await YiBaoDataRepository.GetHospSurgeries((Guid)patient.PatientInfo.ID, Guid.Empty);
                if (hospSurgs?.Count > 0)
                {
                    hospDoctorList = BasicInfo.GetDoctorList();
                    hospSurgs.ForEach(s =>
                    {
                        var ybSurge = new YBSurgery();
                        ybSurge.Id = s.Id.ToString();
                        ybSurge.Code = s.OprnOprtCode;
                        ybSurge.Name = s.OprnOprtName;
                        ybSurge.Date = s.OprnOprtBegntime.GetValueOrDefault();
                        ybSurge.Type = s.OprnOprtType;
                        ybSurge.DoctorName = s.OperDrName;
                        // In the HIS path, doctors are matched by Id against the recorded code,
                        // and the JobCode found is sent; an unmatched doctor leaves DoctorId
                        // unset.
                        var doctor = hospDoctorList?.Find(d => d.Id.Equals(s.OperDrCode));
                        if (doctor != null)
                        {
                            ybSurge.DoctorId = doctor.JobCode;
                        }
                        ybSurge.AnesthesiaType = s.AnstWay;
                        ybSurge.AnesthesiaDoctorName = s.AnstDrName;
                        doctor = hospDoctorList?.Find(d => d.Id.Equals(s.AnstDrCode));
                        if (doctor != null)
                        {
                            ybSurge.AnesthesiaDoctorId = doctor.JobCode;
                        }
                        ybSurge.Begin = s.OprnOprtBegntime;
                        ybSurge.End = s.OprnOprtEndtime;
                        ybSurge.AnesthesiaBegin = s.AnstBegntime;
                        ybSurge.AnesthesiaEnd = s.AnstEndtime;

                        surgeries.Add(ybSurge);
                    });
                }
                else
                {
                    // Fallback source, read only when there are no HIS surgeries.
                    List<PatientSurgeryRecModel> emrSurgeries = await YiBaoDataRepository.GetEmrSurgeriesAndOpRecordParam(patient.PatientInfo.ID.ToString());
                    if (emrSurgeries != null && emrSurgeries.Count > 0)
                    {
                        var isMainSurgery = true;
                        hospDoctorList = BasicInfo.GetDoctorList();
                        emrSurgeries.ForEach(s =>
                        {
                            var ybSurge = new YBSurgery();
                            ybSurge.Id = s.Id.ToString();
                            // The insurance code and name are preferred, and the local code and
                            // name are used only when the insurance value is null or empty.
                            ybSurge.Code = string.IsNullOrEmpty(s.YbCode) ? s.Code : s.YbCode;
                            ybSurge.Name = string.IsNullOrEmpty(s.YbName) ? s.Name : s.YbName;
                            ybSurge.Date = s.SurgeryDate;
                            // The flag is captured by the lambda, so the first EMR record in list
                            // order gets "41" and every later one gets "42"; with three records
                            // the types are 41, 42, 42.
                            ybSurge.Type = isMainSurgery ? "41" : "42";
                            ybSurge.DoctorName = s.Doctor;
                            // Unlike the HIS path, EMR records carry only names, so doctors are
                            // matched by Name and a duplicate name resolves to the first match.
                            var doctor = hospDoctorList?.Find(d => d.Name.Equals(s.Doctor));
                            if (doctor != null)
                            {
                                ybSurge.DoctorId = doctor.JobCode;
                            }
                            ybSurge.AnesthesiaType = s.AnesthesiaType;
                            ybSurge.AnesthesiaDoctorName = s.AnesthesiaDoctor;
                            doctor = hospDoctorList?.Find(d => d.Name.Equals(s.AnesthesiaDoctor));
                            if (doctor != null)
                            {
                                ybSurge.AnesthesiaDoctorId = doctor.JobCode;
                            }
                            ybSurge.Begin = s.SgrBegin;
                            ybSurge.End = s.SgrEnd;
                            ybSurge.AnesthesiaBegin = s.AnesthesiaBegin;
                            ybSurge.AnesthesiaEnd = s.AnesthesiaEnd;

                            surgeries.Add(ybSurge);
                            isMainSurgery = false;
                        });
                    }
                }

                // Left as an empty list, not null, when neither source has surgeries.
                zlxx.Surgries = surgeries;

                var jsxx = new YBJsxx();
                jsxx.Jsxx01 = new YBJsxx01();

                var jsxx01 = jsxx.Jsxx01;

                jsxx01.Bz = sjxx.Jbr_bz_dm;
                jsxx01.Cykb = sjxx.Cykb_dm;
                // 出院时间
                jsxx01.Cysj = patient.PatientInfo.OutDate;
                // Interpolation turns the value into text, and a null value becomes an empty
                // string.
                jsxx01.Dbh = $"{sjxx.Dbhxyybzbh_dm}";
                jsxx01.Id = sjxx.Id;
                jsxx01.Jgid = sjxx.Jgid_dm;
                // A non-blank value is parsed as a decimal, so "0.8" gives 0.8 and text that is
                // not numeric throws; a blank or null value gives 1.
                jsxx01.Jsdbl = !string.IsNullOrWhiteSpace(sjxx.Jsdblxsbz_dm) ? Convert.ToDecimal(sjxx.Jsdblxsbz_dm) : 1;
                jsxx01.Jsrbz = "1";
                jsxx01.Jssj = sjxx.Jssj;
                jsxx01.Lcry = "";

                // 入院科室
                jsxx01.Ryks = ConvertHisDeptCode2YBDepartmentCode(patient.InDept, hospDeptDic, ybDeptDic);
                // 入院病勚
                if (jsxx02Arr?.Count > 0)
                {
                    jsxx01.Ryzd = jsxx02Arr[0].Ryzdmc;
                }
                jsxx01.Xmlx = sjxx.Xmlx_dm;
                // Only a code of 4 yields "2"; any other value, such as 1 or 3, yields "1".
                jsxx01.Xzbz = sjxx.Jbr_bz_dm == 4 ? "2" : "1";
                // Both amount fields take the same source value.
                jsxx01.Zfe = sjxx.Jszfy;
                jsxx01.Zfje = sjxx.Jszfy;
                jsxx01.Zh = sjxx.Sbkh;
                jsxx01.Ygf = sjxx.Jsygf;

                // Insurance-specific diagnoses are preferred, and EMR diagnoses are converted only
                // when none exist.
                var ybPatientDiag = await YiBaoDataRepository.GetYBPatientDiags((Guid)patient.PatientInfo.ID);
                if (ybPatientDiag == null || ybPatientDiag.Count == 0)
                {
                    ybPatientDiag = await YiBaoDataRepository.ConvertPatientEmrDiag2YBPatientDiag((Guid)patient.PatientInfo.ID);
                }
                // Each of these takes the first entry with the given code and uses its ToString
                // text; when no entry matches, or the list is null, the field becomes null.
                zlxx.Rycybs = ybPatientDiag?.Find(d => d.ZdxlDm.Equals("03"))?.ToString();
                zlxx.Rybzbz = ybPatientDiag?.Find(d => d.CyqkDm.Equals("05"))?.ToString();
                // The admission record text fills the description field, which becomes null when
                // there is no record.
                var patientHospRecord = await YiBaoDataRepository.GetHospitalRecord(patient.PatientInfo.ID);
                zlxx.Ryqkms = patientHospRecord?.Record;
                jsxx.Zlxx = zlxx;
                // The settlement detail list from the patient object is passed through unchanged.
                jsxx.Jsxx02 = jsxx02Arr;


                uploadCost.Jsxx = jsxx;
                // Lab results and exam results are both built from patient.ExamInList, and their
                // department codes go through the same two dictionaries.
                uploadCost.Jyjg = await YiBaoDataRepository.GetYBLisTests(patient.ExamInList, hospDeptDic, ybDeptDic);
                uploadCost.Jcxx = await YiBaoDataRepository.GetYBExamineTests(patient.ExamInList, hospDeptDic, ybDeptDic);

                return uploadCost;
            }
            catch (Exception e)
            {
                // Exceptions from the repository calls, the run-time member binding or the decimal
                // parse all leave the method here.
                throw e;
            }
        }
    }
}
