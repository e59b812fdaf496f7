/*
 * Two private loaders on the view model prefill the patient form from server records.
 * LoadJzRecAsync fetches the latest visit record by Zjhm. It copies contact, address, work unit,
 * occupation and marital status, and resolves the matching dictionary indexes. LoadCaseRecAsync
 * fetches the last case record and its diagnosis records for a flow number. It copies the clinical
 * text, vital signs and allergy data into bound properties, and stores the record in the caseRec
 * field.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RenneZa.His.Common;
using RenneZa.His.Models.Db;
using RenneZa.His.MenZhen.Util;
using Renneza.Service.Client;
using RenneZa.Calling.Core;
using RenneZa.Common;
using RenneZa.Common.Fragments;
using System.Windows;
using RenneZa.Controls;
using System.Windows.Controls;
using HC.View;

namespace RenneZa.His.MenZhen.Fragments.DoctorWorkstation
{
    public partial class PatientInfoViewModel : ListViewModel<object>
    {
        private async Task LoadJzRecAsync()
        {
            // Any exception from the request or the assignments is caught and discarded, so fields
            // set before the failure keep their new values.
            try
            {
                // The query runs only when at least one of patientInfo or ybPatientInfo is set;
                // otherwise nothing changes.
                if (this.patientInfo != null || this.ybPatientInfo != null)
                {
                    var jzRec = await ServiceRequestV2.Get("menZhen.jzRecService.queryLastJzRec").Arg("hospitalCode",
                            RenneZa.His.Common.His.his.HospitalCode)
                        .Arg("zjhm", this.Zjhm).RequestOne<MzJzRec>("");
                    if (jzRec != null)
                    {
                        this.Lxr = jzRec.LinkMan;
                        // An existing phone whose trimmed length is exactly 11 is kept. A null
                        // Lxdh gives null here, which is not 11, so it gets overwritten.
                        if (this.Lxdh?.Trim().Length != 11)
                        {
                            this.Lxdh = jzRec.TelPhone;
                        }

                        this.Jtdz = jzRec.Address;
                        this.SelWorkUnit = jzRec.WorkUnit;
                        // Occupation and marital status are only replaced when the record has a
                        // value, so an empty value keeps the current selection.
                        if (string.IsNullOrEmpty(jzRec.PatientProfession) == false)
                        {
                            this.SelZhiYeValue = jzRec.PatientProfession;
                            // FindIndex gives -1 when no dictionary entry's Value text matches, so
                            // the value is set while the index shows no selection.
                            this.SelZhiYeIndex = this.ZhiYeDict.ToList()
                                .FindIndex(x => x.Value.ToString() == jzRec.PatientProfession);
                        }

                        if (string.IsNullOrEmpty(jzRec.IsMarry) == false)
                        {
                            this.SelHunYinValue = jzRec.IsMarry;
                            this.SelHunYinIndex = this.HunYinDict.ToList()
                                .FindIndex(x => x.Value.ToString() == jzRec.IsMarry);
                        }
                    }
                }
            }
            catch (Exception e)
            {
            }
        }

        private async Task LoadCaseRecAsync(string flowNo)
        {
            // A blank or whitespace flow number returns before any request and leaves the caseRec
            // field unchanged.
            if (string.IsNullOrWhiteSpace(flowNo))
            {
                return;
            }

            var resp = await ServiceRequestV2.Get("service.JzRecService.queryLastCaseRec").Arg("flowNo", flowNo)
                .Arg("hospitalCode", RenneZa.His.Common.His.his.HospitalCode)
                .RequestAsync();
            var caseRec = resp.One<MzCaseRec>("caseRec", true);
            var diagRecords = resp.List<MzDiagRecord>("mzDiagRecords", true);
            // The field is assigned even when null, but the form fields below are left as they
            // were in that case.
            this.caseRec = caseRec;
            if (caseRec != null)
            {
                //初始化录入界面
                this.ChuLiYiJian = caseRec.DealOpinion;
                this.ZhenDuanMiaoSu = caseRec.DiagnosisDescribe;
                this.ZhuYaoZhengZhuang = caseRec.MainSymptom;
                this.BingShi = caseRec.MedicalHistory;
                this.JiWangShi = caseRec.JiWangShi;
                this.TiJian = caseRec.PhysicalExam;
                this.Memo = caseRec.Memo;
                // Diagnosis records from the response win; otherwise the list is rebuilt from the
                // case record's primary and other diagnosis code and name fields.
                if (diagRecords != null && diagRecords.Count > 0)
                {
                    this.ICDList = new ObservableCollection<MzDiagRecord>(diagRecords);
                }
                else
                {
                    this.ICDList =
                        new ObservableCollection<MzDiagRecord>(
                            CommUtil.DiagToList(caseRec.MzDiagnosisCode, caseRec.MzDiagnosis, caseRec.MzQtDiagCode,
                                caseRec.MzQtDiag));
                }

                this.TiWen = caseRec.Temperate?.ToString();
                this.MaiBo = caseRec.Pulse?.ToString();
                this.HuXi = caseRec.Breath?.ToString();
                // A blood oxygen of 0 shows as an empty box instead of "0".
                this.XueYang = (caseRec?.BloodOxygen == 0 ? "" : caseRec?.BloodOxygen.ToString());
                this.XueTang = caseRec.BloodSugar;
                this.CanHouXueTang = caseRec.PostprandialBloodSugar;
                // Unlike blood oxygen and average pressure, these have no zero check, so 0 appears
                // as its text.
                this.XueYaDi = caseRec.BloodLow.ToString();
                this.XueYaGao = caseRec.BloodHigh.ToString();
                // A null average gives null here, because null does not equal 0 and ?.ToString()
                // yields null.
                this.PingJunYa = (caseRec.BloodAverage == 0 ? "" : caseRec.BloodAverage?.ToString());
                this.TiZhong = caseRec.Weight;
                this.IsGuoMingShi = caseRec.IsGm;
                this.GuoMingShi = caseRec.AllergyHistory;
            }
        }
    }
}
