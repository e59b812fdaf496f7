using System;
using System.Collections.Generic;
using System.Linq;
using RenneZa.Emr.Models;
using RenneZa.His.Common;
using System.Drawing.Printing;
using System.Windows;

namespace RenneZa.Emr.Main.Fragments.BingLi
{
    public partial class PatientBingLiDocPrintEmrVM : PatientBingLiDocumentEmrVM
    {
        #region 上移按钮

        /// <summary>
        /// 上移
        /// </summary>
        /// <param name="obj"></param>
        private void OnMoveDocCommand(object obj)
        {
            // This rejects -1 when nothing is selected, as well as any stale index past the end.
            if (SelectedDocIndex < 0 || SelectedDocIndex > DocList.Count - 1) return;
            if (Equals("up", obj))
            {
                if (SelectedDocIndex > 0)
                {
                    // The position is copied before RemoveAt so the insert target is not read from
                    // SelectedDocIndex after the list has changed. For example, index 2 is removed
                    // and reinserted at 1, swapping it with the item above.
                    var selectedIndex = SelectedDocIndex;
                    var item = DocList[SelectedDocIndex];
                    DocList.RemoveAt(SelectedDocIndex);
                    DocList.Insert(selectedIndex - 1, item);
                }
            }
            else if (Equals("down", obj))
            {
                if (SelectedDocIndex < DocList.Count - 1)
                {
                    var selectedIndex = SelectedDocIndex;
                    var item = DocList[SelectedDocIndex];
                    DocList.RemoveAt(SelectedDocIndex);
                    DocList.Insert(selectedIndex + 1, item);
                }
            }
        }

        #endregion

        #region 打印按钮

        /// <summary>
        /// 打印
        /// </summary>
        /// <param name="obj"></param>
#if false // written against a report service, local database and browser helper the program lacks; the print command runs Print (.5)
        protected override async void OnPrintCommand(object obj)
        {
            try
            {
                var domain = LocalConfig.ServerUri;
                var model = await new OpGetPatientInfoList().InvokeAsync(EmrPatient.GuidKey, PatientModelType);
                // In NG store mode, bed, department, ward and name are replaced by the locally
                // stored accept record when one exists for the patient.
                if (SingletonHelper.Instance.IsNGStore)
                {
                    AcceptListInfo target = await DBService.GetTarget<AcceptListInfo>(e => e.PatientId == EmrPatient.PatientId);
                    if (target != null)
                    {
                        model.BedId = target.BedNo;
                        model.DeptId = target.DeptId;
                        model.BingQu = target.AreaId;
                        model.Name = target.PatientName;
                    }
                }
                //获取打印设置
                List<Models.Customize.Emr_SYS_PRINT> printList = new List<Models.Customize.Emr_SYS_PRINT>();
                // Settings are gathered in DocList order, so the first document in the list
                // determines printList[0].
                foreach (var doc in DocList)
                {
                    if (doc is Models.Emr_SYS_PRINT)
                    {
                        var printModel = await new OpGetPrintBinglPlan().InvokeAsync((doc as Models.Emr_SYS_PRINT).DesignTime);
                        if (printModel != null)
                        {
                            printList.Add(printModel);
                        }
                    }
                    else if (doc is EmrDocLibDto)
                    {
                        var docId = (doc as EmrDocLibDto).DocSetId;
                        var printModels = await new OpGetPrintListByDocId().InvokeAsync(docId);
                        // A null result adds nothing, so that document contributes no settings.
                        if (printModels != null) printList.AddRange(printModels);
                    }
                }
                Uri address = new Uri("http://localhost:30755/Reports/PrintControl.aspx");
                // The first collected setting decides paper type, reversal and sheet size for the
                // whole batch. If no document yields a setting, indexing the empty list throws,
                // and the catch below only logs it.
                model.PagePaperType = printList[0].EMR_SETTING.DEFAULT_TEMPLATE;
                model.IsPagePaperReverse = printList[0].EMR_SETTING.IS_RANDOM_REVERSE == "Y";
                model.PagedPaperSize = printList[0].EMR_SETTING.SHEET_FORMAT;

                ActiveReportsService arService = new ActiveReportsService();
                // 纵向
                if (model.PagePaperType == "1" || model.PagePaperType == "3")
                {
                    foreach (var printsetting in printList)
                    {
                        // The ARX page is printed only when the setting has SECPAGETEMP "2" and
                        // ShowRightDescribe accepts it.
                        if (printsetting.EMR_SETTING.SECPAGETEMP == "2")
                        {
                            if (arService.ShowRightDescribe(model, printsetting.EMR_SETTING.ARXPAGEID))
                            {
                                // dataid always takes the first DataList entry and is left out
                                // when the list is null or empty.
                                var url = domain + "/Reports/PrintControl.aspx" + "?REPORTID=" + printsetting.EMR_SETTING.ARXPAGEID
                                    + "&datafile=/div[@id='ActiveReportsPagesContent']//div[@class='page-content']//div[@name='" + arService.fixelReportName + "']" +
                                    (model.DataList != null && model.DataList.Count > 0 ? "&dataid=" + model.DataList[0].ReportDataPrintId : "") + "&blockIndex=" + printsetting.EMR_SETTING.SECPAGELOCATION + "&hollowTemplate=" + printsetting.EMR_SETTING.LASTTEMP
                                    + "&sheetFormat=" + printsetting.EMR_SETTING.SHEET_FORMAT + "&isAutoModel=false&isShowRightDescript=true"
                                    + "&isUseHistoryTime=" + DocList.Cast<object>().Any(t => (t as EmrDocLibDto)?.DocType == "99") + "&temp=" + DateTime.Now.Millisecond
                                    + "&domain=" + domain;
                                WebBrowserHelper.Instance.WebBrowserNavigate(address, url);
                            }
                        }
                        if (!string.IsNullOrEmpty(printsetting.EMR_SETTING.RTFARPAGEID))
                        {
                            // The second half is printed only if some listed document has a
                            // BINGANSHUSDK_ID equal to this setting's RTFARPAGEID.
                            if (DocList.Cast<object>().Any(t => (t as EmrDocLibDto)?.BINGANSHUSDK_ID == printsetting.EMR_SETTING.RTFARPAGEID))
                            {   // 打印病程后半张。
                                Uri address1 = new Uri("http://localhost:30755/Reports/PrintControl.aspx");
                                var url1 = domain + "/Reports/PrintControl.aspx" + "?REPORTID=" + printsetting.EMR_SETTING.RTFARPAGEID
                                           + (model.DataList != null && model.DataList.Count > 0 ? "&dataid=" + model.DataList[0].ReportDataPrintId : "") +
                                           "&blockIndex="
                                           + printsetting.EMR_SETTING.RTFBLOCKLOCATION + "&hollowTemplate=" + printsetting.EMR_SETTING.RTFTEMP
                                           + "&sheetFormat=" + printsetting.EMR_SETTING.SHEET_FORMAT +
                                           "&isAutoModel=false&isShowRightDescript=true"
                                           + "&isUseHistoryTime=" + DocList.Cast<object>().Any(t => (t as EmrDocLibDto)?.BINGANSHUSDK_ID == "02010101") + "&temp=" + DateTime.Now.Millisecond + "&domain=" + domain;
                                WebBrowserHelper.Instance.WebBrowserNavigate(address1, url1);
                            }
                        }
                    }
                    // Portrait printing ends here, so the landscape loop never runs for paper
                    // types "1" or "3".
                    return;
                }
                else // 横向
                {
                    // docIndex pairs each document with the DataList entry at the same position.
                    // It advances for every document, but only Emr_SYS_PRINT items read it, so
                    // DataList must be at least as long as DocList.
                    var docIndex = 0;
                    foreach (var globalRightShowDescriptResultResult in DocList)
                    {
                        var url = domain;
                        var sheet = 0;
                        if (globalRightShowDescriptResultResult is Emr_SYS_PRINT)
                        {
                            url += "/Reports/PrintControl.aspx?REPORTID="
                                        + (globalRightShowDescriptResultResult as Emr_SYS_PRINT).PRINT_ID
                                        + "&dataid=" + model.DataList[docIndex].ReportDataPrintId;
                            sheet = 1;
                        }
                        else if (globalRightShowDescriptResultResult is EmrDocLibDto)
                        {
                            // If SYS_DocTempParams is empty, REPORTID is left blank and sheet
                            // stays 0.
                            url += "/Reports/PrintControl.aspx?REPORTID=" + ((EmrDocLibDto)globalRightShowDescriptResultResult).SYS_DocTempParams.FirstOrDefault()?.ARXPAGEID
                                        + "&datafile="
                                        + "/div[@id='ActiveReportsPagesContent']//div[@class='page-content']" +
                                        "//div[@id='div_" + ((EmrDocLibDto)globalRightShowDescriptResultResult).DocSetId + ((EmrDocLibDto)globalRightShowDescriptResultResult).BaseLayoutDoctorId + "']";
                            if (globalRightShowDescriptResultResult is EmrDocLibDto)
                            {
                                var docLib = (EmrDocLibDto)globalRightShowDescriptResultResult;
                                if (docLib.SYS_DocTempParams != null && docLib.SYS_DocTempParams.Count > 0)
                                {
                                    sheet = docLib.SYS_DocTempParams.FirstOrDefault().SHEET_FORMAT;
                                }
                            }
                        }

                        docIndex++;
                        WebBrowserHelper.Instance.WebBrowserNavigate(address, url + "&sheetFormat=" + sheet + "&temp=" + DateTime.Now.Millisecond);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure stops the remaining pages, but pages already sent to the browser
                // stay sent.
                Logger.LogError(ex);
            }
        }
#endif

        #endregion

        #region 全选按钮

        /// <summary>
        /// 全选
        /// </summary>
        /// <param name="obj"></param>
        private void OnSelectAllCommand(object obj)
        {
            if (DocList == null) return;
            // Items are dynamic, so each one must expose a writable IsChecked or the runtime
            // binder throws.
            foreach (dynamic doc in DocList)
            {
                // Passing "全选" unchecks every document. Any other parameter, including null,
                // checks them all.
                doc.IsChecked = !"全选".Equals(obj);
            }
        }

        #endregion
    }
}
