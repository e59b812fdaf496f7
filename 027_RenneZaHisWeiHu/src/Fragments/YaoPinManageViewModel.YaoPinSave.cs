/*
 * Partial view-model logic for maintaining drug records: it loads insurance identification
 * candidates for a drug, fetches a catalog for export, sends drug names from an Excel sheet for
 * matching, approves a single drug, and saves an edited drug. Every server call goes through
 * ServiceRequestV2, and errors are reported through Messager or an alert box. IsRootAdmin is
 * shared state that changes what is sent and, in YaoPinSave, skips all unit and price validation.
 * A DisableSign of "1" blocks both approval and, for non-root users, the identification lookup;
 * approval sets that flag on the row itself.
 */
using NPOI.SS.UserModel;
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using SqlSugar.Extensions;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.Models.View;
using RenneZa.Api.V2;
using RenneZa.Common.Constant;
using Renneza.Service.Client;
using System.Windows.Forms;
namespace RenneZa.His.WeiHu.Fragments {
    public partial class YaoPinManageViewModel : ListViewModel<ExpandoObject> {
        /// <summary>
        /// Requests identification candidates for the drug and stores them in YiBaoDuiMaDatas. The
        /// kssyy argument is "1" for root admins and "0" otherwise. A request failure only shows
        /// the message and leaves the previous list in place.
        /// </summary>
        private async void IdentificationChanged(WdYaoPin yaoPin) {
            List<object> _identification;
            try {
                // For non-root users, a row already approved by YaoPinSingleApprove returns here,
                // and the previous candidate list is left unchanged.
                if (!IsRootAdmin && "1".Equals(yaoPin.DisableSign)) { return; }
                _identification = await ServiceRequestV2.Get("ypWeiHu/findDrugIdentification")
                    .Arg("kssyy", IsRootAdmin ? "1" : "0")
                    .Arg("drugCode", yaoPin.DrugCode)
                    .Arg("hisCoreType", yaoPin.HisCoreType)
                    .RequestList();
                YiBaoDuiMaDatas = _identification;
                // Clears IsSelect on every returned item, so no candidate starts selected; a null
                // result is treated as an empty list.
                foreach (dynamic item in YiBaoDuiMaDatas ?? new List<object>()) {
                    item.IsSelect = false;
                }
            } catch (Exception e) {
                Messager?.Error(e.Message);
            }
        }
        /// <summary>
        /// The confirm answer becomes isEnable ("1" for matched entries only). On failure the
        /// assignment is never reached, so YaoPinYbExportDatas keeps its old value and no message
        /// is shown. The finally block always hides the loading indicator.
        /// </summary>
        private async Task YaoPinGetYbViewNotDb(string ypType) {
            Loading?.Show();
            try {
                var matchedOnly = WdWinUtils.WinConfirm("是否要导出匹配成功的药剂信息?", "提示");
                YaoPinYbExportDatas = await ServiceRequestV2.Get("yaoPinYiBao/getYbCatalogByType")
                    .Arg("mix", ypType)
                    .Arg("isEnable", matchedOnly ? "1" : "0")
                    .Arg("hisType", "妇女医院版")
                    .RequestList();
            } catch (Exception) {
            } finally {
                Loading?.Hide();
            }
        }
        private async void YaoPinDataToMatchBox() {
            var fileDialog = new OpenFileDialog();
            fileDialog.Title = "请选择文件";
            fileDialog.RestoreDirectory = true;
            fileDialog.Filter = "Excel 07-16|*.xlsx";
            // Cancelling the dialog ends the import without any message.
            if (fileDialog.ShowDialog() != DialogResult.OK) { return; }
            string fileName = fileDialog.FileName;
            try {
                var cell = WorkbookFactory.Create(fileName).GetSheetAt(0);
                // LastRowNum is zero-based, so a value below 1 means the sheet has no data row
                // under the header.
                if (cell.LastRowNum < 1) { throw new Exception("至少1条记录"); }
                var row = cell.GetRow(0);
                // The header check only looks at the first column of row 0; other columns are
                // never read.
                if (!"药剂名称".Equals(row.GetCell(0).ObjToString().Trim())) { throw new Exception("药剂名称在第一列"); }
                Dictionary<string, object> parameters = [];
                List<string> names = [];
                // The loop reads rows 1 through LastRowNum inclusive. For example, LastRowNum = 3
                // gives j = 1, 2, 3, and the loop stops at i = 4.
                for (int i = cell.LastRowNum + 1, j = 1; j < i; j++) {
                    string drugName = cell.GetRow(j)?.GetCell(0).ObjToString().Trim();
                    // Blank names and missing rows are skipped. Duplicate names are kept and sent
                    // as they are.
                    if (!string.IsNullOrEmpty(drugName)) { names.Add(drugName); }
                }
                parameters.Add("names", names);
                parameters.Add("hisCoreType", Common.His.his.CoreType);
                parameters.Add("matchedAuthor", matchedAuthor);
                // The server replies with the names it could not match, and these are listed in
                // the alert.
                var errors = await ServiceRequestV2.Post("yaoPinYiBao/dataToMatchBox")
                    .Json().AddDataValues(parameters).RequestList<string>("");
                StringBuilder buffer = new();
                if (errors.Count > 0) {
                    buffer.AppendLine("系统名称未匹配名字(请在药剂管理添加候补名):");
                    foreach (string error in errors) { buffer.AppendLine(error); }
                }
                // The success text appears only when the server reported no unmatched names.
                if (buffer.Length == 0) { buffer.Append("导入/匹配成功匹配独立药剂基本信息成功"); }
                WdWinUtils.Alert(buffer.ToString(), "提示");
            } catch (Exception ex) {
                WdWinUtils.Alert(ex.Message, "提示");
            }
        }
        private async void YaoPinSingleApprove() {
            try {
                Loading?.Show();
                // An exception thrown while fetching the row falls through to the outer catch,
                // which shows the generic failure message instead of the exception text.
                var yaoPin = CheckYaoPinRowData(false);
                if ("1".Equals(yaoPin.DisableSign)) {
                    Messager?.Send("无药品编码禁止此操作", IconType.Error);
                    return;
                }
                try {
                    await ServiceRequestV2.Post("yaoPinYiBao/singleApprove")
                        .Add("drugCode", yaoPin.DrugCode)
                        .Add("hisCoreType", yaoPin.HisCoreType)
                        .Add("isCheck", "1")
                        .RequestAsync();
                    Messager?.Success("操作成功");
                    // Setting DisableSign locally means a second approval on the same row is
                    // refused by the check above without another request.
                    yaoPin.DisableSign = "1";
                } catch (Exception exl) {
                    Messager?.Send(exl.Message, IconType.Error);
                }
            } catch (Exception) {
                Messager?.Send("操作失败", IconType.Error);
            } finally {
                Loading?.Hide();
            }
        }
        private async void YaoPinSave() {
            if (!IsEditing || !CheckInputYaoPinData()) { return; }
            WdYaoPin yaoPin = YaoPinEditRow;
            if (!IsRootAdmin) {
                // Each unit field is tested with this pattern, and any match rejects the save. The
                // pattern ends in an escaped slash, so a value containing no "/" can never match.
                string pattern = "(([非\\(\\)（）,]+(包+|片+|胶+|瓶+|单+|份+|代+|卡+|克+|孔+|粒+|毫+|板+|盒+|扣+|缕+|个+|空+|袋+|盘+|担+|小+|支+|次+|滴+|()中+|()大+|帖+|升+|本+)))\\/";
                if (Regex.IsMatch(yaoPin.AssistUnit, pattern)) {
                    Messager?.Send("辅计量单位中无医院单位", IconType.Error);
                    return;
                }
                if (Regex.IsMatch(yaoPin.PriceUnit, pattern)) {
                    Messager?.Send("计价单位中无医院单位", IconType.Error);
                    return;
                }
                if (Regex.IsMatch(yaoPin.ConvertRelate, pattern)) {
                    Messager?.Send("转换过程中无医院单位", IconType.Error);
                    return;
                }
                // When two units are the same, their conversion factor must be exactly "1". The
                // same rule is applied below to the inpatient and outpatient units.
                if (yaoPin.AssistUnit.Equals(yaoPin.PriceUnit) && !"1".Equals(yaoPin.ConvertRelate)) {
                    Messager?.Send("辅计量单位=计价单位 那么转换关系必须是1", IconType.Error);
                    return;
                }
                if (Regex.IsMatch(yaoPin.MzFactor, pattern)) {
                    Messager?.Send("门诊药房单位因子中无医院单位", IconType.Error);
                    return;
                }
                if (Regex.IsMatch(yaoPin.MzUnit, pattern)) {
                    Messager?.Send("门诊药单位中无医院单位", IconType.Error);
                    return;
                }
                if (Regex.IsMatch(yaoPin.ZyFactor, pattern)) {
                    Messager?.Send("住院药房单位因子中无医院单位", IconType.Error);
                    return;
                }
                if (Regex.IsMatch(yaoPin.ZyUnit, pattern)) {
                    Messager?.Send("住院药房单位中无医院单位", IconType.Error);
                    return;
                }
                if (yaoPin.ZyUnit.Equals(yaoPin.PriceUnit) && !"1".Equals(yaoPin.ZyFactor)) {
                    Messager?.Send("住院药单位=计价单位时 住院药房单位因子必须是1", IconType.Error);
                    return;
                }
                if (yaoPin.MzUnit.Equals(yaoPin.PriceUnit) && !"1".Equals(yaoPin.MzFactor)) {
                    Messager?.Send("门诊药单位=计价单位时 门诊药房单位因子必须是1", IconType.Error);
                    return;
                }
                // A failed parse leaves the value at 0, so a non-numeric cost or price passes the
                // negative checks.
                decimal.TryParse(yaoPin.LatelyCost, out decimal pa);
                decimal.TryParse(yaoPin.Price, out decimal _pb);
                if (pa < 0m) {
                    Messager?.Send("成本价不能小于0", IconType.Error);
                    return;
                }
                if (_pb < 0m) {
                    Messager?.Send("零售价不能小于0", IconType.Error);
                    return;
                }
                // MinPrepareCount may differ from 1 only when ConvertRelate is "1".
                if (!"1".Equals(yaoPin.ConvertRelate) && yaoPin.MinPrepareCount != 1) {
                    Messager?.Send("转换关系以后单位存在,住院最小备药量只能为1", IconType.Error);
                    return;
                }
                // If either split flag is "1", TracingSplit may not be "0". The message names the
                // first split flag that is set.
                bool canCheFen = "1".Equals(yaoPin.IsCanCheFen);
                if (canCheFen || "1".Equals(yaoPin.ZyCalcSplit)) {
                    if ("0".Equals(yaoPin.TracingSplit)) {
                        string view = canCheFen ? "是否拆分" : "周转量是否拆分";
                        Messager?.Send(view + "锁为1,追溯码锁需为1", IconType.Error);
                        return;
                    }
                }
            }
            IdentificationChanged((object)null);
            try {
                Loading?.Show();
                try {
                    // All fields of the row are posted, along with matchedAuthor and the
                    // root-admin flag. The server's reply text is shown as the success message.
                    var msg = await ServiceRequestV2.Post("yaoPin/save").AddDataValues(yaoPin, true)
                        .Add("matchedAuthor", matchedAuthor)
                        .Add("isRootAdmin", IsRootAdmin ? "1" : "0")
                        .RequestOne<string>("");
                    Messager?.Success(msg);
                    // Only this exact server message clears SoldevexDrugId, so the drug can be matched
                    // again.
                    if ("一个组织机构代码仅能报一次,请选择已有编码信息重新进行医保目录匹配".Equals(msg)) { yaoPin.SoldevexDrugId = null; }
                    yaoPin.ErrorInfo = "";
                    // The edited row replaces the selected row at that row's position in
                    // YaoPinDatas, and it also becomes the new selection.
                    var index = YaoPinDatas.IndexOf(YaoPinDataRow);
                    // For non-root users, the displayed DrugName is replaced with OtherName before
                    // the row is put back into the list.
                    if (!IsRootAdmin) { yaoPin.DrugName = yaoPin.OtherName; }
                    YaoPinDatas[index] = yaoPin;
                    YaoPinDataRow = yaoPin;
                } catch (Exception ex) {
                    // A failed save only shows an alert, so the list and the selection keep their
                    // previous rows.
                    WdWinUtils.Alert(ex.Message, "提示");
                }
            } finally {
                Loading?.Hide();
            }
        }
    }
}
