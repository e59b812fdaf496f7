/*
 * Pages ZhenLiao records from the ZhenLiaoManage service into ZhenLiaoDatas and picks a current
 * row. It also fetches code-matching data for one row, imports item codes from an Excel sheet,
 * confirms a row's change and saves the edited row back into the list. Every remote call goes
 * through ServiceRequestV2, and failures are shown through Messager or an alert instead of being
 * rethrown. GetZlListData does nothing until IsInited is set. SaveZhenLiao writes into
 * ZhenLiaoDatas at SelectedIndex, so that index must still point at the edited row.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Dynamic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using RenneZa.Common.Fragments;
using RenneZa.His.Models.Db;
using NPOI.SS.UserModel;
using System.Windows.Forms;
using Renneza.Service.Client;
using SqlSugar.Extensions;
using RenneZa.His.Common;

namespace RenneZa.His.WeiHu.Fragments
{
    public partial class ZhenLiaoManageViewModel : ListViewModel<ExpandoObject>
    {
        /// <summary>
        /// Non-admins only fetch for rows whose ValidSign is "1". For any other row the method
        /// returns and leaves YiBaoDuiMaDatas as it was.
        /// </summary>
        private async void RefreshAuthorityCode(WdZhenLiao zlDataRow)
        {
            try
            {
                if (!IsRootAdmin && !"1".Equals(zlDataRow.ValidSign))
                {
                    return;
                }
                // The admin flag is sent as "1" or "0", and CoreType is sent as its string form.
                YiBaoDuiMaDatas = await Renneza.Service.Client.ServiceRequestV2.Get("ZhenLiaoManage/GetYbDmXingShengByFlag")
                    .Arg("IsAdmin", IsRootAdmin ? "1" : "0")
                    .Arg("ZlCode", zlDataRow.ZlCode)
                    .Arg("CoreType", zlDataRow.CoreType.ToString())
                    .RequestList();
                // The null-coalescing empty collection lets a null reply pass without error. Every
                // returned item has ZhenLiaoRow set to false.
                foreach (var item in YiBaoDuiMaDatas ?? [])
                {
                    item.ZhenLiaoRow = false;
                }
            }
            catch (Exception ex)
            {
                Messager?.Error(ex.Message);
            }
        }

        /// <summary>
        /// Only a boxed int in pageIndex selects a page; anything else means page 0. Code and index
        /// reselect a given row after a reload.
        /// </summary>
        public async Task GetZlListData(object pageIndex = null, string code = "", int index = 0)
        {
            if (!IsInited)
            {
                return;
            }
            // Both collections are cleared before the request, so a failed load leaves them null
            // rather than stale.
            YiBaoDuiMaDatas = null;
            ZhenLiaoDatas = null;
            Loading?.Show("正在获取数据...");
            try
            {
                // For example, a pageIndex of "2" as a string fails the int? cast and gives page
                // 0.
                this.PageIndex = (pageIndex as int?) ?? 0;
                var offset = this.PageSize * this.PageIndex;
                var size = this.PageSize;
                var res = await Renneza.Service.Client.ServiceRequestV2.Get("ZhenLiaoManage/GetZhenLiaosList4Management")
                   .Arg("PageSize", this.PageSize.ToString())
                   .Arg("PageIndex", this.PageIndex.ToString())
                   .Arg("IsAdmin", IsRootAdmin ? "1" : "0")
                   .Arg("ZlCode", this.ZhenLiaoCode)
                   .Arg("ZlName", this.ZhenLiaoName)
                   .Arg("ZlState", this.ZhenLiaoState)
                   .Arg("feiyongtype", this.FeiYongType)
                   .Arg("caiwutype", this.CaiWuType)
                   .Arg("fromHospAreaNum", HospitalYiBaoDatas.Count.ToString())
                   .RequestAsync("", true);

                // The reply carries the row count under "total" and the page rows under "list".
                this.PageTotal = res.One<int>("total");
                var zhenLiaos = res.List<WdZhenLiao>("list");
               
                this.ZhenLiaoDatas = new ObservableCollection<WdZhenLiao>(zhenLiaos);
                if (zhenLiaos?.Count > 0)
                {
                    if (string.IsNullOrEmpty(code))
                    {
                        this.ZhenLiaoRow = ZhenLiaoDatas[0];

                    }
                    else //配合增加（修改心非增加）状态时使用
                    {
                        // Index must fall within the returned page. An out-of-range index throws,
                        // which the catch reports. If the code at that position differs,
                        // ZhenLiaoRow keeps its old value.
                        var uzl = ZhenLiaoDatas[index];
                        if (code.Equals(uzl.ZlCode))
                        {
                            this.ZhenLiaoRow = uzl;
                        }
                    }
                    // This flag is only ever set to true here, and only when the page has rows.
                    this.EmptyHiddenOrShow = true;
                }
            }
            catch (Exception ex)
            {
                Messager?.Error(ex.Message);
            }
            // Placed after the catch, so the loading indicator closes on success and on failure
            // alike.
            Loading?.Hide();
        }

        /// <summary>
        /// Errors are swallowed, so on failure ZlYbExportDatas keeps its previous value and no
        /// message appears.
        /// </summary>
        public async Task LoadYbData()
        {
            Loading?.Show();
            try
            {
                var res = await Renneza.Service.Client.ServiceRequestV2.Get("YiBao/GetYbRange").RequestList();
                ZlYbExportDatas = res;

            }
            catch (Exception)
            {
            }
            Loading?.Hide();
        }

        /// <summary>
        /// Reads the first sheet of a chosen workbook, checks the header cell, and posts every
        /// non-blank code from column 0 below it. It then reports which codes the service returned
        /// as missing.
        /// </summary>
        public async void PendingItems()
        {
            OpenFileDialog openDialog = new()
            {
                Title = "选择要导入的数据文件",
                RestoreDirectory = true,
                Filter = "*.xlsx,*.xls|*.xlsx;*.xls"
            };

            if (openDialog.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    string path = openDialog.FileName;
                    IWorkbook wb = WorkbookFactory.Create(path);
                    ISheet sheet = wb.GetSheetAt(0);
                    // LastRowNum is zero-based, so a value below 1 means the sheet holds at most
                    // the header row.
                    if (sheet.LastRowNum < 1)
                    {
                        throw new Exception("数据文件内无数据！");
                    }
                    // 验证表头是否是真疗项目对码
                    IRow label = sheet.GetRow(0);
                    string ss = label.GetCell(0).ObjToString().Trim();
                    if (!"项目编码".Equals(ss))
                    {
                        throw new Exception("不是对应的真疗项目对码表格");
                    }

                    // 开始循环生产数据
                    var itemMatches = new Dictionary<string, object>();
                    var itemCodes = new List<string>();
                    // Adding one makes the last row inclusive; for example, LastRowNum 3 reads
                    // rows 1, 2 and 3.
                    int j = sheet.LastRowNum + 1;
                    for (int i = 1; i < j; i++)
                    {
                        // GetRow returns null for rows with no cells, and the null-conditional
                        // turns those into null codes, which are skipped.
                        var itemCode = sheet.GetRow(i)?.GetCell(0).ObjToString().Trim();
                        
                        if (!string.IsNullOrEmpty(itemCode))
                        {
                            itemCodes.Add(itemCode);
                        }
                    }
                    // The service receives the code list, the current CoreType and matchedAuthor
                    // as one JSON body.
                    itemMatches.Add("ztyzj_His", itemCodes);
                    itemMatches.Add("CoreType", Common.His.his.CoreType);
                    itemMatches.Add("Author", matchedAuthor);
                    
                    var res = await ServiceRequestV2.Post("ZhenLiaoManage/InsertYbByCode/")
                        .Json()
                        .AddDataValues(itemMatches)
                        .RequestList<string>("list");
                    // The returned list holds the codes the service could not match. An empty list
                    // leads to the success text.
                    var arrM = res;
                    var msg = new StringBuilder();
                    if (arrM.Count > 0)
                    {
                        msg.AppendLine("以下项目编码是医保中不存在的，请留意查看：");
                        foreach (var missingCode in arrM)
                        {
                            msg.AppendLine(missingCode);
                        }
                    }
                    if (msg.Length == 0)
                    {
                        msg.Append("导入成功！");
                    }
                    WdWinUtils.Alert(msg.ToString(), "消息");

                }
                catch (Exception ex)
                {
                    // Any failure, including an unreadable file or a wrong header, ends in an
                    // alert.
                    WdWinUtils.Alert(ex.Message, "消息");
                }

            }
        }
        /// <summary>
        ///  确认已修改标识
        /// </summary>
        public async void ConfirmChanged()
        {
            WdZhenLiao zlDataRow;
            try
            {
                // Any problem found by CheckZhenLiaoRowData is reported and stops the confirm
                // before any request is made.
                zlDataRow = CheckZhenLiaoRowData(false);
            }
            catch (Exception ex)
            {
                Messager?.Send(ex.Message);
                return;

            }
           
            // Rows already marked "0" are refused. Because a successful confirm sets ValidSign to
            // "0", confirming the same row twice gives the refusal message.
            if("0".Equals(zlDataRow?.ValidSign?.ToString()))
            {
                Messager?.Send("此项目已取消");
                return;
            }
            try
            {
                var res = await Renneza.Service.Client.ServiceRequestV2.Post("ZhenLiaoManage/ConfirmChanged")
                .Add("ZlCode", zlDataRow.ZlCode)
                .Add("CoreType", zlDataRow.CoreType)
                .RequestAsync("", true);
                Messager?.Success("修改确认成功");
                zlDataRow.ValidSign = "0";
            }
            catch (Exception ex)
            {
                Messager?.Send(ex.Message);
            }
        }

        /// <summary>
        /// 保存
        /// </summary>

        public async void SaveZhenLiao()
        {
            // WjUnitCode is cleared unless IsOutHospital is "1". This runs even when IsEditing is
            // false and nothing is saved.
            ZhenLiaoEdit.WjUnitCode = (ZhenLiaoEdit.IsOutHospital != "1" ? "" : ZhenLiaoEdit.WjUnitCode)!;
            // This is the same object as ZhenLiaoEdit, not a copy, so every later change also
            // shows on the edit model.
            var zlDataRow = ZhenLiaoEdit;
            if (!IsEditing)
            {
                Messager?.Warning("没有需要保存的内容！");
                return;
            }
            
            // 全面检查输入数据是否符合标准
            if (!CheckInputZhenLiaoData(zlDataRow, true))
            {
                return;
            }
            // Runs after the full input check, so an empty OtherName is reported only once all
            // other fields pass.
            if (string.IsNullOrWhiteSpace(zlDataRow.OtherName))
            {
                Messager?.Warning("写原病案名称时别名不能为空！");
                return;
            }
            
            try
            {
                Loading?.Show();
                // Here the admin flag is "1" or an empty string, unlike the "0" sent by the other
                // requests.
                var res = await Renneza.Service.Client.ServiceRequestV2.Post("ZhenLiaoManage/SaveZhenLiao")
                    .Add("IsAdmin", this.IsRootAdmin ? "1" : "")
                    .Add("CurrentUserName", matchedAuthor)
                    .AddDataValues(zlDataRow)
                    .RequestAsync("", true);
                // For non-admins the displayed name is replaced by OtherName locally, only after
                // the save succeeded.
                if (!this.IsRootAdmin)
                {
                    zlDataRow.ZlName = zlDataRow.OtherName;
                }
                // Replaces the list entry at SelectedIndex with the edited object.
                this.ZhenLiaoDatas[SelectedIndex] = zlDataRow;
                Messager?.Success("保存成功！");
            }
            catch (Exception ex)
            {
                Messager?.Warning(ex.Message);
            }
            // Runs after the catch, so the loading indicator also closes when the save fails.
            Loading?.Hide();
        }
    }
}
