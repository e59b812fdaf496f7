/*
 * Backs the children's nursing record sheet view: it loads the patient's records through
 * ChildNursingSheetApi, copies the selected one into an editable model, and runs add, edit,
 * cancel, save, sign and delete commands against that API. Editing works as a small state machine:
 * IsEdit stops a new selection from overwriting the form, EditingInfo holds the record being
 * edited, and an Id of "0" marks one not yet saved. Saving also sends the vital signs to the
 * temperature sheet and reloads the list. Printing builds a DataTable in which one record may take
 * several printed lines, and fills either the ordinary report or a continuation report that starts
 * at the row selected in the ordinary one. Init sets the patient, the lookup lists and the
 * template callbacks, then starts the first load.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Controls;
using RenneZa.Api.V2.Emr.Api;
using RenneZa.Api.V2.Emr.Api.Auto;
using RenneZa.Common.Command;
using RenneZa.Common.Constant;
using RenneZa.Common.Extension;
using RenneZa.Emr.Main.Fragments.BingLiSystemSettings;
using RenneZa.Emr.Models.Db;
using RenneZa.Emr.Models.Model;
using RenneZa.His.Common;
using RenneZa.His.Common.HisCache;
using RenneZa.His.Common.Helper;
using EmrSystem = RenneZa.Emr.Main.Constant.EmrSystem;

namespace RenneZa.Emr.Main.Fragments.BingLi
{
    using His = RenneZa.His.Common.His;
    /// <summary>
    ///     儿童护理记录单
    /// </summary>
    public class ChildBLHuLiRecordFgmVM : HuLiBaseFragment
    {
        /// <summary>
        /// Record the form is editing; it is compared by reference with SelectedHuLi to decide
        /// whether the form must be reloaded. A new, unsaved record has Id "0".
        /// </summary>
        private RenneZa.Emr.Models.Db.ChildNursingSheet editingInfo;

        /// <summary>
        /// Ordinary preview report; its selected row also decides where the continuation report
        /// starts.
        /// </summary>
        private ReportHelper report;

        /// <summary>
        /// Continuation report, built when ReportIndex is 1.
        /// </summary>
        private ReportHelper reportCaldaBex;

        /// <summary>
        /// A nonzero value makes the next PreviewPrinter call rebuild even when ReportIndex is 0,
        /// and PreviewPrinter sets it back to 0. A tab switch sets it to 1 and a paper-size change
        /// sets it to 2.
        /// </summary>
        private int reportIndexFrom = 0;

        #region 构建函数

        public ChildBLHuLiRecordFgmVM()
        {
            // Starting layout; Init replaces width and lines through the PrintPaperSize16K setter.
            width = 18;
            lines = 15;
            PreCaldaBexIndex = int.MinValue;
            IsEdit = false;
            Report = ReportHelper.New();
            CaldaBexReport = ReportHelper.New();
            CaldaBexTitle = $"续打单";
            RefreshCommand = new ActionCommand(OnRefreshCommand);
            EditCommand = new ActionCommand(OnEditCommand);
            SaveCommand = new ActionCommand(OnSaveCommand);
            CancelCommand = new ActionCommand(OnCancelCommand);
            AddCommand = new ActionCommand(OnAddCommand);
            QianZiCommand = new ActionCommand(OnQianZiCommand);
            DeleteCommand = new ActionCommand(OnDeleteCommand);
        }
        #endregion

        /// <summary>
        /// Switching to tab 1 sets ReportIndexFrom before ReportIndex, so PreviewPrinter, which the
        /// ReportIndex setter calls, rebuilds the ordinary report instead of returning at its first
        /// guard.
        /// </summary>
        public int TabSelectedIndex
        {
            get { return GetInt(); }
            set
            {
                SetValue(value);
                if (value == 1)
                {
                    ReportIndexFrom = 1;
                    ReportIndex = 0;
                }
            }
        }

        public List<RenneZa.Emr.Models.Db.ChildNursingSheet> HuLiList
        {
            get => (List<RenneZa.Emr.Models.Db.ChildNursingSheet>)GetValue();
            set => SetValue(value);
        }
        public RenneZa.Emr.Models.Db.ChildNursingSheet SelectedHuLi
        {
            get => (RenneZa.Emr.Models.Db.ChildNursingSheet)GetValue();
            set
            {
                SetValue(value);
                // While editing, a new selection is stored but not shown, so unsaved form contents
                // are kept.
                if (value != null && !IsEdit)
                {
                    ShowInfo(value);
                }
            }
        }

        public Dictionary<string, string> HuLiLevelList
        {
            get => (Dictionary<string, string>)GetValue();
            set => SetValue(value);
        }

        public Dictionary<string, string> SensesList
        {
            get => (Dictionary<string, string>)GetValue();
            set => SetValue(value);
        }

        /// <summary>
        /// Fixed code-to-name map for consciousness level; it is not loaded from the dictionary
        /// cache.
        /// </summary>
        public Dictionary<string, string> SensesLevelMap
        {
            get => (Dictionary<string, string>)GetValue();
            set => SetValue(value);
        }

        /// <summary>
        /// Keyed by object and, unlike the other lists, has no placeholder entry; it is null when
        /// the skin dictionary is not cached.
        /// </summary>
        public Dictionary<object, object> SkinStatusMap
        {
            get => (Dictionary<object, object>)GetValue();
            set => SetValue(value);
        }

        public Dictionary<string, string> TiWeiList
        {
            get => (Dictionary<string, string>)GetValue();
            set => SetValue(value);
        }

        public RenneZa.Emr.Models.Db.ChildNursingSheet EditingInfo
        {
            get => editingInfo;
            private set => editingInfo = value;
        }

        /// <summary>
        ///     是否是编辑状态
        /// </summary>
        public bool IsEdit
        {
            get => GetBool();
            set => SetValue(value);
        }

        public ReportHelper Report
        {
            get => report;
            set => report = value;
        }

        public ReportHelper CaldaBexReport
        {
            get => reportCaldaBex;
            set => reportCaldaBex = value;
        }
        public int ReportIndexFrom
        {
            get => reportIndexFrom;
            set => reportIndexFrom = value;
        }

        /// <summary>
        ///     报表预览、续打预览
        /// </summary>
        public int ReportIndex
        {
            get => GetInt();
            set
            {
                SetValue(value);
                PreviewPrinter();
            }
        }

        /// <summary>
        ///     是否使用16k打印纸
        /// </summary>
        public bool PrintPaperSize16K
        {
            get => GetBool();
            set
            {
                SetValue(value);
                // 16K paper gets a wider wrap width (19.5) and fewer lines per page (11);
                // otherwise the values are 18 and 17. Width drives HuLiUtil.SplitString, and Lines
                // drives the page breaks in AddPrintTableRecord.
                if (value)
                {
                    width = 19.5;
                    lines = 11;
                }
                else
                {
                    width = 18;
                    lines = 17;
                }
                // Forces a rebuild of the ordinary preview with the new layout, then passes the
                // choice to SetIs16KConfig, whose counterpart GetIs16kConfig is read by Init.
                ReportIndexFrom = 2;
                ReportIndex = 0;
                SetIs16KConfig(value);
            }
        }

        public HuLiTemplateMgrFragmentVM TemplateVM
        {
            get => (HuLiTemplateMgrFragmentVM)GetValue();
            set => SetValue(value);
        }

        /// <summary>
        /// HTML fragment built from the lookup lists and sent to the report as rpt_Table.
        /// </summary>
        public string PrintDomainString { get => printDomainString; set => printDomainString = value; }

        public double Width { get => width; set => width = value; }
        public int Lines { get => lines; set => lines = value; }
        /// <summary>
        /// Report row last used to build the continuation preview, or int.MinValue after an
        /// ordinary build.
        /// </summary>
        public int PreCaldaBexIndex { get => preCaldaBexIndex; set => preCaldaBexIndex = value; }
        public string CaldaBexTitle { get => GetString(); set => SetValue(value); }
        public bool IsHuiZongLine { get => GetBool(); set => SetValue(value); }
        /// <summary>
        /// Editable copy of the selected record, never the list entry itself.
        /// </summary>
        public ChildNursingSheetModel HuLiInfo { get => (ChildNursingSheetModel)GetValue(); set => SetValue(value); }
        public DateTime? HuLiDate { get => (DateTime?)GetValue(); set => SetValue(value); }
        /// <summary>
        /// The two halves of the blood pressure are edited separately; SaveInfo joins them into Bp
        /// as "systolic/diastolic".
        /// </summary>
        public string DiastolicBP { get => GetString(); set => SetValue(value); }
        public string SystolicBP { get => GetString(); set => SetValue(value); }
        private string printDomainString;
        private double width;
        private int lines;
        private int preCaldaBexIndex;

        /// <summary>
        ///     加载数据
        /// </summary>
        public void Init(PatientModel patientInfo)
        {
            PatientInfo = patientInfo;
            PatientId = patientInfo.Id;
            // Setting this runs the paper-size setter, which picks width and lines and starts a
            // preview build, so PatientInfo and PatientId must already be set.
            PrintPaperSize16K = GetIs16kConfig();
            // Placeholder with an empty Id, inserted as the first entry of the level,
            // consciousness and posture lists; the HTML below skips it with Skip(1).
            var empty = new CachedBaseDict() { Id = "", Name = "--请选择--" };
            List<CachedBaseDict> list = HisLocalCacheUtil.LoadBaseDict(DictCode.NursingLevel);
            list?.Insert(0, empty);
            // When the dictionary is not cached, the view still gets a list holding only the
            // placeholder.
            HuLiLevelList = list?.ToDictionary((CachedBaseDict k) => k.Id, (CachedBaseDict v) => v.Name) ?? new Dictionary<string, string> { { "", "--请选择--" } };
            List<CachedBaseDict> consciousList = HisLocalCacheUtil.LoadBaseDict(DictCode.Conscious);
            consciousList?.Insert(0, empty);
            SensesList = consciousList?.ToDictionary((CachedBaseDict k) => k.Id, (CachedBaseDict v) => v.Name) ?? new Dictionary<string, string> { { "", "--请选择--" } };
            SensesLevelMap = new Dictionary<string, string>
            {
                { "1", "清醒" },
                { "2", "嗜睡" },
                { "3", "意识模糊" },
                { "4", "昏迷" }
            };
            List<CachedBaseDict> skinList = HisLocalCacheUtil.LoadBaseDict(DictCode.SkinStatus);
            // Sorted by Id with no placeholder, so the HTML uses skinList whole.
            SkinStatusMap = skinList?.OrderBy((CachedBaseDict s) => s.Id).ToDictionary((CachedBaseDict k) => (object)k.Id, (CachedBaseDict v) => (object)v.Name);
            List<CachedBaseDict> postureList = HisLocalCacheUtil.LoadBaseDict(DictCode.TiWei);
            postureList?.Insert(0, empty);
            TiWeiList = postureList?.ToDictionary((CachedBaseDict k) => k.Id, (CachedBaseDict v) => v.Name) ?? new Dictionary<string, string> { { "", "--请选择--" } };
            // The printed legend is built from the same lists the view binds to.
            string html = "<table border=\"0\" align=\"center\" style=\"font-size:30px;font-family:仿宋;width:100%\">\n";
            html = html + "    " + ListToString(list.Skip(1), "\n\t\t") + "\n";
            html = html + "    " + ListToString(consciousList.Skip(1), "\n\t\t") + "\n";
            html = html + "    " + ListToString(postureList.Skip(1), "\n\t\t") + "\n";
            html = html + "    " + ListToString(skinList, "\n\t\t") + "\n";
            PrintDomainString = html;
            TemplateVM = new HuLiTemplateMgrFragmentVM();
            // Choosing a template replaces the whole content of the record in the form; nothing
            // happens when no record is loaded.
            TemplateVM.OnSelectedTemplateContent = delegate (DictNursingTmpl template, string content)
            {
                if (HuLiInfo != null)
                {
                    HuLiInfo.Content = content;
                }
            };
            // Save-as takes the content currently in the form.
            TemplateVM.OnGetSaveAsContent = () => HuLiInfo?.Content;
            TemplateVM.InitMenu("2");
            // Runs last because it selects a record, which fills the form through ShowInfo.
            LoadData();
        }

        /// <summary>
        /// Fetches the patient's records and keeps selected the one the form shows, matched by Id,
        /// or else the first. An empty result leaves the selection as it was. Because the method is
        /// async void, errors surface only through the message below.
        /// </summary>
        private async void LoadData()
        {
            try
            {
                HuLiList = await ChildNursingSheetApi.List(His.his.HospitalCode, PatientId);
                if (HuLiList?.Count > 0)
                {
                    var currentHuLi = (dynamic)null;
                    if (HuLiInfo != null)
                    {
                        currentHuLi = HuLiList.Find((h) => h.Id == HuLiInfo.Id);
                    }
                    if (currentHuLi == null)
                    {
                        currentHuLi = HuLiList[0];
                    }
                    // Assigning through the SelectedHuLi setter fills the form unless a record is
                    // being edited.
                    SelectedHuLi = currentHuLi;
                }
            }
            catch (Exception ex)
            {
                ShowErrorMsg("获取记录失败：" + ex.Message);
            }
        }

        private void OnRefreshCommand(object obj)
        {
            LoadData();
        }

        private void ShowInfo(RenneZa.Emr.Models.Db.ChildNursingSheet info)
        {
            // A JSON round trip gives a separate ChildNursingSheetModel, so changes in the form do
            // not touch the list entry until it is saved and reloaded.
            HuLiInfo = JsonConvert.DeserializeObject<ChildNursingSheetModel>(JsonConvert.SerializeObject(info));
            // Each flag string counts as checked when it is non-empty; SaveInfo writes it back as
            // "1" or "".
            HuLiInfo.IsKqBool = info.IsKq != null && !"".Equals(info.IsKq);
            HuLiInfo.IsWhBool = info.IsWh != null && !"".Equals(info.IsWh);
            HuLiInfo.IsXtBool = info.IsXt != null && !"".Equals(info.IsXt);
            HuLiInfo.IsXyBool = info.IsXy != null && !"".Equals(info.IsXy);
            HuLiInfo.IsBsBool = info.IsBs != null && !"".Equals(info.IsBs);
            HuLiInfo.IsGcBool = info.IsGc != null && !"".Equals(info.IsGc);
            HuLiInfo.IsZsBool = info.IsZs != null && !"".Equals(info.IsZs);
            HuLiInfo.IsXsBool = info.IsXs != null && !"".Equals(info.IsXs);
            HuLiInfo.IsXsZcBool = info.IsXsZc != null && !"".Equals(info.IsXsZc);
            SystolicBP = "";
            DiastolicBP = "";
            // For example, "120/80" gives systolic "120" and diastolic "80"; a value without a
            // slash leaves both empty.
            if (!string.IsNullOrEmpty(info.Bp))
            {
                string bp = info.Bp;
                if (bp.Contains("/"))
                {
                    string[] arr = bp.Split('/');
                    SystolicBP = arr[0];
                    DiastolicBP = arr[1];
                }
            }
            HuLiDate = info.NursingDate;
            IsHuiZongLine = info.IsHuiZong == true;
        }

        private void OnAddCommand(object obj)
        {
            // Starts a blank record dated now; Id "0" marks it as unsaved, which OnCancelCommand
            // and the save path rely on.
            if (IsEdit)
            {
                this.ShowMessage("编辑状态，请先保存当前护理记录单！", IconType.Warning);
                return;
            }
            HuLiDate = DateTime.Now;
            DiastolicBP = "";
            SystolicBP = "";
            EditingInfo = new RenneZa.Emr.Models.Db.ChildNursingSheet
            {
                Id = "0"
            };
            HuLiInfo = new ChildNursingSheetModel();
            IsEdit = true;
            IsHuiZongLine = false;
        }

        private void OnEditCommand(object obj)
        {
            // Nothing happens when nothing is selected, or for a signed record that CanEdit
            // rejects; unsigned records pass this check.
            if (SelectedHuLi == null || (!string.IsNullOrEmpty(SelectedHuLi.SignUserId) && !CanEdit(SelectedHuLi)))
            {
                return;
            }
            if (IsEdit)
            {
                this.ShowMessage("编辑状态，请先保存当前护理记录单！", IconType.Warning);
                return;
            }
            // Compared by reference, so the form is reloaded only when a different record object
            // is edited. Records reloaded by LoadData are new objects and so are always shown
            // again.
            if (SelectedHuLi != EditingInfo)
            {
                ShowInfo(SelectedHuLi);
                EditingInfo = SelectedHuLi;
            }
            IsEdit = true;
        }

        private void OnCancelCommand(object obj)
        {
            // An unsaved new record has nothing to restore, so cancel leaves the form in edit
            // mode.
            if ("0".Equals(EditingInfo.Id))
            {
                return;
            }
            // Restores the form from the stored record, dropping unsaved changes.
            ShowInfo(EditingInfo);
            IsEdit = false;
        }

        private async void OnSaveCommand(object obj)
        {
            if (!IsEdit)
            {
                return;
            }
            try
            {
                SaveInfo();
                // New records are sent with Id "0"; edited records keep their own Id.
                HuLiInfo.Id = EditingInfo.Id;
                await ChildNursingSheetApi.Save(HuLiInfo);
                // Reached only after the API call succeeds; a failure keeps edit mode so the user
                // can save again.
                IsEdit = false;
                this.ShowMessage("保存成功", IconType.Success);
                // Sync errors are reported on their own and do not undo the save.
                SyncToTiWen(HuLiInfo);
                LoadData();
            }
            catch (Exception ex)
            {
                ShowErrorMsg("保存护理单失败：" + ex.Message);
            }
        }

        private void SyncToTiWen(RenneZa.Emr.Models.Db.ChildNursingSheet record)
        {
            // Copies the vital signs of a saved record to the temperature sheet for that hospital
            // day.
            try
            {
                DateTime testDate = record.NursingDate;
                // The admission day counts as day 1, by calendar date. For example, admitted on the
                // 3rd with an entry on the 5th gives 2 + 1 = 3, whatever the hours.
                int days = (testDate.Date - PatientInfo.RuYuanDate.Date).Days + 1;
                // Entries dated before admission, or after a recorded discharge, are not synced.
                if (days <= 0)
                {
                    return;
                }
                DateTime? chuYuanDate = PatientInfo.ChuYuanDate;
                if (chuYuanDate.HasValue && testDate > chuYuanDate)
                {
                    return;
                }
                // Values that do not parse as numbers are sent as null instead of failing the
                // sync; Bp is passed as text.
                PatientBtModel ptModel = new PatientBtModel
                {
                    Bt = (float.TryParse(record.Bt, out var bt) ? new float?(bt) : null),
                    Pulse = (long.TryParse(record.Pulse, out var pulse) ? new long?(pulse) : null),
                    Br = (long.TryParse(record.Br, out var br) ? new long?(br) : null),
                    Hr = (long.TryParse(record.Hr, out var hr) ? new long?(hr) : null),
                    Bp = record.Bp,
                    PatientId = PatientId,
                    TestDate = testDate,
                    Days = days
                };
                SanCeSheetFgmVM.SyncFromHuLiRecord(testDate, ptModel);
            }
            catch (Exception ex)
            {
                ShowErrorMsg("同步体温单失败：" + ex.Message);
            }
        }

        private async void OnQianZiCommand(object obj)
        {
            if (SelectedHuLi != null)
            {
                // Signing is refused while the selected record is the one open for editing.
                if (IsEdit && SelectedHuLi == EditingInfo)
                {
                    ShowErrorMsg("编辑状态，请先保存或取消");
                }
                else
                {
                    var param = new Dictionary<string, dynamic>
                    {
                        { "operation", "NursingSheet.Sign" },
                        {
                            "obj",
                            SelectedHuLi.Id
                        }
                    };
                    // A record already signed by someone else may be signed again only when
                    // EmrAllowHuShiZhangQianZi is "1" and the current user's post name contains
                    // 护士长. Unsigned records and the user's own signatures pass.
                    if (!string.IsNullOrEmpty(SelectedHuLi.SignUserId) && !His.his.UserId.ToString().Equals(SelectedHuLi.SignUserId) && (!"1".Equals(EmrSystem.EmrAllowHuShiZhangQianZi) || !His.his.PostName.Contains("护士长")))
                    {
                        ShowErrorMsg("没有足够的权限");
                    }
                    else
                    {
                        try
                        {
                            // The second argument tells the API whether the record already has a
                            // signer; the list is then reloaded to show the result.
                            await ChildNursingSheetApi.Sign(SelectedHuLi.Id, !string.IsNullOrEmpty(SelectedHuLi.SignUserId));
                            LoadData();
                        }
                        catch (Exception ex)
                        {
                            ShowErrorMsg("签字失败：" + ex.Message);
                        }
                    }
                }
            }
        }

        private async void OnDeleteCommand(object obj)
        {
            if (SelectedHuLi != null)
            {
                // Deletion needs, checked in this order: no signer, the record not open for
                // editing, the current user as its creator, and a confirmation.
                if (!string.IsNullOrEmpty(SelectedHuLi.SignUserId))
                {
                    ShowErrorMsg("改记录含有签字信息，不支持删除");
                }
                else if (IsEdit && SelectedHuLi == HuLiInfo)
                {
                    ShowErrorMsg("编辑状态，请先保存或取消");
                }
                else if (!$"{His.his.UserId}".Equals(SelectedHuLi.OpUserId))
                {
                    ShowErrorMsg("此记录不是当前用户创建");
                }
                else if (WdWinUtils.AskYesNo("确定要删除选中护理记录单？", "删除提示") == System.Windows.MessageBoxResult.Yes)
                {
                    try
                    {
                        // The list is reloaded only after the delete succeeds.
                        await ChildNursingSheetAutoApi.Delete(SelectedHuLi.Id, SelectedHuLi.PatientId);
                        LoadData();
                    }
                    catch (Exception ex)
                    {
                        ShowErrorMsg("删除护理单失败：" + ex.Message);
                    }
                }
            }
        }

        /// <summary>
        /// Copies form state into HuLiInfo before the save call. HuLiDate must have a value, and
        /// both OnAddCommand and ShowInfo set one.
        /// </summary>
        private void SaveInfo()
        {
            HuLiInfo.PatientId = $"{PatientId}";
            HuLiInfo.NursingDate = HuLiDate.Value;
            // Blood pressure is stored only when both halves are filled; a single half is dropped
            // and Bp becomes an empty string.
            if (!string.IsNullOrEmpty(DiastolicBP) && !string.IsNullOrEmpty(SystolicBP))
            {
                HuLiInfo.Bp = SystolicBP + "/" + DiastolicBP;
            }
            else
            {
                HuLiInfo.Bp = "";
            }
            HuLiInfo.IsKq = ((!HuLiInfo.IsKqBool) ? "" : "1");
            HuLiInfo.IsWh = ((!HuLiInfo.IsWhBool) ? "" : "1");
            HuLiInfo.IsXt = ((!HuLiInfo.IsXtBool) ? "" : "1");
            HuLiInfo.IsXy = ((!HuLiInfo.IsXyBool) ? "" : "1");
            HuLiInfo.IsBs = ((!HuLiInfo.IsBsBool) ? "" : "1");
            HuLiInfo.IsGc = ((!HuLiInfo.IsGcBool) ? "" : "1");
            HuLiInfo.IsZs = ((!HuLiInfo.IsZsBool) ? "" : "1");
            HuLiInfo.IsXs = ((!HuLiInfo.IsXsBool) ? "" : "1");
            HuLiInfo.IsXsZc = ((!HuLiInfo.IsXsZcBool) ? "" : "1");
            // Stamps the current user and time as the last operator; OpUserId is the value
            // OnDeleteCommand checks.
            HuLiInfo.OpDate = DateTime.Now;
            HuLiInfo.OpUserId = His.his.UserId + "";
            HuLiInfo.OpUserName = His.his.UserName;
            HuLiInfo.HospCode = His.his.HospitalCode;
            HuLiInfo.IsHuiZong = IsHuiZongLine;
        }

        /// <summary>
        /// Rebuilds one of the two previews from a fresh API load, not from HuLiList.
        /// </summary>
        public async void PreviewPrinter()
        {
            // A plain switch back to the ordinary report (ReportIndex 0), with no source forcing
            // it, does nothing and keeps the preview as built.
            if (this.ReportIndexFrom == 0 && this.ReportIndex == 0)
            {
                return;
            }
            // Cleared so that the next plain change is subject to the guard again.
            ReportIndexFrom = 0;
            // The continuation preview is skipped when the selected row is unchanged since the
            // last build. The ordinary report is always rebuilt. PreCaldaBexIndex starts at
            // int.MinValue, so the first continuation preview always builds.
            if (!(PreCaldaBexIndex != Report.SelRowNo() || ReportIndex != 1))
            {
                return;
            }
            ReportHelper selReport = Report;
            if (ReportIndex == 1)
            {
                selReport = CaldaBexReport;
            }
            // The template id comes from the module setting; 16K paper uses a separate template
            // with the P16K suffix.
            string templateId = HisModule.HisReport(ModuleId, "CHild", "");
            if (PrintPaperSize16K)
            {
                templateId += "P16K";
            }
            selReport.TemplateId = templateId;
            selReport.LoadTemplate();
            var sexMap = HisLocalCacheUtil.LoadBaseDict(DictCode.Sex).ToDictionary((CachedBaseDict s) => s.Id, (CachedBaseDict s) => s.Name);
            string zhenDuan = await BuildZhenDuan();
            List<PatientSurgeryRec> surgeryList = await PatientSurgeryRecApi.List(PatientId);
            string jiWang = "";
            // Past surgeries are numbered from 1, one per line, as "1:name\n2:name\n".
            for (int i = 0; i < surgeryList?.Count; i++)
            {
                jiWang += string.Format("{0}:{1}\n", i + 1, surgeryList[i].Name);
            }
            // When system parameter SYS_PA_100005 is "1", unsigned rows print the operator's name
            // in the signature column.
            bool isMergeSignUser = "1".Equals(HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_100005, "", false));
            var list = await ChildNursingSheetApi.List(His.his.HospitalCode, PatientId);
            List<ChildNursingSheetModel> sheets = JsonConvert.DeserializeObject<List<ChildNursingSheetModel>>(JsonConvert.SerializeObject(list));
            DataTable data = CreatePrintRecordTable();
            int rowIndex = 0;
            // rowIndex counts printed lines, not records, because AddPrintTableRecord returns how
            // many lines a record took; the page-break rules depend on this count.
            foreach (ChildNursingSheetModel hl in sheets)
            {
                if (isMergeSignUser && string.IsNullOrEmpty(hl.SignUserName))
                {
                    hl.SignUserName = hl.OpUserName;
                }
                // These flags are reset so that only the extra lines created by
                // AddPrintTableRecord carry the markers.
                hl.IsNewLine = false;
                hl.IsNewQz = false;
                hl.IsNewDate = false;
                hl.Content = InitContent(hl.Content);
                rowIndex += AddPrintTableRecord(data, hl, rowIndex);
            }
            // Header parameters shared by both reports; the continuation branch below overrides
            // some of them.
            selReport.SetReportParam("rpt_Hospital", His.his.HospitalName);
            selReport.SetReportParam("rpt_Dept", His.his.DepartmentName);
            selReport.SetReportParam("rpt_PatientName", PatientInfo.Name);
            selReport.SetReportParam("rpt_Sex", sexMap?[PatientInfo.Sex]);
            selReport.SetReportParam("rpt_Age", PatientInfo.Age);
            selReport.SetReportParam("rpt_BedCode", PatientInfo.BedCode);
            selReport.SetReportParam("rpt_ZyId", PatientInfo.ZyCode);
            selReport.SetReportParam("rpt_RuYuanDate", PatientInfo.RuYuanDate);
            selReport.SetReportParam("rpt_ZhenDuan", zhenDuan);
            selReport.SetReportParam("rpt_JiWang", jiWang);
            selReport.SetReportParam("rpt_AllergyMedicine", PatientInfo.AllergyMedicine);
            selReport.SetReportParam("rpt_Table", PrintDomainString);
            selReport.SetReportParam("rpt_CaldaBexLine", "0");
            selReport.SetReportParam("rpt_ShowLine", "1");
            selReport.SetReportParam("rpt_SignUser", "");
            selReport.SetReportParam("rpt_Lines", Lines.ToString());
            selReport.SetReportParam("rpt_PageNo", "");
            selReport.SetReportParam("rpt_Width", "");
            selReport.SetReportParam("rpt_CaldaBexLine", "0");
            selReport.SetReportParam("rpt_PrintDate", PatientInfo.RuYuanDate);
            if (ReportIndex == 1)
            {
                int pageNo = HuLiUtil.GetPageNo(Report.SelRowNo(), Lines);
                int pageLineNo = Report.SelRowNo() % Lines + 1;
                selReport.SetReportParam("rpt_CaldaBexLine", "1");
                selReport.SetReportParam("rpt_ShowLine", "1");
                selReport.SetReportParam("rpt_SignUser", $"{Report.SelRowNo()}");
                selReport.SetReportParam("rpt_Lines", lines.ToString());
                selReport.SetReportParam("rpt_PageNo", $"{pageNo}");
                // The full table is replaced by what HuLiUtil.BuildCaldabexData derives from it,
                // the line count and the selected row.
                data = HuLiUtil.BuildCaldabexData(data, Lines, Report.SelRowNo());
                CaldaBexTitle = $"续打单（{pageNo + 1}-{pageLineNo}）";
            }
            selReport.FillData(data);
            // Remembered after a continuation build so the check above can skip rebuilding for the
            // same row. An ordinary build clears it, so the next continuation preview is rebuilt.
            PreCaldaBexIndex = ReportIndex == 1 ? Report.SelRowNo() : int.MinValue;
        }

        private DataTable CreatePrintRecordTable()
        {
            // Columns added by name only are string-typed, so dates and numbers are stored as
            // text. AddPrintTableRecord writes cells by these names, so renaming a column breaks
            // it.
            DataTable table = new DataTable();
            string[] columns = "Id,RecordDate,RecordTime,RecordDay,NursingLevel,Bt,Pulse,Br,Hr,Spo2,Bp,Conscious,ConsciousLevel,IsKq,IsWh,IsXt,IsXy,IsBs,IsGc,TiWei,IsZs,IsXs,IsXsZc,IsWeight,IsIt,IsOpe,IsMacc,IsDutyDoc,SignUser,IsHuiZong,IsNewLine,IsNewQz,IsNewDate,Content".Split(',');
            string[] array = columns;
            foreach (string column in array)
            {
                table.Columns.Add(column);
            }
            return table;
        }

        /// <summary>
        /// Writes one record as one or more printed lines and returns how many it added. The first
        /// row carries the record's fields, and each further row holds only a slice of wrapped
        /// content plus markers. With newLine set, the content is treated as already wrapped and
        /// exactly one row is written.
        /// </summary>
        private int AddPrintTableRecord(DataTable data, ChildNursingSheetModel hl, int rowIndex, bool newLine = false)
        {
            DataRow row = data.NewRow();
            // Extra lines get a date only when they start a page, so otherwise their date cells
            // stay empty.
            if (hl.NursingDate != DateTime.MinValue)
            {
                row["RecordDate"] = hl.NursingDate;
                row["RecordTime"] = hl.NursingDate.ToString("HH:mm");
                row["RecordDay"] = hl.NursingDate.ToString("yyyy-MM-dd");
            }
            row["NursingLevel"] = hl.NursingLevel;
            row["Bt"] = hl.Bt;
            row["Br"] = hl.Br;
            row["Bp"] = hl.Bp;
            row["Pulse"] = hl.Pulse;
            row["Hr"] = hl.Hr;
            row["Spo2"] = hl.Spo2;
            row["Conscious"] = hl.Conscious;
            row["ConsciousLevel"] = hl.ConsciousLevel;
            row["IsKq"] = hl.IsKq;
            row["IsWh"] = hl.IsWh;
            row["IsXt"] = hl.IsXt;
            row["IsXy"] = hl.IsXy;
            row["IsBs"] = hl.IsBs;
            row["IsGc"] = hl.IsGc;
            row["TiWei"] = hl.TiWei;
            row["IsZs"] = hl.IsZs;
            row["IsXs"] = hl.IsXs;
            row["IsXsZc"] = hl.IsXsZc;
            row["SignUser"] = hl.SignUserName;
            row["IsHuiZong"] = (hl.IsHuiZong == true ? "1" : "");
            row["IsNewLine"] = (hl.IsNewLine ? "1" : "");
            row["IsNewQz"] = (hl.IsNewQz ? "1" : "");
            row["IsNewDate"] = (hl.IsNewDate ? "1" : "");
            // Cells set after Rows.Add still reach the table, because the row added is the same
            // object.
            data.Rows.Add(row);
            if (newLine)
            {
                row["Content"] = hl.Content;
                return 1;
            }
            // Each source line is wrapped to Width on its own, with tabs widened to four spaces
            // first.
            string[] split = HuLiUtil.PreBuildContent(hl.Content).Split('\n');
            List<string> contents = new List<string>();
            string[] array = split;
            foreach (string line in array)
            {
                contents.AddRange(HuLiUtil.SplitString(line.Replace("\t", "    "), Width));
            }
            // Empty content still takes one printed line.
            if (contents.Count == 0)
            {
                row["Content"] = "";
                return 1;
            }
            row["Content"] = contents[0];
            string qzUserName = row["SignUser"]?.ToString();
            // The time and level are read back from the row so that extra lines starting a page
            // can repeat them.
            DateTime recordTime = DateTime.Parse(row["RecordDate"].ToString());
            string nursingLevel = row["NursingLevel"]?.ToString();
            // When the content wraps, the signature moves to the last line. The exception is a
            // first line that ends a page, which keeps the signature and is marked IsNewQz.
            if (contents.Count > 1)
            {
                row["SignUser"] = "";
            }
            if (contents.Count > 1 && (rowIndex + 1) % Lines == 0)
            {
                row["SignUser"] = qzUserName;
                row["IsNewQz"] = "1";
            }
            for (int i = 1; i < contents.Count; i++)
            {
                int idx = rowIndex + i;
                ChildNursingSheetModel nHl = new ChildNursingSheetModel
                {
                    Content = contents[i],
                    IsHuiZong = hl.IsHuiZong,
                    IsNewLine = true,
                    IsNewQz = false,
                    IsNewDate = false
                };
                if ((idx + 1) % Lines == 0)
                {
                    nHl.SignUserName = qzUserName;
                    nHl.IsNewQz = true;
                }
                if ((idx + 1) % Lines == 1)
                {
                    nHl.NursingDate = recordTime;
                    nHl.NursingLevel = nursingLevel;
                    nHl.IsNewDate = true;
                }
                if (i == contents.Count - 1)
                {
                    nHl.SignUserName = qzUserName;
                    nHl.IsNewQz = true;
                }
                // The return value is ignored because this loop already counts one line per
                // wrapped slice.
                AddPrintTableRecord(data, nHl, idx, newLine: true);
            }
            return contents.Count;
        }
    }
}
