/*
 * Backs the puerperal nursing sheet screen for one patient. It keeps a list of records, a form for
 * editing one of them, and two print previews. Init loads option dictionaries and builds the print
 * lookup string, then LoadData fetches the records and picks one. When no edit is open, selecting
 * a record copies it into HuLiInfo and the form flags through ShowInfo. Add or Edit opens an edit
 * tracked by IsEdit and EditingInfo; Save packs the form back with SaveInfo, posts it and reloads.
 * Setting ReportIndex runs PreviewPrinter, which fills either the full report or a continuation
 * report that starts from the selected row, wrapping long content over several rows per page.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using log4net;
using Newtonsoft.Json;
using RenneZa.Api.V2.Emr.Api;
using RenneZa.Api.V2.Emr.Api.Auto;
using RenneZa.Common.Command;
using RenneZa.Common.Constant;
using RenneZa.Common.Extension;
using RenneZa.Common.Fragments;
using RenneZa.Emr.Main.Constant;
using RenneZa.Emr.Main.Fragments.BingLiSystemSettings;
using RenneZa.Emr.Models.Db;
using RenneZa.Emr.Models.Model;
using RenneZa.His.Common;
using RenneZa.His.Common.Helper;
using RenneZa.His.Common.HisCache;

namespace RenneZa.Emr.Main.Fragments.BingLi
{
    using His = RenneZa.His.Common.His;
    public class PuerperalBLHuLiRecordFgmVM : HuLiBaseFragment
    {
        private static readonly ILog log = LogManager.GetLogger("PuerperalBLHuLiRecordFgmVM");

        /// <summary>
        /// The record now being edited. It is either the list entry chosen by Edit or a new sheet
        /// with Id 0 made by Add. Cancel and Save read its Id, and the Edit, sign and delete
        /// commands compare SelectedHuLi against it by reference.
        /// </summary>
        private PuerperalNursingSheet _EditingInfo;
        public PuerperalNursingSheet EditingInfo
        {
            get { return _EditingInfo; }
            private set { _EditingInfo = value; }
        }

        /// <summary>
        /// Switching to tab 1 sets ReportIndexFrom to 1 and then ReportIndex to 0. That setter
        /// calls PreviewPrinter, and the nonzero ReportIndexFrom stops its early return, so the
        /// full report is rebuilt.
        /// </summary>
        public int TabSelectedIndex
        {
            get { return GetInt(nameof(TabSelectedIndex)); }
            set
            {
                SetValue(value, nameof(TabSelectedIndex));
                if (value == 1)
                {
                    ReportIndexFrom = 1;
                    ReportIndex = 0;
                }
            }
        }

        /// <summary>
        /// True between Add or Edit and a successful Save or a Cancel. While it is true, changing
        /// the selection leaves the form alone, so typed values survive.
        /// </summary>
        public bool IsEdit
        {
            get { return GetBool(nameof(IsEdit)); }
            set
            {
                SetValue(value, nameof(IsEdit));
            }
        }

        /// <summary>
        /// Replaced as a whole by each LoadData call; SelectedHuLi is then set to one of its
        /// entries.
        /// </summary>
        public List<PuerperalNursingSheet> HuLiList
        {
            get { return (List<PuerperalNursingSheet>) GetValue(nameof(HuLiList)); }
            set
            {
                SetValue(value, nameof(HuLiList));
            }
        }

        /// <summary>
        /// The selection moves even during an edit, but only outside an edit does it reload the
        /// form through ShowInfo.
        /// </summary>
        public PuerperalNursingSheet SelectedHuLi
        {
            get { return (PuerperalNursingSheet) GetValue(nameof(SelectedHuLi)); }
            set
            {
                SetValue(value, nameof(SelectedHuLi));
                // A null selection and any selection made during an edit leave HuLiInfo and the
                // form flags as they are.
                if(value != null && !IsEdit)
                    ShowInfo(value);
            }
        }

        /// <summary>
        /// Nursing level options from the local cache, with a blank Id "" entry first. If the cache
        /// returns null, a single blank entry is used.
        /// </summary>
        public Dictionary<string, string> HuLiLevelList
        {
            get { return (Dictionary<string, string>) GetValue(nameof(HuLiLevelList)); }
            set { SetValue(value, nameof(HuLiLevelList)); }
        }
        public Dictionary<string, string> SensesList
        {
            get { return (Dictionary<string, string>) GetValue(nameof(SensesList)); }
            set { SetValue(value, nameof(SensesList)); }
        }

        /// <summary>
        /// Fixed code-to-text option maps for the form. Keys are strings such as "+2", "+1" and
        /// "0", typed as object for binding.
        /// </summary>
        public Dictionary<object, object> GongSuoStatusMap
        {
            get { return (Dictionary<object, object>) GetValue(nameof(GongSuoStatusMap)); }
            set { SetValue(value, nameof(GongSuoStatusMap)); }
        }

        public Dictionary<object, object> YangShuiStatusMap
        {
            get { return (Dictionary<object, object>) GetValue(nameof(YangShuiStatusMap)); }
            set { SetValue(value, nameof(YangShuiStatusMap)); }
        }

        public Dictionary<object, object> HuLiZhiDaoMap
        {
            get { return (Dictionary<object, object>) GetValue(nameof(HuLiZhiDaoMap)); }
            set { SetValue(value, nameof(HuLiZhiDaoMap)); }
        }
        public Dictionary<object, object> DaoGuanHuLiMap
        {
            get { return (Dictionary<object, object>)GetValue(nameof(DaoGuanHuLiMap)); }
            set { SetValue(value, nameof(DaoGuanHuLiMap)); }
        }

        /// <summary>
        /// These defaults match the plain (non-16K) page of 16 rows and wrap width 19.0; Init later
        /// sets PrintPaperSize16K, which sets both again. PreCaldaBexIndex starts at int.MinValue,
        /// meaning no continuation preview has been built yet.
        /// </summary>
        public PuerperalBLHuLiRecordFgmVM() : base()
        {
            Width = 19.0;
            Lines = 16;
            PreCaldaBexIndex = int.MinValue;
            IsEdit = false;
            Report = ReportHelper.New();
            CaldaBexReport = ReportHelper.New();
            CaldaBexTitle = "本次行数统计";

            // Each command is wrapped in an ActionCommand with a number: 2000 for Save and 500 for
            // the others.
            RefreshCommand = new ActionCommand(OnRefreshCommand, 500);
            EditCommand = new ActionCommand(OnEditCommand, 500);
            SaveCommand = new ActionCommand(OnSaveCommand, 2000);
            CancelCommand = new ActionCommand(OnCancelCommand, 500);
            AddCommand = new ActionCommand(OnAddCommand, 500);
            QianZiCommand = new ActionCommand(OnQianZiCommand, 500);
            DeleteCommand = new ActionCommand(OnDeleteCommand, 500);
        }


        /// <summary>
        /// Call order matters here. PatientInfo, PatientId and TemplateId are assigned before
        /// PrintPaperSize16K, because that setter starts a preview build that reads them. LoadData
        /// runs last, after the template manager is wired.
        /// </summary>
        public void Init(PatientModel patientInfo)
        {
            // 模版ID
            TemplateId = HisModule.HisReport(ModuleId, "PuerperalBLHuLiRecordFgm", "");
            PatientInfo = patientInfo;
            PatientId = patientInfo.Id;
            PrintPaperSize16K = GetIs16kConfig();

            // One shared blank entry is inserted at the front of both cached lists so the pickers
            // offer an empty choice. The Skip(1) calls below drop it again when the print string
            // is built.
            var all = new CachedBaseDict { Id = "", Name = "" };
            // 护理级别
            var huliLevelList = HisLocalCacheUtil.LoadBaseDict(EmrCacheKey.EMR_HULI_LEVEL);
            huliLevelList?.Insert(0, all);
            // Becomes a Dictionary<string, string> keyed by dictionary Id. If the cache returned
            // null, it falls back to a single "" key.
            HuLiLevelList = huliLevelList?.ToDictionary(k => k.Id, v => v.Name) ?? new Dictionary<string, string> { { "", "" } };

            // 神志
            var sensassList = HisLocalCacheUtil.LoadBaseDict(EmrCacheKey.EMR_HULI_SENSES);
            sensassList?.Insert(0, all);
            SensesList = sensassList?.ToDictionary(k => k.Id, v => v.Name) ?? new Dictionary<string, string> { { "", "" } };

            // The nursing-leading list is ordered by Id and, unlike the two lists above, gets no
            // blank entry.
            var paths = HisLocalCacheUtil.LoadBaseDict(EmrCacheKey.EMR_NURSING_LEADING);
            paths = new List<CachedBaseDict>(paths.OrderBy(d => d.Id));
            DaoGuanHuLiMap = paths.ToDictionary(d => (object)d.Id, v => (object)v.Name);
            GongSuoStatusMap = new Dictionary<object, object> { { "+2", "了解需要" }, { "+1", "能叙述部分" }, { "0", "不能叙述" } };
            HuLiZhiDaoMap = new Dictionary<object, object> { { "+2", "+2姐姐告示" }, { "+1", "+1能理解，部分配合" }, { "0", "0不能叙述" }, { "-1", "-1不理解不配合" }, { "-2", "-2拒绝配合" }, { "26", "26低分卧床/未娩出" }, { "27", "27轻度浅睡眠/娩出未施/留陪护血容量不稳定" }, { "28", "28中度深睡/刚娩出/血容量不足" }, { "29", "29重度昏迷/娩出4小时/血小板不足（脑血流不足）" }, { "32", "32阴道助娩出再次剖宫产/一边较大一边相对较小" }, { "33", "33拆除电极盒腋中线" }, { "36", "36阴道损伤" }, { "38", "38处女膜伤及阴道侧壁/阴道穹窿/宫颈/会阴" } };

            // PrintDomainString is a comma-joined run of assignments handed to the report as the
            // printDomainString parameter. Each cached list is rendered by ListToString under the
            // target name given here.
            string printDomainString = "Sex.Value = JSON.parse(hl.ValueStr('PatientInfo'))['CodeDict'],";
            printDomainString = printDomainString + " " + ListToString(huliLevelList.Skip(1), "Leading.Value") + ",";
            printDomainString = printDomainString + " " + ListToString(sensassList.Skip(1), "sensassList.Value") + ",";
            printDomainString = printDomainString + " " + ListToString(paths, "NursingLeading.Value") + ",";
            printDomainString += "GongSuoStatus.Value = " + "{'+1':'能叙述部分','+2':'了解需要','0':'不能叙述'}" + ",";
            // The printed HuLiZhiDao map holds more codes than HuLiZhiDaoMap offers in the editor,
            // so stored codes outside the editor's list still resolve to text on paper.
            printDomainString += "HuLiZhiDao.Value = " + "{0:'0不能叙述', '+1':'+1能理解，部分配合', '+2':'+2姐姐告示', '-1':'-1不理解不配合', '-2':'-2拒绝配合', '26':'26低分卧床/未娩出', '27':'27轻度浅睡眠/娩出未施/留陪护血容量不稳定', '28':'28中度深睡/刚娩出/血容量不足', '29':'29重度昏迷/娩出4小时/血小板不足（脑血流不足）', '32':'32阴道助娩出再次剖宫产/一边较大一边相对较小', '33':'33拆除电极盒腋中线', '36':'36阴道损伤', '38':'38处女膜伤及阴道侧壁/阴道穹窿/宫颈/会阴', '46':'46经阴道分娩', '49':'49会阴撕裂三', '-50':'-50及/伤及肠黏膜/直肠', '11':'11会阴完整/会', '16':'16会阴正中切开', '1':'1会阴侧斜切', '42':'42胎盘粘连轻型Ⅰ/不完全凶险性性性Ⅰ', '44':'44正肩式Ⅱ/腹伤Ⅲ-50及/伤及肠黏膜/直肠Ⅲ', '51':'51会阴接添擦洗/拭及肠黏膜拭' }," + "DaoGuanHuLi.Value = JSON.parse(hl.ValueStr('HulidaoguanStatus'))['Content'],";
            PrintDomainString = printDomainString;

            // Choosing a template replaces the content of the working copy, and "save as" reads
            // it. Both do nothing useful while HuLiInfo is null, that is, before any selection or
            // Add.
            TemplateVM = new HuLiTemplateMgrFragmentVM();
            TemplateVM.OnSelectedTemplateContent = (template, content) =>
            {
                if(HuLiInfo != null)
                    HuLiInfo.Content = content;
            };
            TemplateVM.OnGetSaveAsContent = () => HuLiInfo?.Content;
            TemplateVM.InitMenu("-1");
            LoadData();
        }

        /// <summary>
        /// The selection keeps the entry whose Id matches the current HuLiInfo. An id of exactly 0
        /// overrides that and picks the last entry; otherwise the first is used. Example: for
        /// entries with Ids 1, 2, 3 and HuLiInfo.Id 2, entry 2 is picked, and after saving a new
        /// record (Id 0) entry 3 is picked. An empty list leaves the selection unchanged.
        /// </summary>
        private async void LoadData(long? id = null)
        {
            try
            {
                HuLiList = await PuerperalNursingSheetApi.List(His.his.HospitalCode, PatientId);
                if (HuLiList?.Count > 0)
                {
                    PuerperalNursingSheet findId = null;
                    if (HuLiInfo != null)
                    {
                        findId = HuLiList.Find(h => h.Id == HuLiInfo.Id);
                    }

                    // Save passes HuLiInfo.Id, which stays 0 for a record created by Add. This
                    // branch therefore moves the selection to the end of the reloaded list.
                    if (id != null && id == 0)
                    {
                        findId = HuLiList[HuLiList.Count - 1];
                    }

                    if (findId == null)
                    {
                        findId = HuLiList[0];
                    }

                    SelectedHuLi = findId;
                }
            }
            catch (Exception e)
            {
                // Load errors are only shown as a message; because this method is async void,
                // callers never see them.
                ShowErrorMsg("加载病危护理记录列表异常：" + e.Message);
            }
        }

        private void OnRefreshCommand(object obj)
        {
            LoadData();
        }


        #region HuLiChange

        /// <summary>
        /// Unpacks a stored record into the form state. A JSON round trip copies the record into a
        /// PuerperalNursingSheetModel, so editing HuLiInfo never changes the list entry. Cancel
        /// depends on this to restore the form.
        /// </summary>
        private void ShowInfo(PuerperalNursingSheet info)
        {

            HuLiInfo = JsonConvert.DeserializeObject<PuerperalNursingSheetModel>(JsonConvert.SerializeObject(info));

            SystolicBP = "";
            DiastolicBP = "";
            // Bp is stored as "systolic/diastolic". Example: "120/80" gives 120 and 80. A value
            // without '/' leaves both fields empty.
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
            // The nullable IsTaimoBreak maps onto two flags: true sets the first flag, false sets
            // the second, and null leaves both false.
            IsTaiMoBroke = info.IsTaimoBreak == true;
            IsTaiMoNoBroke = info.IsTaimoBreak == false;
            IsBLEEDING = "+".Equals(info.Bleeding);
            IsSWELLING = "+".Equals(info.Swelling);
            // GangMenPaiQi maps onto three exclusive flags: "+", "-", and any other value,
            // including null or empty, counts as not set.
            IsANUSFLATUSNotSet = !"+".Equals(info.GangMenPaiQi) && !"-".Equals(info.GangMenPaiQi);
            IsANUSFLATUS = "+".Equals(info.GangMenPaiQi);
            IsANUSFLATUSNot = "-".Equals(info.GangMenPaiQi);
            IsHuiZongLine = info.IsHuiZong == true;
        }

        /// <summary>
        /// Refused while an edit is open. Otherwise it resets the form to a blank record dated now.
        /// The Id 0 in EditingInfo marks the record as new for Save, Cancel and LoadData.
        /// </summary>
        private void OnAddCommand(object obj)
        {
            if (IsEdit)
            {
                this.ShowMessage("正在编辑，请先处理", IconType.Warning);
                return;
            }
            HuLiDate = DateTime.Now;
            DiastolicBP = "";
            SystolicBP = "";
            IsTaiMoBroke = false;
            IsTaiMoNoBroke = false;
            IsBLEEDING = false;
            IsSWELLING = false;
            IsANUSFLATUSNotSet = true;
            EditingInfo = new PuerperalNursingSheet { Id = 0 };
            HuLiInfo = new PuerperalNursingSheetModel();
            IsEdit = true;
            IsHuiZongLine = false;
        }

        /// <summary>
        /// A null selection is refused, and so is a signed record unless CanEdit allows it; both
        /// cases show the same message. The form is reloaded only when the selection is a different
        /// object from EditingInfo.
        /// </summary>
        private void OnEditCommand(object obj)
        {
            if (SelectedHuLi == null || (SelectedHuLi.SignUserId != null && !CanEdit(SelectedHuLi)))
            {
                this.ShowMessage("已签字的护理记录不允许编辑修改", IconType.Warning);
                return;
            }
            if (IsEdit)
            {
                this.ShowMessage("正在编辑，请先处理", IconType.Warning);
                return;
            }
            if (SelectedHuLi != EditingInfo)
            {
                ShowInfo(SelectedHuLi);
                EditingInfo = SelectedHuLi;
            }
            IsEdit = true;
        }

        /// <summary>
        /// For a new record (Id 0) this only leaves edit mode and does not reload the form. For an
        /// existing record, the form is rebuilt from the untouched list entry, which discards the
        /// edits.
        /// </summary>
        private void OnCancelCommand(object obj)
        {
            if (EditingInfo.Id == 0)
            {
                IsEdit = false;
                return;
            }
            ShowInfo(EditingInfo);
            IsEdit = false;
        }

        /// <summary>
        /// Does nothing outside edit mode. SaveInfo must run first so the form is packed into
        /// HuLiInfo, and the Id then comes from EditingInfo, which is 0 for a new record. IsEdit is
        /// cleared only after the API call succeeds, so a failed save leaves the edit open.
        /// </summary>
        private async void OnSaveCommand(object obj)
        {
            if (!IsEdit)
            {
                return;
            }
            SaveInfo();

            HuLiInfo.Id = EditingInfo.Id;

            try
            {
                await PuerperalNursingSheetApi.Save(HuLiInfo);
                IsEdit = false;
                this.ShowMessage("保存成功", IconType.Success);
                LoadData(HuLiInfo.Id);
            }
            catch (Exception e)
            {
                ShowErrorMsg("保存失败：" + e.Message);
            }
        }

        /// <summary>
        /// Signing the record under edit is refused until it is saved. An already signed record can
        /// be handled again only by its signer, or by a user whose post name contains "护士长" when
        /// the EmrAllowHuShiZhangQianZi setting is "1".
        /// </summary>
        private async void OnQianZiCommand(object obj)
        {
            if (SelectedHuLi == null)
            {
                return;
            }
            if (IsEdit && SelectedHuLi == EditingInfo)
            {
                ShowErrorMsg("请先保存");
                return;
            }
            if (SelectedHuLi.SignUserId != null)
            {
                if (His.his.UserId != SelectedHuLi.SignUserId && !("1".Equals(Main.Constant.EmrSystem.EmrAllowHuShiZhangQianZi) && His.his.PostName.Contains("护士长")))
                {
                    ShowErrorMsg("已经被别人签过名了");
                    return;
                }
            }
            try
            {
                // The second argument tells the API whether the record was already signed. The
                // list is then reloaded so the sign fields refresh.
                await PuerperalNursingSheetApi.Sign(SelectedHuLi.Id, SelectedHuLi.SignUserId != null);
                LoadData();
            }
            catch (Exception e)
            {
                ShowErrorMsg("护士签字异常：" + e.Message);
            }
        }

        /// <summary>
        /// Deletion requires all of these in order: a selection, no signature, not the record under
        /// edit, the current user as its operator, and a Yes answer to the prompt.
        /// </summary>
        private async void OnDeleteCommand(object obj)
        {
            if (SelectedHuLi == null)
            {
                return;
            }
            if (SelectedHuLi.SignUserId != null)
            {
                ShowErrorMsg("已签字的护理记录不允许删除，\r\n请签字取消后删除");
                return;
            }
            if (IsEdit && SelectedHuLi == EditingInfo)
            {
                ShowErrorMsg("正在编辑的护理记录不允许删除");
                return;
            }
            if (His.his.UserId != SelectedHuLi.OpUserId)
            {
                ShowErrorMsg("只有该记录的操作人才可以删除");
                return;
            }
            if (WdWinUtils.AskYesNo("确认删除选择的记录？", "删除确认") != MessageBoxResult.Yes)
            {
                return;
            }
            await PuerperalNursingSheetAutoApi.Delete(SelectedHuLi.Id);
            LoadData();
        }

        /// <summary>
        /// Copies the form flags back onto HuLiInfo. HuLiDate must hold a value; Add and ShowInfo
        /// both set it.
        /// </summary>
        private void SaveInfo()
        {
            HuLiInfo.NursingDate = HuLiDate.Value;
            // Bp is written only when both parts are present. Example: systolic "120" with an
            // empty diastolic stores "".
            if (!string.IsNullOrEmpty(DiastolicBP) && !string.IsNullOrEmpty(SystolicBP))
            {
                HuLiInfo.Bp = SystolicBP + "/" + DiastolicBP;
            }
            else
            {
                HuLiInfo.Bp = "";
            }
            // Neither flag set stores null; otherwise the value of IsTaiMoBroke is stored, giving
            // the three states ShowInfo reads.
            HuLiInfo.IsTaimoBreak = (IsTaiMoBroke || IsTaiMoNoBroke) ? IsTaiMoBroke : null;
            // Bleeding and Swelling always store "+" or "-", never empty. GangMenPaiQi can be
            // stored as "" when it was not set.
            HuLiInfo.Bleeding = IsBLEEDING ? "+" : "-";
            HuLiInfo.Swelling = IsSWELLING ? "+" : "-";
            if (IsANUSFLATUSNotSet)
            {
                HuLiInfo.GangMenPaiQi = "";
            }
            else
            {
                HuLiInfo.GangMenPaiQi = IsANUSFLATUS ? "+" : "-";
            }
            HuLiInfo.IsHuiZong = IsHuiZongLine;
            HuLiInfo.PatientId = PatientId;
            // The operator, operator date and hospital are overwritten with the current user and
            // time on every save.
            HuLiInfo.OpDate = DateTime.Now;
            HuLiInfo.OpUserId = His.his.UserId;
            HuLiInfo.OpUserName = His.his.UserName;
            HuLiInfo.HospCode = His.his.HospitalCode;
        }

        #endregion

        #region Handle Data Print

        #region Report

        /// <summary>
        /// Runs from the ReportIndex setter. When ReportIndex and ReportIndexFrom are both 0, it
        /// returns at once, so a rebuild of the full report needs a caller to set ReportIndexFrom
        /// first, as TabSelectedIndex and PrintPaperSize16K do.
        /// </summary>
        private async void PreviewPrinter()
        {
            if (ReportIndexFrom == 0 && ReportIndex == 0)
            {
                return;
            }
            // ReportIndexFrom is cleared once used, so each such permission covers a single build.
            ReportIndexFrom = 0;
            // PreCaldaBexIndex holds the selected row of the main report at the last continuation
            // build; a normal build clears it. A continuation request for that same row is skipped.
            if (PreCaldaBexIndex == Report.SelRowNo() && ReportIndex == 1)
            { 
                return;
            }

            // ReportIndex 0 fills the full Report, and 1 fills CaldaBexReport.
            var report = Report;
            if (ReportIndex == 1)
            {
                report = CaldaBexReport;
            }


            var tplId = TemplateId;
            if (PrintPaperSize16K)
            {
                // 16K paper uses the same template id with "-16k" appended.
                tplId += "-16k";
            }
            report.TemplateId = tplId;
            report.LoadTemplate();

            var sexList = HisLocalCacheUtil.LoadBaseDict(HisCacheKey.SEX);
            var sexMap = sexList.ToDictionary(v => v.Id, v => v.Name);

            string zhenduan = await BuildZhenDuan();

            DataTable hlTable = CreatePrintRecordTable();

            // total counts the printed rows produced so far. It is passed as the starting row of
            // each record so page boundaries run across all records.
            int total = 0;
            var surgeryList = await PatientSurgeryRecApi.List(long.Parse(PatientId.ToString()));
            var surgery = "";
            // Each surgery becomes one numbered line, for example "1，name" followed by CRLF.
            for (int index = 0; index < surgeryList?.Count; index++)
            {
                var sg = surgeryList[index];
                surgery += string.Format("{0}，{1}\r\n", (index + 1), sg.Name);
            }
            // When system parameter SYS_PA_100005 is "1", unsigned records print the operator's
            // name in the signature column.
            bool dbqz = "1".Equals(HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_100005, "", false));
            var huliList = await PuerperalNursingSheetApi.List(His.his.HospitalCode, PatientId);
            // Records are fetched again here rather than taken from HuLiList. Each one is copied
            // into a model with its layout flags cleared before its rows are added.
            foreach (var huli in huliList)
            {
                PuerperalNursingSheetModel hl = JsonConvert.DeserializeObject<PuerperalNursingSheetModel>(JsonConvert.SerializeObject(huli));
                if (dbqz && string.IsNullOrEmpty(hl.SignUserName))
                {
                    hl.SignUserName = hl.OpUserName;
                }
                hl.IsNewLine = false;
                hl.IsNewQz = false;
                hl.IsNewDate = false;
                hl.Content = InitContent(hl.Content);
                total += AddPrintTableRecord(hlTable, hl, total, false);
            }

            int? ageDay = PatientInfo.AgeDay;
            int? ageMonth = PatientInfo.AgeMonth;
            int age = PatientInfo.Age;
            report.SetReportParam("deptname", His.his.HospitalName);
            report.SetReportParam("admittime", PatientInfo.RuYuanDate);
            report.SetReportParam("section_name", PatientInfo.DeptName);
            report.SetReportParam("patient_name", PatientInfo.Name);
            report.SetReportParam("patient_sex", sexMap[PatientInfo.Sex]);
            // Age prints in years if above 0, else in months if above 0, else in days. Example:
            // Age 0 and AgeMonth 3 give "3月".
            report.SetReportParam("patient_age", age > 0 ? string.Format("{0}岁", age) : (ageMonth > 0 ? string.Format("{0}月", ageMonth) : string.Format("{0}天", ageDay)));
            report.SetReportParam("bed_code", PatientInfo.BedCode);
            report.SetReportParam("inpatient_number", PatientInfo.ZyCode);
            report.SetReportParam("zhenduan", zhenduan);
            report.SetReportParam("Operation", surgery);
            report.SetReportParam("AllergicHistory", PatientInfo.AllergyMedicine);
            report.SetReportParam("printDomainString", PrintDomainString);
            // These values describe the full report; the continuation branch below overwrites the
            // paging ones.
            report.SetReportParam("normal_report", "0");
            report.SetReportParam("hu_li_title", "1");
            report.SetReportParam("curPageNo", "0");
            report.SetReportParam("pageLines", Lines.ToString());
            report.SetReportParam("pageLen", "0");
            report.SetReportParam("curPageMax", "0");
            report.SetReportParam("normal_report", "0");
            report.SetReportParam("ruyuan_date", Convert.ToDateTime(PatientInfo.RuYuanDate));

            if (ReportIndex == 1)
            {
                // pageIndex is the 1-based row within its page. Example: with 16 lines per page
                // and selected row 20, it is 5, and the title ends in "第5行".
                int pageNo = HuLiUtil.GetPageNo(Report.SelRowNo(), Lines);
                int pageIndex = Report.SelRowNo() % Lines + 1;
                report.SetReportParam("normal_report", "1");
                report.SetReportParam("hu_li_title", "1");
                report.SetReportParam("curPageNo", Report.SelRowNo().ToString());
                report.SetReportParam("pageLines", Lines.ToString());
                report.SetReportParam("pageLen", pageNo.ToString());
                // The full table is replaced by HuLiUtil.BuildCaldabexData, which is given the
                // page length and the selected row of the main report.
                hlTable = HuLiUtil.BuildCaldabexData(hlTable, Lines, Report.SelRowNo());
                CaldaBexTitle = $"第{pageNo + 1}页第{pageIndex}行";
            }
            report.FillData(hlTable);
            // Stores the selected row after a continuation build and resets to int.MinValue after
            // a full build; the check near the top reads it.
            PreCaldaBexIndex = report == CaldaBexReport ? Report.SelRowNo() : int.MinValue;
        }

        #endregion

        #region Common

        /// <summary>
        /// Builds an empty table whose column names are the field names the print template binds
        /// to. Columns added only by name are string columns, and the columns AddPrintTableRecord
        /// never sets stay DBNull.
        /// </summary>
        private DataTable CreatePrintRecordTable()
        {
            var hlTable = new DataTable();
            string filed = "Jl_Sta_Date_Time,Jl_Sta_Date,Jl_Sta_Time,nursing_level,temperature,Jl_Sta_Pulse,Jl_Sta_Breathe,Bp,spo2,conscious,J_Content,I_Content,Salary,volume,Faeces,Sputum,Vomit,P_Content,Qt_In_Out,Main_Bladder_Name,Main_Bladder_Raw,Amniotic_Flu,JL_Sta_UC,Bleeding,htd,tmd,gxd,hlzt,zj,md,Comments/Else_Work,userid,create_user,CreateUser/Datetime,Sign_Date,nurse_sign,Number,Operator,Operation_name,adddate,Signer_Name,bomm,Skin_Code_Eete,Skin_Code_Eec,Skin_Code_WX,Skin_Code_W,Skin_Code_YS,Skin_Code_Myd,Skin_Code_ALS,Skin_Code_TEE,Skin_Code_Lpo,Skin_Code_AL,Skin_Code_V,Zb_Mnt,odd_event,del,is_timo_jzf,toilet_a,hand_written,im_Jin_shen_state_code,is_huizong,qtime,hr,tr,Tj,ggg,gsztd,skin_code_sdb,skin_code_we,hlzd,user,WZmc,WZjl,qdaoname,QDZL,is_new_line,is_new_qz,is_new_date";
            foreach (string name in filed.Split(','))
            {
                hlTable.Columns.Add(name);
            }
            return hlTable;
        }
        /// <summary>
        /// Adds one record as one or more table rows and returns how many rows it used. The content
        /// is split on newlines, with CR turned into a space, and each segment is wrapped at Width.
        /// The first piece stays on the record's own row and each further piece gets a continuation
        /// row, so rowIndex plus the return value is the next free row.
        /// </summary>
        private int AddPrintTableRecord(DataTable data, PuerperalNursingSheetModel hl, int rowIndex, bool newLine = false)
        {
            DataRow row = data.NewRow();
            // Rows without a date, such as continuation rows that do not start a page, leave the
            // date and time columns empty.
            if(hl.NursingDate != DateTime.MinValue)
            {
                row["Jl_Sta_Date_Time"] = hl.NursingDate;
                row["Jl_Sta_Date"] = hl.NursingDate.ToString("yyyy-MM-dd");
                row["Jl_Sta_Time"] = hl.NursingDate.ToString("HH:mm:ss");
                row["qtime"] = hl.NursingDate.ToString("HH:mm");
            }
            row["nursing_level"] = hl.NursingLevel;
            row["temperature"] = hl.Bt;
            row["hr"] = hl.Hr;
            row["Jl_Sta_Pulse"] = hl.Pulse;
            row["Jl_Sta_Breathe"] = hl.Br;
            row["Bp"] = hl.Bp;
            row["tr"] = hl.Sao2;
            row["conscious"] = hl.Conscious;
            row["J_Content"] = hl.IntakeName;
            row["I_Content"] = hl.Intake;
            row["Tj"] = hl.VaginalBleeding;
            row["Salary"] = hl.Urine;
            row["volume"] = hl.OtherOutput;
            row["Sputum"] = hl.FetalHeartSound;
            // The nullable IsTaimoBreak prints as "+", "-" or "".
            row["is_timo_jzf"] = hl.IsTaimoBreak.HasValue ? hl.IsTaimoBreak.Value ? "+" : "-" : "";
            row["zj"] = hl.GongKou;
            row["ggg"] = hl.GongDi;
            row["gsztd"] = hl.GongSuoStatus;
            row["Sign_Date"] = hl.Bleeding;
            row["skin_code_sdb"] = hl.Swelling;
            row["skin_code_we"] = hl.GangMenPaiQi;
            row["hlzd"] = hl.MedicalAdvice;
            row["Comments/Else_Work"] = hl.Content;
            row["CreateUser/Datetime"] = hl.OpDate;
            row["create_user"] = hl.OpUserId;
            row["user"] = hl.OpUserName;
            row["adddate"] = hl.SignDate;
            row["Main_Bladder_Name"] = hl.TreatInfoColor;
            row["nurse_sign"] = hl.SignUserName;
            row["Main_Bladder_Raw"] = hl.OutputName;
            row["Qt_In_Out"] = hl.Output;
            row["WZmc"] = hl.CatheterName;
            row["WZjl"] = hl.CatheterStatus;
            row["Amniotic_Flu"] = hl.AmnioticFluid;
            row["JL_Sta_UC"] = hl.ContractionsIntervals;
            row["bomm"] = hl.ContractionsLength;
            row["Number"] = hl.Id;
            row["Operation_name"] = PatientId;
            row["Signer_Name"] = "";
            // When either contraction value is present, Signer_Name holds "interval/length".
            // Example: "3" and empty give "3/".
            if (!string.IsNullOrEmpty(hl.ContractionsIntervals) || !string.IsNullOrEmpty(hl.ContractionsLength))
            {
                row["Signer_Name"] = hl.ContractionsIntervals + "/" + hl.ContractionsLength;
            }
            row["qdaoname"] = hl.CatheterName;
            row["QDZL"] = hl.AmnioticFluidMl;
            row["is_huizong"] = hl.IsHuiZong == true ? "1" : "0";
            row["is_new_line"] = hl.IsNewLine ? "1" : "0";
            row["is_new_qz"] = hl.IsNewQz ? "1" : "0";
            row["is_new_date"] = hl.IsNewDate ? "1" : "0";
            // The row is added to the table now and still edited below; continuation rows are
            // added after it by the recursive calls, which keeps them in order.
            data.Rows.Add(row);

            // Continuation rows already carry one wrapped piece, so they skip wrapping and count
            // as a single row.
            if (newLine)
            {
                row["Comments/Else_Work"] = hl.Content;
                return 1;
            }
            string[] conS = HuLiUtil.PreBuildContent(hl.Content).Split('\n');
            List<string> contentList = new List<string>();
            foreach (string j in conS)
            { 
                contentList.AddRange(HuLiUtil.SplitString(j.Replace("\r", " "), Width));
            }
            // When wrapping yields no pieces, the record still takes one row with a blank content
            // cell.
            if (contentList.Count == 0)
            {
                row["Comments/Else_Work"] = "";
                return 1;
            }
            row["Comments/Else_Work"] = contentList[0];
            
            // The signature, date and level are captured before the signature cell is cleared, so
            // they can be repeated on later rows.
            string headQZ = row["nurse_sign"]?.ToString();
            DateTime headTime = DateTime.Parse(row["Jl_Sta_Date_Time"].ToString());
            string headLevel = row["nursing_level"]?.ToString();
            if(contentList.Count > 1)
            {
                row["nurse_sign"] = "";
            }
            // A multi-line record shows its signature only on its last piece, or on any of its
            // rows that falls on the last line of a page. That is, where (row + 1) % Lines is 0;
            // that row is flagged is_new_qz.
            if (contentList.Count > 1 && (rowIndex + 1) % Lines == 0)
            {
                row["nurse_sign"] = headQZ;
                row["is_new_qz"] = "1";
            }
            for (int index = 1; index < contentList.Count; index += 1)
            {
                int pageIndex = rowIndex + index;
                PuerperalNursingSheetModel hl_new = new PuerperalNursingSheetModel();
                hl_new.Content = contentList[index];
                hl_new.IsHuiZong = hl.IsHuiZong;
                hl_new.IsNewLine = true;
                hl_new.IsNewQz = false;
                hl_new.IsNewDate = false;
                if ((pageIndex + 1) % Lines == 0)
                {
                    hl_new.SignUserName = headQZ;
                    hl_new.IsNewQz = true;
                }
                if ((pageIndex + 1) % Lines == 1)
                {
                    hl_new.NursingDate = headTime;
                    hl_new.NursingLevel = headLevel;
                    hl_new.IsNewDate = true;
                }
                // The last piece always carries the signature, and IsNewQz is cleared here even if
                // that row also ends a page.
                if (index == contentList.Count - 1)
                {
                    hl_new.SignUserName = headQZ;
                    hl_new.IsNewQz = false;
                }
                this.AddPrintTableRecord(data, hl_new, pageIndex, true);
            }
            return contentList.Count;
        }

        #endregion

        #endregion

        /// <summary>
        /// Full report, filled when ReportIndex is 0.
        /// </summary>
        public ReportHelper Report { get; set; }

        /// <summary>
        /// Continuation report, filled when ReportIndex is 1, starting from the row selected in
        /// Report.
        /// </summary>
        public ReportHelper CaldaBexReport { get; set; }

        /// <summary>
        /// One-shot permission read by PreviewPrinter. A nonzero value lets a ReportIndex of 0
        /// rebuild the full report, and PreviewPrinter resets it to 0.
        /// </summary>
        public int ReportIndexFrom { get; set; }

        public string TemplateId { get; set; }

        /// <summary>
        /// Wrap width passed to HuLiUtil.SplitString: 19.0 on plain paper and 19.5 on 16K.
        /// </summary>
        public double Width { get; set; }

        /// <summary>
        /// Printed rows per page: 16 on plain paper and 15 on 16K. It drives the signature and date
        /// repeats and the continuation paging.
        /// </summary>
        public int Lines { get; set; }

        public int PreCaldaBexIndex { get; set; }

        public string PrintDomainString { get; set; }

        /// <summary>
        /// The working copy bound to the form. ShowInfo or Add replaces it, SaveInfo fills it, and
        /// Save sends it.
        /// </summary>
        public PuerperalNursingSheetModel HuLiInfo
        {
            get { return (PuerperalNursingSheetModel) GetValue(nameof(HuLiInfo)); }
            set { SetValue(value, nameof(HuLiInfo)); }
        }

        public DateTime? HuLiDate
        {
            get { return (DateTime?) GetValue(nameof(HuLiDate)); }
            set { SetValue(value, nameof(HuLiDate)); }
        }

        public string DiastolicBP
        {
            get { return GetString(nameof(DiastolicBP)); }
            set { SetValue(value, nameof(DiastolicBP)); }
        }

        //收缩压
        public string SystolicBP
        {
            get { return GetString(nameof(SystolicBP)); }
            set { SetValue(value, nameof(SystolicBP)); }
        }

        /// <summary>
        /// IsTaiMoBroke and IsTaiMoNoBroke together encode the three states of IsTaimoBreak; both
        /// false means unknown.
        /// </summary>
        public bool IsTaiMoBroke
        {
            get { return GetBool(nameof(IsTaiMoBroke)); }
            set { SetValue(value, nameof(IsTaiMoBroke)); }
        }

        public bool IsTaiMoNoBroke
        {
            get { return GetBool(nameof(IsTaiMoNoBroke)); }
            set { SetValue(value, nameof(IsTaiMoNoBroke)); }
        }

        public bool IsBLEEDING
        {
            get { return GetBool(nameof(IsBLEEDING)); }
            set { SetValue(value, nameof(IsBLEEDING)); }
        }

        public bool IsSWELLING
        {
            get { return GetBool(nameof(IsSWELLING)); }
            set { SetValue(value, nameof(IsSWELLING)); }
        }

        /// <summary>
        /// IsANUSFLATUS, IsANUSFLATUSNot and IsANUSFLATUSNotSet encode "+", "-" and "" for
        /// GangMenPaiQi. SaveInfo checks NotSet first.
        /// </summary>
        public bool IsANUSFLATUS
        {
            get { return GetBool(nameof(IsANUSFLATUS)); }
            set { SetValue(value, nameof(IsANUSFLATUS)); }
        }
        public bool IsHuiZongLine
        {
            get { return GetBool(nameof(IsHuiZongLine)); }
            set { SetValue(value, nameof(IsHuiZongLine)); }
        }

        public bool IsANUSFLATUSNotSet
        {
            get { return GetBool(nameof(IsANUSFLATUSNotSet)); }
            set { SetValue(value, nameof(IsANUSFLATUSNotSet)); }
        }

        public bool IsANUSFLATUSNot
        {
            get { return GetBool(nameof(IsANUSFLATUSNot)); }
            set { SetValue(value, nameof(IsANUSFLATUSNot)); }
        }

        /// <summary>
        /// Starts as "本次行数统计" and becomes the page and row of the start point after each
        /// continuation build.
        /// </summary>
        public string CaldaBexTitle { get => GetString(nameof(CaldaBexTitle)); set => SetValue(value, nameof(CaldaBexTitle)); }
        

        /// <summary>
        /// The setter always calls PreviewPrinter, even when the value does not change; 0 selects
        /// the full report and 1 the continuation.
        /// </summary>
        public int ReportIndex
        {
            get { return GetInt(nameof(ReportIndex)); }
            set
            {
                SetValue(value, nameof(ReportIndex));
                PreviewPrinter();
            }
        }

        /// <summary>
        /// Switches the page layout to 15 rows at 19.5 or 16 rows at 19.0. It then forces a rebuild
        /// of the full report by setting ReportIndexFrom to 2 before ReportIndex to 0, and stores
        /// the choice with SetIs16KConfig.
        /// </summary>
        public bool PrintPaperSize16K
        {
            get => GetBool(nameof(PrintPaperSize16K));
            set
            {
                SetValue(value, nameof(PrintPaperSize16K));
                if (value)
                {
                    Lines = 15;
                    Width = 19.5;
                }
                else
                {
                    Lines = 16;
                    Width = 19.0;
                }
                ReportIndexFrom = 2;
                ReportIndex = 0;
                SetIs16KConfig(value);
            }
        }

        /// <summary>
        /// Template manager created by Init; its callbacks read and write the content of HuLiInfo.
        /// </summary>
        public HuLiTemplateMgrFragmentVM TemplateVM
        {
            get => (HuLiTemplateMgrFragmentVM)GetValue(nameof(TemplateVM));
            set => SetValue(value, nameof(TemplateVM));
        }
    }
}
