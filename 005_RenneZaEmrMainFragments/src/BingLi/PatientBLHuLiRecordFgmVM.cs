/*
 * Drives a WPF nursing-record page for one patient: it loads paged nursing sheets of type 1, shows
 * the selected one in an editable copy, and saves, deletes, signs or unsigns records through the
 * nursing-sheet APIs. `IsEdit` and `EditingInfo` together gate every command, and selection
 * changes only refresh the form while no edit is open. After each save, the vital signs are pushed
 * to the temperature chart. Printing builds a DataTable of all records, wrapping long observation
 * text into extra rows, and fills either the full-sheet report or the resume-print report. Writes
 * to `ReportIndex` trigger that preview, and `ReportIndexFrom` decides whether a full-sheet
 * rebuild is allowed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using RenneZa.Common.Extension;
using RenneZa.Controls;
using RenneZa.Common.Command;
using RenneZa.Emr.Main.Fragments.BingLiSystemSettings;
using RenneZa.Emr.Main.Constant;
using RenneZa.His.Common;
using RenneZa.Emr.Models.Model;
using Renneza.Service.Client.Data;
using RenneZa.Common;
using RenneZa.Api.V2.Emr.Api;
using RenneZa.Common.Constant;
using RenneZa.His.Common.Helper;
using RenneZa.Emr.Models.Db;
using Newtonsoft.Json;
using RenneZa.His.Common.HisCache;
using System.Data;
using static RenneZa.Emr.Main.Fragments.BingLiSystemSettings.HuLiTemplateMgrFragmentVM;
using static RenneZa.His.Common.His;
using RenneZa.Api.V2.Emr.Api.Auto;
using log4net;

namespace RenneZa.Emr.Main.Fragments.BingLi
{
    /// <summary>
    /// View model behind the page; inherits paging, patient and messaging members from
    /// `HuLiBaseFragment`.
    /// </summary>
    public class PatientBLHuLiRecordFgmVM : HuLiBaseFragment
    {
        private static readonly ILog log = LogManager.GetLogger("PatientBLHuLiRecordFgmVM");

        /// <summary>
        /// Both report helpers exist before `Init`, because any write to `ReportIndex` or
        /// `PrintPaperSize16K` immediately runs `PreviewPrinter`, which reads them. `PageSize` of
        /// 30 sets the records fetched per list page.
        /// </summary>
        public PatientBLHuLiRecordFgmVM()
        {
            IsEdit = false;
            Report = ReportHelper.New();
            CaldaBexReport = ReportHelper.New();
            CaldaBexTitle = "";

            RefreshCommand = new ActionCommand(OnRefreshCommand, 500);
            EditCommand = new ActionCommand(OnEditCommand, 500);
            SaveCommand = new ActionCommand(OnSaveCommand, 2000);
            CancelCommand = new ActionCommand(OnCancelCommand, 500);
            AddCommand = new ActionCommand(OnAddCommand, 500);
            QianZiCommand = new ActionCommand(OnQianZiCommand, 500);
            DeleteCommand = new ActionCommand(OnDeleteCommand, 500);
            CommandPage = new ActionCommand(OnCommandPage, 500);
            PageSize = 30;
        }
        //顶部tab中选中的index
        public int TabSelectedIndex
        {
            // Index 1 is the print tab; other indexes only store the value.
            get { return GetInt("TabSelectedIndex"); }
            set
            {
                SetValue(value, "TabSelectedIndex");
                //选中打印，显示打印区组合
                if (value == 1)
                {
                    // A nonzero `ReportIndexFrom` lets `PreviewPrinter` past its early return when
                    // `ReportIndex` is 0, so entering the print tab always rebuilds the full
                    // sheet.
                    ReportIndexFrom = 1;
                    ReportIndex = 0;
                }
            }
        }
        public List<PatientNursingSheet> HuLiList { get { return (List<PatientNursingSheet>)GetValue("HuLiList"); } set { SetValue(value, "HuLiList"); } }
        /// <summary>
        /// The selected row in the record list; the form shows a copy of it, built by `ShowInfo`.
        /// </summary>
        public PatientNursingSheet SelectedHuLi
        {
            get { return (PatientNursingSheet)GetValue("SelectedHuLi"); } set
            {
                SetValue(value, "SelectedHuLi");
                // While editing, changing the list selection leaves the form alone, so unsaved
                // input is not overwritten.
                if (value != null && !IsEdit)
                {
                    ShowInfo(value);
                }
            }
        }

        public Dictionary<object, object> HuLiLevelList { get { return (Dictionary<object, object>)GetValue("HuLiLevelList"); } set { SetValue(value, "HuLiLevelList"); } }
        public Dictionary<string, string> SensesList { get { return (Dictionary<string, string>)GetValue("SensesList"); } set { SetValue(value, "SensesList"); } }
        public Dictionary<string, string> SkinStatusMap { get { return (Dictionary<string, string>)GetValue("SkinStatusMap"); } set { SetValue(value, "SkinStatusMap"); } }
        public Dictionary<string, string> TiWeiList { get { return (Dictionary<string, string>)GetValue("TiWeiList"); } set { SetValue(value, "TiWeiList"); } }
        public Dictionary<object, object> DietMap { get { return (Dictionary<object, object>)GetValue("DietMap"); } set { SetValue(value, "DietMap"); } }
        public Dictionary<object, object> DaoGuanHuLiMap { get { return (Dictionary<object, object>)GetValue("DaoGuanHuLiMap"); } set { SetValue(value, "DaoGuanHuLiMap"); } }
        public Dictionary<object, object> BasicNursingMap { get { return (Dictionary<object, object>)GetValue("BasicNursingMap"); } set { SetValue(value, "BasicNursingMap"); } }
        /// <summary>
        /// The record whose edit is in progress: a fresh record with Id 0 for an add, or the list
        /// item itself for an edit. Cancel and save read its Id.
        /// </summary>
        PatientNursingSheet editingInfo;
        public PatientNursingSheet EditingInfo { get { return editingInfo; } private set { editingInfo = value; } }
        public bool IsEdit { get { return GetBool("IsEdit"); } set { SetValue(value, "IsEdit"); } }
        public ReportHelper Report { get; set; }
        public ReportHelper CaldaBexReport { get; set; }
        public int ReportIndexFrom { get; set; }
        /// <summary>
        /// Value 0 previews the full sheet into `Report`; value 1 previews a resume print into
        /// `CaldaBexReport`. Every write, even of the same value, calls `PreviewPrinter`.
        /// </summary>
        public int ReportIndex { get { return GetInt("ReportIndex"); } set { SetValue(value, "ReportIndex"); PreviewPrinter(); } }
        public HuLiTemplateMgrFragmentVM TemplateVM { get { return (HuLiTemplateMgrFragmentVM)GetValue("TemplateVM"); } set { SetValue(value, "TemplateVM"); } }
        /// <summary>
        /// Stores the paper choice, adjusts the layout, forces a preview rebuild and persists the
        /// choice through `SetIs16KConfig`.
        /// </summary>
        public bool PrintPaperSize16K
        {
            get { return GetBool("PrintPaperSize16K"); }
            set
            {
                SetValue(value, "PrintPaperSize16K");
                // Layout values are only adjusted for the module's default template. 16K paper
                // gets 15 rows per page and other paper 17; the wrap width stays 18.5.
                if (DefaultTemplateId.Equals(TemplateId))
                {
                    if (value)
                    {
                        Width = 18.5;
                        Lines = 15;
                    }
                    else
                    {
                        Width = 18.5;
                        Lines = 17;
                    }
                }
                // A nonzero `ReportIndexFrom` followed by `ReportIndex = 0` forces
                // `PreviewPrinter` to rebuild the full sheet with the new template suffix and row
                // count.
                ReportIndexFrom = 2;
                ReportIndex = 0;
                SetIs16KConfig(value);
            }
        }
        public string PrintDomainString { get; set; }
        /// <summary>
        /// Static, so it is shared by every instance; each `Init` overwrites it.
        /// </summary>
        public static string DefaultTemplateId = "";
        public string TemplateId { get; set; }
        public double Width { get; set; } = 18.5;
        public int Lines { get; set; } = 17;
        /// <summary>
        /// Row on the full sheet that the last resume preview was built from. `int.MinValue` means
        /// no resume preview is current.
        /// </summary>
        public int PreCaldaBexIndex { get; set; } = int.MinValue;
        public string CaldaBexTitle { get { return GetString("CaldaBexTitle"); } set { SetValue(value, "CaldaBexTitle"); } }
        public ICommand CommandPage { get { return (ICommand)GetValue("CommandPage"); } set { SetValue(value, "CommandPage"); } }
        public Dictionary<object, object> UserMap { get { return (Dictionary<object, object>)GetValue("UserMap"); } set { SetValue(value, "UserMap"); } }
        public PatientNursingSheetModel HuLiInfo { get { return (PatientNursingSheetModel)GetValue("HuLiInfo"); } set { SetValue(value, "HuLiInfo"); } }

        public DateTime? HuLiDate { get { return (DateTime?)GetValue("HuLiDate"); } set { SetValue(value, "HuLiDate"); } }
        /// <summary>
        /// Reads and writes the "HighestBP" slot rather than one named after the property.
        /// </summary>
        public string DiastolicBP { get { return GetString("HighestBP"); } set { SetValue(value, "HighestBP"); } }
        public string SystolicBP { get { return GetString("SystolicBP"); } set { SetValue(value, "SystolicBP"); } }
        /// <summary>
        /// Summary-row flag edited on the form; it is copied to `IsHuiZong` on save and printed in
        /// the 是否汇总 column.
        /// </summary>
        public bool IsHuiZongLine
        {
            get { return GetBool("IsHuiZongLine"); }
            set { SetValue(value, "IsHuiZongLine"); }
        }
        #region 初始化
        /// <summary>
        /// Entry point for the page. It must run before the commands are used, because it sets the
        /// patient, templates, lookup dictionaries and first data page.
        /// </summary>
        public async void Init(PatientModel patientInfo)
        {
            // Waits for the local cache, since every `LoadBaseDict` and user query below reads
            // from it.
            await HisLocalCacheUtil.WaitCacheLoaded();
            //初始化 UI 打印模板
            DefaultTemplateId = HisModule.HisReport(ModuleId, HisEmrReport.PatientHuLiRecordPrint);
            TemplateId = DefaultTemplateId;
            // The patient must be set before the paper-size write just below, because that setter
            // runs `PreviewPrinter`, which reads `PatientInfo` and `PatientId`.
            PatientInfo = patientInfo;
            PatientId = patientInfo.Id;
            // 获取默认打印纸配置
            PrintPaperSize16K = GetIs16kConfig();

            string p = HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_100112);
            if (!string.IsNullOrEmpty(p))
            {
                var vals = p.Split(';');
                if (vals.Length >= 2)
                {
                    TemplateId = vals[0];
                    Width = double.Parse(vals[1]);
                    if (vals.Length >= 3)
                    {
                        Lines = int.Parse(vals[2]);
                    }
                }
                else
                {
                    WdWinUtils.Alert("用药流水单打印参数设置错误：" + p, "启动用药批次打印服务失败");
                }
            }

            // A "无" entry with an empty Id is put first in the level, consciousness and posture
            // lists, so "none" can be chosen in the form.
            var defDict = new CachedBaseDict { Id = "", Name = "无" };

            var list = HisLocalCacheUtil.LoadBaseDict("ListPatientHuLiLevel");
            list?.Insert(0, defDict);
            // If the cache returns null, a one-entry fallback keyed by a single space keeps the
            // binding non-null.
            HuLiLevelList = list?.ToDictionary<CachedBaseDict, object, object>(k => k.Id, v => v.Name) ?? new Dictionary<object, object>{
                {" ","无" }
            };

            var listSenses = HisLocalCacheUtil.LoadBaseDict("ListConsciousnessLevelRecord");
            listSenses?.Insert(0, defDict);
            SensesList = listSenses?.ToDictionary(k => k.Id, v => v.Name) ?? new Dictionary<string, string>{
                {" ","无" }
            }; 

            var SkinStatusList = HisLocalCacheUtil.LoadBaseDict("ListPressureSkinStatusRecord");
            // Skin, diet, catheter and basic-nursing maps are sorted by Id and get no "无" entry.
            SkinStatusMap = SkinStatusList?.OrderBy(s => s.Id)?.ToDictionary(d => d.Id, v => v.Name);

            var listTiWei = HisLocalCacheUtil.LoadBaseDict("ListConsciousnessMonitorRecord");
            listTiWei?.Insert(0, defDict);
            TiWeiList = listTiWei?.ToDictionary(k => k.Id, v => v.Name) ?? new Dictionary<string, string>{
                {" ","无" }
            }; 

            var listDiet = HisLocalCacheUtil.LoadBaseDict("ListPatientDiet").OrderBy(d => d.Id).ToList();
            DietMap = listDiet?.ToDictionary<CachedBaseDict, object, object>(k => k.Id, v => v.Name);

            var listDaoGuanHuLi = HisLocalCacheUtil.LoadBaseDict("ListCathetherizationRecord").OrderBy(d => d.Id).ToList();
            DaoGuanHuLiMap = listDaoGuanHuLi?.ToDictionary<CachedBaseDict, object, object>(k => k.Id, v => v.Name);

            var listBasicNursing = HisLocalCacheUtil.LoadBaseDict("ListBasicNursingRecord").OrderBy(d => d.Id).ToList();
            BasicNursingMap = listBasicNursing?.ToDictionary<CachedBaseDict, object, object>(k => k.Id, v => v.Name);

            //体温上记体温指标
            string tiReportTypes = "0";
            // `Skip(1)` drops the "无" entry inserted above, so only real dictionary items reach
            // the print domain. The final string is "0" followed by six ';'-separated segments,
            // one per dictionary.
            tiReportTypes += ";" + ListToString(listSenses?.Skip(1), "MB_动态记录");
            tiReportTypes += ";" + ListToString(listTiWei?.Skip(1), "MB_体温表体征记录");
            tiReportTypes += ";" + ListToString(listDiet, "MB_饮食");
            tiReportTypes += ";" + ListToString(SkinStatusList, "MB_皮肤状况");
            tiReportTypes += ";" + ListToString(listDaoGuanHuLi, "MB_导管");
            tiReportTypes += ";" + ListToString(listBasicNursing, "MB_基础护理");
            // Sent to the report as the "打印数据" parameter on every preview.
            PrintDomainString = tiReportTypes;

            // The template manager exchanges content with the form through these two callbacks
            // instead of a page refresh.
            TemplateVM = new HuLiTemplateMgrFragmentVM();
            TemplateVM.OnSelectedTemplateContent = (template, content) =>
            {
                if (HuLiInfo != null)//页面不强制刷新，只刷新数据到json中
                    HuLiInfo.Content = content;
            };
            // Supplies the current form content when a template is saved as new; null when no
            // record is shown.
            TemplateVM.OnGetSaveAsContent = () =>
              {
                  return HuLiInfo?.Content;
              };

            TemplateVM.InitMenu(HisReport.PatientHuLiRecordPrint);

            var userlist = LocalCachedQuery<CachedUser>.New().QueryAllTalbe();
            // Keys are user Ids converted to strings.
            UserMap = userlist?.ToDictionary<CachedUser, object, object>(u => u.Id.ToString(), k => k.Name);

            // Loads the first page. `HuLiInfo` is still null here, so the first record of the page
            // is selected.
            LoadData(null, 0);
        }
        #endregion

        /// <summary>
        /// Loads one page and restores the selection. An index of -1 means the current `PageIndex`.
        /// An id of 0 selects the last row of the page; any other id is not used in the lookup.
        /// </summary>
        private async void LoadData(long? id = null, int index = -1)
        {
            if (index == -1) index = PageIndex;
            try
            {
                // Filter values match what `SaveInfo` writes: this patient and Type 1.
                var ret = await PatientNursingSheetApi.ListByPage(
                             new System.Collections.Generic.Dictionary<string, object> {
                                 { "Patient.Id",PatientId },
                                 { "Type",1  },
                             }, PageSize, index);
                // Page state is updated only after the call succeeds; on failure the old page and
                // list stay in place.
                PageIndex = index;
                PageTotal = ret.Total;

                HuLiList = ret.DataList;
                if (HuLiList?.Count > 0)
                {
                    // The selection is kept on the record currently shown, matched by
                    // `HuLiInfo.Id`. After editing record 42, `HuLiInfo.Id` is 42 and that row is
                    // reselected.
                    var cur = HuLiInfo != null ? HuLiList.Find(h => h.Id == HuLiInfo.Id) : null;
                    // After adding a record, `HuLiInfo.Id` is still 0, so nothing matches; the id
                    // argument 0 then picks the last row of the page.
                    if (id == 0) cur = HuLiList[HuLiList.Count - 1];
                    // Falls back to the first row when no match and no id of 0 apply.
                    cur = cur ?? HuLiList[0];
                    SelectedHuLi = cur;
                }
            }
            catch (Exception ex)
            {
                ShowErrorMsg("输液单数据出错：" + ex.Message, IconType.Error);
            }
        }

        private void OnRefreshCommand(object obj)
        {
            LoadData(null, 0);
        }
        private void ShowInfo(PatientNursingSheet info)
        {
            // The JSON round trip builds a separate `PatientNursingSheetModel`, so typing in the
            // form does not change the list item until save and reload.
            HuLiInfo = JsonConvert.DeserializeObject<PatientNursingSheetModel>(JsonConvert.SerializeObject(info));
            SystolicBP = "";
            DiastolicBP = "";
            // "120/80" gives systolic "120" and diastolic "80". Text without '/' leaves both
            // empty, and parts after a second '/' are ignored.
            if (!string.IsNullOrEmpty(info.Bp))
            {
                var bpStr = info.Bp;
                if (bpStr.Contains("/"))
                {
                    var bps = bpStr.Split('/');
                    SystolicBP = bps[0];
                    DiastolicBP = bps[1];
                }
            }
            HuLiDate = info.NursingDate;
            IsHuiZongLine = info.IsHuiZong ?? false;
        }

        #region 命令
        private void OnAddCommand(object obj)
        {
            // Only one record can be open at a time; adding is refused while any edit is open.
            if (IsEdit)
            {
                this.ShowMessage("当前正在编辑中，请先保存或取消此条记录。", IconType.Warning);
                return;
            }
            HuLiDate = DateTime.Now;
            DiastolicBP = "";
            SystolicBP = "";
            // Id 0 marks a new record: cancel then only leaves edit mode, and save sends Id 0.
            EditingInfo = new PatientNursingSheet
            {
                Id = 0,
            };
            HuLiInfo = new PatientNursingSheetModel();
            IsEdit = true;
            IsHuiZongLine = false;
        }
        private void OnEditCommand(object obj)
        {
            // Edit is refused for a signed record unless `CanEdit` allows it, and also while
            // another edit is open.
            if (SelectedHuLi == null) return;
            if (SelectedHuLi.SignUserId != null && !CanEdit(SelectedHuLi))
            {
                ShowErrorMsg("已签字的不能编辑，如需编辑请先撤销签字。", IconType.Error);
                return;
            }
            if (IsEdit)
            {
                this.ShowMessage("当前正在编辑中，无法进行此操作。", IconType.Warning);
                return;
            }
            // Reloads the form only when a different record is picked, so re-entering edit on the
            // same record keeps the form as it is.
            if (SelectedHuLi != EditingInfo)
            {
                ShowInfo(SelectedHuLi);
                EditingInfo = SelectedHuLi;
            }
            IsEdit = true;
        }
        private void OnCancelCommand(object obj)
        {
            // A new record has nothing to restore, so the form keeps its typed values until the
            // next selection refresh.
            if (EditingInfo.Id == 0)
            {
                IsEdit = false;
                return;
            }
            // Discards changes by rebuilding the form copy from the unchanged list item.
            ShowInfo(EditingInfo);
            IsEdit = false;
        }
        private async void OnSaveCommand(object obj)
        {
            if (!IsEdit) return;
            // `SaveInfo` needs `HuLiDate` to have a value and `HuLiInfo` to be set, which add,
            // edit and selection all ensure.
            SaveInfo();
            // Id 0 creates a record; an existing Id updates that record.
            HuLiInfo.Id = EditingInfo.Id;
            try
            {
                await PatientNursingSheetApi.Save(HuLiInfo);
                // Edit mode ends before the reload, so the `SelectedHuLi` setter in `LoadData`
                // refreshes the form.
                IsEdit = false;
                this.ShowMessage("保存成功", IconType.Info);
                // Runs only after a successful save; its own failures are reported separately and
                // do not undo the save.
                SyncToTiWen(HuLiInfo);
                // An Id of 0 for a new record makes `LoadData` select the last row of the current
                // page.
                LoadData(EditingInfo.Id);
            }
            catch (Exception ex)
            {
                ShowErrorMsg("保存数据出错：" + ex.Message, IconType.Error);
            }
        }

        /// <summary>
        /// Copies vital signs from a saved record into a temperature-chart entry for the record's
        /// day since admission.
        /// </summary>
        private void SyncToTiWen(PatientNursingSheet record)
        {
            try
            {
                // 将护理记录同步到体温单
                var testDate = record.NursingDate;
                // Days are counted by calendar date. For an admission on the 1st at 08:00 and a
                // record on the 3rd at 07:00, the record lands on day 3. Records dated before the
                // admission day are skipped.
                var days = (testDate.Date - PatientInfo.RuYuanDate.Date).Days + 1;
                if (days <= 0) return;

                // 出院日期检查
                var leaveDate = PatientInfo.ChuYuanDate.ToString();
                // Records timed after the discharge moment are not synced. The discharge value is
                // rendered to text and parsed back.
                if (!string.IsNullOrEmpty(leaveDate))
                {
                    var outDate = DateTime.Parse(leaveDate);
                    if (testDate > outDate)
                    {
                        return;
                    }
                }

                // Diet holds comma-separated dictionary Ids, which are turned into names joined by
                // '；'. With `DietMap` {1: A, 3: B}, "1,3" gives "A；B"; Ids missing from the map
                // are dropped.
                string dietStr = "";
                if (record.Diet != null && !string.IsNullOrEmpty(record.Diet))
                {
                    var dietIds = record.Diet.ToString().Split(',');
                    foreach (var dietId in dietIds)
                    {
                        if (string.IsNullOrEmpty(dietId)) continue;

                        if (DietMap.ContainsKey(dietId))
                        {
                            dietStr += DietMap[dietId]?.ToString() + "；";
                        }
                    }
                }
                // Removes the trailing '；' added after the last name.
                dietStr = !string.IsNullOrEmpty(dietStr) ? dietStr.Substring(0, dietStr.Length - 1) : "";

                // Heart rate is stored as text; a non-numeric value becomes null instead of
                // failing the sync.
                var r = new PatientBtModel
                {
                    Bt = record.Bt,
                    Pulse = record.Pulse,
                    Br = record.Br,
                    Bp = record.Bp,
                    Hr = long.TryParse(record.Hr, out long hr) ? hr : null,
                    Drink = dietStr,
                    Intake = record.Intake != null ? record.Intake.ToString() : null,
                    Output = record.Output,
                    PatientId = PatientId,
                    TestDate = testDate,
                    Days = days,
                };
                SanCeSheetFgmVM.SyncFromHuLiRecord(testDate, r);
            }
            catch (Exception ex)
            {
                ShowErrorMsg("同步到体温单失败: " + ex.Message, IconType.Error);
            }
        }

        /// <summary>
        /// Deletes the selected record after these checks in order: not signed, not the record
        /// being edited, current user is its recorder, and user confirmation.
        /// </summary>
        private async void OnDeleteCommand(object obj)
        {
            if (SelectedHuLi != null)
            {
                if (SelectedHuLi.SignUserId != null)
                {
                    ShowErrorMsg("系统检测到此条记录已签字，如需操作请先取消签字再进行此操作。", IconType.Error);
                    return;
                }
                if (IsEdit && SelectedHuLi == EditingInfo)
                {
                    ShowErrorMsg("当前正在编辑中，请先保存或取消此条记录。", IconType.Error);
                    return;
                }
                if (his.UserId != SelectedHuLi.UserId)
                {
                    ShowErrorMsg("请使用【记录人】登录后再进行此操作。", IconType.Error);
                    return;
                }
                if (WdWinUtils.AskYesNo("提示：确定要删除此条护理记录吗？", "删除护理记录") == System.Windows.MessageBoxResult.Yes)
                {
                    try
                    {
                        await PatientNursingSheetAutoApi.Delete(SelectedHuLi.Id);
                    }
                    catch (Exception ex)
                    {
                        ShowErrorMsg("删除失败：" + ex.Message, IconType.Error);
                        return;
                    }
                    // Clears the edit target, then reloads the current page. No selection matches
                    // the deleted record, so the first row is selected.
                    EditingInfo = null;
                    LoadData();
                }
            }
        }

        /// <summary>
        /// Toggles the signature: the second argument is true when the record is already signed,
        /// which asks the API to remove the signature.
        /// </summary>
        private async void OnQianZiCommand(object obj)
        {
            if (SelectedHuLi != null)
            {
                if (IsEdit && SelectedHuLi == EditingInfo)
                {
                    ShowErrorMsg("当前正在编辑中，请先保存或取消此条记录。", IconType.Error);
                    return;
                }
                if (SelectedHuLi.SignUserId != null)
                {
                    // Any user may sign an unsigned record. Removing a signature needs the signer,
                    // or, when `EmrAllowHuShiZhangQianZi` is "1", a user whose post name contains
                    // "主任".
                    if (his.UserId != SelectedHuLi.SignUserId && 
                        !("1".Equals(EmrSystem.EmrAllowHuShiZhangQianZi) && his.PostName.Contains("主任")))
                    {
                        ShowErrorMsg("请使用【签字人】登录后再进行此操作。", IconType.Error);
                        return;
                    }
                }
                try
                {
                    await PatientNursingSheetApi.Sign(SelectedHuLi.Id, SelectedHuLi.SignUserId != null);
                    // The shown record is reselected by its Id after the reload, so the form shows
                    // the new signature state.
                    LoadData(SelectedHuLi.Id);
                }
                catch (Exception ex)
                {
                    ShowErrorMsg("签字失败：" + ex.Message, IconType.Error);
                }
            }
        }

        /// <summary>
        /// Paging command; only an int page index is acted on.
        /// </summary>
        private void OnCommandPage(object obj)
        {
            if (obj is int)
            {
                LoadData(null, (int)obj);
            }
        }

        /// <summary>
        /// Copies form fields into `HuLiInfo` before saving and stamps the current user, hospital
        /// and time.
        /// </summary>
        private void SaveInfo()
        {
            HuLiInfo.Type = 1;//表侧护理
            HuLiInfo.PatientId = PatientId;
            HuLiInfo.NursingDate = HuLiDate.Value;
            // Blood pressure is stored as "systolic/diastolic" only when both parts are filled;
            // otherwise it is cleared.
            if (!string.IsNullOrEmpty(DiastolicBP) && !string.IsNullOrEmpty(SystolicBP))
            {
                HuLiInfo.Bp = SystolicBP + "/" + DiastolicBP;
            }
            else
            {
                HuLiInfo.Bp = "";
            }
            HuLiInfo.OpDate = DateTime.Now;
            HuLiInfo.UserId = his.UserId;
            HuLiInfo.UserName = his.UserName;
            HuLiInfo.HospCode = his.HospitalCode;
            HuLiInfo.IsHuiZong = IsHuiZongLine;
            // Null content is saved as an empty string.
            HuLiInfo.Content = HuLiInfo.Content??"";
        }
        #endregion
 
        #region 数据打印
         /// <summary>
         /// Rebuilds the print preview from all type-1 records of the patient, fetched fresh rather
         /// than from the current list page.
         /// </summary>
         public async void PreviewPrinter()
        {
            //防止重复刷新打印纸面
            if (ReportIndexFrom == 0 && ReportIndex == 0) return;
            //打印选项置为指定值“全部”
            ReportIndexFrom = 0;
            // A resume preview is skipped when the row picked on the full sheet has not changed
            // since the last resume build; PreCaldaBexIndex starts at int.MinValue, and a full
            // build resets it, so the first resume after either always builds.
            if (PreCaldaBexIndex == Report.SelRowNo() && ReportIndex == 1) return;//同一个续打选项也不重复刷新
            // The full sheet goes into Report and the resume sheet into CaldaBexReport, while the
            // resume row is always read from Report.SelRowNo(), the row chosen on the full sheet.
            var report = this.ReportIndex == 1 ? CaldaBexReport : Report;
            // A 16K paper choice appends "_16K" to the template Id, so "T1" loads "T1_16K".
            string tId = TemplateId;
            if (PrintPaperSize16K)
            {
                tId += "_16K";
            } 
            report.TemplateId = tId;
            report.LoadTemplate();

            try
            {
            // 拼接 bc 诊断
            var dict = HisLocalCacheUtil.LoadBaseDict("ListDiagnoseEdge").ToDictionary(s => s.Id, s => s.Name);
            string bcContent = await BuildZhenDuan();
            var operateRecs = await PatientSurgeryRecApi.List(PatientId);
            string zhuFCZBL = "";
            // Lists operations one per line, numbered from 1 as "1、name".
            for (int i=0;i< operateRecs?.Count; i++)
            {
                var opRec = operateRecs[i];
                zhuFCZBL += string.Format("{0}、{1}\n", i + 1, opRec.Name);
            }

            //是否表侧签字
            bool isHuShiZhangSign = "1".Equals(HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_100005));
            // When the parameter just above is "1", unsigned rows print the recorder's name in the
            // signature column.
            var records = await PatientNursingSheetApi.List(PatientId, 1);
            DataTable dt = CreatePrintRecordTable();
            int rowIndex = 0;
            foreach (var record in records)
            {
                // Each record is copied into a print model, so the flags and content changed here
                // do not touch the fetched records.
                var hl = JsonConvert.DeserializeObject<PatientNursingSheetModel>(JsonConvert.SerializeObject(record));
                if (isHuShiZhangSign && string.IsNullOrEmpty(hl.SignUserName))
                {
                    hl.SignUserName = hl.UserName;
                }

                hl.IsNewLine = false;
                hl.IsNewQz = false;
                hl.IsNewDate = false;
                hl.Content = InitContent(hl.Content);
                // `rowIndex` adds up the rows produced so far, since one record can take several
                // rows, and page breaks in `AddPrintTableRecord` depend on it.
                rowIndex += AddPrintTableRecord(dt,hl,rowIndex);
            }

            int? ageDay = PatientInfo.AgeDay;
            int? ageMonth = PatientInfo.AgeMonth;
            int age = PatientInfo.Age;
            report.SetReportParam("医院名称", his.HospitalName);
            report.SetReportParam("入院日期", PatientInfo.RuYuanDate);
            report.SetReportParam("科室名称", PatientInfo.DeptName);
            report.SetReportParam("病人姓名", PatientInfo.Name);
            // The sex code is looked up in the dictionary loaded from "ListDiagnoseEdge" above.
            report.SetReportParam("病人性别", dict?[PatientInfo.Sex]);
            // Age prints in years when positive, else months, else days; age 0 with 3 months
            // prints "3月".
            report.SetReportParam("病人年龄", age > 0 ? $"{age}岁" : (ageMonth > 0 ? $"{ageMonth}月" : $"{ageDay}天"));
            report.SetReportParam("床位号", PatientInfo.BedCode);
            report.SetReportParam("病案号", PatientInfo.ZyCode);
            report.SetReportParam("病情及诊断", bcContent);
            report.SetReportParam("主要手术及操作", zhuFCZBL);
            report.SetReportParam("过敏药物", PatientInfo.AllergyMedicine);
            report.SetReportParam("打印数据", PrintDomainString);
            report.SetReportParam("是否打印选项", "否");
            report.SetReportParam("是否续打", "否");
            report.SetReportParam("打印选项", "0");
            report.SetReportParam("续打行数", Lines.ToString());
            report.SetReportParam("是否前面隐藏", "");
            report.SetReportParam("是否后面隐藏", "否");
            report.SetReportParam("租号", PatientInfo.RuYuanDate);
            //续打
            if (ReportIndex == 1)
            {
                // The resume starts at the row selected on the full-sheet `Report`. `pageInLevel`
                // is that row's 1-based place on its page: with row 20 and 17 lines per page it is
                // 4.
                int caldaBexPageNo = HuLiUtil.GetPageNo(Report.SelRowNo(), Lines);
                var pageInLevel = Report.SelRowNo() % Lines + 1;
                report.SetReportParam("是否打印选项", "否");
                report.SetReportParam("是否续打", "否");
                report.SetReportParam("打印选项", Report.SelRowNo().ToString());
                report.SetReportParam("续打行数", Lines.ToString());
                report.SetReportParam("是否前面隐藏", caldaBexPageNo.ToString());
                // The table is cut down by `HuLiUtil.BuildCaldabexData` for the chosen row and
                // page length before filling.
                dt = HuLiUtil.BuildCaldabexData(dt, Lines, Report.SelRowNo());
                // The caption shows `caldaBexPageNo + 1` and the row-in-page, for example "续打-x-4"
                // for row 20 at 17 lines.
                CaldaBexTitle = $"续打-{caldaBexPageNo + 1}-{pageInLevel}";
            }

            report.FillData(dt);

            // Records the row a resume was built from, so the guard above skips an identical
            // resume. A full build resets it, so the next resume always rebuilds.
            PreCaldaBexIndex = report == CaldaBexReport ? Report.SelRowNo() : int.MinValue;
            }
            catch (Exception ex)
            {
                ShowErrorMsg("打印预览出错：" + ex.Message, IconType.Error);
            }
        }
        /// <summary>
        /// Builds the print table; the report reads its columns by these names, so renaming one
        /// here breaks the template binding.
        /// </summary>
        private DataTable CreatePrintRecordTable()
        {
            var dt = new DataTable();
            string[] fields = "护理日期,记录时间,护理等级,记录时间2,体温,脉搏,呼吸,血压,血氧饱和度,神志,饮食情况,吸氧,皮肤,入量项,入量,常规,出量,尿量_渗出_尿,大便_引流,痰液,颜色,补充,备注,心率,导管情况,签字,出量项,病情观察,BingQing,是否汇总,是否合并_是_否,是否签字_是_否,是否换日_是_否,血糖".Split(',');
            fields.ToList().ForEach(f => dt.Columns.Add(f));
            return dt;
        }
        /// <summary>
        /// Adds one record to the print table and returns how many rows it took. Observation text
        /// is wrapped to `Width`, one piece per row, and the extra pieces become continuation rows
        /// added through a recursive call with `newLine` true. `Lines` is the page length in rows
        /// and must be positive.
        /// </summary>
        private int AddPrintTableRecord(DataTable data, PatientNursingSheetModel hl, int rowIndex, bool newLine = false)
        {
            var row = data.NewRow();
            // Rows without a date leave the date and time cells empty; the time is split into hour
            // ("HH") and minute ("mm") cells.
            if (hl.NursingDate != DateTime.MinValue)
            {
                row["护理日期"] = hl.NursingDate;
                row["记录时间"] = hl.NursingDate.ToString("HH");
                row["记录时间2"] = hl.NursingDate.ToString("mm");
            }
            row["护理等级"] = hl.NursingLevel;
            row["体温"] = hl.Bt;
            row["脉搏"] = hl.Pulse;
            row["呼吸"] = hl.Br;
            row["血压"] = hl.Bp;
            row["血氧饱和度"] = hl.Spo2;
            row["神志"] = hl.Awareness;
            row["饮食情况"] = hl.Diet;
            row["吸氧"] = hl.XiYang;
            row["皮肤"] = hl.PiFu;
            row["入量项"] = hl.IntakeName;
            row["入量"] = hl.Intake;
            row["常规"] = hl.Output;
            row["出量项"] = hl.OutputName;
            row["颜色"] = hl.OutputColor;
            row["尿量_渗出_尿"] = hl.GdTendNum;
            row["补充"] = hl.Remark;
            row["心率"] = hl.Hr;
            row["导管情况"] = hl.CatheterStatus;
            row["签字"] = hl.SignUserName;
            row["BingQing"] = hl.BingQing;
            row["是否汇总"] = hl.IsHuiZong;
            row["是否合并_是_否"] = hl.IsNewLine;
            row["是否签字_是_否"] = hl.IsNewQz ? "是" : "否";
            row["是否换日_是_否"] = hl.IsNewDate;
            row["血糖"] = hl.Bg;

            data.Rows.Add(row);
            // Continuation rows already hold one wrapped piece, so they are stored as is and count
            // as one row.
            if (newLine)
            {
                row["病情观察"] = hl.Content;
                return 1;
            }            
            // Text is split on line breaks, '\r' is removed, and each line is wrapped by width;
            // blank text still yields one empty row.
            string[] s = HuLiUtil.PreBuildContent(hl.Content).Split('\n');
            
            List<string> blackTitle = new List<string>();
            foreach (string str in s)
            {
                blackTitle.AddRange(HuLiUtil.SplitString(str.Replace("\r", ""), Width));
            }
            if (blackTitle.Count == 0)
            {
                row["病情观察"] = "";
                return 1;
            }
            row["病情观察"] = blackTitle[0];
            // The signature is kept aside because a wrapped record prints it on the last of its
            // rows, not the first.
            string qz =  row["签字"]?.ToString();//虽然实现的多行合并，但签字不需要合并
            DateTime rq = !string.IsNullOrEmpty(row["护理日期"].ToString()) ? DateTime.Parse(row["护理日期"].ToString()) : DateTime.MinValue;
            string level = row["护理等级"]?.ToString();
            if (blackTitle.Count > 1) row["签字"] = "";
            // If the record's first row is the last row of a page, the signature stays there with
            // the flag "是", so that page shows the signature.
            if (blackTitle.Count > 1 && (rowIndex + 1) % Lines == 0)
            {
                row["签字"] = qz;
                row["是否签字_是_否"] = "是";
            }
            for (int i = 1; i < blackTitle.Count; i++)
            {
                var newRowIndex = rowIndex + i;
                var line = new PatientNursingSheetModel { Content = blackTitle[i], IsHuiZong = hl.IsHuiZong };
                line.IsNewLine = true;
                line.IsNewQz = false;
                line.IsNewDate = false;
                // Worked case with `Lines` 17 and `rowIndex` 15 over 4 pieces, rows 15 to 18: row
                // 15 loses the signature, row 16 ends a page and gets it with `IsNewQz`, and row
                // 17 starts a page and repeats date and level.
                if ((newRowIndex + 1) % Lines == 0)
                {
                    line.SignUserName = qz;
                    line.IsNewQz = true;
                }
                if ((newRowIndex + 1) % Lines == 1 )//是否换日_是_否
                {
                    line.NursingDate = rq;
                    line.NursingLevel = level;
                    line.IsNewDate = true;
                }
                // The final piece, row 18 in that case, always carries the signature, with
                // `IsNewQz` false.
                if (i == blackTitle.Count-1)
                {
                    line.SignUserName = qz;
                    line.IsNewQz = false;
                }
                AddPrintTableRecord(data, line, newRowIndex,true);
            }
            // Returns the piece count, which becomes the offset for the next record's rows.
            return blackTitle.Count;
        }
        #endregion
    }
}
