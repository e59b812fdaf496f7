/*
 * Validates a patient's record home page and then saves it. OnValidate first runs every configured
 * rule over the data from GetValidateData and keeps the failed results. It then checks the
 * PatientInfo and DocumentInfo property errors. Only when both checks are clean does it write the
 * edits into Info and send them through PatientCaseInfoApi and GxDipApi. GetHomeInfo builds a
 * single dictionary from the YxDipApi home info, adding patient, organisation and numbered
 * diagnosis and surgery rows. FillReportContent hands the report to ReportPrintAll.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using RenneZa.Common;
using RenneZa.Common.Cache;
using RenneZa.Common.Extension;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model;
using System.Windows;
using RenneZa.Api.V2.Emr.Api;
using RenneZa.His.Common;
using RenneZa.His.YiBao.Dip;
using RenneZa.His.YiBao.Dip.HljYxDip;
using RenneZa.Emr.Models.Db;

namespace RenneZa.Emr.Main.Fragments.BingLi {
    public partial class PatientBLHomeFgmVM : ModalViewModel {
        /// <summary>
        /// 验证
        /// </summary>
        public async void OnValidate() {
            if (RuleValidations.Count > 0) {
                try {
                    // A single record is validated, so each rule receives a one-element list.
                    var data = GetValidateData();
                    var resList = new List<global::BribeFen.TValidate.TRuleResult<IDictionary<string, object>>>();
                    foreach (var ruleValidation in RuleValidations) {
                        resList.AddRange(ruleValidation
                            .Validate(new List<IDictionary<string, object>>() { data }));
                    }
                    ValidateList = new List<global::BribeFen.TValidate.TRuleResult<IDictionary<string, object>>>(
                        resList.FindAll(
                            ds => {
                                // Only failed results are listed, in the order of their field rules.
                                return ds != null && !ds.IsPass;
                            }).OrderBy(x => x._order));
                    // Expands the issues panel only when at least one rule failed.
                    IsExpandeValidate = ValidateList.Count > 0 ? true : false;
                } catch (Exception ex) {
                    // A failure here is only written to the console, and control still reaches the
                    // check below with ValidateList as it was.
                    Console.WriteLine(ex.Message);
                }
            }
            // When no rules are configured, ValidateList keeps whatever it held before this call.
            if (ValidateList.Count > 0) {
                ShowErrorMsg($"病历文档存在问题 请点击右侧“病历问题”处理{ValidateList.Count}个问题", Common.Constant.IconType.Warning);
                return;
            } else {
                // The || short-circuits, so DocumentInfo is validated only when PatientInfo
                // passes.
                if (!PatientInfo.ValidateWithMessage() || !DocumentInfo.ValidateWithMessage()) {
                    if (PatientInfo.Errors.Any()) {
                        //first element to get the key   
                        var firstKey = PatientInfo.GetErrorProperties().First();
                        // The property name of the first error is passed to the searcher before
                        // its message is shown.
                        UISearcher.OnSearch(firstKey);
                        //then get the errors and get the first one
                        var firstError = PatientInfo.GetErrors(firstKey);
                        string errorMessage = "";
                        // All messages for that one property are joined with no separator, so "A"
                        // and "B" become "AB".
                        foreach (var error in firstError)
                            errorMessage += error;
                        Loading?.Show(errorMessage);
                    } else if (DocumentInfo.Errors.Any()) {
                        //first element to get the key   
                        var firstKey = DocumentInfo.GetErrorProperties().First();
                        UISearcher.OnSearch(firstKey);
                        //then get the errors and get the first one
                        var firstError = DocumentInfo.GetErrors(firstKey);
                        string errorMessage = "";
                        foreach (var error in firstError)
                            errorMessage += error;
                        Loading?.Show(errorMessage);
                    }
                    return;
                }
            }
            try {
                // Both view models write into Info before the timestamp is set and the update is
                // sent, so the request carries the edited values.
                PatientInfo.SaveData(Info);
                DocumentInfo.SaveData(Info);
                Info.Info.UpdateTime = DateTime.Now;
                // New lists are built from the diagnosis and surgery collections rather than
                // passing the view-model collections themselves.
                await PatientCaseInfoApi.UpdateCase(PatientId, Info.ZhuYuanInfo, Info.Info, Info.CaseInfo, new List<PatientDiagnosisRec>(ZhenDuanVM.ZhenDuanList), new List<PatientSurgeryRec>(SurgeryVM.SurgeryList));
                // Runs only if UpdateCase completed without throwing, and any exception from
                // either call is shown as a save failure with its message.
                GxDipApi.SaveData();
                ShowErrorMsg("保存成功", Common.Constant.IconType.Success);
            }
            catch (Exception ex) {
                ShowErrorMsg("保存失败," + ex.Message, Common.Constant.IconType.Warning);
            }
        }

        public async Task<object> GetHomeInfo(YxDipApi send) {
            var data = (dynamic)await YxDipApi.GetHomeInfo(RenneZa.His.Common.His.his.HospitalCode, Info.Info.PatientCode);
            // The dynamic result must implement IDictionary<string, object>, or this cast throws.
            var res = (IDictionary<string, object>)data;
            res["PatientId"] = PatientId;
            res["HospitalCode"] = RenneZa.His.Common.His.his.PointOrgCode;
            res["OperType"] = send.OrgToken;
            List<dynamic> diagList = await YxDipApi.GetDiagList(PatientId);
            var diagFillInValues = new List<Dictionary<string, object>>();
            // Rows are numbered from zero, so the first row's "No" is the prefix followed by 0.
            for (int i = 0; i < diagList.Count; i++) {
                diagFillInValues.Add(new Dictionary<string, object>() {
                    {"No", $"诊断{i}" },
                    {"Diag", diagList[i].Diag },
                    {"DiagCode", diagList[i].DiagCode }
                });
            }
            res["DiagFillInValues"] = diagFillInValues;

            List<dynamic> surgeryList = await YxDipApi.GetSurgeryList(PatientId);
            var surgeryFillInValues = new List<Dictionary<string, object>>();
            for (int i = 0; i < surgeryList.Count; i++) {
                // Surgery rows read Diag and DiagCode from each item and use the same "No" prefix
                // as the diagnoses.
                surgeryFillInValues.Add(new Dictionary<string, object>() {
                    {"No", $"诊断{i}" },
                    {"Surgery", surgeryList[i].Diag },
                    {"SurgeryCode", surgeryList[i].DiagCode }
                });
            }
            // An empty surgery list is stored as null, while an empty diagnosis list stays an
            // empty list.
            res["SurgeryFillInValues"] = surgeryFillInValues.Count == 0 ? null : surgeryFillInValues;
            return res;
        }

        public async void FillReportContent() {
            await ReportPrintAll(Report, PatientId, Info.Info.PatientCode);
        }
    }
}
