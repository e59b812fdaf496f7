/*
 * Runs the drug maintenance screen: loading a date-limited, pinyin-filtered page of drug rows,
 * validating the selected row, and handling add, edit, save, enable and disable commands.
 * Selecting a row (OnSelectedYaoPinRow) validates it with CheckYaoPinRowData, copies it into
 * YaoPinEditRow and loads its insurance mapping data. The edit tab works on YaoPinEditRow, and
 * IsSuperAdd marks a brand-new drug whose code is generated at save time. Every command that
 * changes data ends by calling LoadYaoPinDatas for the current page. Because LoadYaoPinDatas
 * contains no await, it finishes before the caller's next statement.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Dynamic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows;
using System.Threading.Tasks;

using RenneZa.Common;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.Models.View;
using Renneza.Service.Client;
using RenneZa.Api.V2;
using RenneZa.ThirdParty.Interface;
using RenneZa.ThirdParty.Api;
using RenneZa.Controls;

namespace RenneZa.His.WeiHu.Fragments
{
    public partial class YaoPinManageViewModel : ListViewModel<ExpandoObject>
    {
        public async void InitDatas()
        {
            // Init is called without awaiting anything, so this async void method completes
            // synchronously.
            Init();
        }

        public async override void OnCommandRefresh(object parameter)
        {
            // The empty first argument passes no filter text, and the command parameter goes on
            // unchanged.
            await QueryDataAsync("", parameter);
        }


        /// <summary>
        /// pageIndex and index are not read here; the page shown is whatever Pager.PagedSource
        /// holds after SetDataSource.
        /// </summary>
        private async Task LoadYaoPinDatas(object pageIndex, int index = 0, string ypCode = "")
        {

            #region 药品查询
            // The completeness flag is cleared before reloading, so no stale "whole data" state
            // survives a new list.
            IsWholeData = false;
            DateTime now_Load = DateTime.Now;
            // The window starts SelectedRangeDate days back at midnight and ends at tomorrow's
            // midnight, exclusive. For example, a range of 7 at day 10, 15:00 covers day 3 00:00
            // up to day 11 00:00, so records from today are included.
            DateTime midDate_Load = DateTime.Now.AddDays(-Pager.SelectedRangeDate);
            DateTime endDate_Load = DateTime.Now.AddDays(1);

            DateTime beginDate = new DateTime(midDate_Load.Year, midDate_Load.Month, midDate_Load.Day);
            DateTime endDate = new DateTime(endDate_Load.Year, endDate_Load.Month, endDate_Load.Day);
            var table = dc_zt.GetTable<WdYaoPin>();
            // Rows are sorted by DisableSign ascending, so rows with the lower sign value come
            // first, and any row whose _batin is "-1" is dropped.
            var reg = from c in table
                      orderby c.DisableSign ascending
                      where c._batin != "-1" && DateTime.Compare(c.RecordTime.Value, beginDate) >= 0 && DateTime.Compare(c.RecordTime.Value, endDate) < 0
                      select c;
            Pager.SetDataSource<WdYaoPin>(reg.ToList());
            #endregion

            // After paging, an optional prefix filter runs against SpellCode, trimmed and
            // case-insensitive. For example, ypCode " ab " keeps "ABC" and drops "A" (too short)
            // and rows with an empty SpellCode. The filter only sees the current page, not the
            // whole query result.
            Datas = YaoPinData.TransExpandoObjectList<WdYaoPin>(Pager.PagedSource, new Type[] { ORM_Base }).FindAll(item =>
            {
                if (string.IsNullOrEmpty(ypCode))
                    return true;
                string pycode = (item as dynamic).SpellCode;
                if (string.IsNullOrEmpty(pycode))
                    return false;
                if (pycode.Length < ypCode.Trim().Length)
                    return false;
                if (String.Compare(ypCode.Trim(), pycode.Substring(0, ypCode.Trim().Length), true) == 0)
                    return true;
                return false;
            });
            // With an empty page, the two insurance mapping lists are cleared so the detail area
            // does not show the previous drug's data.
            if (Datas.Count == 0)
            {
                YiBaoDuiMaDatas = null;
                PTYiBaoDuiMaDatas = null;
            }
            this.UpdateLayout();
            this.NotifyPropertyChanged(nameof(Dispatcher));
        }

        /// <summary>
        /// 药品非空校验
        /// </summary>
        private void YaoPinErrorInfo(WdYaoPin item)
        {
            // Messages are concatenated with a trailing semicolon each, so one string can report
            // every faulty field at once; an empty result means no problem was found.
            var errorInfo = "";
            // rule accepts a non-empty string without whitespace that is neither all digits nor
            // all ASCII letters. For example, "片" passes, while "10" and "ml" fail.
            var rule = "^(?![0-9]+$)(?![a-zA-Z]+$)[0-9A-Za-z\\S]{1,}$";
            // rule1 is an unanchored alternation, so IsMatch succeeds if any branch matches
            // anywhere. For example, "10" fails the first branch but matches the trailing-digits
            // branch, while "abc" matches none.
            var rule1 = "^(?![0-9]+$)(?![a-zA-Z]+$)[0-9A-Za-z\\S]{1,}|>\\d|小数点\\d+\\.\\d{1,3}|\\.\\d{1,3}|\\d{1,}$";
            if (string.IsNullOrEmpty(item.DosageForm?.Trim()))
            {
                errorInfo = "剂型为空;";
            }
            else if (!Regex.IsMatch(item.DosageForm, rule))
            {
                errorInfo = "剂型有错;";
            }
            if (string.IsNullOrEmpty(item.Manufacturer?.Trim()))
            {
                errorInfo = errorInfo + "厂家为空;";
            }
            if (string.IsNullOrEmpty(item.AssistUnit?.Trim()))
            {
                errorInfo = errorInfo + "辅助单位为空;";
            }
            else if (!Regex.IsMatch(item.AssistUnit, rule))
            {
                errorInfo = errorInfo + "辅助单位有错;";
            }
            if (string.IsNullOrEmpty(item.PriceUnit?.Trim()))
            {
                errorInfo = errorInfo + "售价单位为空;";
            }
            else if (!Regex.IsMatch(item.PriceUnit, rule))
            {
                errorInfo = errorInfo + "售价单位有错;";
            }
            if (string.IsNullOrEmpty(item.ConvertRelate?.Trim()))
            {
                errorInfo = errorInfo + "转换系数为空;";
            }
            else if (!Regex.IsMatch(item.ConvertRelate, rule1))
            {
                errorInfo = errorInfo + "转换系数有错;";
            }
            else if ("0".Equals(item.ConvertRelate))
            {
                errorInfo = errorInfo + "转换系数有错;";
            }
            // MzUnit goes through ToString before trimming and matching, unlike the other unit
            // fields.
            if (string.IsNullOrEmpty(item.MzUnit?.ToString()?.Trim()))
            {
                errorInfo = errorInfo + "门诊单位为空;";
            }
            else if (!Regex.IsMatch(item.MzUnit?.ToString(), rule))
            {
                errorInfo = errorInfo + "门诊单位有错;";
            }
            if (string.IsNullOrEmpty(item.MzFactor?.Trim()))
            {
                errorInfo = errorInfo + "门诊系数为空;";
            }
            else if (!Regex.IsMatch(item.MzFactor, rule1))
            {
                errorInfo = errorInfo + "门诊系数有错;";
            }
            else if ("0".Equals(item.MzFactor))
            {
                errorInfo = errorInfo + "门诊系数有错;";
            }
            if (string.IsNullOrEmpty(item.ZyUnit?.Trim()))
            {
                errorInfo = errorInfo + "住院单位为空;";
            }
            else if (!Regex.IsMatch(item.ZyUnit, rule))
            {
                errorInfo = errorInfo + "住院单位有错;";
            }
            if (string.IsNullOrEmpty(item.ZyFactor?.Trim()))
            {
                errorInfo = errorInfo + "住院系数为空;";
            }
            else if (!Regex.IsMatch(item.ZyFactor, rule1))
            {
                errorInfo = errorInfo + "住院系数有错;";
            }
            else if ("0".Equals(item.ZyFactor))
            {
                errorInfo = errorInfo + "住院系数有错;"; ;
            }
            if (string.IsNullOrEmpty(item.Price?.Trim()))
            {
                errorInfo = errorInfo + "售价为空;";
            }
            else if (!(Regex.IsMatch(item.Price, rule1)))
            {
                errorInfo = errorInfo + "售价有错;";
            }
            else if ("0".Equals(item.Price))
            {
                errorInfo = errorInfo + "售价有错;";
            }
            if (string.IsNullOrEmpty(item.LatelyCost?.Trim()))
            {
                errorInfo = errorInfo + "成本为空;";
            }
            else if (!Regex.IsMatch(item.LatelyCost, rule1))
            {
                errorInfo = errorInfo + "成本有错;";
            }
            else if ("0".Equals(item.LatelyCost))
            {
                errorInfo = errorInfo + "成本有错;";
            }
            // The result is stored on the row itself rather than thrown, so OnSelectedYaoPinRow
            // can show it later through yaoPin.ErrorInfo.
            item.ErrorInfo = errorInfo;
        }

        private void OnSelectedYaoPinRow()
        {
            try
            {
                // Editing and completeness state are reset first, so a failure further down leaves
                // the screen read-only and marked incomplete.
                IsEditing = false;

                IsWholeData = false;
                var yaoPin = YaoPinDataRow;
                YiBaoDuiMaDatas = null;
                PTYiBaoDuiMaDatas = null;

                #region 药品信息是否完整的判断
                // The inner try separates an incomplete row, shown as a warning, from other
                // failures. A null row also ends up here, and the member access afterward then
                // fails into the outer catch.
                try
                {
                    ErrorInfo = yaoPin.ErrorInfo;


                    CheckYaoPinRowData(true);
                    // WanZhengInfo and IsWholeData are only set after CheckYaoPinRowData(true)
                    // returns without throwing.
                    WanZhengInfo = "药品有%1%%条件，请补充完整";
                    IsWholeData = true;
                }
                catch (Exception ex)
                {
                    Messager?.Warning(ex.Message);
                    WanZhengInfo = "药品不完整,可修改编辑后手动保存";
                }
                #endregion

                // YaoPinEditRow must be assigned before SetBaseType, because SetBaseType writes
                // BaseDrugId on YaoPinEditRow.
                YaoPinEditRow = Renneza.Service.Client.Data.TransExp<WdYaoPin, WdYaoPin>.Trans(yaoPin);
                ConvertRelate = yaoPin.ConvertRelate;
                SetBaseType(yaoPin.DrugClassify);
                // BaseTypeValue takes the base drug id from the selected row, not from
                // YaoPinEditRow, which SetBaseType may have set to "3".
                BaseTypeValue = yaoPin.BaseDrugId;

                // A DisableSign of "1" leaves IsEditing false and only sets the status text, which
                // differs for root admins.
                if ("1".Equals(yaoPin.DisableSign?.ToString()))
                {
                    if (IsRootAdmin)
                    {
                        TongBuInfo = "药品已停用";
                    }
                    else
                    {
                        TongBuInfo = "药品已停用,请联系管理员";
                    }

                }
                else
                {
                    YpAddRate = yaoPin.JiaChengLv;

                    //编辑中展示的信息
                    TongBuInfo = "药品正常使用";
                    // Reached for any DisableSign other than "1". Editing turns on unless the sign
                    // is exactly "0", so a null sign also enables editing.
                    if (!"0".Equals(yaoPin.DisableSign)) IsEditing = true;
                }
                // Both loads start after the status text is set. LoadYiBaoDuiMaDatas is async
                // void, so its results arrive after this method returns.
                LoadYiBaoDuiMaDatas(yaoPin);
                LoadDrugSameSpecs(yaoPin);
            }
            catch (Exception ex)
            {
                Messager?.Send(ex.Message, IconType.Info);
            }
        }

        /// <summary>
        /// 设置药品基类控件
        /// </summary>
        private void SetBaseType(string yaoPinType)
        {

            // Classifications "0" and "6" get the editable true/false map. All others get a fixed
            // map in which keys "3" and "0" show the same label, and BaseDrugId is forced to "3".
            if ("0".Equals(yaoPinType) || "6".Equals(yaoPinType))//中成药
            {
                BaseTypeMap = TrueFalseMap;
                IsBaseTypeEdit = true;
                return;
            }
            BaseTypeMap = new Dictionary<object, object> { { "3", "无须区分" }, { "0", "无须区分" } };
            YaoPinEditRow.BaseDrugId = "3";
            IsBaseTypeEdit = false;
            return;
        }

        private async void LoadYiBaoDuiMaDatas(WdYaoPin yaoPin)
        {
            //加载医保对码数据
            Dictionary<object, object> DicPrams = new Dictionary<object, object>();
            // Both lookups below use the same parameter dictionary, keyed only by DrugCode.
            DicPrams["DrugCode"] = yaoPin.DrugCode;

            // A reply without a record comes as an empty record (Count 0) and leaves
            // YiBaoDuiMaDatas null.
            var data = await Gm.ajaxiRecord(DataInterface.PATIENT_YB_DUI_MADaTA, DicPrams, -1) ?? new ExpandoObject();

            #region 加载医保对码数据
            // The reply's "Datas" entry is converted into WdYpYbRecordItemRow/WdYpYbRecord items.
            // A reply with no "Datas" key passes null to TransExpData.
            var ybDuiMaDatas = (data == null || data.Count == 0) ? null : YaoPinData.TransExpData((data.ContainsKey("Datas") ? data.Datas : null) as IEnumerable<dynamic>, typeof(WdYpYbRecordItemRow), typeof(WdYpYbRecord));
            if (ybDuiMaDatas != null)
            {
                // A result that is already a List<dynamic> is used as is; any other sequence is
                // copied with ToList.
                this.YiBaoDuiMaDatas = ybDuiMaDatas as List<dynamic> ?? ybDuiMaDatas.ToList<dynamic>();
            }
            else
            {
                this.YiBaoDuiMaDatas = null;
            }
            #endregion


            //医保对码为空时加载旧数据
            if (YiBaoDuiMaDatas == null || YiBaoDuiMaDatas.Count <= 0)
            {

                #region 加载医保对码数据
                data = await Gm.ajaxiRecord(DataInterface.PATIENT_YP_CODE, DicPrams, -1) ?? new ExpandoObject();
                // The fallback data is converted to plain ExpandoObject rows rather than to the
                // typed record classes.
                var ptYbDuiMaDatas = (data == null || data.Count == 0) ? null : YaoPinData.TransExpData((data.ContainsKey("Datas") ? data.Datas : null) as IEnumerable<dynamic>, typeof(ExpandoObject));
                if (ptYbDuiMaDatas != null)
                {
                    this.PTYiBaoDuiMaDatas = ptYbDuiMaDatas as List<ExpandoObject> ?? ptYbDuiMaDatas.ToList<ExpandoObject>();
                }
                else
                {
                    this.PTYiBaoDuiMaDatas = null;
                }
                #endregion

            }
        }

        /// <summary>
        /// 药品校验
        /// </summary>
        private WdYaoPin CheckYaoPinRowData(bool checkData = false)
        {
            // The row checked is always the current YaoPinDataRow, not YaoPinEditRow.
            var yaoPin = YaoPinDataRow;
            if (yaoPin == null)
            {
                throw new Exception("请先选中药品信息");
            }
            // With checkData false, only the "a row is selected" precondition is enforced, which
            // the command handlers rely on to get the row or an exception.
            if (!checkData) return yaoPin;
            #region 药品不完整的验证
            // Required fields are checked in a fixed order, and the first empty one throws, so the
            // user sees only one missing field at a time.
            if (string.IsNullOrWhiteSpace(yaoPin.DrugSpecs))
            {
                throw new Exception("药品规格不完整,请核实编辑后手动保存");
            }
            if (string.IsNullOrWhiteSpace(yaoPin.DosageForm))
            {
                throw new Exception("药品剂型不完整,请核实编辑后手动保存");
            }
            if (string.IsNullOrWhiteSpace(yaoPin.DrugClassify))
            {
                throw new Exception("药品类型不完整,请核实编辑后手动保存");
            }
            if (string.IsNullOrWhiteSpace(yaoPin.CostCategoryId))
            {
                throw new Exception("药品成本核算不完整,请核实编辑后手动保存");
            }
            if (string.IsNullOrWhiteSpace(yaoPin.HisFinanceType))
            {
                throw new Exception("药品财务类型不完整,请核实编辑后手动保存");
            }
            if (string.IsNullOrWhiteSpace(yaoPin.AssistUnit))
            {
                throw new Exception("药品辅助单位不完整,请核实编辑后手动保存");
            }
            if (string.IsNullOrWhiteSpace(yaoPin.PriceUnit))
            {
                throw new Exception("药品售价单位不完整,请核实编辑后手动保存");
            }
            if (string.IsNullOrWhiteSpace(yaoPin.ConvertRelate))
            {
                throw new Exception("药品转换系数不完整,请核实编辑后手动保存");
            }
            if (string.IsNullOrWhiteSpace(yaoPin.Poison))
            {
                throw new Exception("药品毒麻精神不完整,请核实编辑后手动保存");
            }
            string dosageForm = yaoPin.DosageForm;
            string rule = @"^(?![0-9]+$)(?![a-zA-Z]+$)[0-9A-Za-z\S]{1,}$";
            // rulepc is rule1 without the ">digit" branch, and it is likewise unanchored. For
            // example, "0.5" and "12" pass, and "" fails.
            string rulepc = @"^(?![0-9]+$)(?![a-zA-Z]+$)[0-9A-Za-z\S]{1,}|小数点\d+\.\d{1,3}|\.\d{1,3}|\d{1,}$";
            if (!Regex.IsMatch(dosageForm, rule))
            {
                throw new Exception("药品剂型有错,请核实编辑后手动保存");
            }
            // Root admins skip these checks, so admins can select and save rows with zero prices
            // or non-matching outpatient and inpatient fields.
            if (!IsRootAdmin)
            {
                // Only the exact text "0" counts as zero here; a value such as "0.00" is not
                // rejected.
                if (string.Equals((yaoPin.Price ?? ""), "0"))
                {
                    throw new Exception("药品售价或成本为0,非管理员账户,无法编辑");
                }
                if (String.Equals((yaoPin.LatelyCost ?? ""), "0"))
                {
                    throw new Exception("药品售价或成本为0,非管理员账户,无法编辑");
                }
                // Null factors and units become "" before matching, and "" fails both patterns, so
                // a missing value throws instead of causing a null-argument error.
                if (!(Regex.IsMatch(yaoPin.MzFactor??"", rulepc)))
                {
                    throw new Exception("药品门诊系数有错,请非管理员重新设置");
                }
                if (!(Regex.IsMatch(yaoPin.MzUnit ?? "", rule)))
                {
                    throw new Exception("药品门诊单位有错,请非管理员重新设置");
                }
                if (!(Regex.IsMatch(yaoPin.ZyFactor ?? "", rulepc)))
                {
                    throw new Exception("药品住院单位系数有错,请非管理员重新设置");
                }
                if (!(Regex.IsMatch(yaoPin.ZyUnit ?? "", rule)))
                {
                    throw new Exception("药品住院单位有错,请非管理员重新设置");
                }
            }
            #endregion
            return yaoPin;
        }

        public void OnCommandAdd(object obj)
        {
            try
            {
                // Only root admins can start an add. IsSuperAdd makes OnCommandSave generate a new
                // DrugCode and fill in default values.
                if (IsRootAdmin)
                {
                    IsEditing = true;
                    IsSuperAdd = true;
                    YaoPinEditRow = new WdYaoPin();
                        // Tab 1 is the edit tab; OnCommandSave switches back to tab 0 after a
                        // successful save.
                        SelectTabControlIndex?.Invoke(1);
                }
                else
                {
                    Messager?.Send("不具备管理员权限，无法新增药品信息!", IconType.Error);
                }
            }
            catch (Exception ex)
            {
                Messager?.Send(ex.Message, IconType.Error);
            }
        }

        public void OnCommandUpdate(object obj)
        {
            try
            {
                var yaoPin = CheckYaoPinRowData(false);
                // Non-admins may only edit rows whose DisableSign is exactly "0", so a null sign
                // is blocked too; admins may edit any row.
                if ((!IsRootAdmin) && !"0".Equals(yaoPin.DisableSign))
                {
                    Messager?.Send("药品已停用,请联系管理员后再编辑!!", IconType.Info);
                    return;
                }
                IsEditing = true;
                SelectTabControlIndex?.Invoke(1);
            }
            catch (Exception ex)
            {
                Messager?.Send(ex.Message, IconType.Error);
            }
        }

        public async void OnCommandEnable(object obj)
        {
            try
            {
                // The row is typed as dynamic so it can be replaced below by the reflected "yp"
                // value from the reply.
                dynamic yaoPin = CheckYaoPinRowData(false);
                if (!AuthorManager.CheckAuthor(AuthorKeys.YAO_PIN_ENABLE, true))
                {
                    Messager?.Send("不具备药品[启]用权限,请联系管理员后再操作!!", IconType.Info);
                    return;
                }

                if (Messager.Question("是否进行启用操作?") != MessagerButton.Yes)
                {
                    return;
                }
                // The drug's full record is fetched by DrugCode before enabling. If the reply has
                // no "yp" property, model stays null and that null is sent on.
                var data = await Gm.ajaxiRecord(DataInterface.DRUG_TEMPWUBEN, new { DrugCode = yaoPin.DrugCode }, -1);
                var model = data?.GetType()?.GetProperty("yp");
                if (model != null)
                {
                    yaoPin = model.GetValue(data, null);
                    model = yaoPin as ExpandoObject;
                    IDictionary<string, dynamic> modelDt = model as IDictionary<string, dynamic>;
                    // The reply uses different field names (PinYin, WuBi, Jixing, LeiBie), which
                    // are copied onto the names the enable call expects. A missing key throws
                    // here.
                    modelDt["SpellCode"] = modelDt["PinYin"];
                    modelDt["WuBiCode"] = modelDt["WuBi"];
                    modelDt["DosageForm"] = modelDt["Jixing"];
                    modelDt["DrugClassify"] = modelDt["LeiBie"];
                }
                await Gm.ajaxiExecStore(DataInterface.AJAX_UPDATE_ENABLE, model, index);
                // Not awaited, but LoadYaoPinDatas has no await, so the list is refreshed before
                // this handler returns.
                LoadYaoPinDatas(Pager.CurPage);
            }
            catch (Exception ex)
            {
                Messager?.Send(ex.Message, IconType.Error);
            }

        }


        internal async void OnBatchEnable(object obj)
        {
            try
            {
                if (!AuthorManager.CheckAuthor(AuthorKeys.YAO_PIN_ENABLE, true))
                {
                    Messager?.Send("不具备药品[启]用权限,请联系管理员后再操作!!", IconType.Info);
                    return;
                }

                if (Messager.Question("是否进行启用操作?") != MessagerButton.Yes)
                {
                    return;
                }
                // Only rows whose dynamic Checked flag is true are enabled; an empty selection
                // skips the loop and just reloads.
                List<ExpandoObject> datas = Datas.FindAll(d => (d as dynamic).Checked == true);
                // Rows are enabled one at a time. An exception jumps to the catch, so rows already
                // processed stay enabled, the rest are skipped and the list is not reloaded.
                foreach (var item in datas)
                {
                    dynamic yaoPin = item;
                    var data = await Gm.ajaxiRecord(DataInterface.DRUG_TEMPWUBEN, new { DrugCode = yaoPin.DrugCode }, -1);
                    var model = data?.GetType()?.GetProperty("yp");
                    if (model != null)
                    {
                        yaoPin = model.GetValue(data, null);
                        model = yaoPin as ExpandoObject;
                        IDictionary<string, dynamic> modelDt = model as IDictionary<string, dynamic>;
                        modelDt["SpellCode"] = modelDt["PinYin"];
                        modelDt["WuBiCode"] = modelDt["WuBi"];
                        modelDt["DosageForm"] = modelDt["Jixing"];
                        modelDt["DrugClassify"] = modelDt["LeiBie"];
                    }
                    await Gm.ajaxiExecStore(DataInterface.AJAX_UPDATE_ENABLE, model, index);
                }
                LoadYaoPinDatas(Pager.CurPage);
            }
            catch (Exception ex)
            {
                Messager?.Send(ex.Message, IconType.Error);
            }
        }

        public async void OnCommandDisable(object obj)
        {
            try
            {
                var yaoPin = CheckYaoPinRowData(false);
                if (!AuthorManager.CheckAuthor(AuthorKeys.YAO_PIN_DISABLE, true))
                {
                    Messager?.Send("不具备药品[停]用权限,请联系管理员后再操作!!", IconType.Info);
                    return;
                }

                if (Messager.Question("是否进行停用操作?") != MessagerButton.Yes)
                {
                    return;
                }
                // Disabling sends the whole selected row to DRUG_TEMP_DELETE; no admin check is
                // made beyond the permission key.
                await Gm.ajaxiExecStore(DataInterface.DRUG_TEMP_DELETE, yaoPin, index);
                LoadYaoPinDatas(Pager.CurPage);
            }
            catch (Exception ex)
            {
                Messager?.Send(ex.Message, IconType.Error);
            }
        }
        public async void OnCommandSave(object obj)
        {
            try
            {
                // CheckInputYaoPinData shows its own message, so a false result just ends the save
                // quietly.
                if (!CheckInputYaoPinData())
                {
                    return;
                }
                var ypEditRow = YaoPinEditRow;
                // DrugName is known to be non-blank here. A name with leading or trailing
                // whitespace aborts the save through the catch.
                if (!String.Equals(ypEditRow.DrugName.Trim(), ypEditRow.DrugName))
                {
                    throw new Exception("药品名称存在空格 左右空格已经自动去除");
                }
                // SpellCode and WuBiCode are always regenerated from DrugName, overwriting
                // whatever was typed in the editor.
                var pyCode = ZH_Convert.CreatePYShouZiMu(ypEditRow.DrugName);
                ypEditRow.SpellCode = pyCode;
                ypEditRow.WuBiCode = ZH_Convert.CreatePY(ypEditRow.DrugName);
                if (!string.IsNullOrWhiteSpace(ypEditRow.SpellCode))
                {
                    // The duplicate check sends the spell code under the PaymanageID key together
                    // with the last modifying operator id, and any positive count aborts.
                    var checkRes = await Gm.ajaxiExecFuncWeb("CheckYaoPinRepeat", new
                    {
                        PaymanageID = ypEditRow.SpellCode,
                        OperatorID = ypEditRow.LastModifyOperatorId
                    });
                    if (checkRes > 0)
                    {
                        throw new Exception("药品名称或药品拼音码重复,请核实后保存");
                    }
                }
                if (IsSuperAdd)
                {
                    // For a new drug, a second check without the operator id returns matching drug
                    // names; the first one is shown in the error.
                    List<string> ypCodes = await Gm.ajaxiExecFuncWeb("CheckYaoPinRepeat", new
                    {
                        PaymanageID = ypEditRow.SpellCode,
                    });
                    if (ypCodes.Count > 0)
                    {
                        throw new Exception("系统中已存在药品" + ypCodes[0] + "，请核实后保存");
                    }
                }
                ypEditRow.Operator = YpOperator;
                ypEditRow.LastModifyTime = DateTime.Now;
                var timeText = ypEditRow.LastModifyTime.ToString0Time();
                ypEditRow.SplitTime = timeText;
                ypEditRow.ModifyTime = timeText.ToString0Date();
                // PsYear comes from the two-digit year: "00" becomes "2000", and any other value
                // is passed through Substr with len 2, so a "24" year stays "24".
                var yearText = ypEditRow.LastModifyTime.Value.ToString("yy");
                ypEditRow.PsYear = yearText.Equals("00") ? "2000" : yearText.Substr(len: 2);
                ypEditRow.SetAntibiotic = Antibiotic;
                ypEditRow.SetJingEr = JingEr;
                ypEditRow.HasDictate = "0";
                // New drugs get fixed defaults: zero prices and costs as "0" text, a sell ratio of
                // 1.15 and usable/warehouse flags, with the current user as modifier.
                if (IsSuperAdd)
                {
                    ypEditRow.LastModifyOperatorId = RenneZa.His.Common.His.his.UserIdString;
                    ypEditRow.HisFinanceCode = ypEditRow.HisFinanceType;
                    ypEditRow.UsabilitySign = "1";
                    ypEditRow.Warehouse = "y";
                    ypEditRow.SellRatio = 1.15;
                    ypEditRow.YsBindWuliaoCodeJc = 1;
                    ypEditRow.YsBindJiaChenglv = 1;
                    ypEditRow.InPrice = 0;
                    ypEditRow.LatelyCost = ypEditRow.Credence = ypEditRow.Price = ypEditRow.AssistCost = "0";
                    // The code prefix is the classification plus one, and one more for
                    // classification "2" with base drug "0". The sequence is the highest Sequence
                    // among rows of the same classification and base drug plus one, or 1 if there
                    // are none.
                    int ypClassify = ypEditRow.DrugClassify.ConvertTo<int>() + 1;
                    var oldRows = dc_zt.GetTable<WdYaoPin>().Where(item => item.DrugClassify == ypEditRow.DrugClassify && item.BaseDrugId == ypEditRow.BaseDrugId).ToList();
                    if (string.Equals(ypEditRow.DrugClassify, "2") && string.Equals(ypEditRow.BaseDrugId, "0"))
                    {
                        ypClassify++;
                    }
                    var sequence = (oldRows.Count > 0) ? ((oldRows.Max(item => item.Sequence) ?? 0) + 1) : 1;
                    // For example, classification "2", base "0", cost category "5", antibiotic "1"
                    // and sequence 12 give "4" "0" "5" "1" "0" "0012", which is "405100012".
                    ypEditRow.DrugCode = $"{ypClassify}{ypEditRow.BaseDrugId}{ypEditRow.CostCategoryId}{ypEditRow.Antibiotic}0{sequence.ToString().PadLeft(4, '0')}";
                }
                
                // The typed dosage form is looked up as a spell code, and the first match's
                // ClassifyCode replaces it. No match makes indexing throw into the catch before
                // anything is saved.
                var dosage = (await Gm.ajaxiExecFuncWeb("GetClassBySpellCode", new { PaymanageID = ypEditRow.DosageForm }))[0];
                ypEditRow.DosageForm = dosage.ClassifyCode;
                var param = new Dictionary<string, object>()
                {
                    {"IsSuperAdd", IsSuperAdd },
                    {"YaoPin", ypEditRow },
                    {"Note", $@"药品:[{ypEditRow.DrugCode}]{ypEditRow.DrugName} ,规格:{ypEditRow.DrugSpecs}:" },
                    { "OperatorId", RenneZa.His.Common.His.his.UserIdString },
                };
                // The store call receives the IsSuperAdd flag, the row, a log note and the
                // operator id.
                await Gm.ajaxiExecStore(DataInterface.HOS_YAO_PIN_SAVE, param, index);
                var addRate = 1d;
                if (!String.IsNullOrWhiteSpace(YpAddRate))
                {
                    // The add rate is parsed only after the store call, so a parse failure shows
                    // an error even though the save has already been sent.
                    if (!double.TryParse(YpAddRate, out addRate))
                    {
                        throw new Exception("转化后的加成率客户端无法解析，请连接服务端联系管理员");
                    }
                }
                Messager?.Send("药品信息保存成功!");
                // The list is rebuilt synchronously before OnSelectedYaoPinRow re-reads
                // YaoPinDataRow and reloads the detail panels, and only then does the view return
                // to tab 0.
                LoadYaoPinDatas(Pager.CurPage);
                OnSelectedYaoPinRow();
                SelectTabControlIndex?.Invoke(0);
            }
            catch (Exception ex)
            {
                Messager?.Send(ex.Message, IconType.Error);
            }
        }

        public async void OnCommandEdit(object obj)
        {
            try
            {
                // Full validation runs first, so an incomplete row throws and nothing is written.
                // A row whose Checked flag is not true is then skipped silently.
                var yaoPin = CheckYaoPinRowData(true);
                if (yaoPin.Checked != true) return;

                WdYaoPin clone=yaoPin.Clone() as WdYaoPin;
                // JingEr and Antibiotic values of "0" become null on the clone only; the selected
                // row keeps its "0".
                if ("0".Equals(yaoPin.JingEr)){ clone.JingEr = null;}
                if ("0".Equals(yaoPin.Antibiotic)) { clone.Antibiotic = null; }
                var query = from c in dc_zt.GetTable<WdYaoPin>() where c.DrugCode == yaoPin.DrugCode select c;
                var oldRow = query.FirstOrDefault();
                // The clone's values are assigned onto the row fetched from dc_zt by DrugCode
                // before SubmitChanges. When no row has that code, nothing is written and no
                // message is shown.
                if (oldRow != null)
                {
                    YaoPinData.Assign(oldRow, clone);
                    YaoPinDataRow.EnableEdit = false;
                    dc_zt.SubmitChanges();
                    Messager?.Send("保存编辑成功");
                    await LoadYaoPinDatas(Pager.CurPage);
                }              
            }
            catch (Exception ex)
            {
                Messager?.Send(ex.Message, IconType.Error);
            }
        }

        /// <summary>
        /// 检查药品信息
        /// </summary>
        private bool CheckInputYaoPinData()
        {
            bool result = true;
            try
            {
                var yaoPin = YaoPinEditRow;
                // DrugCode is only required for existing drugs; a new drug gets its code generated
                // in OnCommandSave.
                if (!IsSuperAdd && string.IsNullOrWhiteSpace(yaoPin.DrugCode))
                {
                    throw new Exception("药品编码不能为空,请核实双击药品信息区域重列表获取");
                }
                if (string.IsNullOrWhiteSpace(yaoPin.DrugName))
                {
                    throw new Exception("药品名称不能为空");
                }
                if (string.IsNullOrWhiteSpace(yaoPin.SpellCode))
                {
                    throw new Exception("药品拼音码不能为空");
                }
                if (string.IsNullOrWhiteSpace(yaoPin.WuBiCode))
                {
                    throw new Exception("药品五笔码不能为空");
                }
                if (string.IsNullOrWhiteSpace(yaoPin.DrugClassify))
                {
                    throw new Exception("药品类型不能为空");
                }
                if (string.IsNullOrWhiteSpace(yaoPin.DrugSpecs))
                {
                    throw new Exception("药品规格不能为空");
                }
                if (string.IsNullOrWhiteSpace(yaoPin.DosageForm))
                {
                    throw new Exception("药品剂型简码不能为空");
                }
                if (string.IsNullOrWhiteSpace(yaoPin.CostCategoryId))
                {
                    throw new Exception("请选择成本核算");
                }
                if (string.IsNullOrWhiteSpace(yaoPin.AssistUnit))
                {
                    throw new Exception("辅助单位不能为空");
                }
                if (string.IsNullOrWhiteSpace(yaoPin.PriceUnit))
                {
                    throw new Exception("售价单位不能为空");
                }
                int convert;
                // A value that fails to parse as an integer leaves convert at 0, so "", "1.5" and
                // "0" are all rejected, while "2" passes.
                int.TryParse(yaoPin.ConvertRelate, out convert);
                if (convert < 1)
                {
                    throw new Exception("转换系数不能小于0");
                }
                if (string.IsNullOrWhiteSpace(yaoPin.HisFinanceType))
                {
                    throw new Exception("财务类别名称不能为空");
                }
                if (string.IsNullOrWhiteSpace(yaoPin.Manufacturer))
                {
                    throw new Exception("药品生产厂家不能为空");
                }
                if (string.IsNullOrWhiteSpace(yaoPin.Antibiotic))
                {
                    throw new Exception("抗菌药判别不能为空");
                }
                if (string.IsNullOrWhiteSpace(yaoPin.Poison))
                {
                    throw new Exception("毒麻判别不能为空");
                }

                if (string.IsNullOrWhiteSpace(yaoPin.JingEr))
                {
                    throw new Exception("是否精二不能为空");
                }
                if (string.IsNullOrWhiteSpace(yaoPin.BaseDrugId))
                {
                    throw new Exception("基本药物不能为空");
                }
                if (string.IsNullOrWhiteSpace(yaoPin.MzFactor))
                {
                    throw new Exception("门诊单位转换系数不能为空");
                }
                if (string.IsNullOrWhiteSpace(yaoPin.MzUnit))
                {
                    throw new Exception("门诊单位不能为空");
                }
                if (string.IsNullOrWhiteSpace(yaoPin.ZyFactor))
                {
                    throw new Exception("住院单位转换系数不能为空");
                }
                if (string.IsNullOrWhiteSpace(yaoPin.ZyUnit))
                {
                    throw new Exception("住院单位不能为空");
                }
            }
            catch (Exception ex)
            {
                // Each failure is reported as an info message and turned into a false result, so
                // callers never see these exceptions.
                Messager?.Send(ex.Message, IconType.Info);
                result = false;
            }
            return result;
        }
    }
}
