/*
 * Binds drug tracing codes to the dispensing rows held in TracingDatas, checks them, and posts
 * them to the tracing, finance and warehouse services; it can also print, copy, roll back or
 * upload them. InitDatas fills the lookup maps, flags and commands that the other methods read,
 * and points TracingRow at the first row, so it has to run before any command fires. Saving checks
 * each row with TracingCodeCheck and writes the codes, grouped by ZylBmFormat, through a stored
 * procedure. It then calls ScanedCodes, which may pass a lagging row to CopyTraceWithAllRow.
 * Several commands share IsAutoScanTrace and IsAutoScanFocus to put focus back on the scan input.
 */
using Newtonsoft.Json;
using GalaSoft.MvvmLight.Messaging;
using Prism.Commands;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Dynamic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using RenneZa.Common;
using RenneZa.Common.Command;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.His.Common.HisCache;
using RenneZa.His.Common.Util;
using RenneZa.His.Models.Db;
using RenneZa.His.Models.Model;
using RenneZa.His.Models.View;

namespace RenneZa.His.YaoFang.Fragments
{
    public partial class YfSendDrugBindTracingModal : ModalViewModel
    {
        /// <summary>
        /// 初始
        /// </summary>
        internal void InitDatas()
        {
            TracingCodeCounts = new List<TraceCodeCounts>();
            // The unit table is required. A null or empty result throws before any map or command
            // is built, so IsInited is not set and no save or print command exists.
            List<object> UnitDatas = HisLocalCacheUtil.LoadTableData(HisLocalCacheUtil.Project_Unit);
            if (UnitDatas == null || UnitDatas.Count == 0)
            {
                throw new Exception("RenneZa.His.Common.HisCache.HisLocalCacheUtil中缺少方法LoadBasicCacheData(20)[单位信息],请项目组添加");
            }
            // UnitMap turns a conversion id into a unit name, and CopyTraceWithAllRow reads it for
            // the printed label and the codeSn and materialSn fields. ToDictionary throws on a
            // repeated R_ConversionID, so the cached unit table must hold each id once.
            UnitMap = UnitDatas.ToDictionary(item => DbUtils.GetDbValue(item, "R_ConversionID"),
                item => DbUtils.GetDbValue(item, "UnitName"));
            // Automatic upload is switched on only when MzZyType is 1 or the hospital code does
            // not start with 8225, and parameter SYS_PA_100325 also matches. IsUploadAfterBinded
            // then comes from local configuration and defaults to false. Neither flag is cleared
            // here when the conditions fail.
            if ((MzZyType == 1) || (!RenneZa.His.Common.His.his.HospitalCode.StartsWith("8225")))
            {
                if (HisModule.HaveHisParam(ModuleId, HisSysParam.SYS_PA_100325, "0", "1"))
                {
                    IsUseAutoUpload = true;
                    IsUploadAfterBinded = HisConfiguration.GetBoolConfig("IsUploadAfterBinded", false);
                }
            }
            // Labels for TracingType values 1 to 3. PrintTracingCode treats type 1, the single
            // code, as not printable.
            TracingTypeMap = new Dictionary<object, object>
            {
                {1,"单码" },
                {2,"大件包装条码" },
                {3,"小件包装条码" }
            };
            // The three maps come from the same cache call with selectors 1, 2 and 3.
            // TracingCodeCheck and IsIdentificationMatch read IdentificationCodeMap and
            // ItemTypeMap by item code and add an entry when an item is missing, so these two maps
            // can grow while the dialog is open.
            IdentificationCodeMap = HisLocalCacheUtil.YpTracingMap(1);
            ProductNameMap = HisLocalCacheUtil.YpTracingMap(2);
            ItemTypeMap = HisLocalCacheUtil.YpTracingMap(3);
            // Both maps are keyed by ItemCode from the cached drug table and throw on a repeated
            // item code. CopyTraceWithAllRow indexes them with the row's item code, so an item
            // absent from the cache makes that bind fail with a KeyNotFoundException, which its
            // catch reports.
            List<object> yaopinDatas = HisLocalCacheUtil.LoadTableData(HisLocalCacheUtil.YaoPin_Info);
            MaterialModes = yaopinDatas.ToDictionary(item => DbUtils.GetDbValue(item, "ItemCode"),
                     item => DbUtils.GetDbValue(item, "YdbwId"));
            SpecMap = yaopinDatas.ToDictionary(item => DbUtils.GetDbValue(item, "ItemCode"),
                                        item => DbUtils.GetDbValue(item, "SpecifID"));
            // A return (the pages open the dialog with isSend false) binds its codes and posts the return
            // (BindTraceAsync); dispensing keeps the machine save.
            CommandSave = new ActionCommand(IsSend ? SaveTracingCode : (Action<object>)(o => BindTraceAsync()));
            CommandPrint = new ActionCommand(PrintTracingCode);
            CommandCommit = new ActionCommand(BackTracingCode);
            CommandCopyTrace = new ActionCommand(CopyTrace);
            // A scan applies the codes to their rows, then focus moves as before.
            CommandScanChanged = new DelegateCommand(async () => { await TracingBindCode(); SelectChanged(); });

            // One parameter sets both flags, so with automatic scanning on, the dialog starts with
            // focus in the scan input. SelectChanged, ResetAutoScanFocus and BackTracingCode set
            // IsAutoScanFocus back to true only while IsAutoScanTrace holds.
            bool autoScan = HisModule.HaveHisParam(ModuleId, HisSysParam.SYS_PA_100348, "0", "0");
            IsAutoScanTrace = autoScan;
            IsAutoScanFocus = autoScan;

            // Flattens each drug's IdentificationCode into one row per prefix by splitting on '|'
            // and dropping empty pieces. For example, 'AB|CD|' gives two rows, AB and CD, each
            // carrying that drug's ItemCode. Blank or whitespace codes add no rows.
            List<object> ycIdentificationCodes = new List<object>();
            List<object> YaoPinDatas = HisLocalCacheUtil.YaoPinDatas();
            foreach (dynamic yp in YaoPinDatas)
            {
                string identificationTracing = Convert.ToString(yp.IdentificationCode);
                if (!string.IsNullOrWhiteSpace(identificationTracing))
                {
                    foreach (var item in identificationTracing.Split('|'))
                    {
                        if (!string.IsNullOrEmpty(item))
                        {
                            dynamic identificationRow = new ExpandoObject();
                            identificationRow.ItemCode = yp.ItemCode;
                            identificationRow.IdentificationCode = item;
                            ycIdentificationCodes.Add(identificationRow);
                        }
                    }
                }
            }
            YcIdentificationCodes = ycIdentificationCodes;

            // Selects the first row as current. TracingDatas must already hold at least one row;
            // otherwise the index throws and the print flags, code length and IsInited below stay
            // unset.
            TracingRow = TracingDatas[0];
            // PrintCodeAfterBinded prints a label after each CopyTraceWithAllRow bind, and
            // PrintCodeAfterBacked prints labels after a save.
            PrintCodeAfterBinded = HisModule.HaveHisParam(ModuleId, HisSysParam.SYS_PA_100343, "1", "1");
            PrintCodeAfterBacked = HisModule.HaveHisParam(ModuleId, HisSysParam.SYS_PA_100347, "1", "1");
            // TracingCodeLength is the parameter text that TracingCodeCheck matches with a length
            // regex and that BackTracingCode passes to InsertSplit. With the empty default no
            // length pattern can match, so every non-blank code of an item whose type is '1' is
            // rejected.
            TracingCodeLength = HisModule.HisParam(ModuleId, HisSysParam.SUPER_SYS_PA_3, "");
            // Set last, so it becomes true only after every step above has succeeded.
            IsInited = true;
        }

        /// <summary>
        /// 复制维码
        /// </summary>
        private async void CopyTrace(object obj)
        {
            // With no rows there is nothing to copy.
            if (TracingDatas == null || TracingDatas.Count == 0)
                return;
            // Always copies the first row, not the selected one. It passes isAuto false, so the
            // extra copy log line is skipped.
            YfTracingCode row = TracingDatas[0];
            await CopyTraceWithAllRow(row, false);
        }

        /// <summary>
        /// 扫码完成，更新扫码次数
        /// </summary>
        private async Task ScanedCodes()
        {
            // Max throws InvalidOperationException when TracingDatas is empty. firstMax below ends
            // up equal to this max.
            int max = TracingDatas.Max(item => item.ScanCount);
            // 找出最大上传次数
            int firstMax = TracingDatas.FirstOrDefault(item => item.ScanCount == max).ScanCount;
            // This keeps only rows at least two scans behind the highest count. With counts 5, 4
            // and 3, only the row with 3 is kept, because 3 < 5 - 1. When no such row exists,
            // nothing is copied.
            List<YfTracingCode> upDatas = TracingDatas.FindAll(item =>
            {
                if (item.ScanCount >= firstMax - 1)
                    return false;
                return true;
            });
            // Only the first lagging row is copied. It is passed with isAuto true, so the copy is
            // logged.
            if (upDatas.Count == 0)
                return;
            await CopyTraceWithAllRow(upDatas[0], true);
        }

        /// <summary>
        /// 复制维码
        /// </summary>
        /// <param name="row"></param>
        /// <param name="isAuto">是否是自动上传</param>
        private async Task CopyTraceWithAllRow(YfTracingCode row, bool isAuto)
        {
            // Every step below runs in one try. A failed check or service call throws, is logged
            // with the row's tracing code and shown to the user. The finally block then clears
            // IsBusy and hides the progress bar, so a failed bind leaves the dialog usable.
            try
            {
                if (isAuto)
                    Log($"复制追溯码 [{row.TracingCode}]");
                this.IsBusy = true;
                // Progress is keyed by this object's hash code, and HideProgress in the finally
                // block uses the same key.
                WebSocketProgressService.ShowProgress(this.GetHashCode(), "同行追溯中");
                // The bind-status, package, MaterialModes and SpecMap lookups all use the row's
                // item code. The tracing code travels in detail, the registration payloads and the
                // labels.
                string code = row.ItemCode;
                string itemName = row.ItemName;

                //检索第一行格式的药品编码是否在绑定码列表中
                DrugApiBindTrace resbind = new DrugApiBindTrace();
                resbind.CodeValue = code;
                int status = (int)UpBindStatus.已绑定;
                resbind.BindingStatus = status;
                // 检查会不会重复赋码
                if (HisParameters.Instance.IsApiInit)
                {
                    // With the interface enabled, the current bind status is queried first. An
                    // unsuccessful query, or an item that is already bound, stops the copy before
                    // anything is bound.
                    Log($"开始重新查询是否已绑追溯码 [{row.TracingCode}]");
                    DrugApiBindTrace resbind2 = TracingCommonService.GetCodeBind(base.ModuleId, code, DrugQryType.值, status, ItemType: (int)ItemType.药品);
                    Log($"查询是否已绑追溯码 [{row.TracingCode}]:{resbind2.ToJson()}");
                    if (!resbind2.IsSuccess || resbind2.IsDrugBind)
                        throw new Exception("接口未返回处方，本处方已有追溯码:" + resbind2.InputString);
                }

                // The package query runs in every mode because res feeds the label and the unit,
                // orderID and orderbarcode fields below. With the interface enabled it must report
                // a synced, successful result with at least one in-package code.
                DrugApiInPackages res = TracingCommonService.GetCodeInPackages(base.ModuleId, code, 1, 0, null);
                if (HisParameters.Instance.IsApiInit)
                {
                    // 未同步追溯不可同行
                    if (false == res.IsApiSyncs || res.GetList<InPackageCode>().Count == 0 || false == res.IsSuccess)
                    {
                        Log($"复制出错 [{row.TracingCode}]:{res.ToJson()}");
                        throw new Exception("接口未返回处方，本处方未同步追溯:" + res.InputString + "||" + res.ResultVar);
                    }

                }

                // 不走接口有可能没下发追溯
                if (false == HisParameters.Instance.IsApiInit)
                {
                    // Without the interface, the item is checked through CallSXZS with ZDTYPE 1
                    // and one CodeDs of quantity 0. The response's code is compared with object
                    // Equals against the string '1', so only that string lets the bind go on. Any
                    // other value throws with the response message.
                    Dictionary<string, object> param = new Dictionary<string, object>();
                    param.Add("ZDTYPE", 1);
                    param.Add("CodeDs", new List<CodeDs> { new CodeDs() { Code = code, Qty = 0m } });
                    var aa = new Hr6Api().CallSXZS(param);
                    if (false == aa["code"].Equals("1"))
                    {
                        Log($"复制出错 [{row.TracingCode}]:{aa.ToJson()}");
                        throw new Exception("未同步追溯:" + aa["message"]);
                    }
                }

                Log($"开始绑定追溯码 [{row.TracingCode}]");


                // 绑定追溯码
                string materialMode = this.MaterialModes[code].ToString();
                // SpecMap supplies the spec id passed to BindCode, and a missing item code throws
                // here.
                string sepc = this.SpecMap[code].ToString();
                DrugApiBindTrace result;
                // detail carries the row's tracing code, name, item code and spec. BindCode
                // returns the container that the rest of the method works on: ContainsID,
                // ContainerType, Code, Num, BILLNO and Valid all come from result.
                HrApiInDetailCodes detail = new HrApiInDetailCodes();
                detail.TraceCode = row.TracingCode;
                detail.ItemName = row.ItemName;
                detail.ItemCode = row.ItemCode;
                detail.ItemSpec = row.Spec;
                result = TracingCommonService.BindCode(base.ModuleId, code, itemName, ItemType.药品, (int)ItemQryType.编码, "",
               sepc, resbind.UniqueID, 1, 1, (int)ItemType.药品, detail, 1, "");


                // validEnd starts as the row's expiry value. It is moved one day back before
                // registration, and that shifted value is what the later adjustment payloads send.
                long validEnd = row.ValidEnd;
                // Looks up the returned container. An existing container must have ConversionMixed
                // equal to SendMaterialMode, or the bind stops. A missing container goes through
                // the expiry check below instead.
                DataTable dt = await HisDBUtils.GetDatatableAsync("SELECT ConversionMixed,Valid FROM dbo.YF_ZY_ViewDrugContainer WHERE ContainerCode=@ContainerCode",
                    new Dictionary<string, object> { { "@ContainerCode", result.ContainsID } });

                // 校验追溯码与选择
                if (dt.Rows.Count > 0 && Convert.ToInt32(dt.Rows[0]["ConversionMixed"]) != SendMaterialMode)
                {
                    throw new Exception("扫描容器已存在，且与当前不一致");
                }

                // 整盘码校验有效期
                if (dt.Rows.Count == 0)
                {
                    // matchLength is the summed length of the prefixes, which is 2 for the single
                    // entry '01'. The check applies when the item code starts with '01' and the
                    // tracing code from index 2 is exactly '17' plus six digits. The $ anchor
                    // limits this to ten-character tracing codes. Those six digits, from index 4,
                    // are read as yyMMdd.
                    string[] match = { "01" };

                    string matchStr = $"{match[0]}";

                    int matchLength = 0;

                    foreach (var item in match)
                    {
                        matchLength += item.Length;

                    }
                    if (code.StartsWith(matchStr))
                    {

                        if (Regex.IsMatch(row.TracingCode.Substring(matchLength), @"^17\d{6}$"))
                        {
                            DateTime endRq = DateTime.ParseExact(row.TracingCode.Substring(matchLength + 2), "yyMMdd",
                                System.Globalization.CultureInfo.CurrentCulture);
                            // Formatting the stored expiry as a short date and parsing it back
                            // drops the time part, so the comparison is by day. A scanned date
                            // earlier than the stored one posts an adjustment with isComfirmOpt
                            // false. A refused post stops the bind with both dates in the message.
                            DateTime hisRq = Convert.ToDateTime(validEnd.ToDateTime2().ToString("d"));

                            if (DateTime.Compare(endRq, hisRq) < 0)
                            {
                                // DrugValidOpt is set on the shared YfDrugUtils type before each
                                // payload is built, and optType copies it, so every adjustment in
                                // this method sends 2.
                                YfDrugUtils.DrugValidOpt = 2;
                                string json = JsonConvert.SerializeObject(new
                                {
                                    drugCode = row.ItemCode,
                                    validDate = validEnd,
                                    containerCode = result.ContainsID,
                                    optType = YfDrugUtils.DrugValidOpt,  //有效期调整优化
                                    pcOrWmsValiddate = endRq.ToString(),
                                    isComfirmOpt = false
                                });

                                WmsDrugApi wrds = new WmsDrugApi { InVar = new { invar = json } };
                                if (!(await wrds.GetPostApiAsync(YfApiUrls.EAB2.GetUrl())))
                                {
                                    throw new Exception($"整盘追溯码[{row.TracingCode}],有效期{endRq.ToString("d")}比取药消息的有效期{validEnd.ToDateTime()}小");
                                }
                            }
                        }
                    }
                }
                string MachineCode = null;
                if (SendMaterialMode == 3)
                {
                    // The machine code is fetched only in mode 3; in other modes it stays null.
                    MachineCode = YfWMSService.GetBaiyaojiCode(base.ModuleId);
                }
                #region 通过WCS调整药品有效期--放置在赋码完成后
                // In mode 3 an adjustment is posted after every bind that gets this far. It has
                // isComfirmOpt true and sends the unshifted expiry as both validDate and
                // pcOrWmsValiddate. A refused post throws with the service's result text.
                if (SendMaterialMode == 3)
                {
                    Debug.WriteLine(validEnd);
                    YfDrugUtils.DrugValidOpt = 2;
                    string json = JsonConvert.SerializeObject(new
                    {
                        drugCode = row.ItemCode,
                        validDate = validEnd,  //调整有效期
                        containerCode = result.ContainsID,
                        optType = YfDrugUtils.DrugValidOpt,  //有效期调整优化
                        batchNo = 0,
                        reqId = "",
                        wcsReqId = "",
                        IP = "",
                        pcOrWmsValiddate = validEnd,
                        machineCode = MachineCode,
                        isComfirmOpt = true
                    });
                    WmsDrugApi wrds = new WmsDrugApi { InVar = new { invar = json } };
                    if (!(await wrds.GetPostApiAsync(YfApiUrls.EAB2.GetUrl())))
                    {
                        throw new Exception($"return [{wrds.OutVar.GetResultString()}]");
                    }
                }

                #endregion

                // 打印追溯码
                if (PrintCodeAfterBinded)
                {
                    // The label has four lines: the unit name of the first in-package code, then
                    // ZS, PH and the tracing code. Only the first line starts with '~'.
                    PrinterManager.PrintCode(this, new StringBuilder(
                        $"~单位:{UnitMap[res.InPackages[0].RConversionID]}\n" +      //生成打印文件
                        $"证:{res.ZS}\n" +
                        $"批:{res.PH}\n" +
                        $"追:{row.TracingCode}"));
                }
                // trr holds the single registration record sent to RegContainerCode.
                List<ExpandoObject> trr = new List<ExpandoObject>();

                //获得扫码关联信息
                dynamic obj = row.GetConversion();

                // 封装追溯码参数
                ExpandoObject data = new ExpandoObject();

                // res.InPackages[0] is read whether or not printing is on. An empty package list
                // throws here, and the bind is reported as failed.
                string codSn = UnitMap[res.InPackages[0].RConversionID].ToString();
                string codSn1 = res.ZS.ToString();
                string codeSn2 = res.PH.ToString();
                string trcoeSnHr = row.TracingCode.ToString();
                data.TryAdd("codeSn", (codSn + codSn1 + codSn) ?? "");
                data.TryAdd("materialSn", UnitMap[res.InPackages[0].RConversionID] ?? "");
                data.TryAdd("busiCode", result.ContainsID ?? "");
                data.TryAdd("busiType", result.ContainerType.ToString());
                data.TryAdd("dealResult", result.Code.ToString());
                data.TryAdd("orderID", res.BARCODE1);
                data.TryAdd("orderbarcode", res.barcode);
                // details has one entry. unitQty falls back to 1 when AccQty is null, and packNum
                // uses PackNum only when IS_SPEC is '1', otherwise 1.
                data.TryAdd("details", new List<ExpandoObject>
                {
                    new ExpandoObject
                    {
                    {"codeSn", res.ZS==null?"":res.ZS},//生产批号  电子监管码 or 证
                    {"numCur",row.ita_qty ?? ""},
                    {"batchNo", res.PH==null?"":res.PH},//追溯批号/批号
                    {"unitQty", row.AccQty==null?1:row.AccQty},//每盒数量
                    {"packNum", row.IS_SPEC == "1" ? row.PackNum : (object)1},//中包装数量
                    {"trace_code", row.TracingCode ==null?"":row.TracingCode},
                    },
                });

                data.TryAdd("itemCode", row.ItemCode ?? "");
                data.TryAdd("itemName", row.ItemName ?? "");
                data.TryAdd("useDept", row.DepCode ?? "");
                data.TryAdd("useDeptName", row.DepName ?? "");
                data.TryAdd("traceCode", row.TracingCode ?? "");
                // unit and rConversionId come from the row's conversion object and fall back to
                // empty strings.
                data.TryAdd("unit", (object)(obj.DW ?? ""));
                data.TryAdd("rConversionId", (object)(obj.RConversionId ?? ""));
                data.TryAdd("oprId", RenneZa.His.Common.His.his.JobNumber);
                // selfDeal is true only when the bind result's Num is 1.
                data.TryAdd("selfDeal", result.Num == 1);

                trr.Add(data);
                Dictionary<string, object> retu = null;

                // Shifts the expiry back one day: it converts to a date, subtracts a day and
                // converts back to the integer form. The comparison and adjustment payloads below
                // use this shifted value.
                validEnd = validEnd.ToDateTime().AddDays(-1).ToInt();
                // Registration runs only with the interface enabled, and a false result throws.
                // Without the interface, the && skips the call and retu stays null. Neither inner
                // branch of the else then does anything, so the method goes straight to the
                // success log.
                if (HisParameters.Instance.IsApiInit && false == TracingCommonService.RegContainerCode(base.ModuleId, 2, result.ContainsID, result.ContainerType == 1 ? ContainerType.YTHZPH : ContainerType.YTHZ, trr, out retu, false))
                {
                    throw new Exception("绑定追溯码失败");
                }
                else
                {
                    if (retu != null && retu.Count > 0)
                    {
                        // The response carries an items payload and validHospDate. A missing
                        // validHospDate leaves null, and ToString throws, which the catch reports
                        // as a failed bind.
                        retu.TryGetValue("item", out object items);
                        retu.TryGetValue("validHospDate", out object validHospDate);
                        // 校验院内有效期与医保中心有效期是否相符
                        DateTime validEndDate = validHospDate.ToString().ToDateTime();
                        // Compares the shifted expiry, reduced to a day, with the returned
                        // hospital date. A positive whole-day difference means the local date is
                        // later; it posts an adjustment with isComfirmOpt false and stops the bind
                        // if refused. An equal or earlier local date posts nothing here.
                        if (Convert.ToInt32(validEnd.ToDateTime2().ToString("d").ToDateTime().Subtract(validEndDate).TotalDays) > 0)
                        {
                            YfDrugUtils.DrugValidOpt = 2;
                            string json = JsonConvert.SerializeObject(new
                            {
                                drugCode = row.ItemCode,
                                validDate = validEnd,
                                containerCode = result.ContainsID,
                                optType = YfDrugUtils.DrugValidOpt,  //有效期调整优化
                                pcOrWmsValiddate = validEndDate.ToString(),
                                isComfirmOpt = false
                            });
                            WmsDrugApi wrds = new WmsDrugApi { InVar = new { invar = json } };
                            if (!(await wrds.GetPostApiAsync(YfApiUrls.EAB2.GetUrl())))
                            {
                                throw new Exception($"追溯码[{row.TracingCode}],有效期{validEndDate.ToString("d")}比返回的追溯有效期{validEnd.ToDateTime()}小");
                            }
                        }
                        #region 通过WCS调整药品有效期
                        // In mode 3 a confirming adjustment is posted with the returned hospital
                        // date even when the dates agreed, and a refusal stops the bind.
                        if (SendMaterialMode == 3)
                        {
                            YfDrugUtils.DrugValidOpt = 2;
                            string json = JsonConvert.SerializeObject(new
                            {
                                drugCode = row.ItemCode,
                                validDate = validEnd,
                                containerCode = result.ContainsID,
                                optType = YfDrugUtils.DrugValidOpt,  //有效期调整优化
                                pcOrWmsValiddate = validEndDate.ToString(),
                                isComfirmOpt = true
                            });
                            WmsDrugApi wrds = new WmsDrugApi { InVar = new { invar = json } };
                            if (!(await wrds.GetPostApiAsync(YfApiUrls.EAB2.GetUrl())))
                            {
                                throw new Exception($"追溯码[{row.TracingCode}],请先通知系统管理员等待效期校验通过后，再进行绑定！");
                            }
                        }

                        #endregion
                        // items is parsed into a table. When it has no rows, a one-row table with
                        // 证号 and 生产批号 is built from the row's ZS and PH, so the Details entry
                        // below has a row 0 to read.
                        DataTable dataList = items.ToString().ToDataTable();
                        if (dataList.Rows.Count < 1)
                        {
                            dataList = new DataTable();
                            string[] unit = new string[] { "证号", "生产批号" };
                            foreach (var item in unit)
                                dataList.Columns.Add(item, typeof(string));
                            DataRow dr = dataList.NewRow();
                            dr.ItemArray = new string[] { row.ZS, row.PH };
                            dataList.Rows.Add(dr);
                        }

                        // 追溯码上传信息
                        ExpandoObject uploadInfo = new ExpandoObject();
                        // Keys named with nameof match DrugApiRegReqModal3 properties, so the JSON
                        // round trip below can map them onto the model.
                        uploadInfo.TryAdd("IsMulti", false); // 是否多次绑定
                        uploadInfo.TryAdd("ContainsID", result.ContainsID); // 追溯码
                        uploadInfo.TryAdd("ContainerType", result.ContainerType); // 容器类型
                        uploadInfo.TryAdd(nameof(DrugApiRegReqModal3.BusiCode), result.ContainsID); // 入参出参容器
                        uploadInfo.TryAdd(nameof(DrugApiRegReqModal3.BusiType), result.ContainerType); // 业务代码码类别
                        uploadInfo.TryAdd(nameof(DrugApiRegReqModal3.BillNo), result.BILLNO); // 容器入参类型
                        uploadInfo.TryAdd(nameof(DrugApiRegReqModal3.DispStatus), result.Valid); // 发药状态
                        uploadInfo.TryAdd(nameof(DrugApiRegReqModal3.RegStatus), result.Code); // 赋码状态0全部登记成功 1部分登记成功 2全部失败
                        // Items and Details each hold one entry. Items carries the order number
                        // from the row's conversion object. Details carries the 证号 and 生产批号 values
                        // from dataList's first row, with the same quantity rules as the
                        // registration record.
                        uploadInfo.TryAdd(nameof(DrugApiRegReqModal3.Items), new List<ExpandoObject>
                        {
                            new ExpandoObject
                            {
                                {"Sn",1},
                                {"OrderNo",(object)obj.OrderNo},
                            }
                        });
                        uploadInfo.TryAdd(nameof(DrugApiRegReqModal3.Details), new List<ExpandoObject>
                        {
                            new ExpandoObject
                            {
                                {"ZS",dataList.Rows[0]["证号"]},
                                {"CurQty",row.ita_qty},
                                {"BatCode",dataList.Rows[0]["生产批号"]},
                                {"UnitQty",row.AccQty},
                                {"PackNum",row.IS_SPEC=="1"?row.PackNum:(object)1},
                            },
                        });

                        uploadInfo.TryAdd(nameof(DrugApiRegReqModal3.ItemCode), row.ItemCode);
                        uploadInfo.TryAdd(nameof(DrugApiRegReqModal3.ItemName), row.ItemName);
                        uploadInfo.TryAdd(nameof(DrugApiRegReqModal3.UsedDep), row.DepCode);
                        uploadInfo.TryAdd(nameof(DrugApiRegReqModal3.RegTraceCode), row.TracingCode);
                        uploadInfo.TryAdd(nameof(DrugApiRegReqModal3.UsedDepName), row.DepName);
                        uploadInfo.TryAdd(nameof(DrugApiRegReqModal3.Unit), (object)(obj.DW));
                        uploadInfo.TryAdd(nameof(DrugApiRegReqModal3.RConversionId), (object)(obj.RConversionId));
                        uploadInfo.TryAdd(nameof(DrugApiRegReqModal3.OprId), RenneZa.His.Common.His.his.JobNumber);
                        uploadInfo.TryAdd(nameof(DrugApiRegReqModal3.SelfDeal), false);


                        // Converts the expando into the typed request by serializing and
                        // deserializing it.
                        DrugApiRegReqModal3 requEntity = uploadInfo.ToJson().FromJson<DrugApiRegReqModal3>();
                        // 绑定容器码
                        if (SendMaterialMode == 3)
                        {
                            // Only mode 3 posts the container binding. It is sent as reqType 2,
                            // with the container code URI-escaped and containerType set to the
                            // 包装箱上传 value, and a false result throws.
                            if (false == (new RegContainerApi(new Dictionary<string, object> { { "Reg3Modal", requEntity } }).ExecPostByZyCode(this,
                                $"SPD27070R003?reqType=2&containerCode={Uri.EscapeUriString(result.ContainsID)}"+$"&containerType={(int)Reg3UploadStatus.包装箱上传}")))
                            {
                                throw new Exception("绑定追溯码失败");
                            };
                        }
                    }
                    else if (HisParameters.Instance.IsApiInit)
                    {
                        // A registration that succeeds but returns an empty response still fails
                        // when the interface is enabled. The message then carries the package
                        // query's input and result.
                        throw new Exception($"绑定追溯码失败::{res.InputString}||{res.ResultVar}");
                    }
                }
                Log($"绑定追溯码成功 [{row.TracingCode}]");
            }
            catch (Exception ex)
            {
                // The catch is the only error path and nothing is rethrown, so awaiting callers
                // such as CopyTrace and ScanedCodes continue normally after the message box.
                Log($"绑定追溯码失败 [{row.TracingCode}]:\n" + ex.Message);
                ShowErrorMsg("智能发药机绑定追溯码失败：\n" + ex.Message);
            }
            finally
            {
                this.IsBusy = false;
                WebSocketProgressService.HideProgress(this.GetHashCode());
            }
        }

        /// <summary>
        /// 光标切换
        /// </summary>
        private void ResetAutoScanFocus()
        {
            // Puts focus back on the scan input only while automatic scanning is on and focus has
            // moved away; otherwise nothing changes.
            if (IsAutoScanTrace && !IsAutoScanFocus)
            {
                IsAutoScanFocus = true;
            }
        }

        /// <summary>
        /// 生成追溯码查询参数
        /// </summary>
        private static string AddCodeParameters(IEnumerable<string> codes, Dictionary<string, object> parameters)
        {
            // Adds one parameter per code to the shared dictionary and returns their names joined
            // with commas. Names are numbered from the dictionary's current count, so a second
            // call on the same dictionary does not collide. For example, two codes on an empty
            // dictionary give '@TracingCode0,@TracingCode1'. A null code is bound as an empty
            // string, and no codes give an empty string.
            List<string> names = new List<string>();
            foreach (var code in codes)
            {
                string name = "@TracingCode" + parameters.Count;
                parameters.Add(name, code ?? "");
                names.Add(name);
            }
            return string.Join(",", names);
        }

        /// <summary>
        /// 保存追溯码
        /// </summary>
        private async void SaveTracingCode(object obj)
        {
            string expoxureCode = null;
            try
            {
                this.IsBusy = true;
                WebSocketProgressService.ShowProgress(this.GetHashCode(), "更新追溯码信息");
                // dic maps each ZylBmFormat to its '|'-joined tracing codes and becomes the XML
                // for YF_ZY_UpdateTracing. tracingCodes keeps the codes in row order, and its
                // first entry selects the record used for the machine message.
                var dic = new Dictionary<string, string>();
                List<string> tracingCodes = new List<string>();

                foreach (var item in TracingDatas)
                {
                    // First pass: every row must pass TracingCodeCheck, and a blank code passes.
                    // The first failing row returns at once, so nothing is saved, but the finally
                    // block still runs ScanedCodes and the focus reset. Each distinct format gets
                    // an empty entry here.
                    string bmFormat = item.ZylBmFormat;
                    string tracingCode = item.TracingCode;
                    // 校验追溯码格式
                    if (!TracingCodeCheck(item))
                        return;
                    if (!dic.ContainsKey(bmFormat))
                    {
                        dic.Add(bmFormat, "");
                    }
                    else
                    {
                        dic[bmFormat] = "";
                    }
                    tracingCodes.Add(tracingCode);
                }

                // 赋码
                foreach (var item in TracingDatas)
                {
                    string bmFormat = item.ZylBmFormat;
                    string tracingCode = item.TracingCode;
                    // 校验追溯码格式
                    if (dic.ContainsKey(bmFormat))
                    {
                        // Joins the codes per format in row order. For example, rows (F1,'a'),
                        // (F1,'b') and (F2,'c') give F1 'a|b' and F2 'c'.
                        dic[bmFormat] += (dic[bmFormat] == "" ? "" : "|") + tracingCode;
                        tracingCodes.Add(tracingCode);
                        // Each row's DispId is set to the first row's dispid, read through
                        // dynamic.
                        item.DispId = (TracingDatas[0] as dynamic).dispid;
                    }
                }
                // 发药机

                var sqlParams = new Dictionary<string, object>();
                // The leading ' ' keeps the IN list valid even with no rows. Result rows are
                // matched to TracingDatas rows by their TracingCode.
                string sql = "SELECT TracingCode,TracingState,barcode1 FROM dbo.YF_ZY_TracingCode WHERE TracingCode in(' '," +
                    AddCodeParameters(TracingDatas.Select(item => item.TracingCode), sqlParams) + ")";
                // The lookup returns the stored TracingState and barcode1 for the codes on the
                // page. Codes not yet stored have no row.
                DataTable dt = await HisDBUtils.GetDatatableAsync(sql, sqlParams);
                int count = 0;
                List<ExpandoObject> retu = new List<ExpandoObject>();
                List<ExpandoObject> trr = new List<ExpandoObject>();
                //遍历所有追溯码
                foreach (var item in TracingDatas)
                {
                    // Rows are matched by tracing code, ignoring case. A row whose stored state
                    // equals 1 ends the loop, so that row and every later row get no finance
                    // records.
                    DataRow stateRow = dt.Rows.Cast<DataRow>().FirstOrDefault(r => string.Equals(Convert.ToString(r[0]), item.TracingCode, StringComparison.OrdinalIgnoreCase));
                    //如果本地标记未绑码
                    if (stateRow != null && stateRow[1].Equals(1))
                        break;

                    //获取药品容易项目
                    List<object> YfInfoList = HisLocalCacheUtil.LoadTableData(HisLocalCacheUtil.YaoPin_Info, new Dictionary<string, object>
                    {
                        {"ItemCode",item.ItemCode },
                    }, "*");
                    // A drug missing from the cache only records its dispid. count still advances
                    // so that ITEMNUM stays aligned with the rows.
                    if (YfInfoList.Count == 0)
                    {
                        //当无此药品信息计数
                        retu.Add(new
                        {
                            dispid = item.DispId
                        }.ToExpando());
                        count++;
                        continue;
                    }
                    // A row whose conversion object has no Rel throws, which aborts the whole save
                    // before the stored procedure runs.
                    dynamic entity = ((item) as dynamic).GetConversion();
                    if (entity.Rel == null)
                        throw new Exception("未查询到对应的药品信息");

                    // A new FinanceService is created for each processed row and kept in the
                    // financeService field, which TraceUpload also uses for its transaction.
                    financeService = new FinanceService();
                    // basic holds the fields shared by both finance records. It is cloned so the
                    // dispense record and the second record can each take their own fields.
                    ExpandoObject basic = (ExpandoObject)((item) as dynamic).GetConversion2();
                    basic.TryAdd("FYSJSN", "");
                    basic.TryAdd("FYDW", YfInfoList[0].GetConvert("Anameelmiss")); // 发药单位
                    basic.TryAdd("FYDWID", YfInfoList[0].GetConvert("AnameelmissID")); // 发药单位编码
                    basic.TryAdd("FYOPERATORID", item.DistUserId);
                    basic.TryAdd("FKPYID", item.DispId);
                    basic.TryAdd("HOW", item.Administration);
                    basic.TryAdd("TEXT", item.Frequency);
                    basic.TryAdd("ENABLE", item.IsEnable);
                    basic.TryAdd("PRE_OPERATOR", (object)((item as dynamic).zhyh));
                    basic.TryAdd("PRE_REG_OPERATOR", (object)((item as dynamic).zhyh));

                    ExpandoObject financeFyData = (ExpandoObject)basic.Clone();
                    ExpandoObject financeQxData = (ExpandoObject)basic.Clone();

                    // Finance records are built only for codes already stored with state 0. Codes
                    // without a stored row just advance count.
                    if (stateRow != null && stateRow[1].Equals(0))
                    {
                        // The call with the extra '0' argument yields the dispense record. Only
                        // the first returned entry is used, and a null or empty result adds
                        // nothing.
                        List<financeFeeDetailInfo> financeTailInfo = financeService.EXECUTE_QX_OR_TH_LOG_UPDATE2_A(item.DispId, item.PatId, item.Mrn, item.Visitid, item.ItemCode, item.Qty.ToDecimal(), item.TotalCnt.ToDecimal(), "0");
                        if (financeTailInfo != null && financeTailInfo.Count > 0)
                        {
                            dynamic fitemInfo = financeTailInfo[0];
                            string fsFyFlag = "0";
                            string fsInvoiceNo = string.Empty;
                            string fsBillNo = string.Empty;
                            string fsInvoiceDate = string.Empty;
                            string fsValidateDE = string.Empty;
                            string organCode = RenneZa.His.Common.His.his.HospitalCode.ToString();
                            // createDate's 'T' separator is replaced with a space before parsing,
                            // so text in the form 'yyyy-MM-ddTHH:mm:ss' parses as a normal
                            // date-time.
                            string newDateString = fitemInfo.createDate.ToString().Replace("T", " ");
                            DateTime fyDate = Convert.ToDateTime(newDateString);
                            // HOSPLID is the insurance hospital code followed by today's date as
                            // yyyyMMdd.
                            string hosplid = RenneZa.His.Common.His.his.YBHospitalCode.ToString() + DateTime.Now.ToString("yyyyMMdd");
                            // FYFLAG is added for MzZyType 1 when the hospital code does not start
                            // with 8225. It is '1' when any of the four parameters is set, which
                            // leaves the invoice fields empty. Otherwise it is '0', the invoice
                            // fields are copied from the finance entry and opSeqNo is added. Other
                            // cases get no FYFLAG, empty invoice fields and an opSeqNo.
                            if (MzZyType == 1 && !organCode.StartsWith("8225"))
                            {
                                bool yysfmz8235 = HisModule.HaveHisParam("3012", "YYSF_CF", "0", "1");
                                bool yysf4920 = HisModule.HaveHisParam("3012", "YYSF_CF", "1", "1");
                                bool yysfmz = HisModule.HaveHisParam("3012", "YYSF_CF", "2", "1");
                                bool UseYbZhangFei = HisModule.HaveHisParam("3005", "SYS_179", "1", "1");
                                if (yysfmz8235 || yysf4920 || yysfmz || UseYbZhangFei)
                                {
                                    fsFyFlag = "1";
                                }
                                else
                                {
                                    fsInvoiceNo = fitemInfo.invoiceNo;
                                    fsBillNo = fitemInfo.billNo;
                                    fsInvoiceDate = fitemInfo.invoiceDate;
                                    fsValidateDE = fitemInfo.validatede;
                                    financeFyData.TryAdd("opSeqNo", "");
                                }
                                financeFyData.TryAdd("FYFLAG", fsFyFlag);
                            }
                            else
                            {
                                financeFyData.TryAdd("opSeqNo", "");
                            }
                            financeFyData.TryAdd("ZFPJH", fsInvoiceNo);
                            financeFyData.TryAdd("ZFPJBH", fsBillNo);
                            financeFyData.TryAdd("INFORMDATE", fsInvoiceDate);
                            financeFyData.TryAdd("VALIDATE_DE", fsValidateDE);
                            // ITEMNUM is the one-based position among processed rows, and rows
                            // missing from the cache are counted too. For example, if the first
                            // row is missing, the second row's records get ITEMNUM 2.
                            financeFyData.TryAdd("ITEMNUM", count + 1);
                            financeFyData.TryAdd("HOSPLID", hosplid);
                            financeFyData.TryAdd("TYSBM", (object)(entity.TYSBM)); //通用竞价编码
                            financeFyData.TryAdd("TYSMC", (object)(entity.TYSMC)); //通用竞价名称
                            financeFyData.TryAdd("ENTRY_NAME", (object)(entity.Spec)); //规格
                            financeFyData.TryAdd("SEND_DATE", fyDate.ToString("yyyy-MM-dd")); //发药日期
                            // The executor code and name are filled only when IsEnable is 'B'.
                            financeFyData.TryAdd("DE_OPER_CODE_A", item.IsEnable == "B" ? item.DistUserId : ""); //处方执行人代码
                            financeFyData.TryAdd("DE_OPER_NAME_A", item.IsEnable == "B" ? item.YwryId : ""); //处方执行人名称
                            financeFyData.TryAdd("TRADE_PRICE", item.NewPrice); //交易单价
                            financeFyData.TryAdd("TOTLE_PRICE", item.NewPrice); //交易总金额
                            financeFyData.TryAdd("PRE_REG_OPERATOR", (object)(fitemInfo.entryOper));
                            financeFyData.TryAdd("PRE_OPERATOR", (object)(fitemInfo.entryOper));
                            financeFyData.TryAdd("FYOPERATORID", (object)(fitemInfo.operCode));
                            financeFyData.TryAdd("FYDW", (object)(entity.Anameelmiss.ToString()));
                            financeFyData.TryAdd("FYDWID", (object)(entity.AnameelmissID.ToString()));
                            // ZFY_FLAG and the two price fields appear only in the dispense
                            // record. ZFY_FLAG is '1' only when IsAgencyProduction is '1'.
                            financeFyData.TryAdd("ZFY_FLAG", entity.IsAgencyProduction == "1" ? "1" : "0");
                            trr.Add(financeFyData);
                        }

                        // The second call, without the '0' argument, yields the record built into
                        // financeQxData. It follows the same rules, minus opSeqNo, the price
                        // fields and ZFY_FLAG.
                        List<dynamic> financeQxInfo = financeService.EXECUTE_QX_OR_TH_LOG_UPDATE2_A(item.DispId, item.PatId, item.Mrn, item.Visitid, item.ItemCode, item.Qty.ToDecimal(), item.TotalCnt.ToDecimal());
                        if (financeQxInfo != null && financeQxInfo.Count > 0)
                        {
                            dynamic fitemInfo = financeQxInfo[0];
                            string fsFyFlag = "0";
                            string fsInvoiceNo = string.Empty;
                            string fsBillNo = string.Empty;
                            string fsInvoiceDate = string.Empty;
                            string fsValidateDE = string.Empty;
                            string organCode = RenneZa.His.Common.His.his.HospitalCode.ToString();
                            string newDateString = fitemInfo.createDate.ToString().Replace("T", " ");
                            DateTime fyDate = Convert.ToDateTime(newDateString);
                            string hosplid = RenneZa.His.Common.His.his.YBHospitalCode.ToString() + DateTime.Now.ToString("yyyyMMdd");
                            if (MzZyType == 1 && !organCode.StartsWith("8225"))
                            {
                                bool yysfmz8235 = HisModule.HaveHisParam("3012", "YYSF_CF", "0", "1");
                                bool yysf4920 = HisModule.HaveHisParam("3012", "YYSF_CF", "1", "1");
                                bool yysfmz = HisModule.HaveHisParam("3012", "YYSF_CF", "2", "1");
                                bool UseYbZhangFei = HisModule.HaveHisParam("3005", "SYS_179", "1", "1");
                                if (yysfmz8235 || yysf4920 || yysfmz || UseYbZhangFei)
                                {
                                    fsFyFlag = "1";
                                }
                                else
                                {
                                    fsInvoiceNo = fitemInfo.invoiceNo;
                                    fsBillNo = fitemInfo.billNo;
                                    fsInvoiceDate = fitemInfo.invoiceDate;
                                    fsValidateDE = fitemInfo.validatede;
                                }
                                financeQxData.TryAdd("FYFLAG", fsFyFlag);
                            }
                            financeQxData.TryAdd("ZFPJH", fsInvoiceNo);
                            financeQxData.TryAdd("ZFPJBH", fsBillNo);
                            financeQxData.TryAdd("INFORMDATE", fsInvoiceDate);
                            financeQxData.TryAdd("VALIDATE_DE", fsValidateDE);
                            financeQxData.TryAdd("ITEMNUM", count + 1);
                            financeQxData.TryAdd("HOSPLID", hosplid);
                            financeQxData.TryAdd("TYSBM", (object)(entity.TYSBM)); //通用竞价编码
                            financeQxData.TryAdd("TYSMC", (object)(entity.TYSMC)); //通用竞价名称
                            financeQxData.TryAdd("ENTRY_NAME", (object)(entity.Spec)); //规格
                            financeQxData.TryAdd("SEND_DATE", fyDate.ToString("yyyy-MM-dd")); //发药日期
                            financeQxData.TryAdd("DE_OPER_CODE_A", item.IsEnable == "B" ? item.DistUserId : ""); //处方执行人代码
                            financeQxData.TryAdd("DE_OPER_NAME_A", item.IsEnable == "B" ? item.YwryId : ""); //处方执行人名称
                            financeQxData.TryAdd("PRE_REG_OPERATOR", (object)(fitemInfo.entryOper));
                            financeQxData.TryAdd("PRE_OPERATOR", (object)(fitemInfo.entryOper));
                            financeQxData.TryAdd("FYOPERATORID", (object)(fitemInfo.operCode));
                            financeQxData.TryAdd("FYDW", (object)(entity.Anameelmiss.ToString()));
                            financeQxData.TryAdd("FYDWID", (object)(entity.AnameelmissID.ToString()));
                            trr.Add(financeQxData);
                        }
                    }
                    count++;
                }

                // The insurance upload runs only when at least one record was built; the stored
                // procedure below runs either way.
                if (trr.Count > 0)
                {
                    SetupModuleService.ExecYbUploadData(0, trr);
                }

                // The grouped codes are written as XML through YF_ZY_UpdateTracing. Its string
                // result is deserialized later when printing after save is on.
                string updateResult = HisDBUtils.ExecuteStoredProcedure("YF_ZY_UpdateTracing", new Dictionary<string, object>
                {
                    {"XML",KDBUtils.FormateXML(dic) }
                });
                // 关联护士绑定发药机
                if (SendMaterialMode == 3)
                {
                    // 赋码完成后
                    WebSocketProgressService.HideProgress(this.GetHashCode());
                    // In mode 3 the progress bar is hidden before the machine step. With
                    // SYS_PA_100413 set, one stored tracing record for the first row's code
                    // supplies BarCode1 for the machine message. If no record is found, Rows[0]
                    // throws, and the failure is shown as a save error.
                    if (HisModule.HaveHisParam(ModuleId, HisSysParam.SYS_PA_100413, "0", "0"))
                    {
                        string SelectSql = "SELECT TOP 1 CONVERT(VARCHAR(25),OprTime, 120) as OprTime,BarCode1 FROM dbo.YF_ZY_ViewDrugTracing S WHERE TracingCode=@TracingCode";
                        DataTable dt1 = await HisDBUtils.GetDatatableAsync(SelectSql, new Dictionary<string, object> { { "@TracingCode", tracingCodes.First() } });
                        DateTime optTime = dt1.Rows[0][0].ToDateTime();
                        YfDrugUtils.DrugValidOpt = 2;

                        // The message is published with a 15000 ms timeout. wcsReqId is the first
                        // 20 of the 32 hex digits of a new GUID, and invokePoint is 'SPD' in
                        // development and 'HIS2' otherwise.
                        int timeOut = (15 * 1000);
                        HisRabbitMqPublisher.PublishMessage(timeOut, new WmsRabbitMqQueueModal()
                        {
                            ExtParams = "EZS14RabbitMq",
                            MQData = new EZSDrugBarcode
                            {
                                barCode = dt1.Rows[0][1].ToString(),
                                batchNo = 0,
                                wcsReqId = Guid.NewGuid().ToString("N").Substring(0, 20),
                                machineCode = YfWMSService.GetBaiyaojiCode(base.ModuleId),
                                invokePoint = HisParameters.Instance.IsDevelop ? "SPD" : "HIS2",
                                operCode = this.UserId.ToString(),
                                DelverFlag = "1"
                            }.ToJson()
                        });

                    }

                }

                // 打印追溯码
                if (PrintCodeAfterBacked)
                {
                    var tracingDic = JsonConvert.DeserializeObject<Dictionary<string, TracingCodeModal>>(updateResult);
                    // Printing after save re-reads the stored rows. printIndex pairs the nth page
                    // row with the nth result row's barcode1 column for the last label line.
                    var printParams = new Dictionary<string, object>();
                    string sql1 = "SELECT TracingCode,TracingState,barcode1 FROM dbo.YF_ZY_TracingCode WHERE TracingCode in(' '," + AddCodeParameters(TracingDatas.Select(item => item.TracingCode), printParams) + ")";
                    DataTable printDt = await HisDBUtils.GetDatatableAsync(sql1, printParams);
                    int printIndex = 0;
                    foreach (var item in TracingDatas)
                    {
                        Hr6Api callApi = new Hr6Api();
                        var para = new Dictionary<string, object>
                        {
                            { "ZDTYPE", 1},
                            { "CodeDs",new List<CodeDs>
                            {
                                new CodeDs
                                {
                                    Code=item.TracingCode,
                                    Qty=-1,
                                }
                            }}
                        };
                        var backZsCodeInfo = callApi.CallSXZS(para);
                        StringBuilder builder = new StringBuilder();

                        // Each label has seven '~' lines: item code, name, format, patient id,
                        // administration with frequency and dose text, bed and patient name, and
                        // the stored barcode1 prefixed with II.
                        builder.Append($"~{item.ItemCode}\r\n");
                        builder.Append($"~{item.ItemName}\r\n");
                        builder.Append($"~{item.ZylBmFormat}\r\n");
                        builder.Append($"~{item.PatId}\r\n");
                        builder.Append($"~{item.Administration} {item.Frequency} {item.SinDoseText}\r\n");
                        builder.Append($"~{item.BedNo}-{item.PatName} 已打印条码\r\n");
                        builder.Append($"~II{printDt.Rows[printIndex][2]}\r\n");
                        PrinterManager.PrintCode(this, builder);
                        printIndex++;
                    }
                }

            }
            catch (Exception ex)
            {
                // Any failure in the save is shown as one message.
                ShowErrorMsg("绑定医保失败：\n" + ex.Message);
            }
            finally
            {
                // The finally block runs ScanedCodes on every exit, so a lagging row may be copied
                // even after a failed or aborted save. It then clears IsBusy, resets focus and
                // hides progress.
                await ScanedCodes();
                IsBusy = false;
                ResetAutoScanFocus();
                WebSocketProgressService.HideProgress(this.GetHashCode());
            }
        }

        /// <summary>
        /// 批量查询追溯码上传情况
        /// </summary>
        /// <param name="codes"></param>
        /// <returns></returns>
        private async Task<List<TraceCodeCounts>> TraceCodesCountAsync(List<string> codes)
        {
            try
            {
                // operType and types are both 1, and data carries the codes.
                var para = new Dictionary<string, object>
                {
                    {"operType",1},
                    {"types",1},
                    {"data", codes}
                };
                // A null reply gives null. Otherwise the first entry's value is cast with as, so a
                // value of another type also gives null. An empty reply makes First throw; every
                // exception is recorded and turned into null, so a null result covers both failure
                // and no data.
                var itemCnt = await new BatchQueryTracingCountService().GetDataModalAsync(para);
                if (itemCnt == null)
                {
                    return null;
                }
                return itemCnt.First().Value as List<TraceCodeCounts>;
            }
            catch (Exception ex)
            {
                HisUtils.RecordErrorInfo("批量查询追溯码使用情况", ex);
            }
            return null;
        }


        /// <summary>
        /// 打印追溯码
        /// </summary>
        private void PrintTracingCode(object obj)
        {
            try
            {
                // A parameter of '0', or one that does not parse, prints only the current row. Any
                // other integer prints every eligible row. A null parameter throws at ToString,
                // and only the finally block runs.
                int.TryParse(obj.ToString(), out int index);
                List<YfTracingCode> trs;
                if (index == 0)
                {
                    var row = TracingRow;
                    if (string.IsNullOrWhiteSpace(row.TracingCode))
                    {
                        WdMessageBox.Alert("当前行追溯码为空，无法打印", "提示信息");
                        return;
                    }
                    // Type 1 rows are refused, matching the filter used when printing all rows.
                    if (row.TracingType == 1)
                    {
                        WdMessageBox.Alert("维码为单码不支持打印", "提示信息");
                        return;
                    }
                    trs = new List<YfTracingCode> { row };
                }
                else
                {
                    // Keeps rows that have a non-blank code and a type other than 1.
                    trs = this.TracingDatas.FindAll(item =>
                     {
                         if (string.IsNullOrWhiteSpace(item.TracingCode) || item.TracingType == 1)
                             return false;
                         return true;
                     });
                }
                if (trs == null || trs.Count == 0)
                {
                    WdMessageBox.Alert("当前页面上无需要打印的追溯码", "提示信息");
                    return;
                }
                // Nothing prints without the user's confirmation.
                if (!WdMessageBox.WinConfirm("是否打印追溯码？", "提示信息"))
                {
                    return;
                }
                PrintTracingCode(trs);
            }
            finally
            {
                // Focus is reset on every exit, including the early returns above.
                ResetAutoScanFocus();
            }
        }

        /// <summary>
        /// 打印追溯码
        /// </summary>
        /// <param name="datas"></param>
        private async void PrintTracingCode(List<YfTracingCode> datas)
        {
            // The fallback barcode for each row depends on the mode: the item code in mode 1 and
            // BarCode1 in modes 2 and 3. Other modes add nothing.
            List<string> barcodes = new List<string>();
            foreach (var item in datas)
            {
                switch (SendMaterialMode)
                {
                    case 1:
                        {
                            barcodes.Add(item.ItemCode);
                            break;
                        }
                    case 2:
                    case 3:
                        {
                            barcodes.Add(item.BarCode1);
                            break;
                        }
                }
            }
            var sqlParams = new Dictionary<string, object>();
            // No ' ' placeholder is needed here because the only caller passes a non-empty list.
            DataTable dt = await HisDBUtils.GetDatatableAsync($"SELECT TracingCode,TracingState,barcode1 FROM dbo.YF_ZY_TracingCode WHERE TracingCode in({AddCodeParameters(datas.Select(item => item.TracingCode), sqlParams)})", sqlParams);
            int count = 0;
            foreach (var item in datas)
            {
                // Stored rows are matched to page rows by position. A stored state of 1 stops
                // printing for this row and all later rows.
                if (dt.Rows[count][1].Equals(1))
                    break;
                Hr6Api callApi = new Hr6Api();
                var para = new Dictionary<string, object>
                {
                    { "ZDTYPE", 1},
                        { "CodeDs",new List<CodeDs>
                        {
                            new CodeDs
                            {
                                Code=item.TracingCode,
                                Qty=-1,
                            }
                        }}
                };
                // 获取追溯信息
                var backZsCodeInfo = callApi.CallSXZS(para);
                StringBuilder builder = new StringBuilder();
                builder.Append($"~{item.PatId}\r\n");
                builder.Append($"~{item.ItemCode}\r\n");
                builder.Append($"~{item.ItemName}\r\n");
                // The quantity text is left-padded with spaces to four characters, so '2' prints
                // as '   2'.
                builder.Append($"~{RenneZa.Common.Util.DecimalFormatUtils.ToInputString(item.Qty).PadLeft(4, (char)32)}\r\n");
                builder.Append($"~{item.ZylBmFormat}\r\n");
                builder.Append($"~{item.BedNo}床-{item.PatName}-已放置到取药口\r\n");
                // In mode 3, when the CallSXZS message is exactly 'T', the barcode line is '|>HRM'
                // plus the tracing code. Otherwise it is the row's fallback barcode or, when that
                // is blank, a fixed prefix followed by the hash of the current time.
                if (SendMaterialMode == 3 && (backZsCodeInfo["message"].ToString()).Equals("T"))
                {
                    builder.Append($"|>HRM{item.TracingCode}\r\n");
                }
                else
                {
                    builder.Append($"~{(!string.IsNullOrWhiteSpace(barcodes[count]) ? barcodes[count] : "100000000000000" + DateTime.Now.GetHashCode())}\r\n");
                }
                // The last two lines are the print time and the stored barcode1 prefixed with II.
                builder.Append($"~下架时间{DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")}\r\n");
                builder.Append($"~II{dt.Rows[count][2]}\r\n");

                PrinterManager.PrintCode(this, builder);
                count++;
            }
        }

        /// <summary>
        /// 追溯码回退
        /// </summary>
        private async void BackTracingCode(object obj)
        {
            // Only the selected row is rolled back.
            YfTracingCode tracingRow = TracingRow;

            if (tracingRow == null)
            {
                WdMessageBox.Alert("请先选择需要回退的行", "提示信息");
                return;
            }
            // Only mode 3 refuses a row without a tracing code; other modes go on with the
            // rollback.
            if (SendMaterialMode == 3 &&
                string.IsNullOrWhiteSpace(tracingRow.TracingCode))
            {
                WdMessageBox.Alert("此行未绑码无法回退", "提示信息");
                if (IsAutoScanTrace)
                {
                    IsAutoScanFocus = true;
                }
                return;
            }
            // The transaction is opened before QueryBusiness and disposed in the finally block, so
            // it is released even when the callback throws.
            SqlTransaction transaction = null;
            try
            {
                this.IsBusy = true;
                WebSocketProgressService.ShowProgress(this.GetHashCode(), "追溯信息回退", ignoreCancel: false);
                transaction = HisDBUtils.GetTransaction();
                this.QueryBusiness<bool>(() =>
                {
                    // Inside the transaction, YF_ZY_BackTracingCode runs for the row's DispId,
                    // then the optional sync and warehouse notices, then the commit. A throw
                    // before the commit leaves the row on screen unchanged.
                    using (transaction)
                    {
                        // 回退追溯码
                        HisDBUtils.ExecuteStoredProcedure("dbo.YF_ZY_BackTracingCode", new Dictionary<string, object>
                        {
                            {"@DispIds",tracingRow.DispId }
                        }, transaction);
                        // 核醒平台药品绑定追溯码回退
                        if (TracingCommonService.Reg3SyncCheck(ModuleId))
                        {
                            // When Reg3SyncCheck passes, a reqType 3 post built from the DispId is
                            // sent on the same transaction.
                            var para = new Dictionary<string, object>
                            {
                                { "Reg3Modal", new DrugApi3RegModal().DispidParseData(this,tracingRow.DispId.ToString(),transaction)}
                            };
                            new RegContainerApi(para).ExecPostByZyCode(this, $"SPD27070R003?reqType=3", transaction);
                        }
                        // 调PDA && 药库智能药柜  取消预核对状态
                        if ((SendMaterialMode == 2 || SendMaterialMode == 3)
                           && HisParameters.Instance.IsDevelop == false
                           && RenneZa.His.Common.His.HaveRight(801617))
                        {
                            #region WMS智能药柜&药品追溯对接 - 追溯码回退通知
                            // The warehouse notice is sent only in modes 2 and 3, outside
                            // development, and for users with right 801617. It carries the
                            // operator, client IP, item code and DispId.
                            var para3 = new Dictionary<string, object>
                            {
                                { "operatorId",  this.UserId },
                                { "IP",  this.ClientIP },
                                { "drugCode",  tracingRow.ItemCode },
                                { "dispId",  tracingRow.DispId }
                            };

                            WmsApi wrds = new WmsApi(new Dictionary<string, object>() { { "modal", para3 } });
                            wrds.SetParaData(this).VERDR5DeAsync();
                            #endregion
                        }

                        // The row on screen changes only after the commit. The old code is kept in
                        // OldTracingCode, the code is reformatted with InsertSplit and
                        // TracingCodeLength, and the state becomes 0.
                        HisDBUtils.CommitTransaction(transaction);
                        tracingRow.OldTracingCode = tracingRow.TracingCode;
                        tracingRow.TracingCode = tracingRow.TracingCode.InsertSplit(TracingCodeLength);

                        tracingRow.TracingState = 0;
                        // With SYS_PA_100333 set for module 3012, the item's ZylKcsl is raised by
                        // one when the old code still has a stored row. ExecuteScalar gives null
                        // when no row exists. These statements run after the commit and do not
                        // take the transaction.
                        if (HisModule.HaveHisParam(3012, HisSysParam.SYS_PA_100333, "0", "1"))
                        {
                            string sql = string.Format("select * from YF_ZY_TracingCode where TracingCode=@TracingCode");

                            Dictionary<string, object> TraceCodeName = new Dictionary<string, object>();

                            TraceCodeName.Add("TracingCode", tracingRow.OldTracingCode);

                            object qtys = HisDBUtils.ExecuteScalar(sql, CommandType.Text, TraceCodeName);

                            if (qtys != null)
                            {
                                string sql2 = "UPDATE YF_DrugInfo SET ZylKcsl=ZylKcsl+1 WHERE ItemCode=@ItemCode AND InpharamtTracing <> 0";

                                Dictionary<string, object> ParamDictionary = new Dictionary<string, object>();

                                ParamDictionary.Add("ItemCode", tracingRow.ItemCode);

                                HisDBUtils.ExecuteNonQuery(sql2, CommandType.Text, ParamDictionary);
                            }
                        }
                        if (IsAutoScanTrace)
                        {
                            IsAutoScanFocus = true;
                        }
                        // On the edit page, or when the page has a single row, the rollback is
                        // broadcast with Type 0 and focus moves through SelectChanged.
                        if (IsEditPage || TracingDatas.Count == 1)
                        {
                            Messenger.Default.Send(new
                            {
                                Modal = this,
                                Type = 0
                            }, ModuleAction.YfBackCodeAction);
                            SelectChanged();
                        }

                        return false;
                    }
                });
            }
            catch (Exception ex)
            {
                // Errors are shown to the user, and the finally block disposes the transaction and
                // clears the busy state.
                ShowErrorMsg("追溯码回退失败\n" + ex.Message);
            }
            finally
            {
                transaction?.Dispose();
                this.IsBusy = false;
                WebSocketProgressService.HideProgress(this.GetHashCode());
            }
        }

        #region 上传
        /// <summary>
        /// 追溯码上传
        /// <param name="patientCfMap">关联的处方信息</param>
        /// </summary>
        private async Task TraceUpload(Dictionary<string, object> patientCfMap)
        {
            // financeService is assigned per row in SaveTracingCode, and while it is null this
            // line throws. The scope is committed only inside the final upload step. It is rolled
            // back at the end only when no upload step finished and no earlier return was taken.
            using (TransactionScope transactionScope = financeService.EXECUTE_TRANSACTION_LOG_UPDATE_1(FinanceService.EXECUTE_INSERT | FinanceService.EXECUTE_DELETE))//开启事务.上传
            {
                // param is shared by all iterations. ZDTYPE 1 is set here, and the branch for the
                // current row adds ChildrenList and OptType, plus outData and BusCode in the
                // big-spec branches.
                Dictionary<string, object> param = new Dictionary<string, object>();
                param.Add("ZDTYPE", 1);
                bool uploadFinished = false;
                // Each branch below ends with break, which leaves the loop after its finally block
                // runs. The upload step in that finally runs only when i is the last index. If the
                // break happens at an earlier index, the loop ends with uploadFinished false and
                // falls to the rollback.
                for (int i = 0; i < TracingDatas.Count; i++)
                {
                    YfTracingCode tracingCodeItem = TracingDatas[i];
                    try
                    {
                        this.IsBusy = true;
                        WebSocketProgressService.ShowProgress(this.GetHashCode(), $"{tracingCodeItem.ItemName} 上传追溯码 {tracingCodeItem.TracingCode}", Api<object>.GetExceptionMessage);

                        //药品容器页面上，按药品的四位编码做大包规与小包规的校验，对输入的大包规与小包规进行校验。
                        bool isBigSpec = tracingCodeItem.BarCode1.Substring(2, 4) != tracingCodeItem.ItemCode.Substring(0, 4);
                        if (isBigSpec)//大包规
                        {
                            // A big-spec row counts as a pharmacy combination code when BarCode1
                            // starts with DrugContainer followed by '400'. A null DrugContainer is
                            // treated as an empty string.
                            bool isYfzhCode = tracingCodeItem.BarCode1.StartsWith((tracingCodeItem.DrugContainer == null ? "" : tracingCodeItem.DrugContainer) + "400");
                            if (isYfzhCode)//药房组合码
                            {
                                #region 药房组合码
                                // Asks the count service for the contained codes of this one
                                // tracing code.
                                var para = new Dictionary<string, object>
                                {
                                    { "AppType",(int)TraceUploadType.AppService},
                                    { "CountType",1},
                                    { "SerialIndex",new[]{ tracingCodeItem.TracingCode}}
                                };
                                dynamic[] containCounts;
                                using (var _ba = new BatchQueryTracingCountService(para))
                                {
                                    containCounts = await _ba.ExtDynamicModal();
                                }
                                // Without contained codes the upload stops with an alert.
                                if (containCounts[0].ContainTracingCodes == null)
                                {
                                    WdMessageBox.Alert($"追溯码 {tracingCodeItem.TracingCode} 获取关联信息出错");
                                    return;
                                }

                                List<InDrugTraceChildInfoHR> yfListHR = new List<InDrugTraceChildInfoHR>();
                                foreach (dynamic containItem in containCounts[0].ContainTracingCodes)
                                {
                                    // isBigSpec is true in this branch, so bigQty is the contained
                                    // code's Qty, or 1 when that is null or empty. Many
                                    // descriptive fields below are sent only when bigQty is 1.
                                    dynamic bigQty = (isBigSpec == false && tracingCodeItem.ItemCode == tracingCodeItem.BarCode1.Substring(2, 14)) //上传当前追溯码下的直接包装的数量,如果有大包规，则上传大包规HIS自己对照数量
                                                 ? 1 : (containItem.Qty == null || containItem.Qty == "" ? 1 : containItem.Qty);
                                    yfListHR.Add(new InDrugTraceChildInfoHR()
                                    {
                                        BigPackI = "(01)" + tracingCodeItem.ItemCode, //医保药品编码/国家药品编码(有医保取医保，无医保取国家药品编码)
                                        TraceCode = containItem.SerialIndex,//追溯码
                                        BigQty = bigQty,
                                        ProdA = (bigQty == 1) ? tracingCodeItem.ProdercAllias : "", //生产商
                                        CertNo = tracingCodeItem.CertificateNumber,//批准文号
                                        BatchNo = tracingCodeItem.BePh,//生产批号
                                        ProdT = tracingCodeItem.ProductTime,//生产日期
                                        ProdTEnd = tracingCodeItem.OverdueTime,//有效期至
                                        GMP = tracingCodeItem.Gmp, //Gmp认证编码
                                        GMPA = tracingCodeItem.GmpName,//Gmp认证名称
                                        MachineModel = tracingCodeItem.Model,// 规格
                                        RegCode = (bigQty == 1) ? tracingCodeItem.RegistrationCerNo : "",//注册批准文号
                                        RegAName = (bigQty == 1) ? tracingCodeItem.RegistrationCerName : "",//注册批准文号名称
                                        PharForm = (bigQty == 1) ? tracingCodeItem.ProdFormCode : "",//剂型编号
                                        ProdADdr = (bigQty == 1) ? containItem.ProdercAlliasAddress : "",//生产商地址
                                        PharAName = containItem.ProdFormName,//剂型名称
                                        BusinessT = (bigQty == 1) ? tracingCodeItem.DrugCode : "", //自编码
                                        StoCon = (bigQty == 1) ? containItem.StoCon : "", //储存条件
                                        RtpCode = (bigQty == 1) ? tracingCodeItem.Fdacode : "",           // 品类编码
                                        SputumSCCMDR = (bigQty == 1) ? containItem.SputumSCCMDR : "", //进货单位
                                        AttribInd = (bigQty == 1) ? containItem.AttribInd : "", //产品属性
                                        UnqualDeclaration = (bigQty == 1) ? containItem.UnqualDeclaration : "", //质量状况
                                        Declaration = (bigQty == 1) ? containItem.Declaration : "", //企业申明
                                        PackageIndex = (bigQty == 1) ? tracingCodeItem.SerialIndex : "", // 关联包装码
                                        PackageTag = containItem.ZXBZSM == null ? "" : containItem.ZXBZSM,// 终端包装说明
                                        UnboxType = tracingCodeItem.IsSpecialDrug == "1" ? "1" : (tracingCodeItem.DrugType == "4" /*中药*/? "2":"3"),
                                        ProdOrgCode = (bigQty == 1) ? tracingCodeItem.ProdOrgCode : "", //生产机构代码
                                        ProdOrgName = (bigQty == 1) ? tracingCodeItem.ProdOrgName : "", //生产机构名称
                                        StoCodeAccepted = tracingCodeItem.StoCodeAccepted, // 允许储存温度下限
                                        StoCodeAcceptedHigh = tracingCodeItem.StoCodeAcceptedHigh, // 允许储存温度上限
                                    });
                                }
                                // OptType 1 marks this combination upload. BusCode is '300001'
                                // when BarCode1 starts with '400' and '300002' otherwise.
                                param.Add("OptType", 1);
                                param.Add("outData", containCounts[0].ORDERNO == null ? "" : containCounts[0].ORDERNO);
                                param.Add("BusCode", tracingCodeItem.BarCode1.StartsWith("400") ? "300001" : "300002"); //默认发药机存药盒通过碎包入柜
                                param.Add("ChildrenList", yfListHR);
                                break;
                                #endregion
                            }
                            else
                            {
                                //组合码上传
                                #region 组合码上传
                                List<InDrugTraceChildInfoHR> yfListHR = new List<InDrugTraceChildInfoHR>();
                                // BigPackI inserts '(' after the first two characters of BarCode1,
                                // then appends ')' and the first four characters of the item code.
                                // For example, BarCode1 '01ABCDEF' with item code '1234XYZ' gives
                                // '01(ABCDEF)1234'. BigQty is -1 here because isBigSpec is true in
                                // this branch.
                                yfListHR.Add(new InDrugTraceChildInfoHR()
                                {
                                    BigPackI = tracingCodeItem.BarCode1.Insert(2, "(") + ")" + tracingCodeItem.ItemCode.Substring(0, 4), //医保药品编码/国家药品编码(有医保取医保，无医保取国家药品编码)
                                    TraceCode = tracingCodeItem.TracingCode,//追溯码
                                    BigQty = isBigSpec ? -1 : (tracingCodeItem.DrugContainer == "1" ? 0.5m * tracingCodeItem.PackNum.ToDecimal() : tracingCodeItem.PackNum), //大包规用上传-1形式告诉HIS当前条码医保包装数量
                                    ProdA = tracingCodeItem.ProdercAllias, //生产商
                                    ProdADdr = tracingCodeItem.ProdercAliasAddress,
                                    CertNo = tracingCodeItem.CertificateNumber,//批准文号
                                    BatchNo = tracingCodeItem.BePh,//生产批号
                                    ProdT = tracingCodeItem.ProductTime,//生产日期
                                    ProdTEnd = tracingCodeItem.OverdueTime,//有效期至
                                    GMP = tracingCodeItem.Gmp, //Gmp认证编码
                                    GMPA = tracingCodeItem.GmpName,//Gmp认证名称
                                    MachineModel = tracingCodeItem.Model,//项目信息
                                    RegCode = tracingCodeItem.RegistrationCerNo,//注册批准文号
                                    RegAName = tracingCodeItem.RegistrationCerName,//注册批准文号名称
                                    PharForm = tracingCodeItem.ProdFormCode,//剂型编号
                                    PharAName = tracingCodeItem.ProdFormName,//剂型名称
                                    BusinessT = tracingCodeItem.DrugCode, //自编码
                                    StoCon = tracingCodeItem.StoCon, //储存条件
                                    RtpCode = tracingCodeItem.Fdacode,//品类编码
                                    SputumSCCMDR = tracingCodeItem.SputumSCCMDR, //进货单位
                                    AttribInd = tracingCodeItem.AttribInd, //产品属性
                                    UnqualDeclaration = tracingCodeItem.UnqualDeclaration, //质量状况
                                    PackageIndex = tracingCodeItem.SerialIndex, // 关联包装码
                                    PackageTag = tracingCodeItem.ZxbzsmCode == null ? "" : tracingCodeItem.ZxbzsmCode,// 终端包装条码
                                    UnboxType = tracingCodeItem.IsSpecialDrug == "1" ? "1" : (tracingCodeItem.DrugType == "4" /*中药*/? "2" : "3"),
                                    ProdOrgCode = tracingCodeItem.ProdOrgCode, //生产机构代码
                                    ProdOrgName = tracingCodeItem.ProdOrgName, //生产机构名称
                                    StoCodeAccepted = tracingCodeItem.StoCodeAccepted, // 允许储存温度下限
                                    StoCodeAcceptedHigh = tracingCodeItem.StoCodeAcceptedHigh, // 允许储存温度上限
                                });
                                // OptType 2 marks this combination upload. BusCode is '300001'
                                // when BarCode1 starts with '200' and '300002' otherwise.
                                param.Add("OptType", 2);
                                param.Add("outData", tracingCodeItem.OrderNo == null ? "" : tracingCodeItem.OrderNo);
                                param.Add("BusCode", tracingCodeItem.BarCode1.StartsWith("200") ? "300001" : "300002"); //发药机存药盒
                                param.Add("ChildrenList", yfListHR);
                                break;
                                #endregion
                            }
                        }
                        else
                        {
                            #region 最小包规
                            //查询追溯信息是否存在
                            using (dynamic zsResult = new TracingCodeService().GetFieldValue(tracingCodeItem.TracingCode))
                            {
                                //追溯码无数据为新增，有数据需要得到有无自动上传和上传次数判断
                                //新增追溯信息需要上传平台赋码，更新追溯信息平台进行数量对比
                                bool zsAdd = (zsResult == null);//新增
                                // No stored record means a new code. A stored record is updated
                                // only when ZsUpCode is '0' or ScanCount is 3 or less. A record
                                // with ZsUpCode '1' and ScanCount 4 is neither, so the upload
                                // stops with an alert.
                                bool zsUpdate = zsAdd == false && (zsResult.ZsUpCode == "0" || (zsResult.ScanCount <= 3));//更新
                                if (zsAdd == false && zsUpdate == false)
                                {
                                    // The dialog closes only when this is the last row.
                                    // ScanedCodes runs either way before the alert.
                                    if (i == TracingDatas.Count - 1)
                                    {
                                        this.Close(false);//关闭
                                    }
                                    await ScanedCodes();
                                    WdMessageBox.Alert("追溯码已在平台上下发(必须成功3次)，无需再上传");
                                    return;
                                }
                                List<InDrugTraceChildInfoHR> yfListHR = new List<InDrugTraceChildInfoHR>();
                                // BigQty is PackNum when the item code equals the 14 characters of
                                // BarCode1 from index 2, and 1 otherwise.
                                yfListHR.Add(new InDrugTraceChildInfoHR()
                                {
                                    BigPackI = "(01)" + tracingCodeItem.ItemCode, //医保药品编码/国家药品编码(有医保取医保，无医保取国家药品编码)
                                    TraceCode = tracingCodeItem.TracingCode,//追溯码
                                    BigQty = (tracingCodeItem.ItemCode == tracingCodeItem.BarCode1.Substring(2, 14))
                                    ? tracingCodeItem.PackNum : 1, //上传当前追溯码下的直接包装的数量,如果有大包规，则上传大包规HIS自己对照数量
                                    ProdA = tracingCodeItem.ProdercAllias, //生产商
                                    CertNo = tracingCodeItem.CertificateNumber,//批准文号
                                    BatchNo = tracingCodeItem.BePh,//生产批号
                                    ProdT = tracingCodeItem.ProductTime,//生产日期
                                    ProdTEnd = tracingCodeItem.OverdueTime,//有效期至
                                    GMP = tracingCodeItem.Gmp, //Gmp认证编码
                                    GMPA = tracingCodeItem.GmpName,//Gmp认证名称
                                    ProdP = tracingCodeItem.ProductionAddress,//生产地址
                                    MachineModel = tracingCodeItem.Model,//项目信息
                                    RegCode = tracingCodeItem.RegistrationCerNo,//注册批准文号
                                    RegAName = tracingCodeItem.RegistrationCerName,//注册批准文号名称
                                    PharForm = tracingCodeItem.ProdFormCode,//剂型编号
                                    ProdADdr = tracingCodeItem.ProdercAliasAddress,//生产商地址
                                    PharAName = tracingCodeItem.ProdFormName,//剂型名称
                                    BusinessT = tracingCodeItem.DrugCode, //自编码
                                    StoCon = tracingCodeItem.StoCon, //储存条件
                                    RtpCode = tracingCodeItem.Fdacode,//品类编码
                                    SputumSCCMDR = tracingCodeItem.SputumSCCMDR, //进货单位
                                    ProdOrgCode = tracingCodeItem.ProdOrgCode, //生产机构代码
                                    ProdOrgName = tracingCodeItem.ProdOrgName, //生产机构名称
                                    AttribInd = tracingCodeItem.AttribInd, //产品属性
                                    UnqualDeclaration = tracingCodeItem.UnqualDeclaration, //质量状况
                                    StoCar = tracingCodeItem.StoCodeAccepted,//储运条件 1 常温 2 阴凉 3 避光 4 密闭  储运条件内容 对应储运条件 常温：10-30℃，阴凉：不超过20℃，除另有规定外，应符合阴凉处（8-20℃）的要求，冷藏：2-8℃，冷冻：-20℃ 应采用保温运输；若所贮存品种另有规定时，应符合规定要求，依据 2020 年药品经营质量管理规范第十条及第二百八十四条执行 
                                    ProdLic = tracingCodeItem.ProdLicNo,//生产许可证
                                    StoCodeAccepted = tracingCodeItem.StoCodeAccepted, // 允许储存温度下限
                                    StoCodeAcceptedHigh = tracingCodeItem.StoCodeAcceptedHigh, // 允许储存温度上限
                                    UnboxType = tracingCodeItem.IsSpecialDrug == "1" ? "1" : (tracingCodeItem.DrugType == "4" /*中药*/? "2" : "3")
                                });
                                param.Add("ChildrenList", yfListHR);
                                // OptType is 2 for a new code and 3 for an update.
                                param.Add("OptType", zsAdd ? 2 : 3);
                                break;
                            }
                            #endregion
                        }
                    }
                    catch (OpenAPISystemException oe)
                    {
                        // An OpenAPISystemException is only logged, and the loop goes on to the
                        // next row after the finally block.
                        Log(oe.ToString());
                    }
                    catch (Exception ex)
                    {
                        // Any other failure is logged and shown, and it ends the upload; the
                        // finally block still runs first.
                        this.Log(ex.ToString());
                        WdMessageBox.Alert(Api<object>.GetExceptionMessage(ex));
                        return;
                    }
                    finally
                    {
                        //将对应的条码信息 上传IP防止两个IP同时上传导致费用失败
                        try
                        {
                            // The upload step runs only for the last index. Its own try only logs
                            // failures, so a failed platform call shows nothing to the user.
                            if (i >= TracingDatas.Count - 1)
                            {
                                ExpandoObject updateWhereMap = new ExpandoObject();
                                // The where map carries the first row's dispid under both
                                // '@DispId' and 'DispId'.
                                updateWhereMap.TryAdd("@DispId", (object)((TracingDatas[0] as dynamic).dispid));
                                updateWhereMap.TryAdd("DispId", (object)((TracingDatas[0] as dynamic).dispid));

                                // yfMap5 keeps one row per ZylBmFormat, the last one on the page.
                                // It is used to find the row for each barcode the platform
                                // returns.
                                var yfMap5 = new Dictionary<string, dynamic>();
                                foreach (var item in TracingDatas)
                                {
                                    if (yfMap5.ContainsKey(item.ZylBmFormat) == false)
                                    {
                                        yfMap5.Add(item.ZylBmFormat, item);
                                    }
                                    else
                                    {
                                        yfMap5[item.ZylBmFormat] = item;
                                    }
                                }

                                // Records this client's first local IP address on every stored
                                // code of the dispid before calling the platform.
                                await HisDBUtils.GetDatatableAsync("UPDATE YF_ZY_TracingCode set ZsReUploadIp = @ZsReUploadIp where dispid = @DispId",
                                    new Dictionary<string, object> { { "@ZsReUploadIp", NetworkUtil.LocalIPAddress().FirstOrDefault() }, { "@DispId", (TracingDatas[0] as dynamic).dispid } });

                                //读取平台赋码商品信息
                                Hr6Api callApi = new Hr6Api();
                                // The platform call uses param as built by the branch above. Its
                                // message is parsed as JSON, and its 'result' list is read.
                                var backZsInfo = callApi.CallSXZS(param);

                                JsonObject jsonObj = JsonHelper.ParseJson(backZsInfo["message"].ToString()).ToJson().FromJson<JsonObject>();//解析json数据。
                                List<JsonObject> jsonDynObject = jsonObj.Property<List<JsonObject>>("result");//解析返回数据集。

                                if (jsonDynObject.Count > 0)//返回赋码信息。
                                {
                                    foreach (var jsonResult in jsonDynObject)
                                    {
                                        if (yfMap5.ContainsKey(jsonResult.Property("barcode")))//检查yfMap中存在返回的条码。
                                        {
                                            // A returned barcode that matches a format key updates
                                            // that row's description, marks it uploaded with
                                            // ZsUpCode '1' and copies the platform's count into
                                            // ScanCount.
                                            dynamic tracingCodeAssignItem = yfMap5[jsonResult.Property("barcode")];
                                            tracingCodeAssignItem.TraceStateDesc = jsonResult.Property("itemname");//update items in tradingCodeItem
                                            tracingCodeAssignItem.ZsUpCode = "1";
                                            tracingCodeAssignItem.ScanCount = jsonResult.Property("yycount");

                                            updateWhereMap.Add("ZsCodeName", jsonResult.Property("itemname"));
                                            updateWhereMap.Add("ScanCount", jsonResult.Property("yycount"));
                                            updateWhereMap.Add("ZsUpCode", "1");
                                            updateWhereMap.Add("TraceState", jsonResult.Property("result"));
                                            updateWhereMap.Add("ScannerId", RenneZa.His.Common.His.his.JobNumber);
                                            updateWhereMap.Add("ClientIP", NetworkUtil.LocalIPAddress().FirstOrDefault());
                                            updateWhereMap.Add("ScanTime", jsonResult.Property("uploadtime2"));
                                            //新增追溯信息需要上传平台赋码，更新追溯信息平台进行数量对比


                                            DataTable countTable = await HisDBUtils.GetDatatableAsync("select count(*) from YF_ZY_TracingCode where dispid = @DispId and TracingCode NOT IN (@TracingCode)",
                                                new Dictionary<string, object> { { "@DispId", (TracingDatas[0] as dynamic).dispid }, { "@TracingCode", jsonResult.Property("barcode") } });
                                            // The insert, the use record and the commit happen
                                            // only when no other code shares the dispid. The use
                                            // string is ZlFormat followed by BckPhFormat when
                                            // ZsFormat is empty, or by a comma and ZsFormat
                                            // otherwise. For example, 'A' with BckPhFormat 'P'
                                            // gives 'AP', and 'A' with ZsFormat 'Z' gives 'A,Z'.
                                            long queryResult = Convert.ToInt64(countTable.Rows[0][0]);
                                            if (queryResult <= 0)
                                            {
                                                financeService.EXECUTE_INSERT_WHERE_OPERATION(updateWhereMap);
                                                financeService.EXECUTE_THREE_USED(tracingCodeAssignItem.ZlFormat
                                                    + ((tracingCodeAssignItem.ZsFormat == null || tracingCodeAssignItem.ZsFormat == "") ? $"{tracingCodeAssignItem.BckPhFormat}" : $",{tracingCodeAssignItem.ZsFormat}"));
                                                transactionScope.Commit();//提交事务.上传
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    // An empty result list shows the platform's message and ends
                                    // the upload.
                                    WdMessageBox.Alert($"上传平台失败，平台返回数据:{backZsInfo["message"]}");
                                    uploadFinished = true;
                                }
                                if (!uploadFinished && i == TracingDatas.Count - 1)
                                {
                                    // A finished upload at the last row sends the rows and
                                    // patientCfMap under 'AfterTraceUpload' and closes the dialog.
                                    Messenger.Default.Send(new
                                    {
                                        Modal = this,
                                        TracingDatas = TracingDatas,
                                        patientCfMap = patientCfMap,
                                    }, "AfterTraceUpload");
                                    this.Close(false);//关闭
                                }
                                // Set whether or not the result was empty, so the loop and the
                                // method return here and the rollback below is skipped.
                                uploadFinished = true;
                            }
                        }
                        catch (Exception ex)
                        {
                            this.Log(ex.ToString());
                        }
                    }
                    if (uploadFinished)
                        return;
                }
                if (uploadFinished)
                    return;
                // Reached when no upload step finished, for example when a branch broke out before
                // the last index. The scope is rolled back, ScanedCodes may copy a lagging row,
                // and the user is told the code needs no upload.
                transactionScope.Rollback();//回滚事务.上传
                await ScanedCodes();
                WdMessageBox.Alert("追溯码已在平台上下发(必须成功3次)，无需再上传");
            }
        }
        #endregion

        /// <summary>
        /// 数据改变
        /// </summary>
        private void SelectChanged()
        {
            // With automatic scanning on, only the scan input gets focus and the row highlight is
            // left alone.
            if (IsAutoScanTrace)
            {
                if (!IsAutoScanFocus)
                {
                    IsAutoScanFocus = true;
                }
                return;
            }
            // Moves the IsTracingFocus highlight from the previous row to the current one and
            // remembers the current row for next time. With no current row nothing changes.
            YfTracingCode tracingRow = this.TracingRow;
            YfTracingCode preTracingRow = this.PreTracingRow;
            if (tracingRow == null)
            {
                return;
            }

            if (preTracingRow != null)
            {
                preTracingRow.IsTracingFocus = false;
            }
            tracingRow.IsTracingFocus = true;
            this.PreTracingRow = tracingRow;
        }

        /// <summary>
        /// 追溯码格式校验
        /// </summary>
        /// <param name="tracingRow"></param>
        /// <param name="alertMsg"></param>
        /// <returns></returns>
        private bool TracingCodeCheck(YfTracingCode tracingRow, string alertMsg = "")
        {
            string tracingCode = tracingRow.TracingCode;
            // A blank code passes, so saving accepts rows that have no code yet.
            if (!string.IsNullOrWhiteSpace(tracingCode))
            {
                string ypCode = tracingRow.ItemCode;
                var mapItems = ItemTypeMap;
                // The item type is cached in ItemTypeMap. On a miss it is derived from the drug
                // record: '0' for CostCategoryId '11' and '1' otherwise. An item found nowhere
                // returns false without a message, which stops SaveTracingCode and MoveToNext
                // silently.
                if (!mapItems.TryGetValue(ypCode, out object itemType))
                {
                    var ypInfo = HisLocalCacheUtil.FindYpInfoByCode(ypCode);
                    if (ypInfo != null)
                    {
                        itemType = "11".Equals(ypInfo.CostCategoryId) ? "0" : "1";
                        mapItems[ypCode] = itemType;
                    }
                    else
                    {
                        return false;
                    }
                }
                // Only type '1' items get the length and pattern checks; other items go straight
                // to the prefix check.
                bool isYc = "1".Equals(itemType.ToString());
                // The text below is matched as a regex against TracingCodeLength. For a
                // 20-character code the pattern is "长度=[\s\S]*20". The length is checked before the
                // TraceWMCode shortcut, so a code equal to TraceWMCode must also have an allowed
                // length.
                string length = string.Format(@"长度=[\s\S]*{0}", tracingCode.Length);
                // A failed length check shows an alert, clears the code and refocuses the row.
                if (isYc && !Regex.IsMatch(TracingCodeLength, length))
                {
                    WdMessageBox.Alert(alertMsg + "无匹配的追溯码，请绑定正确的追溯码", "提示信息");
                    tracingRow.TracingCode = "";
                    ((YfTracingCode)tracingRow).IsTracingFocus = true;
                    return false;
                }
                // 无码判断规则
                if (TraceWMCode.Equals(tracingCode))
                {
                    // A code equal to TraceWMCode skips the pattern check and only needs its
                    // prefix to match.
                    return IsIdentificationMatch(tracingRow, ypCode, tracingCode, alertMsg);
                }
                // The pattern needs '01', 14 digits, '330' and 11 digits at the start, 30
                // characters in all, optionally followed by '1'. It has no end anchor, so longer
                // codes with that start also match.
                string clz = @"^01\d{14}330\d{11}1?";
                if (isYc && !Regex.IsMatch(tracingCode, clz))
                {
                    WdMessageBox.Alert(alertMsg + "无匹配的追溯码，请绑定正确的追溯码", "提示信息");
                    ((YfTracingCode)tracingRow).IsTracingFocus = true;
                    tracingRow.TracingCode = "";
                    return false;
                }
                return IsIdentificationMatch(tracingRow, ypCode, tracingCode, alertMsg);
            }
            return true;
        }

        /// <summary>
        /// 特征码匹配校验
        /// </summary>
        /// <param name="tracingRow"></param>
        /// <param name="alertMsg"></param>
        /// <returns></returns>
        private bool IsIdentificationMatch(YfTracingCode tracingRow, string ypCode, string tracingCode, string alertMsg)
        {
            var identifications = IdentificationCodeMap;
            // On a miss the prefix list is read from the drug record and cached. An item found
            // nowhere gets no entry and passes without a check.
            if (!identifications.ContainsKey(ypCode))
            {
                var ypInfo = HisLocalCacheUtil.FindYpInfoByCode(ypCode);
                if (ypInfo != null)
                {
                    identifications[ypCode] = ypInfo.IdentificationCode;
                }
            }
            if (identifications.ContainsKey(ypCode))
            {
                var identificationCode = identifications[ypCode].ToString();
                // A blank prefix list also passes.
                if (!string.IsNullOrWhiteSpace(identificationCode))
                {
                    bool flag = false;
                    // With several prefixes separated by '|', the code passes when it starts with
                    // any non-empty one. For example, list 'AB|CD' and code 'CD123' pass on 'CD'.
                    // Without '|', the whole text is the one prefix.
                    if (identificationCode.Contains("|"))
                    {
                        foreach (var item in identificationCode.Split('|'))
                        {
                            if (!string.IsNullOrEmpty(item))
                            {
                                flag = tracingCode.StartsWith(item);
                                if (flag)
                                    break;
                            }
                        }
                    }
                    else
                    {
                        flag = tracingCode.StartsWith(identificationCode);
                    }
                    if (!flag)
                    {
                        // A mismatch alerts, clears the code and refocuses the row, the same
                        // handling as the checks in TracingCodeCheck.
                        WdMessageBox.Alert(alertMsg + "特征码匹配失败，请绑定正确的追溯码", "提示信息");
                        tracingRow.TracingCode = "";
                        tracingRow.IsTracingFocus = true;
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// 移动到下一行
        /// </summary>
        /// <param name="obj"></param>
        internal int MoveToNext(object obj)
        {
            // Returns -1 when there is no current row.
            var tracingRow = TracingRow;
            if (tracingRow == null)
            {
                return -1;
            }
            try
            {
                List<YfTracingCode> datas = this.TracingDatas;
                // A code that fails the checks returns -1 and leaves the current row in place.
                if (!TracingCodeCheck(tracingRow))
                    return -1;
                // Moves to the next row and wraps after the last: with three rows, index 2 becomes
                // 0. A row not in the list gives IndexOf -1, so the first row is chosen.
                int index = datas.IndexOf(tracingRow);
                index++;
                if (index >= datas.Count)
                {
                    index = 0;
                }
                TracingRow = datas[index];
                return index;
            }
            catch (Exception e)
            {
                // Errors are recorded and written to the console, and the method returns 0.
                HisUtils.RecordErrorInfo("光标跳转", e);
                Console.WriteLine(e.StackTrace);
            }
            return 0;
        }
    }
}
