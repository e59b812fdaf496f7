/*
 * Drives a prescription review screen over a list of sampled prescription rows, showing one row at
 * a time with its printable report, drug counts and checkable issue labels. InitDatas builds the
 * issue label list from cached code groups, then sets DetailRow to the first sampled row. Every
 * DetailRow assignment runs OnItemRowChanged. That method fetches the prescription details,
 * restores the label checks and comments, fills the counts and renders the report. CommandNext
 * moves through SamplingDetails. CommandReview posts the counts, comments and checked labels, then
 * copies them back onto the current row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using RenneZa.Api.V2;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.His.Common.Helper;
using RenneZa.His.Common.HisCache;
using RenneZa.His.Models.Db;
using RenneZa.His.Models.View;
using RenneZa.Common.Fragments;
using RenneZa.Common.Command;
using System.Dynamic;
using RenneZa.Controls;

namespace RenneZa.His.YaoFang.Fragments.Review {
    public class PrescriptionReviewSubViewMode : ListViewModel<Dictionary<object, object>> {
       /// <summary>
       /// 报表管理类
       /// </summary>
        public ReportHelper Reporter {get; set;}

        /// <summary>
        /// Rows being reviewed, in navigation order. Nothing in this class assigns it, so it must
        /// hold at least one row before InitDatas runs, or SamplingDetails[0] throws.
        /// </summary>
        internal List<YfSamplingDetailExt> SamplingDetails;
        /// <summary>
        /// Cached drug table rows, read dynamically by ItemCode. Filled in InitDatas and used both
        /// for counting and for the HaveDrugJs check.
        /// </summary>
        internal List<object> YaoPinDatas;

        public PrescriptionReviewSubViewMode() {
            Reporter = ReportHelper.New();
        }

        /// <summary>
        /// Checkable label rows, each an ExpandoObject with Type, Code, Name and IsChecked. Type is
        /// "40", "41" or "42", depending on which cached group the row came from.
        /// </summary>
        public List<object> ReviewDatas {
            get { return (List<object>)GetValue("ReviewDatas"); }
            set { SetValue(value, "ReviewDatas"); }
        }
        /// <summary>
        /// Assigning this starts OnItemRowChanged without awaiting it, so the setter returns before
        /// the details and report are loaded.
        /// </summary>
        public YfSamplingDetailExt DetailRow {
            get { return (YfSamplingDetailExt)GetValue("DetailRow"); }
            set { SetValue(value, "DetailRow"); OnItemRowChanged(); }
        }

        /// <summary>
        /// 检索结果：处方笺位置
        /// </summary>
        public int CurrentIndex {
            // One-based position set by OnItemRowChanged: the third row of SamplingDetails shows
            // as 3.
            get { return GetInt("CurrentIndex"); }
            set { SetValue(value, "CurrentIndex"); }
        }
        /// <summary>
        /// 检索结果：处方笺数
        /// </summary>
        public int PrescriptionReviewCount {
            get { return GetInt("PrescriptionReviewCount"); }
            set { SetValue(value, "PrescriptionReviewCount"); }
        }
        /// <summary>
        /// 药品总数
        /// </summary>
        public int DrugCount {
            get { return GetInt("DrugCount"); }
            set { SetValue(value, "DrugCount"); }
        }
        /// <summary>
        /// 基药数
        /// </summary>
        public int BaseDrugCount {
            get { return GetInt("BaseDrugCount"); }
            set { SetValue(value, "BaseDrugCount"); }
        }
        /// <summary>
        /// 抗菌药品
        /// </summary>
        public int AntDrugCount {
            get { return GetInt("AntDrugCount"); }
            set { SetValue(value, "AntDrugCount"); }
        }
        /// <summary>
        /// 注射药品
        /// </summary>
        public int InjDrugCount {
            get { return GetInt("InjDrugCount"); }
            set { SetValue(value, "InjDrugCount"); }
        }
        /// <summary>
        /// 审核意见
        /// </summary>
        public string ReviewComments {
            get { return GetString("ReviewComments"); }
            set { SetValue(value, "ReviewComments"); }
        }
        /// <summary>
        /// 查看模式
        /// </summary>
        public bool IsViewMode {
            get { return GetBool("IsViewMode"); }
            set { SetValue(value, "IsViewMode"); }
        }
        /// <summary>
        /// 病人诊断
        /// </summary>
        public string PatientDiagNames {
            get { return GetString("PatientDiagNames"); }
            set { SetValue(value, "PatientDiagNames"); }
        }
        /// <summary>
        /// 下一张命令
        /// </summary>
        public System.Windows.Input.ICommand CommandNext {
            get { return (System.Windows.Input.ICommand)GetValue("CommandNext"); }
            set { SetValue(value, "CommandNext"); }
        }
        /// <summary>
        /// 点击审核命令
        /// </summary>
        public System.Windows.Input.ICommand CommandReview {
            get { return (System.Windows.Input.ICommand)GetValue("CommandReview"); }
            set { SetValue(value, "CommandReview"); }
        }

        /// <summary>
        /// 初始化数据
        /// </summary>
        internal async void InitDatas() {
            // Waits for the local cache to be ready; the table and group lookups below read from
            // that cache.
            await HisLocalCacheUtil.WaitCacheLoaded(Loading);

            YaoPinDatas = HisLocalCacheUtil.LoadTableData(HisLocalCacheUtil.YaoPin_Info);
            var reviewType = HisLocalCacheUtil.LoadGroupData("用药合理性审查类型");
            var drugType = HisLocalCacheUtil.LoadGroupData("用药状态");
            var type = HisLocalCacheUtil.LoadGroupData("问题分类类型");
            // Rows from the three groups are appended in a fixed order. Their Type tags keep them
            // apart, because the same Code can appear in more than one group.
            var datas = new List<object>();
            foreach (dynamic r in reviewType) {
                dynamic row = new ExpandoObject();
                row.Type = "40";
                row.Code = r.Code;
                row.Name = r.Name;
                row.IsChecked = false;
                datas.Add(row);
            }
            foreach (dynamic r in drugType) {
                dynamic row = new ExpandoObject();
                row.Type = "41";
                row.Code = r.Code;
                row.Name = r.Name;
                row.IsChecked = false;
                datas.Add(row);
            }
            foreach (dynamic t in type) {
                dynamic row = new ExpandoObject();
                row.Type = "42";
                row.Code = t.Code;
                row.Name = t.Name;
                row.IsChecked = false;
                datas.Add(row);
            }
            // ReviewDatas must be set before DetailRow, because OnItemRowChanged restores the
            // check state from this list. With the order swapped, the first row would show no
            // checks.
            ReviewDatas = datas;

            DetailRow = SamplingDetails[0];

            // Commands are created only after the first row is chosen, so nothing can navigate or
            // review before InitDatas has run.
            CommandNext = new ActionCommand(OnCommandNext);
            CommandReview = new ActionCommand(PrescriptionReview);
        }

        /// <summary>
        /// 切换处方笺：加载处方明细、统计药品并生成报表
        /// </summary>
        private async void OnItemRowChanged() {
            List<string> ypIds = null;
            try {
                Loading?.Show();
                var detail = DetailRow;
                // Resets every label, then re-checks those whose Name appears as a substring of
                // the row's stored IssueCode. For example, a stored "A,B" checks the labels named
                // A and B.
                foreach (var item in ReviewDatas ?? new List<object>()) {
                    ((dynamic)item).IsChecked = false;
                    if (!string.IsNullOrEmpty(detail.IssueCode)) {
                        ((dynamic)item).IsChecked = detail.IssueCode.Contains(((dynamic)item).Name);
                    }
                }
                // Rows whose Status is anything other than 1 open read-only. In that mode the
                // saved counts are shown instead of freshly computed ones.
                IsViewMode = detail.Status != 1;
                CurrentIndex = SamplingDetails.IndexOf(detail) + 1;
                ReviewComments = detail.ReviewComments;
                var registerId = "";
                var reportData = new Dictionary<string, object>();
                string templateId;
                // BussType 1 loads its details and patient id from one request, and the
                // prescription number doubles as registerId. Any other value loads the
                // prescription header and its details separately and takes RegisterId from the
                // header.
                if (detail.BussType == 1) {
                    var response = await Renneza.Service.Client.ServiceRequestV2.Get("his/v2/yaofang/mzPrescriptionDetail")
                                       .Arg("prescriptionNo", detail.PrescriptionNo)
                                       .RequestAsync("", true, 1);
                    var details = response.List<MzPrescriptionDetail>("list", true);
                    // With no details the method returns early. The finally block still hides the
                    // loader, but the counts and report from the previous row stay on screen.
                    if (details == null || details.Count == 0) {
                        WdWinUtils.Alert("未查询到处方明细!", "消息");
                        return;
                    }
                    registerId = detail.PrescriptionNo.ToString();
                    var patientId = response.One<string>("patientId", true);
                    ypIds = details.Select(e => e.ItemCode).ToList();
                    var costType = details[0].CostCategoryType;
                    reportData.Add("PrescriptionNo", detail.PrescriptionNo.ToString());
                    reportData.Add("PatientId", patientId);
                    reportData.Add("HospitalName", HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_100045, "", false));
                    reportData.Add("ReportTitle", string.IsNullOrWhiteSpace(HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_100070, "", false)) ? "处方笺" : HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_100070, "", false));
                    // Template choice for this branch works as follows. If HaveDrugJs matches, the
                    // Js templates are used, with the A5 variant when the parameter check passes.
                    // Otherwise the report key depends on A5 and on whether the first detail's
                    // CostCategoryType is "3".
                    var isA5 = HisModule.HaveHisParam(ModuleId, HisSysParam.SYS_PA_100074, "2", "next", false);
                    if (HaveDrugJs(details.Select(e => e.ItemCode).ToList())) {
                        templateId = isA5 ? "MzJsCfA5" : "MzJsCf";
                    } else if (!isA5) {
                        templateId = string.Equals("3", costType) ? HisModule.HisReport(104000, "MzCfReportOther", "") : HisModule.HisReport(104000, "MzCfReport", "");
                    } else {
                        templateId = string.Equals("3", costType) ? HisModule.HisReport(104000, "MzCfReportOtherA5", "") : HisModule.HisReport(104000, "MzCfReportA5", "");
                    }
                } else {
                    // The prescription is dynamic, so the properties read and written below are
                    // resolved only at run time.
                    dynamic prescription = await Renneza.Service.Client.ServiceRequestV2.Get("his/v2/yaofang/zyPrescription")
                                               .Arg("prescriptionNo", detail.PrescriptionNo)
                                               .RequestOne();
                    prescription.PrintDoctorName = prescription.DoctorName;
                    prescription.PrintDeptName = prescription.DeptName;
                    registerId = prescription.RegisterId.ToString();
                    var details = await Renneza.Service.Client.ServiceRequestV2.Get("his/v2/yaofang/zyPrescriptionDetail")
                                      .Arg("cfNo", detail.PrescriptionNo)
                                      .RequestList<ZyYaoFangPrescriptionDetail>("time");
                    ypIds = details.Select(e => e.ItemCode).ToList();
                    reportData = await HisUtils.LoadZyChuFangData(prescription.RegisterId, prescription.InpatientNo, 1, prescription);
                    // The loaded report data carries a "details" entry, which is removed before it
                    // is passed to the template fill.
                    reportData.Remove("details");
                    // In this branch, the A5 choice for the Js templates comes from
                    // SysConstant.CfPrintType being "2", not from a module parameter. Otherwise
                    // the report code depends on whether CfType is 1.
                    if (HaveDrugJs(details.Select(e => e.ItemCode).ToList())) {
                        templateId = "2".Equals(SysConstant.CfPrintType) ? "ZyJsCfA5" : "ZyJsCf";
                    } else {
                        templateId = HisUtils.ChuFangReportCode(801003, prescription.CfType == 1 ? "3" : "prev", true);
                    }
                }

                if (IsViewMode) {
                    DrugCount = detail.DrugCount;
                    BaseDrugCount = detail.BaseDrugCount;
                    AntDrugCount = detail.AntibacterialDrugCount;
                    InjDrugCount = detail.InjectionDrugCount;
                } else {
                    // Matches cached drug rows whose ItemCode is in ypIds. A code repeated in
                    // ypIds is matched once per cached row, not once per repeat.
                    var yaoPins = YaoPinDatas.FindAll(e => ypIds.Contains(((dynamic)e).ItemCode));
                    int baseCount = 0, antCount = 0, injCount = 0;
                    foreach (dynamic yaoPin in yaoPins) {
                        if ("1".Equals(yaoPin.IsJiYao)) {
                            baseCount++;
                        }
                        if ("next".Equals(yaoPin.IsKjyw?.ToString())) {
                            antCount++;
                        }
                        string dosageForm = yaoPin.DosageForm ?? "";
                        if (dosageForm.Contains("注射")) {
                            injCount++;
                        }
                    }
                    // DrugCount counts distinct item codes: codes [A, A, B] give 2. BaseDrugCount
                    // counts matched cache rows whose IsJiYao is "1".
                    DrugCount = ypIds.Distinct().Count();
                    BaseDrugCount = baseCount;
                    // Antibacterial and injection values are stored as 0 or 1. Three matching
                    // drugs still give 1.
                    AntDrugCount = antCount > 0 ? 1 : 0;
                    InjDrugCount = injCount > 0 ? 1 : 0;
                }

                var reporter = Reporter;
                reporter.SetTemplateId(templateId);
                await reporter.FillDataByTemplate(reportData, "", null);
                // RegisterId is written to the row only after the report has been filled. If any
                // earlier step throws, the row keeps its previous value.
                detail.RegisterId = registerId;
            } catch (Exception ex) {
                WdWinUtils.Alert(ex.Message, "消息");
            } finally {
                Loading?.Hide();
            }
        }

        /// <summary>
        /// Returns true as soon as any item code maps to a cached row where both IsSrgp and IsJsyp
        /// read "prev". Codes not found in the cache are skipped.
        /// </summary>
        internal bool HaveDrugJs(List<string> datas) {
            foreach (var itemCode in datas) {
                dynamic row = YaoPinDatas.FirstOrDefault(e => itemCode.Equals(((dynamic)e).ItemCode));
                if (row != null && "prev".Equals(row.IsSrgp.ToString()) && "prev".Equals(row.IsJsyp.ToString())) {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 上一张/下一张
        /// </summary>
        private void OnCommandNext(object obj) {
            var type = obj?.ToString();
            var items = SamplingDetails;
            // Position is looked up by reference in SamplingDetails. Moving past either end shows
            // an alert and leaves DetailRow unchanged.
            var index = items.IndexOf(DetailRow);
            if ("next".Equals(type)) {
                if (index + 1 < items.Count) {
                    DetailRow = items[index + 1];
                } else {
                    WdWinUtils.Alert("已经是最后一张了!", "消息");
                }
            } else if ("prev".Equals(type)) {
                if (index != 0) {
                    DetailRow = items[index - 1];
                } else {
                    WdWinUtils.Alert("已经是第一张了!", "消息");
                }
            }
        }

        /// <summary>
        /// 处方审核
        /// </summary>
        private async void PrescriptionReview(object obj) {
            Loading?.Show();
            try {
                // Collects the labels the user has checked, treating a null ReviewDatas as an
                // empty selection.
                var selectData = ReviewDatas?.FindAll(e => {
                    if (((dynamic)e).IsChecked) {
                        return true;
                    }
                    return false;
                }) ?? new List<object>();
                // Joins the checked label names with commas: checks on X and Y give "X,Y", and no
                // checks give "". This is the same format OnItemRowChanged later parses with
                // Contains.
                var remark = "";
                foreach (var item in selectData) {
                    remark += ((dynamic)item).Name + ",";
                }
                remark = remark.TrimEnd(',');
                var datum = DetailRow;

                var reviewComments = ReviewComments ?? "";

                // The command parameter is parsed as the review status, so a null or non-numeric
                // parameter throws and ends up in the catch alert. The response's "time" value
                // becomes the review date.
                var time = await Renneza.Service.Client.ServiceRequestV2.Post("his/v2/yaofang/reviewPrescription")
                               .Add("id", datum.Id)
                               .Add("drugCount", DrugCount)
                               .Add("baseDrugCount", BaseDrugCount)
                               .Add("antibacterialDrugCount", AntDrugCount)
                               .Add("injectionDrugCount", InjDrugCount)
                               .Add("reviewComments", reviewComments ?? "")
                               .Add("status", int.Parse(obj.ToString()))
                               .Add("issueCode", remark)
                               .RequestOne<long>("time");
                // The local row is updated only after the post succeeds. This keeps the list and
                // the review screen consistent with what was saved.
                datum.BaseDrugCount = BaseDrugCount;
                datum.DrugCount = DrugCount;
                datum.AntibacterialDrugCount = AntDrugCount;
                datum.InjectionDrugCount = InjDrugCount;
                datum.ReviewComments = reviewComments;
                datum.IssueCode = remark;
                datum.Status = int.Parse(obj.ToString());
                // A row with no checked labels is marked IsLogical.
                datum.IsLogical = string.IsNullOrEmpty(remark);
                datum.ReviewDate = DateTimeUtil.ConvertLongToDateTime(time);
                // The loader is hidden before the confirm dialog, so it is not left showing while
                // the dialog waits for an answer.
                Loading?.Hide();

                // Confirming moves to the next row through OnCommandNext. That assigns DetailRow
                // and reloads details and report for the new row.
                if(WdWinUtils.WinConfirm("审核成功!是否跳转到下一张?", "消息")) {
                    OnCommandNext("next");
                }
            } catch (Exception ex) {
                // The loader is hidden here as well, because the Hide call in the try block is
                // skipped when the request or parse throws.
                Loading?.Hide();
                WdWinUtils.Alert(ex.Message, "消息");
            }
        }
    }
}
