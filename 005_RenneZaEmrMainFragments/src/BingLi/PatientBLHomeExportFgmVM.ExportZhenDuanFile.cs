/*
 * Exports patient data for the medical-record export view and uploads DRG data. The DRG upload
 * checks the selected patient, asks for confirmation, logs the attempt, calls the upload API and
 * reloads the current page. The diagnosis export walks a list of patients and writes a first-page
 * JSON and a diagnosis XML for each one under the chosen directory, then collects failures into a
 * text file. Surgery data is fetched for only one hospital code and is kept in the shared field
 * zyPatientShouShuJsonLists between the JSON and XML steps. The basic-info export writes one card
 * JSON per patient returned by a database query.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Documents;
using RenneZa.Common;
using RenneZa.Common.Constant;
using RenneZa.Emr.Models;
using RenneZa.Common.Fragments;
using RenneZa.His.Models;
using System.Windows.Controls;
using RenneZa.His.Common;
using RenneZa.Api.V2.His.Api;
using MessageBox = System.Windows.MessageBox;
using RenneZa.Api.V2;
using Microsoft.Win32;
using System.IO;
using System.IO.Compression;
using RenneZa.Api;

namespace RenneZa.Emr.Main.Fragments.BingLi {
    using His = RenneZa.His.Common.His;
    public partial class PatientBLHomeExportFgmVM : ListViewModel<object> {

        /// <summary>
        /// Runs as async void, so every failure must be handled inside it; the guards stop before
        /// any log or network call when no patient or no admission number is set.
        /// </summary>
        private async void UploadDrg() {
            if (Patient == null) {
                this.ShowErrorMsg("请先选择病人", RenneZa.Common.Constant.IconType.Error);
                return;
            }
            if (string.IsNullOrEmpty(Patient.InpNo)) {
                this.ShowErrorMsg("病人住院号为空", RenneZa.Common.Constant.IconType.Error);
                return;
            }
            if (WdWinUtils.AskYesNo("确定上传该病人DRG信息吗?", "提示") != MessageBoxResult.Yes) {
                return;
            }
            try {
                // The log is written before the upload, so an attempt is recorded even if the
                // upload then fails; a failure in the log itself reaches the outer catch, and the
                // upload is not tried.
                SaveDrgUploadLog(His.his.HospitalCode, Patient.PatientId, His.his.UserId.ToString());
                try {
                    // The current page is reloaded only after a successful upload; an upload error
                    // names the admission number in an alert and leaves the list as it was.
                    await ZyPatientDrgApi.UploadDrg(Patient.VisitId);
                    LoadData(PageIndex);
                } catch (Exception ex) {
                    WdWinUtils.Alert(string.Format("{0}上传DRG信息失败", Patient.InpNo), "错误");
                    Console.WriteLine(ex.Message);
                }
            } catch (Exception ex) {
                this.ShowErrorMsg("上传失败" + ex.Message, RenneZa.Common.Constant.IconType.Error);
            }
        }

        /// <summary>
        /// The foreach casts each element to ZyPatePatientAModel; an element of another type throws
        /// outside the per-patient catch and ends the whole loop through the outer catch, and files
        /// already written stay.
        /// </summary>
        private async void ExportZhenDuanFile(string exportDir, List<object> patientOfPatients) {

            int success = 0;
            string fail = "";
            string repate = "";
            // The counter is 1-based and used only for the busy message, e.g. the third patient
            // shows 第【3】.
            int index = 0;
            try {
                foreach (ZyPatePatientAModel patient in patientOfPatients) {
                    // Each patient has its own try, so one failure is recorded and alerted and the
                    // loop goes on to the next patient.
                    try {
                        index++;
                        SetBusy(true, $"正在获取第【{index}】病人信息...");
                        var res = await SyncZyPatientMainApi.ReadPatientMainInfo(patient);

                        var zhenDuanResult = await ZyPatientZhenDuanApi.GetPaientZhenDuanList(patient);
                        // Without a diagnosis result the patient is listed as failed with no
                        // reason, and nothing is written for it.
                        if (zhenDuanResult is null) {
                            fail += $"{patient.GetPatientInfo()}" + Environment.NewLine;
                            continue;
                        }
                        ZyPatientFirstPageJson page = null;
                        // Only this hospital code gets surgeries in the first-page JSON; every
                        // other code passes null.
                        if (His.his.Code == "NJ_QLDXFYDEYY") {
                            // 手术名称
                            ZyQueryShouShuApiReq zyQueryShouShuApiReq = new ZyQueryShouShuApiReq(His.his.HospitalCode);
                            zyQueryShouShuApiReq.patient_id = patient.PatientId.ToString();
                            zyQueryShouShuApiReq.visit_id = patient.VisitId.ToString();
                            SyncResult shuRes = await ZyQueryShouShuApi.SyncQueryShouShu(zyQueryShouShuApiReq);
                            // The field takes this patient's surgeries when the query succeeds,
                            // else null, so no earlier patient's list is passed on.
                            zyPatientShouShuJsonLists = shuRes != null && shuRes.Success ? shuRes.Data as List<ZyPatientShouShuJson> : null;
                            page = ApiV3Utils.CreateZyPatientFirstPageJson(patient, null, zhenDuanResult.Data as List<ZyPatientZhenDuanJson>, zyPatientShouShuJsonLists);
                        } else {
                            page = ApiV3Utils.CreateZyPatientFirstPageJson(patient, null, zhenDuanResult.Data as List<ZyPatientZhenDuanJson>, null);
                        }
                        // A new Guid in the file name keeps two exports of the same patient into
                        // one directory from overwriting each other.
                        Api.V2.His.Utils.JsonUtils<ZyPatientFirstPageJson>.WriteWithFileStream(page, $"{exportDir}/患者信息_首页_{patient.GetPatientInfo()}_{Guid.NewGuid()}.json");

                        if (His.his.Code == "NJ_NKQLMYMZ") {
                            string exportZhenDuanDir = $"{exportDir}/诊断信息_{patient.GetPatientInfo()}";
                            JieGouHuaFileApi.CreateZyPatientZhenDuanXml(patient, zhenDuanResult.FatherJson as ZyPatientZhenDuanMainJson, zhenDuanResult.Data as List<ZyPatientZhenDuanJson>, $"{exportZhenDuanDir}/住院诊断.xml");
                            continue;
                        } else if(His.his.Code == "NJ_QLDXFYDEYY") {
                            string exportZhenDuanDir = $"{exportDir}/诊断信息_{patient.GetPatientInfo()}";
                            // This XML overload also takes the surgery list stored above for the
                            // same patient.
                            JieGouHuaFileApi.CreateZyPatientZhenDuanXml(patient, zhenDuanResult.FatherJson as ZyPatientZhenDuanMainJson, zhenDuanResult.Data as List<ZyPatientZhenDuanJson>, zyPatientShouShuJsonLists, $"{exportZhenDuanDir}/住院诊断.xml");
                        } else {
                            string exportZhenDuanDir = $"{exportDir}/诊断信息_{patient.GetPatientInfo()}";
                            JieGouHuaFileApi.CreateZyPatientZhenDuanXml(patient, zhenDuanResult.FatherJson as ZyPatientZhenDuanMainJson, zhenDuanResult.Data as List<ZyPatientZhenDuanJson>, $"{exportZhenDuanDir}/住院诊断.xml");
                        }

                        success++;
                    } catch (Exception ex) {
                        fail += $"{patient.GetPatientInfo()},原因:{ex.Message}" + Environment.NewLine;
                        WdWinUtils.Alert($"{patient.GetPatientInfo()}导出失败:{ex.Message}", $"{this.FunctionName}导出错误");
                        Console.WriteLine(ex.Message);
                    }
                }

                if (!String.IsNullOrEmpty(repate)) {
                    File.AppendAllText($"{exportDir}/重复导出病人信息.txt", repate);
                }

                // AppendAllText adds to an existing failure file, so several runs into the same
                // directory accumulate their failure lines.
                if (!String.IsNullOrEmpty(fail)) {
                    File.AppendAllText($"{exportDir}/导出失败病人信息.txt", fail);
                }

            } catch (Exception ex) {
                this.ShowErrorMsg("导出失败" + ex.Message, RenneZa.Common.Constant.IconType.Error);
            }
        }

        private async void ExportYaoPin(string exportDir, List<object> patientOfPatients) {

            try {
                // 药品医嘱信息
                if (!Directory.Exists(exportDir)) {
                    var folder = Directory.CreateDirectory(exportDir);
                }
                foreach (ZyPatePatientAModel effectPat in patientOfPatients) {
                    SetBusy(true, $"正在获取{effectPat.Name}病人药品信息...");
                    var res = await ZyPatientMedicineApi.GetMedicineList(effectPat, 0, Constant.CManageType_Drug, false);
                    // A patient with no medicine result is skipped without a message.
                    if (res == null) {
                        continue;
                    }
                    var prefix = $"{effectPat.Name}{effectPat.PatientId}_{effectPat.VisitId}";
                    string exportZhiLiaoDir = $"{exportDir}/医嘱_{prefix}";
                }
            } catch (Exception ex) {
                this.ShowErrorMsg("导出失败" + ex.Message, RenneZa.Common.Constant.IconType.Error);
            }
        }

        private async void ExportBasicInfo(string exportDir, List<object> patientOfPatients) {
            int success = 0;
            string fail = "";
            string repate = "";

            // Only a null list is rejected; the list's contents are not used after this check.
            if (patientOfPatients is null) {
                MessageBox.Show($"导出{this.FunctionName }失败,无病人信息");
                return;
            }
            // The patients exported come from the database query below, which returns distinct
            // patients for the hospital code and the given type code, not from the list passed in.
            SetBusy(true, $"正在获取患者信息...");


            // 通过病历列表，获取病人详细信息
            var bingLiTempis = BingLiMainDbApi.GetDistinctPatientByHosCodeAndTypeId
            (
                // param name='hosCode'
            his.HospitalCode,
            // param name='typecode'
            13500104
            );

            SetBusy(true, $"正在获取病历信息...");

            // 批量导出病人信息
            foreach (var bingLiTemp in bingLiTempis) {
                try {
                    var card = new RenneZa.Api.V2.Models.MedicalInformation.CardJson();
                    var info = new RenneZa.Api.V2.Models.MedicalInformation.BasicJson();
                    // GetBasicInfo receives the empty BasicJson and its result replaces it; a row
                    // that is not a ZyPatePatientAModel reaches it as null through the as cast.
                    info = await CreateMedical.GetBasicInfo(bingLiTemp as ZyPatePatientAModel, info);
                    card.BasicInfo = info;
                    // The file name joins name, patient id and visit id, e.g. name A, PatientId 12
                    // and VisitId 3 give A12_3_入院记录.json, so exporting the same visit again
                    // overwrites the earlier file.
                    var fileName = $"{exportDir}/" + $"{bingLiTemp.Name}{bingLiTemp.PatientId}_{bingLiTemp.VisitId}_入院记录.json";
                    Api.V2.His.Utils.JsonUtils<RenneZa.Api.V2.Models.MedicalInformation.CardJson>.WriteWithFileStream(card, fileName);
                    success++;
                } catch (Exception ex) {
                    fail = $"{bingLiTemp.GetPatientInfo()},原因:{ex.Message}" + Environment.NewLine;
                    WdWinUtils.Alert($"{bingLiTemp.GetPatientInfo()}导出失败:{ex.Message}", $"{this.FunctionName}导出错误");
                    Console.WriteLine(ex.Message);
                }

            }
            // The final alert reports only the success count, because each failure was already
            // alerted on its own.
            WdWinUtils.Alert($"成功导出{success}个", $"{this.FunctionName}", RenneZa.Common.Constant.IconType.Info);
        }
    }
}
