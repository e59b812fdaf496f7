/*
 * Lets staff attach traceability codes to the medicine rows of an inbound stock record, scanning
 * them in bulk or typing them, and then saves them to the server. InitTracingBinding turns stock
 * details into one row per unit. InitDatas must then run on those rows before anything else,
 * because it fills the lookup maps and creates the commands. Scanned text reaches ScanedCodes
 * through the TraceCodes setter. Each matched code goes into a row and is copied down to
 * neighbouring rows of the same item by CopyTraceWithAllRow. SaveTracingCode validates every
 * unprocessed row with TracingCodeCheck and IsIdentificationMatch, then posts the rows in batches.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows.Input;
using RenneZa.Common.Command;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Controls;
using RenneZa.His.Common;
using RenneZa.His.Common.HisCache;
using RenneZa.His.Models.Db;
using RenneZa.His.Models.Model;
using Renneza.Service.Client;

namespace RenneZa.His.YaoKu.Fragments
{
    /// <summary>
    /// View model for the binding dialog; all bindable properties live in the base class's
    /// key/value store, read through GetValue and written through SetValue.
    /// </summary>
    public class YkBindTracingModal : ModalViewModel
    {
        /// <summary>
        /// 条码网码
        /// </summary>
        private static readonly string TraceWMCode;

        /// <summary>
        /// Supplied by the view so the grid can scroll a chosen row into sight after codes are
        /// copied or a save step ends.
        /// </summary>
        internal Action<YkTracingCode> GridScrollIntoViewAction;

        /// <summary>
        /// 绑定追溯码
        /// </summary>
        public ObservableCollection<YkTracingCode> TracingDatas
        {
            get => (ObservableCollection<YkTracingCode>)GetValue("TracingDatas");
            set => SetValue(value, "TracingDatas");
        }

        /// <summary>
        /// 当前行
        /// </summary>
        public YkTracingCode TracingRow
        {
            get => (YkTracingCode)GetValue("TracingRow");
            set { 
                SetValue(value, "TracingRow");//获得焦点
                SelectChanged();
            }
        }

        /// <summary>
        /// Remembers the row whose IsTracingFocus flag SelectChanged last turned on, so the flag
        /// can be cleared when another row is selected.
        /// </summary>
        private YkTracingCode PreTracingRow = null;

        /// <summary>
        /// 单位
        /// </summary>
        public Dictionary<object,object> UnitMap
        {
            get => (Dictionary<object, object>)GetValue("UnitMap");
            set => SetValue(value, "UnitMap");
        }

        /// <summary>
        /// 追溯码类型
        /// </summary>
        public Dictionary<object, object> TracingTypeMap
        {
            get => (Dictionary<object, object>)GetValue("TracingTypeMap");
            set => SetValue(value, "TracingTypeMap");
        }

        public Dictionary<object, object> IdentificationCodeMap
        {
            get => (Dictionary<object, object>)GetValue("IdentificationCodeMap");
            set => SetValue(value, "IdentificationCodeMap");
        }

        public Dictionary<object, object> ProductNameMap
        {
            get => (Dictionary<object, object>)GetValue("ProductNameMap");
            set => SetValue(value, "ProductNameMap");
        }

        public Dictionary<object, object> ItemTypeMap
        {
            get => (Dictionary<object, object>)GetValue("ItemTypeMap");
            set => SetValue(value, "ItemTypeMap");
        }

        public Dictionary<object, object> SpecMap
        {
            get => (Dictionary<object, object>)GetValue("SpecMap");
            set => SetValue(value, "SpecMap");
        }

        public Dictionary<object, object> MaterialModes
        {
            get => (Dictionary<object, object>)GetValue("MaterialModes");
            set => SetValue(value, "MaterialModes");
        }



        /// <summary>
        /// 自动扫描追溯码
        /// </summary>
        public bool IsAutoScanTrace
        {
            get => GetBool("IsAutoScanTrace");
            set => SetValue(value, "IsAutoScanTrace");
        }

        /// <summary>
        /// 自动对焦
        /// </summary>
        public bool IsAutoScanFocus
        {
            get => GetBool("IsAutoScanFocus");
            set => SetValue(value, "IsAutoScanFocus");
        }

        /// <summary>
        /// 条码
        /// </summary>
        public string TraceCodes
        {
            get => GetString("TraceCodes");
            set
            {
                // Writes KeyValues directly instead of calling SetValue, so the scan command can
                // be run only when the text really changed.
                var orgValue = GetValue("TraceCodes");
                KeyValues["TraceCodes"] = value;
                if (!Equals(orgValue, value))
                {
                    OnPropertyChanged("TraceCodes");
                    // Any non-null change runs the scan command, so InitDatas must have created
                    // CommandScanChanged before this setter gets a non-null value.
                    if (value != null)
                    {
                        CommandScanChanged.Execute(null);
                    }
                }
            }
        }

        /// <summary>
        /// 扫描失败的条码
        /// </summary>
        public string ShowErrorCodes
        {
            get => GetString("ShowErrorCodes");
            set => SetValue(value, "ShowErrorCodes");
        }

        /// <summary>
        /// 条码报错
        /// </summary>
        public bool HaveErrorTraceCode
        {
            get => GetBool("HaveErrorTraceCode");
            set => SetValue(value, "HaveErrorTraceCode");
        }

        public ICommand CommandSave
        {
            get => (ICommand)GetValue("CommandSave");
            set => SetValue(value, "CommandSave");
        }

        public ICommand CommandCopyTrace
        {
            get => (ICommand)GetValue("CommandCopyTrace");
            set => SetValue(value, "CommandCopyTrace");
        }

        public ICommand CommandScanChanged
        {
            get => (ICommand)GetValue("CommandScanChanged");
            set => SetValue(value, "CommandScanChanged");
        }

        /// <summary>
        /// Invoked with true only after every batch of a save succeeded, so the caller can close
        /// the dialog.
        /// </summary>
        public Action<bool> OnDialogCloseAction;

        /// <summary>
        /// Accumulates every unmatched code across scans; it is never cleared, so ShowErrorCodes
        /// keeps listing earlier failures too.
        /// </summary>
        private readonly List<string> ErrorTraceCodes;
        /// <summary>
        /// One entry per (item code, prefix) pair, built in InitDatas and searched by ScanedCodes
        /// to find which items a scanned code belongs to.
        /// </summary>
        private List<object> YcIdentificationCodes;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public YkBindTracingModal()
        {
            ErrorTraceCodes = new List<string>();
            HaveScanedCodes = new List<string>();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void InitDatas(ObservableCollection<YkTracingCode> tracingDatas)
        {
            // Unit names are required, so an empty or missing unit table stops initialisation with
            // an exception before any map or command exists.
            var unitDatas = HisLocalCacheUtil.LoadTableData(HisLocalCacheUtil.Project_Unit, null, "");
            if (unitDatas == null || unitDatas.Count == 0)
            {
                throw new Exception("加载计量单位数据失败，请联系管理员！");
            }
            // Keys are unit codes turned into strings, which is why rows look units up by their
            // string Unit value.
            UnitMap = unitDatas.ToDictionary(k => k.code.ToString(), v => v.name);

            // Keys are boxed ints, so each row's TracingType must be 1, 2 or 3 or the indexer
            // below throws.
            TracingTypeMap = new Dictionary<object, object> { { 1, "产品码" }, { 2, "箱码" }, { 3, "盒码" } };
            IdentificationCodeMap = HisLocalCacheUtil.YpTracingMap(1);
            ProductNameMap = HisLocalCacheUtil.YpTracingMap(2);
            ItemTypeMap = HisLocalCacheUtil.YpTracingMap(3);

            var ypDatas = HisLocalCacheUtil.LoadTableData(HisLocalCacheUtil.YaoPin_Info, null, "");
            // ToDictionary throws if two cached medicine rows share a code, and the indexers below
            // throw for any row whose ItemCode is missing from the cache.
            MaterialModes = ypDatas.ToDictionary(k => k.code, v => v.MaterialMode);
            SpecMap = ypDatas.ToDictionary(k => k.code, v => v.spec);

            //绑定按钮
            CommandSave = new ActionCommand(SaveTracingCode, 500);
            //右键复制事件
            CommandCopyTrace = new ActionCommand(OnCopyTrace, 500);
            //扫码变化事件
            CommandScanChanged = new Prism.Commands.DelegateCommand(async () => await ScanedCodes());

            // Fills the display-only fields of each row from the maps; rows without a unit keep an
            // empty UnitName instead of failing the lookup.
            foreach (var tracing in tracingDatas)
            {
                tracing.TracingTypeName = TracingTypeMap[tracing.TracingType].ToString();
                tracing.ProductName = ProductNameMap[tracing.ItemCode]?.ToString();
                tracing.Spec = SpecMap[tracing.ItemCode]?.ToString();
                tracing.MaterialMode = MaterialModes[tracing.ItemCode]?.ToString();
                if (!string.IsNullOrWhiteSpace(tracing.Unit))
                {
                    tracing.UnitName = UnitMap[tracing.Unit]?.ToString();
                }
            }
            TracingDatas = tracingDatas;

            // A module system parameter decides whether the dialog starts in auto-scan mode; both
            // flags start with the same value.
            var isScanTraceAll = HisModule.HaveHisParam(ModuleId, HisSysParam.SYS_PA_100348, "1", "1", false);
            IsAutoScanTrace = isScanTraceAll;
            IsAutoScanFocus = isScanTraceAll;

            // Flattens each cached medicine's '|'-separated codeLength text into separate entries;
            // for example a value with two non-empty parts gives two entries with the same code,
            // and empty parts are dropped.
            var resultList = new List<object>();
            foreach (dynamic item in (List<object>)HisLocalCacheUtil.YaoPinDatas())
            {
                string value = Convert.ToString(item.codeLength);
                if (!string.IsNullOrWhiteSpace(value))
                {
                    var keyArr = value.Split('|');
                    foreach (var key in keyArr)
                    {
                        if (!string.IsNullOrEmpty(key))
                        {
                            dynamic result = new System.Dynamic.ExpandoObject();
                            result.code = item.code;
                            result.codeLength = key;
                            resultList.Add(result);
                        }
                    }
                }
            }
            YcIdentificationCodes = resultList;

            // Selecting the first row runs SelectChanged; an empty collection throws here, so
            // callers must pass at least one row.
            TracingRow = tracingDatas[0];

            IsInited = true;
        }

        /// <summary>
        /// 扫描追溯码
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private async Task ScanedCodes()
        {
            try
            {
                Loading?.Show();
                var codes = TraceCodes;
                // The scanner ends each code with CRLF, so a partial line leaves the method before
                // the lock; the whole accumulated text is reprocessed once a line is complete.
                if (!codes.EndsWith("\r\n"))
                {
                    //如果在CommandScanChanged方法后执行加锁，会导致界面渲染一直轮询不到CommandScanChanged函数里面的ObservableCollection值
                    //为了解决这个问题，先判断结尾，在加锁
                    return;
                }
                await Task.Delay(1);
                // The lock object is static, so scans in every open instance of this dialog run
                // one at a time.
                lock (thisLock)
                {
                    var errorCodes = ErrorTraceCodes;
                    // Splitting leaves an empty last element after the trailing CRLF, and the
                    // whitespace check below skips it; Distinct drops repeats within one batch of
                    // text.
                    var codeArr = codes.Split(new string[] { "\r\n" }, StringSplitOptions.None).Distinct().ToArray();
                    var list = TracingDatas;
                    var identificationCodes = YcIdentificationCodes;
                    foreach (var code in codeArr)
                    {
                        // Codes shorter than 7 characters are ignored without being reported as
                        // errors.
                        if (!string.IsNullOrWhiteSpace(code) && code.Length >= 7)
                        {
                            //追溯码扫描截取前7位
                            var key7 = code.Substring(0, 7);
                            //条码扫描
                            var key16 = code.Substring(0, Math.Min(16, code.Length));
                            //存在追溯码的药品
                            var ypIds = identificationCodes.FindAll(k => key7.Equals(((dynamic)k).codeLength) || key16.Equals(((dynamic)k).codeLength)).Select(k => ((dynamic)k).code).ToList();
                            // A code whose first 7 characters and first 16 characters match no
                            // known prefix belongs to no medicine and is recorded as an error.
                            if (ypIds.Count == 0)
                            {
                                if (!errorCodes.Contains(code))
                                {
                                    errorCodes.Add(code);
                                }
                            }
                            else if (!HaveScanedCodes.Contains(code))
                            {
                                //优先未填写追溯码的行
                                var current = list.FirstOrDefault(k => ypIds.Contains(k.ItemCode) && string.IsNullOrWhiteSpace(k.TracingCode));
                                // When every row of the matching items already holds a code, a row
                                // already holding this exact code counts as a harmless repeat;
                                // otherwise the code has nowhere to go and is reported.
                                if (current == null)
                                {
                                    // When this branch finds such a row, nothing is written and
                                    // the code is not added to HaveScanedCodes.
                                    current = list.FirstOrDefault(k => ypIds.Contains(k.ItemCode) && code.Equals(k.TracingCode));
                                    if (current == null && !errorCodes.Contains(code))
                                    {
                                        errorCodes.Add(code);
                                    }
                                }
                                else
                                {
                                    // The filled row is copied down to its neighbours in scan
                                    // mode, and the code is remembered so later passes over the
                                    // same accumulated text do not place it again.
                                    current.TracingCode = code;
                                    CopyTraceWithAllRow(current, true);
                                    HaveScanedCodes.Add(code);
                                }
                            }
                        }
                    }
                    // The error flag and message are only ever set here, never reset, so a single
                    // bad scan keeps the error panel showing.
                    if (errorCodes.Count > 0)
                    {
                        HaveErrorTraceCode = true;
                        ShowErrorCodes = string.Join("\r\n", errorCodes);
                    }
                }
            }
            catch (Exception err)
            {
                HisUtils.RecordErrorInfo("扫描追溯码异常，请联系管理员！", err);
            }
            finally
            {
                Loading?.Hide();
            }
        }

        /// <summary>
        /// 右键复制数据
        /// </summary>
        /// <param name="obj"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnCopyTrace(object obj)
        {
            CopyTraceWithAllRow(TracingRow, false);
        }

        /// <summary>
        /// 复制一行数量的追溯码
        /// </summary>
        /// <param name="row"></param>
        /// <param name="isAuto">是否条码扫描</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CopyTraceWithAllRow(YkTracingCode row, bool isAuto)
        {
            // Does nothing for a missing row, a row without a code, or an item absent from the
            // medicine cache.
            if (row == null)
            {
                return;
            }
            //第一行追溯码
            var tracingCode = row.TracingCode;
            if (string.IsNullOrWhiteSpace(tracingCode))
            {
                return;
            }
            var itemCode = row.ItemCode;
            //遍历所有列表
            var datas = TracingDatas;
            var idx = datas.IndexOf(row);
            // The cached tracingNum and unitRatio decide how many rows one code covers.
            dynamic ypModel = ((List<object>)HisLocalCacheUtil.YaoPinDatas()).FirstOrDefault(k => itemCode.Equals(((dynamic)k).code));
            if (ypModel == null)
            {
                return;
            }
            //复制条数
            var copyNum = int.Parse(ypModel.tracingNum.ToString());
            // When the row is counted in the minimum unit, the count is divided by the unit ratio;
            // for example tracingNum 10 and unitRatio 5 give 2 rows per code.
            if (((string)ypModel.minUnit).Equals(row.Unit))
            {
                copyNum = copyNum / int.Parse(ypModel.unitRatio.ToString());
            }
            //已赋值相同追溯码的行数
            var haveCount = datas.ToList().FindAll(k => k.ItemCode.Equals(itemCode) && tracingCode.Equals(k.TracingCode)).Count();
            // Rows already holding this code, including the source row, reduce what is left to
            // fill. With copyNum 2, one row already holding the code and idx 3, endIdx is 2 - 1 +
            // 3 = 4 and maxIdx is min(5, Count).
            var endIdx = copyNum - haveCount;
            endIdx += idx;
            // With endIdx 4 the loop visits only index 4, so exactly one more row gets the code.
            var maxIdx = Math.Min(endIdx + 1, datas.Count);
            var recordRow = null as YkTracingCode;
            var breakForYpBatchCode = false;
            //先焦点找到扫描追溯码--行，自动赋值下面的行的药品的追溯码，直到药品不同
            for (var i = idx + 1; i < maxIdx; i++)
            {
                // Copying stops at the first row of a different item, and that row becomes the one
                // scrolled to.
                var nextRow = datas[i];//焦点下一行
                if (row.ItemCode.Equals(nextRow.ItemCode))
                {
                    //检查是不是相同批号
                    if (!breakForYpBatchCode && !row.ProduceBatchNo.Equals(nextRow.ProduceBatchNo))
                    {
                        // The batch-number question is asked at most once per copy; after the user
                        // agrees, later batch changes are filled without asking.
                        breakForYpBatchCode = true;
                        // The row numbers shown are i and i + 1, the 1-based positions of the
                        // previous row and of this one.
                        var ok = WdMessageBox.WinConfirm($"第{i }和第{i + 1}行批号不同，是否继续赋值", "提示");
                        if (!ok)
                        {
                            recordRow = nextRow;
                            break;
                        }
                    }
                    nextRow.TracingCode = row.TracingCode;
                }
                else
                {
                    // Stopping here scrolls the grid to the first row of the next item.
                    recordRow = nextRow;
                    break;
                }
            }
            //赋值
            if (recordRow == null)
            {
                // If the loop ran to its limit, the row at endIdx is chosen, or the last row when
                // endIdx lies past the end of the list.
                if (endIdx < datas.Count)
                {
                    recordRow = datas[endIdx];
                }
                else
                {
                    //所有行都有追溯码后，选中最后一行
                    recordRow = datas[datas.Count - 1];
                }
            }
            if (recordRow != null)
            {
                // Only manual copying moves the input focus flag; during scanning the focus stays
                // with the scan box.
                if (!isAuto)
                {
                    recordRow.IsTracingFocus = true;
                }
                //滚动至对应的行
                GridScrollIntoViewAction?.Invoke(recordRow);
            }
            // Runs after every copy, including a stop at another item or a refused batch change.
            ResetAutoScanFocus();
        }

        /// <summary>
        /// 确定
        /// </summary>
        /// <param name="obj"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private async void SaveTracingCode(object obj)
        {
            // A click while a save is running returns here, before Loading and the finally block.
            if (IsRequesting)
            {
                return;
            }
            try
            {
                Loading?.Show();
                IsRequesting = true;
                // Only rows not yet saved that hold a code are sent; saved rows are skipped, so a
                // failed batch can be retried by pressing save again.
                var rows = TracingDatas;
                //保存的追溯码列表
                var processRows = rows.ToList().FindAll(k => !k.IsProcessed && !string.IsNullOrWhiteSpace(k.TracingCode));
                // With nothing to send, the message depends on whether every row is already saved
                // or some rows still lack a code.
                if (processRows.Count == 0)
                {
                    //没有追溯码
                    if (rows.ToList().FindAll(k => k.IsProcessed).Count == rows.Count)
                    {
                        WdMessageBox.Alert(Messager, "是否已全部保存追溯码，请查阅！", IconType.Error, "提示");
                    }
                    else
                    {
                        WdMessageBox.Alert(Messager, "当前无需要保存的追溯码！", IconType.Error, "提示");
                    }
                    return;
                }
                //检查判断----没有处理的------可以重复保存
                var haveEmpty = false;
                var sbTip = new StringBuilder(200);
                sbTip.AppendLine("未输入的药品行：");
                for (var i = 0; i < rows.Count; i++)
                {
                    //已经处理过的药品不再检查判断
                    var one = rows[i];
                    // Every unprocessed row is checked before anything is sent: empty rows are
                    // collected for one confirmation, and the first row failing TracingCodeCheck
                    // stops the save, that check having already shown its own alert.
                    if (!one.IsProcessed)
                    {
                        if (string.IsNullOrEmpty(one.TracingCode))
                        {
                            haveEmpty = true;
                            sbTip.AppendLine($"第{i + 1}行");
                        }
                        else if (!TracingCodeCheck(one, $"第{i + 1}行：")) //检查追溯码
                        {
                            return;
                        }
                    }
                }
                // Empty rows do not block saving once the user confirms; they stay unprocessed and
                // can be filled and saved later.
                if (haveEmpty && !WdMessageBox.WinConfirm(sbTip.ToString(),"提示"))
                {
                    return;
                }
                sbTip = new StringBuilder(200);
                sbTip.AppendLine("追溯码保存成功行：");
                var haveError = false;
                //每批绑定的条数
                int batchSize = 600;
                //要处理的数据行数
                var length = processRows.Count;
                //计算需要循环的次数
                int totalBatches = (length + batchSize - 1) / batchSize;

                // Rows go out in batches of 600; for example 1300 rows give (1300 + 599) / 600 = 3
                // batches starting at 0, 600 and 1200, with 600, 600 and 100 rows.
                for (int i = 0; i < totalBatches; i++)
                {
                    int start = i * batchSize;
                    var count = Math.Min(batchSize, length - start);
                    var inputRows = processRows.GetRange(start, count);
                    try
                    {
                        //更新提示信息
                        var r1 = i + 1;
                        var loadingTipMsg = $"第{r1}次提交：[{r1}/{totalBatches}]";
                        Loading?.Show(loadingTipMsg);
                        // The batch is sent as the inputInfos field of a JSON body; a thrown
                        // exception lands in the catch below and leaves that batch unmarked.
                        await ServiceRequestV2.Post("Yk/bindTracing").Json().Add("inputInfos", inputRows, true)
                            .RequestAsync("", true, 1);
                        //没有问题更新标记状态
                        foreach (var row in inputRows)
                        {
                            //标记保存绑定字段
                            row.IsProcessed = true;
                        }
                    }
                    catch (Exception e)
                    {
                        // The failed range is reported from the first row's 1-based position in
                        // the full list, with the batch size added to give the end position.
                        var idx = rows.IndexOf(inputRows[0]) + 1;
                        sbTip.AppendLine(string.Format("保存失败({0}-{1}行) {2} ", idx, idx + count, e.Message));
                        haveError = true;
                        HisUtils.RecordErrorInfo("绑定药品追溯码错误：",e);
                    }
                    inputRows = null;
                }

                // After any failed batch the summary is shown, and confirming it returns without
                // closing; the finally block still resets the flags.
                if (haveError && WdMessageBox.WinConfirm(sbTip.ToString(), "提示"))
                {
                    return;
                }

                // The dialog is closed through the callback only when every batch succeeded.
                if (!haveError)
                {
                    OnDialogCloseAction?.Invoke(true);
                }
                //资源释放
                rows = null;
                processRows = null;
                sbTip = null;
            }
            catch (Exception e)
            {
                HisUtils.RecordErrorInfo("绑定药品追溯码错误：", e);
                WdMessageBox.Alert(Messager, e.Message, IconType.Error, "提示");
            }
            finally
            {
                // Cleared on every exit path after the guard, so a later click can start a new
                // save.
                IsRequesting = false;
                Loading?.Hide();
                //重置自动扫描
                ResetAutoScanFocus();
            }
        }
        /// <summary>
        /// Static, so it is shared by every instance of this view model.
        /// </summary>
        private readonly static object thisLock = new object();
        /// <summary>
        /// Set while a save is running so repeated clicks on the save command are ignored.
        /// </summary>
        private bool IsRequesting = false;
        /// <summary>
        /// Codes already placed into rows during scanning, so codes still present in the
        /// accumulated scan text are not placed twice.
        /// </summary>
        private readonly List<string> HaveScanedCodes;

        /// <summary>
        /// 重置扫描聚焦
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ResetAutoScanFocus()
        {
            // After a copy or a save, auto-scan mode gets its input focus back if it was lost.
            if (IsAutoScanTrace && !IsAutoScanFocus)
            {
                IsAutoScanFocus = true;
            }

        }

        /// <summary>
        /// Set to true at the end of InitDatas.
        /// </summary>
        private bool IsInited = false;
        /// <summary>
        /// 选择行变化
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SelectChanged()
        {
            // In auto-scan mode a row selection only returns focus to the scan input and leaves
            // the row focus flags untouched.
            if (IsAutoScanTrace)
            {
                if (!IsAutoScanFocus)
                {
                    IsAutoScanFocus = true;
                }
                return;
            }
            var row = TracingRow;
            var pre = PreTracingRow;
            if (row == null)
            {
                return;
            }
            // Moves the single IsTracingFocus flag from the previously selected row to the new
            // one.
            if (pre != null)
            {
                pre.IsTracingFocus = false;
            }
            row.IsTracingFocus = true;
            PreTracingRow = row;
        }

        /// <summary>
        /// 追溯码校验
        /// </summary>
        /// <param name="tracingRow"></param>
        /// <param name="alertMsg"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool TracingCodeCheck(YkTracingCode tracingRow, string alertMsg = "")
        {
            //检查追溯码长度：产品码20位/标准条码47位/网码55位
            var tracingCode = tracingRow.TracingCode;
            // An empty code always passes; SaveTracingCode deals with empty rows separately.
            if (!string.IsNullOrWhiteSpace(tracingCode))
            {
                var ItemCode = tracingRow.ItemCode;
                // The item type is read from ItemTypeMap, or worked out from the medicine's cost
                // category and cached there; an item missing from both sources fails without any
                // alert.
                if (!ItemTypeMap.TryGetValue(ItemCode, out object type))
                {
                    var yp = HisLocalCacheUtil.FindYpInfoByCode(ItemCode);
                    if (yp != null)
                    {
                        // Category "III" gives ProductType_yy; any other category gives
                        // ProductType_ph.
                        type = "III".Equals(yp.CostCategoryId) ? YaoKuConfig.ProductType_yy : YaoKuConfig.ProductType_ph;
                        ItemTypeMap[ItemCode] = type;
                    }
                    else
                    {
                        //药品不存在
                        return false;
                    }
                }
                // Only ProductType_yy items have their length and format enforced below; other
                // items with any length go on to the prefix check.
                var isYY = YaoKuConfig.ProductType_yy.Equals(type.ToString());
                //追溯码长度检查
                if (tracingCode.Length != 20 && tracingCode.Length != 47 && tracingCode.Length != 55)
                {
                    // For ProductType_yy rows, a code of any length other than 20, 47 or 55 is
                    // cleared, the row is given focus and the check fails.
                    if (isYY)
                    {
                        WdMessageBox.Alert(alertMsg + "追溯码长度不正确，请输入20位，或47位，或者55位追溯码", "提示");
                        tracingRow.TracingCode = "";
                        tracingRow.IsTracingFocus = true;
                        return false;
                    }
                }
                else
                {
                    //追溯码长度正确
                    //追溯码等于网码时只检查前缀
                    if (TraceWMCode.Equals(tracingCode))
                    {
                        return IsIdentificationMatch(tracingRow, ItemCode, tracingCode, alertMsg);
                    }
                    //第一部分通用追溯识别符号：01
                    //第二部分产品标识：（01）+14位数字：数字由厂家提供录入，药品备案系统维护
                    //第三部分序列号部分：（21）+ 20位字母或数字（只包括数字大小写字母），由厂家提供
                    //追溯码由 01 21 17 10 四段连续组成
                    var ischeck = @"^(01)\S{14}(21)\S{20}(17)\S{6}(10)\S{1,20}$";
                    // The pattern expects 01 plus 14 non-blank characters, 21 plus 20, 17 plus 6,
                    // then 10 plus 1 to 20 characters; only ProductType_yy rows are held to it.
                    if (isYY && !Regex.IsMatch(tracingCode, ischeck))
                    {
                        WdMessageBox.Alert(alertMsg + "医疗器械追溯码格式错误，格式示例：01XXXXXXXXXXXXXXXX21XXXXXXXXXXXXXXXXXXXX17XXXXXX10XXXXXXXXXXXXXXXXXXXXXXXXXXXXXX...", "提示");
                        tracingRow.IsTracingFocus = true;
                        tracingRow.TracingCode = "";
                        return false;
                    }
                }
                // Codes that got through the checks above must still start with a prefix belonging
                // to the item.
                return IsIdentificationMatch(tracingRow, ItemCode, tracingCode, alertMsg);
            }
            // Reached only for an empty or blank code.
            return true;
        }

        /// <summary>
        /// 检查是否匹配药品
        /// </summary>
        /// <param name="tracingRow"></param>
        /// <param name="ypCode"></param>
        /// <param name="tracingCode"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool IsIdentificationMatch(YkTracingCode tracingRow, string ypCode, string tracingCode, string alertMsg)
        {
            var maps = IdentificationCodeMap;
            // An item missing from the map is looked up once in the medicine cache, and its
            // IdentificationCode is stored for later checks.
            if (!maps.ContainsKey(ypCode))
            {
                //重新加载一次
                var yp = HisLocalCacheUtil.FindYpInfoByCode(ypCode);
                if (yp != null)
                {
                    maps[ypCode] = yp.IdentificationCode;
                }
            }
            // If the item is still unknown, or its stored prefix is blank, the code passes without
            // any prefix check.
            if (maps.ContainsKey(ypCode))
            {
                var start = maps[ypCode]?.ToString();
                if (!string.IsNullOrWhiteSpace(start))
                {
                    bool startFailed = false;
                    // A '|'-separated value passes if the code starts with any one of its parts;
                    // startFailed is true when a prefix matched.
                    if (start.Contains("|"))
                    {
                        foreach (var item in start.Split('|'))
                        {
                            startFailed = tracingCode.StartsWith(item);
                            if (startFailed)
                            {
                                break;
                            }
                        }
                    }
                    else
                    {
                        startFailed = tracingCode.StartsWith(start);
                    }
                    // When no prefix matches, the code is cleared and the row is given focus so it
                    // can be typed again.
                    if (!startFailed)
                    {
                        //追溯码的前几位和药品的识别码进行判断
                        WdMessageBox.Alert(alertMsg + "追溯码的前几位不正确，请参照示例，输入正确产品对应的追溯码！", "提示");
                        tracingRow.TracingCode = "";
                        tracingRow.IsTracingFocus = true;
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// 移动下一行
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal int MoveToNext(object obj)
        {
            // Returns -1 when no row is selected or the current row fails validation, so the
            // caller knows the focus did not move.
            var row = TracingRow;
            if (row == null)
            {
                return -1;
            }
            try
            {
                var list = TracingDatas;
                if (!TracingCodeCheck(row))
                {
                    return -1;
                }
                var index = list.IndexOf(row);
                index++;
                // Moving past the last row wraps to the first, so the result is the new index, 0
                // after a wrap.
                if (index >= list.Count)
                {
                    index = 0;
                }
                TracingRow = list[index];
                return index;
            }
            catch (Exception err)
            {
                HisUtils.RecordErrorInfo("移动输入焦点异常", err);
                Console.WriteLine(err.StackTrace);
            }
            // Reached only after an exception was logged, so the caller gets 0 rather than -1.
            return 0;
        }

        /// <summary>
        /// 绑定药品追溯码列表
        /// </summary>
        /// <param name="details"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static ObservableCollection<YkTracingCode> InitTracingBinding(string inStrockId, ObservableCollection<object> details)
        {
            // Builds the rows that InitDatas then fills; details whose item is missing from the
            // medicine cache are skipped.
            var ypDatas = HisLocalCacheUtil.LoadTableData(HisLocalCacheUtil.YaoPin_Info, null, "");
            var arrays = new ObservableCollection<YkTracingCode>();
            foreach (dynamic detail in details)
            {
                string itemCode = detail.itemCode;
                dynamic ypModel = ypDatas.FirstOrDefault(k => itemCode.Equals(k.code));
                if (ypModel != null)
                {
                    int tracingType = int.Parse(ypModel.tracingType.ToString());
                    // A tracingType of 0 marks an item that needs no traceability code, so it gets
                    // no rows.
                    if (tracingType != 0)
                    {
                        string itemName = ypModel.name;
                        string produceBatchNo = detail.produceBatchNo;
                        string unit = detail.unit.ToString();
                        int quantity = int.Parse(detail.quantity.ToString());
                        // Each detail expands into one row per unit with Quantity 1; for example a
                        // quantity of 3 gives three rows with the same item, batch and unit.
                        for (int j = 0; j < quantity; j++)
                        {
                            var model = new YkTracingCode()
                            {
                                InStockId = inStrockId,
                                ItemCode = itemCode,
                                ItemName = itemName,
                                ProduceBatchNo = produceBatchNo,
                                TracingType = tracingType,
                                Quantity = 1,
                                Unit = unit
                            };
                            arrays.Add(model);
                        }
                    }
                }
            }
            return arrays;
        }

        /// <summary>
        /// Sets the fixed value that TracingCodeCheck compares a code against before running the
        /// format pattern.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static YkBindTracingModal()
        {
            //条码网码
            TraceWMCode = "WM";
        }
    }
}
