/*
 * Drives a list-and-edit screen for item records. Rows are fetched from the "tb_zhen_liao" service
 * into ZhenLiaoDatas. One row is held as ZhenLiaoRow, with ZhenLiaoEdit as the working object for
 * the form, and add, edit and status changes are posted back through HttpHelper. Control runs from
 * InitDatas to the refresh and load, then OnSelectedZhenLiaoRow rebuilds edit mode, status texts
 * and the catalog matches for the chosen row. Save and Edit write ZhenLiaoEdit into the list and
 * rerun that method so the state matches the saved row. IsRootAdmin, set in InitDatas, decides who
 * may add records and edit matched ones, so InitDatas must run before those commands.
 */
using Microsoft.Win32;
using NPOI.SS.Formula.Functions;
using NPOI.XWPF.UserModel;
using Newtonsoft.Json;
using SqlSugar;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Dynamic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using RenneZa.Api.V2;
using RenneZa.Common;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Common.Interfaces;
using RenneZa.His.Common;
using RenneZa.His.Models;
using RenneZa.His.Models.Db;
using RenneZa.His.WeiHu.Dialogs;
using RenneZa.ThirdParty.Interface;
using Renneza.Service.Client;
using Renneza.Service.Client.Data;

namespace RenneZa.His.WeiHu.Fragments
{
    public partial class ZhenLiaoManageViewModel : ListViewModel<ExpandoObject>
    {
        #region 绑定命令
        /// <summary>
        /// Each command property is stored and read through GetValue/SetValue under its own
        /// property name.
        /// </summary>
        public ICommand CommandBack
        {
            get { return (ICommand)GetValue(nameof(CommandBack)); }
            set { SetValue(value, nameof(CommandBack)); }
        }
        public ICommand CommandExportExcel
        {
            get { return (ICommand)GetValue(nameof(CommandExportExcel)); }
            set { SetValue(value, nameof(CommandExportExcel)); }
        }
        public ICommand CommandAddRelation // 添加对码
        {
            get { return (ICommand)GetValue(nameof(CommandAddRelation)); }
            set { SetValue(value, nameof(CommandAddRelation)); }
        }
        public ICommand CommandSaveDuiMa // 保存对码对应关系
        {
            get { return (ICommand)GetValue(nameof(CommandSaveDuiMa)); }
            set { SetValue(value, nameof(CommandSaveDuiMa)); }
        }
        public ICommand CommandCopy // 复制
        {
            get { return (ICommand)GetValue(nameof(CommandCopy)); }
            set { SetValue(value, nameof(CommandCopy)); }
        }
        public ICommand CommandExportYiBaoExcel
        {
            get { return (ICommand)GetValue(nameof(CommandExportYiBaoExcel)); }
            set { SetValue(value, nameof(CommandExportYiBaoExcel)); }
        }
        public ICommand CommandNext
        {
            get { return (ICommand)GetValue(nameof(CommandNext)); }
            set { SetValue(value, nameof(CommandNext)); }
        }
        public ICommand CommandNameLostFocus
        {
            get { return (ICommand)GetValue(nameof(CommandNameLostFocus)); }
            set { SetValue(value, nameof(CommandNameLostFocus)); }
        }
        public ICommand CommandHistoryData
        {
            get { return (ICommand)GetValue(nameof(CommandHistoryData)); }
            set { SetValue(value, nameof(CommandHistoryData)); }
        }
        public ICommand CommandIsOutHospital
        {
            get { return (ICommand)GetValue(nameof(CommandIsOutHospital)); }
            set { SetValue(value, nameof(CommandIsOutHospital)); }
        }
        #endregion

        #region 业务方法
        /// <summary>
        /// Starts the screen: it triggers a refresh, works out whether the user is a root admin,
        /// and, for root users, opens an empty add form.
        /// </summary>
        public async void InitDatas()
        {
            // OnCommandRefresh is async void, so InitDatas goes on without waiting for the list to
            // load. The admin check and the add form below can therefore run before the rows
            // arrive.
            OnCommandRefresh(new object());

            tbZhenLiao tbZhenLiao = new tbZhenLiao();
            // IsRootAdmin is true when any delegate marking of the current user contains "root".
            // The match is a case-sensitive substring match, so a marking like "sysroot" also
            // counts. Add, Update and the status labels all read this flag, so it stays false
            // until this line runs.
            IsRootAdmin = tbZhenLiao.User.Delegates4User.Any(t => t.Marking.Contains("root"));

            if (IsRootAdmin)
            {
                // For root users the page opens straight into an empty add form after a 100 ms
                // pause.
                await Task.Delay(100);
                OnCommandAdd(null);
            }

            // 通过省市获取第三方
            get_third_zhenliao_type(-1);
        }

        public override async void OnCommandRefresh(object parameter)
        {
            string dataIndex = BaseViewModel.DataIndex?.ToString();
            // An empty or whitespace DataIndex becomes 0. GetZlListData uses the index only with a
            // code, as the row to reselect on the page it loads. A non-numeric value makes
            // int.Parse throw here, before any loading starts.
            int index = string.IsNullOrWhiteSpace(dataIndex) ? 0 : int.Parse(dataIndex);
            // Callers hand null, a plain object or the pager's int (GetZlListData's page); only an
            // object with a code property gives a code.
            string code = parameter?.GetType().GetProperty("code")?.GetValue(parameter) as string;
            // Does nothing until the set-up is done; its row pick runs OnSelectedZhenLiaoRow.
            await GetZlListData(parameter, code, index);
            // DataIndex is cleared only after the load has been awaited, so a stored index applies
            // to this one refresh.
            BaseViewModel.DataIndex = null;
        }

        /// <summary>
        /// Loads every row for the given code from "tb_zhen_liao", sending the code under an empty
        /// key, and rebuilds ZhenLiaoDatas in place. pageIndex is not read here.
        /// </summary>
        private async Task LoadZhenLiaoDatas(dynamic pageIndex = null, int index = 0, string code = "")
        {
            if (ZhenLiaoDatas == null)
            {
                ZhenLiaoDatas = new ObservableCollection<WdZhenLiao>();
            }
            try
            {
                // Clearing before the request means a failed or empty reply leaves the list empty
                // rather than showing the previous rows.
                ZhenLiaoDatas.Clear();
                ProviderMessage<List<WdZhenLiao>> resp = await HttpHelper.GetInfo("tb_zhen_liao", new Dictionary<string, string> { { string.Empty, code } });
                if (!resp.result || resp.datas == null || resp.datas.Count == 0)
                {
                    Messager?.Send(resp.errmsg, IconType.Info);
                    return;
                }
                // Each reply item is copied field by field into a new WdZhenLiao. Members not
                // listed, such as Flags or TempSaveZlCode, keep their defaults in the list rows.
                foreach (var item in resp.datas)
                {
                    ZhenLiaoDatas.Add(new WdZhenLiao
                    {
                        ZlId = item.ZlId,
                        ZlCode = item.ZlCode,
                        ZlName = item.ZlName,
                        FareType = item.FareType,
                        FinanceType = item.FinanceType,
                        Price = item.Price,
                        MinPrice = item.MinPrice,
                        MaxPrice = item.MaxPrice,
                        PriceFloat = item.PriceFloat,
                        IsFloatPrice = item.IsFloatPrice,
                        SpellCode = item.SpellCode,
                        WubiCode = item.WubiCode,
                        WhoFlag = item.WhoFlag,
                        OpState = item.OpState,
                        IntlCode = item.IntlCode,
                        Unit = item.Unit,
                        Description = item.Description,
                        ValidSign = item.ValidSign,
                        CreationDate = item.CreationDate,
                        HospCode = item.HospCode,
                        OrgCode = item.OrgCode,
                        IsInternet = item.IsInternet,
                        WholeName = item.WholeName,
                        FeeFlag = item.FeeFlag,
                        StockFlag = item.StockFlag,
                        ExempFlag = item.ExempFlag,
                        Type = item.Type,
                        QingFlag = item.QingFlag,
                        Modifier = item.Modifier,
                        ModifyDate = item.ModifyDate,
                        BigType = item.BigType,
                        SmallType = item.SmallType,
                        SelfLimitedPay = item.SelfLimitedPay,
                        NormalDose = item.NormalDose,
                        DosageStep = item.DosageStep,
                        HaveNDiffPriceType = item.HaveNDiffPriceType,
                        HistoryFlag = item.HistoryFlag,
                        DailyFlag = item.DailyFlag,
                        SpecFlag = item.SpecFlag
                    });
                }
                if (ZhenLiaoDatas.Count == 0)
                {
                    OnCommandAdd(null);
                    return;
                }
                // Only a null code picks the last row; the default "" and any other code pick the
                // first. Example: 5 rows with code null give SelectedIndex 4.
                if (code == null)
                {
                    SelectedIndex = ZhenLiaoDatas.Count - 1;
                }
                else
                {
                    SelectedIndex = 0;
                }
                // A positive index overrides the default pick. With 5 rows, index 2 selects row 2
                // whatever SelectedIndex is, while index 0 or less falls back to SelectedIndex. An
                // index of 5 or more throws ArgumentOutOfRangeException, which the catch below
                // reports.
                if (index <= 0)
                {
                    index = SelectedIndex;
                }
                ZhenLiaoRow = ZhenLiaoDatas[index];
            }
            catch (Exception ex)
            {
                // Errors are both shown to the user and written to the log together with the stack
                // trace.
                Messager?.Send(ex.Message, IconType.Info);
                LogHelper.WriteToLog(nameof(LoadZhenLiaoDatas) + @" " + ex.StackTrace + @" " + ex.Message);
            }
        }

        /// <summary>
        /// Recomputes all per-row state for ZhenLiaoRow: edit mode, completeness, status text,
        /// ZhenLiaoEdit and the catalog matches. Save and Edit call it after changing the list so
        /// the flags match the row they just wrote.
        /// </summary>
        private void OnSelectedZhenLiaoRow()
        {
            try
            {
                IsEditing = false;
                IsWholeData = false;
                var selectedRow = ZhenLiaoRow;
                // IndexOf gives -1 when the selected row is not in ZhenLiaoDatas.
                SelectedIndex = ZhenLiaoDatas.IndexOf(selectedRow);
                // Clearing the matches first keeps the previous row's catalog entries from showing
                // while the lookup for this row runs.
                YiBaoDuiMaDatas = null;

                ZhenLiaoEdit = TransExp<WdZhenLiao, WdZhenLiao>.Trans(selectedRow);

                // ValidSign "1" marks a matched row; any other value shows the pending text. Only
                // "0" turns on edit mode, so null or other values leave IsEditing false. A null
                // row makes these member reads throw, which the outer catch turns into a message.
                if (@"1".Equals(selectedRow.ValidSign))
                {
                    if (IsRootAdmin)
                    {
                        TongBuInfo = "对码药品数据";
                    }
                    else
                    {
                        TongBuInfo = "对码成功，不能编辑";
                    }
                }
                else
                {
                    TongBuInfo = "药品数据待对码";
                    if (@"0".Equals(selectedRow.ValidSign))
                    {
                        IsEditing = true;
                    }
                }

                // The inner try uses the exception only as a branch. With showErrInfo false the
                // check shows no message and does not require a price, and a false result just
                // selects the incomplete text.
                try
                {
                    if (!CheckInputZhenLiaoData(selectedRow))
                    {
                        throw new Exception(@"The data is incomplete");
                    }
                    WanZhengInfo = "药品数据完整";
                    IsWholeData = true;
                }
                catch (Exception)
                {
                    WanZhengInfo = "药品数据不完整";
                }
                // LoadYiBaoDuiMaDatas is async void and not awaited, so this method returns before
                // the matches arrive.
                LoadYiBaoDuiMaDatas(selectedRow);
            }
            catch (Exception ex)
            {
                Messager?.Send(ex.Message, IconType.Info);
            }
        }

        /// <summary>
        /// Looks up catalog entries whose outerCode equals the row's ZlCode, on the DALI_BASE_URI
        /// "WebApiForEIC/" service rather than the default one. A failed or empty reply sets
        /// YiBaoDuiMaDatas to null.
        /// </summary>
        private async void LoadYiBaoDuiMaDatas(WdZhenLiao zlDataRow)
        {
            try
            {
                ProviderMessage<List<dynamic>> resp = await HttpHelper.GetInfo("tb_drug_catalog", new Dictionary<string, string>
                {
                    { "outerCode", zlDataRow.ZlCode }
                }, Const_Values.DALI_BASE_URI + @"WebApiForEIC/");
                if (!resp.result || resp.datas == null || resp.datas.Count == 0)
                {
                    YiBaoDuiMaDatas = null;
                    return;
                }
                YiBaoDuiMaDatas = resp.datas;
            }
            catch (Exception ex)
            {
                Messager?.Send(ex.Message, IconType.Info);
            }
        }

        /// <summary>
        /// Returns ZhenLiaoRow, or throws when none is selected. With checkData true it also runs
        /// the input check with messages shown but ignores its result, so an incomplete row is
        /// reported yet still returned.
        /// </summary>
        private WdZhenLiao CheckZhenLiaoRowData(bool checkData = false)
        {
            WdZhenLiao zhenLiao = ZhenLiaoRow;
            if (zhenLiao == null)
            {
                throw new Exception(@"请选择药品项目数据");
            }
            if (!checkData)
            {
                return zhenLiao;
            }
            CheckInputZhenLiaoData(zhenLiao, checkData);
            return zhenLiao;
        }

        /// <summary>
        /// Validates ZhenLiaoEdit with messages shown, posts it when it is a new record, then
        /// writes it into the list and reselects it.
        /// </summary>
        public async void OnCommandSave(object obj)
        {
            try
            {
                if (!CheckInputZhenLiaoData(ZhenLiaoEdit, true))
                {
                    return;
                }
                // An empty TempSaveZlCode means the record is posted as new (AddNewData), with the
                // current user as modifier, both dates set to now and HospCode defaulted when
                // null. When TempSaveZlCode is set, no request is sent and only the local list is
                // updated.
                if (string.IsNullOrWhiteSpace(ZhenLiaoEdit.TempSaveZlCode))
                {
                    ZhenLiaoEdit.Modifier = RenneZa.His.Common.His.his.UserIdString;
                    if (ZhenLiaoEdit.HospCode == null)
                    {
                        ZhenLiaoEdit.HospCode = tbZhenLiao.ZLCONT.OrgCode;
                    }
                    ZhenLiaoEdit.ModifyDate = DateTime.Now;
                    ZhenLiaoEdit.CreationDate = DateTime.Now;
                    HttpIntegratePostData<Dictionary<string, WdZhenLiao>> httpPostData = new HttpIntegratePostData<Dictionary<string, WdZhenLiao>> { op_type = DictState.AddNewData };
                    // The payload nests the record under the table name "tb_zhen_liao" and then an
                    // empty key, the same shape OnCommandEdit sends.
                    httpPostData.levelTwoMap = new Dictionary<string, Dictionary<string, WdZhenLiao>>
                    {
                        { "tb_zhen_liao", new Dictionary<string, WdZhenLiao>{
                            { string.Empty, TransExp<WdZhenLiao, WdZhenLiao>.Trans(ZhenLiaoEdit) }} } };
                    ProviderMessage<object> resp = await HttpHelper.PostStringContent(httpPostData);
                    // On a failed post the method returns before touching ZhenLiaoDatas, so the
                    // list only gains records the server accepted.
                    if (!resp.result)
                    {
                        Messager?.Send(resp.errmsg, IconType.Info);
                        return;
                    }
                }
                // A new record is appended; otherwise the edited object replaces the row at its
                // old position, so the list order is kept. OnSelectedZhenLiaoRow then recomputes
                // the status and clears IsEditing, which the next line sets again.
                int index = ZhenLiaoDatas.IndexOf(ZhenLiaoRow);
                // The IndexOf above is taken before ZhenLiaoRow is reassigned, since afterwards it
                // points to ZhenLiaoEdit, which may not be in the list.
                ZhenLiaoRow = ZhenLiaoEdit;
                // IsSuperAdd is set by OnCommandAdd and this method does not reset it, so later
                // saves also append while it stays true.
                if (IsSuperAdd || index < 0)
                {
                    ZhenLiaoDatas.Add(ZhenLiaoEdit);
                }
                else
                {
                    ZhenLiaoDatas[index] = ZhenLiaoEdit;
                }

                OnSelectedZhenLiaoRow();
                IsEditing = true;
            }
            catch (Exception ex)
            {
                Messager?.Send(ex.Message, IconType.Info);
            }
        }

        /// <summary>
        /// Opens the edit tab for the selected row. Root users only need a selection. Others also
        /// get messages for missing fields, which do not block, and are refused unless ValidSign is
        /// "0", so a null ValidSign is refused too.
        /// </summary>
        public void OnCommandUpdate(object obj)
        {
            try
            {
                if (IsRootAdmin)
                {
                    // 超级管理员可以编辑所有药品数据
                    CheckZhenLiaoRowData();
                }
                else
                {
                    // 管理员只可以编辑未对码的数据
                    WdZhenLiao zhenLiaoRow = CheckZhenLiaoRowData(true);
                    if (!"0".Equals(zhenLiaoRow.ValidSign?.ToString()))
                    {
                        Messager?.Send(@"已对码药品数据不可编辑！", IconType.Info);
                        return;
                    }
                }
                IsEditing = true;
                // SelectTabControlIndex is optional; when it is unset, edit mode still turns on
                // but the tab does not change.
                SelectTabControlIndex?.Invoke(1);
            }
            catch (Exception ex)
            {
                Messager?.Error(ex.Message);
            }
        }

        /// <summary>
        /// Sends ZhenLiaoEdit as an EditInfoData update. Only the name is checked beforehand, not
        /// the full input check that Save uses.
        /// </summary>
        public async void OnCommandEdit(object obj)
        {
            try
            {
                if (ZhenLiaoEdit == null || string.IsNullOrWhiteSpace(ZhenLiaoEdit.ZlName))
                {
                    Messager?.Send(@"请输入药品名称！");
                    return;
                }
                HttpIntegratePostData<Dictionary<string, WdZhenLiao>> httpPostData = new HttpIntegratePostData<Dictionary<string, WdZhenLiao>> { op_type = DictState.EditInfoData };
                httpPostData.levelTwoMap = new Dictionary<string, Dictionary<string, WdZhenLiao>>
                {
                    { "tb_zhen_liao", new Dictionary<string, WdZhenLiao>{
                        { string.Empty, TransExp<WdZhenLiao, WdZhenLiao>.Trans(ZhenLiaoEdit) }} } };
                ProviderMessage<object> resp = await HttpHelper.PostStringContent(httpPostData, false);
                if (!resp.result)
                {
                    Messager?.Send(resp.errmsg, IconType.Info);
                    return;
                }
                // Unlike Save, a row not found in the list is not appended, though ZhenLiaoRow
                // still becomes the edited object. IsEditing is cleared first, and
                // OnSelectedZhenLiaoRow turns it back on when ValidSign is "0".
                IsEditing = false;
                int editIndex = ZhenLiaoDatas.IndexOf(ZhenLiaoRow);
                if (editIndex >= 0)
                {
                    ZhenLiaoDatas[editIndex] = ZhenLiaoEdit;
                }
                ZhenLiaoRow = ZhenLiaoEdit;
                OnSelectedZhenLiaoRow();
                Messager?.Send(@"药品数据修改成功！");
            }
            catch (Exception ex)
            {
                Messager?.Error(ex.Message);
            }
        }

        /// <summary>
        /// Asks the server to flip the status of ZhenLiaoEdit (NegateStatus) and mirrors the flip
        /// locally only on success.
        /// </summary>
        public async void OnCommandEnable(object obj)
        {
            try
            {
                IsEditing = false;
                ProviderMessage<object> resp = await HttpHelper.PostStringContent<WdZhenLiao>(new HttpIntegratePostData<WdZhenLiao>
                {
                    op_type = DictState.NegateStatus,
                    data = ZhenLiaoEdit
                });
                if (!resp.result)
                {
                    Messager?.Send(resp.errmsg, IconType.Info);
                    return;
                }
                // "1" becomes "0"; any other value, null included, becomes "1".
                ZhenLiaoEdit.Flags = ZhenLiaoEdit.Flags == @"1" ? @"0" : @"1";
            }
            catch (Exception ex)
            {
                Messager?.Error(ex.Message);
            }
        }

        /// <summary>
        /// Sends the ZlId and Flags of every listed row as one BatchNegateStatus request, then
        /// applies the flags the server returns.
        /// </summary>
        internal async void OnBatchEnable(object obj)
        {
            if (ZhenLiaoDatas == null)
            {
                return;
            }
            try
            {
                IsEditing = false;
                ProviderMessage<object> resp = await HttpHelper.PostStringContent<List<dynamic>>(new HttpIntegratePostData<List<dynamic>>
                {
                    op_type = DictState.BatchNegateStatus,
                    data = ZhenLiaoDatas.Select(t => new
                    {
                        t.ZlId,
                        t.Flags
                    }).ToList<dynamic>()
                });
                if (!resp.result)
                {
                    Messager?.Send(resp.errmsg, IconType.Info);
                    return;
                }
                // Serializing and re-parsing turns the reply into Json.NET tokens, so ZlId and
                // Flags can be read dynamically whatever type datas has.
                dynamic returnedRows = JsonConvert.DeserializeObject(JsonConvert.SerializeObject(resp.datas));
                foreach (var item in returnedRows)
                {
                    string zlId = (string)item.ZlId;
                    // Ids are compared as strings. With duplicate ids only the first matching row
                    // is updated, and returned ids with no row, as well as rows not returned, are
                    // left unchanged.
                    dynamic zhenLiaoRow = ZhenLiaoDatas.FirstOrDefault(t2 => Convert.ToString(t2.ZlId) == zlId);
                    if (zhenLiaoRow != null)
                    {
                        // A returned row without Flags is treated as "0".
                        if (JObjTools.IsNull(item, @"Flags"))
                        {
                            zhenLiaoRow.Flags = @"0";
                        }
                        else
                        {
                            zhenLiaoRow.Flags = (string)item.Flags;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Messager?.Error(ex.Message);
            }
        }

        /// <summary>
        /// Only leaves edit mode; no request is sent and no row changes.
        /// </summary>
        public async void OnCommandDisable(object obj)
        {
            try
            {
                IsEditing = false;
            }
            catch (Exception ex)
            {
                Messager?.Error(ex.Message);
            }
        }

        /// <summary>
        /// Root-only: starts a blank record in the edit tab. IsSuperAdd makes the next save append
        /// the record instead of replacing the selected row.
        /// </summary>
        public void OnCommandAdd(object obj)
        {
            try
            {
                if (!IsRootAdmin) // 替代了超级管理员是否对码
                {
                    Messager?.Error(@"没有权限操作，请联系超级管理员");
                    return;
                }
                IsEditing = true;
                IsSuperAdd = true;
                ZhenLiaoEdit = new WdZhenLiao();
                SelectTabControlIndex?.Invoke(1);
            }
            catch (Exception ex)
            {
                Messager?.Error(ex.Message);
            }
        }

        /// <summary>
        /// Checks fields in a fixed order and stops at the first failure, returning false; the
        /// message is shown only when showErrInfo is true. Price is required only in that mode. A
        /// null zhenLiao throws on the first check, which the catch below turns into false.
        /// </summary>
        private bool CheckInputZhenLiaoData(WdZhenLiao zhenLiao, bool showErrInfo = false)
        {
            var isOk = true;
            try
            {
                if (string.IsNullOrWhiteSpace(zhenLiao.ZlCode))
                {
                    throw new Exception(@"The program code cannot be empty!");
                }
                if (string.IsNullOrWhiteSpace(zhenLiao.ZlName))
                {
                    throw new Exception(@"The program name cannot be empty!");
                }
                if (string.IsNullOrWhiteSpace(zhenLiao.SpellCode))
                {
                    throw new Exception(@"SpellCode cannot be empty!");
                }
                if (string.IsNullOrWhiteSpace(zhenLiao.WubiCode))
                {
                    throw new Exception(@"WubiCode cannot be empty!");
                }
                if (string.IsNullOrWhiteSpace(zhenLiao.FareType))
                {
                    throw new Exception(@"The fare type cannot be empty!");
                }
                if (string.IsNullOrWhiteSpace(zhenLiao.FinanceType))
                {
                    throw new Exception(@"The finance type cannot be empty!");
                }
                if (string.IsNullOrWhiteSpace(zhenLiao.Unit))
                {
                    throw new Exception(@"The unit cannot be empty!");
                }
                if (showErrInfo && string.IsNullOrWhiteSpace(zhenLiao.Price))
                {
                    throw new Exception(@"The price cannot be empty!");
                }
                // A unit made only of digits is rejected: "10" fails, "10ml" passes. \d also
                // matches non-ASCII digits here.
                if (Regex.IsMatch(zhenLiao.Unit, @"^\d+$"))
                {
                    throw new Exception(@"The unit must not be a number!");
                }
            }
            catch (Exception ex)
            {
                if (showErrInfo)
                {
                    Messager?.Send(ex.Message, IconType.Info);
                }
                isOk = false;
            }
            return isOk;
        }
        #endregion
    }
}
