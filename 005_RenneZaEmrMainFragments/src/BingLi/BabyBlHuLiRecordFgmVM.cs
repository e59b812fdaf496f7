/*
 * View model for a baby nursing record sheet. It loads the records of the selected baby through
 * BabyNursingSheetApi and lets the user add, edit, save, sign or unsign, and delete them, then
 * renders them into a summary or a detailed print preview. Init builds BabyInfoMgrVM, whose
 * baby-selection event drives LoadData. Setting SelectedHuLi copies a record into the form fields
 * through ShowInfo, and SaveInfo merges those fields back before saving. Setting ReportIndex runs
 * PreviewPrinter, which wraps each record's content over Lines rows per page in a DataTable.
 * ReportIndexFrom and PreCaldaBexIndex decide whether a preview is rebuilt or skipped.
 */
using log4net;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using RenneZa.Api.V2.Emr.Api;
using RenneZa.Api.V2.Emr.Api.Auto;
using RenneZa.Common.Command;
using RenneZa.Common.Constant;
using RenneZa.Common.Extension;
using RenneZa.Common.Util;
using RenneZa.His.Common.Helper;
using RenneZa.His.Common.HisCache;
using RenneZa.Emr.Main.Fragments.BingLiSystemSettings;
using RenneZa.Emr.Models.Db;
using RenneZa.Emr.Models.Model;
using RenneZa.Emr.Main.Constant;
using Microsoft.CSharp.RuntimeBinder;
using System.Runtime.CompilerServices;

namespace RenneZa.Emr.Main.Fragments.BingLi
{
    /// <summary>
    /// 婴儿护理记录单
    /// </summary>
    public class BabyBLHuLiRecordFgmVM : HuLiBaseFragment
    {
        private static readonly ILog log = LogManager.GetLogger("BingLiHuLiRecordFgmVM");
        /// <summary>
        /// The list record the form is editing. An Id of 0 marks a record added by OnAddCommand,
        /// and the edit, sign and delete commands compare it by reference with SelectedHuLi.
        /// </summary>
        private BabyNursingSheet editingInfo;
        //普通模式
        private ReportHelper report;
        //详细模式
        private ReportHelper caldabexReport;
        //报表刷新来源
        private int reportIndexFrom;
        private String printDomainString;
        private String templateId;
        /// <summary>
        /// Wrap width passed to HuLiUtil.SplitString when content is split into printed rows.
        /// PrintPaperSize16K sets it to 19.5 for 16K paper and 19.0 otherwise, so it changes how
        /// many rows a record fills.
        /// </summary>
        private double width = 19;
        /// <summary>
        /// Rows per printed page. AddPrintTableRecord uses it to place signatures and repeated
        /// dates at page edges, and the detailed preview uses it for its page and line numbers.
        /// </summary>
        private int lines = 16;
        //详细模式特殊参数
        private int preCaldaBexIndex = int.MinValue;

        /// <summary>
        /// Starts outside edit mode with two empty reports: Report for the summary and
        /// CaldaBexReport for the detailed page.
        /// </summary>
        public BabyBLHuLiRecordFgmVM()
        {
            IsEdit = false;
            Report = ReportHelper.New();
            CaldaBexReport = ReportHelper.New();
            CaldaBexTitle = "护理记录单";
            RefreshCommand = new ActionCommand(OnRefreshCommand);
            EditCommand = new ActionCommand(OnEditCommand);
            SaveCommand = new ActionCommand(OnSaveCommand, 2000);
            CancelCommand = new ActionCommand(OnCancelCommand);
            AddCommand = new ActionCommand(OnAddCommand);
            QianZiCommand = new ActionCommand(OnQianZiCommand);
            DeleteCommand = new ActionCommand(OnDeleteCommand);
        }

        /// <summary>
        /// Selecting tab 1 sets ReportIndexFrom to 1 before ReportIndex, so PreviewPrinter rebuilds
        /// the summary report instead of returning at its first check.
        /// </summary>
        public int TabSelectedIndex
        {
            get
            {
                return GetInt("TabSelectedIndex");
            }
            set
            {
                SetValue(value, "TabSelectedIndex");
                //详细表格tab
                if (value == 1)
                {
                    //刷新详情数据
                    ReportIndexFrom = 1;
                    ReportIndex = 0;
                }
            }
        }

        /// <summary>
        /// 护理记录列表
        /// </summary>
        public List<BabyNursingSheet> HuLiList
        {
            get { return (List<BabyNursingSheet>)GetValue("HuLiList"); }
            set { SetValue(value, "HuLiList"); }
        }

        public BabyNursingSheet SelectedHuLi
        {
            get { return (BabyNursingSheet)GetValue("SelectedHuLi"); }
            set {
                SetValue(value, "SelectedHuLi");
                // While editing, a new list selection does not overwrite the form; the selection
                // changes but the fields keep the values being edited.
                if (value != null && !IsEdit)
                {
                    ShowInfo(value);
                }
            }
        }

        /// <summary>
        /// 护理级别转字典
        /// </summary>
        public Dictionary<String, String> HuLiLevelList
        {
            get { return (Dictionary<String, String>)GetValue("HuLiLevelList"); }
            set { SetValue(value, "HuLiLevelList"); }
        }

        /// <summary>
        /// 皮肤情况转字典
        /// </summary>
        public Dictionary<String, String> SkinList
        {
            get { return (Dictionary<String, String>)GetValue("SkinList"); }
            set { SetValue(value, "SkinList"); }
        }

        /// <summary>
        /// 编辑的医疗护理表数据
        /// </summary>
        public BabyNursingSheet EditingInfo
        {
            get { return editingInfo; }
            private set { editingInfo = value; }
        }

        /// <summary>
        /// 是否为编辑状态，编辑状态时右侧详情为编辑状态
        /// </summary>
        public bool IsEdit
        {
            get { return GetBool("IsEdit"); }
            set { SetValue(value, "IsEdit"); }
        }

        /// <summary>
        /// 摘要表格
        /// </summary>
        public ReportHelper Report
        {
            get { return report; }
            set { report = value; }
        }

        /// <summary>
        /// 详细表格
        /// </summary>
        public ReportHelper CaldaBexReport
        {
            get { return caldabexReport; }
            set { caldabexReport = value; }
        }

        /// <summary>
        /// 报表刷新来源，0-默认方式 2-纸张大小变更
        /// </summary>
        public int ReportIndexFrom
        {
            get { return reportIndexFrom; }
            set { reportIndexFrom = value; }
        }

        /// <summary>
        /// 报表序号，
        /// =0->Report（摘要）
        ///  1->CaldaBexReport（详细）
        /// </summary>
        public int ReportIndex
        {
            get { return GetInt("ReportIndex"); }
            set {
                SetValue(value, "ReportIndex");
                // Runs on every assignment, even of the same value, so callers use this setter to
                // request a preview.
                PreviewPrinter();
            }
        }

        /// <summary>
        /// 是否使用16K纸张
        /// </summary>
        public bool PrintPaperSize16K
        {
            get { return GetBool("PrintPaperSize16K"); }
            set
            {
                SetValue(value, "PrintPaperSize16K");
                if (value)
                {
                    //设置为16K
                    Width = 19.5;
                }
                else
                {
                    Width = 19.0;
                }
                // Source 2 makes the summary preview rebuild with the new wrap width. The choice
                // is then saved through SetIs16KConfig.
                ReportIndexFrom = 2;
                ReportIndex = 0;
                //保存设置
                SetIs16KConfig(value);
            }
        }

        /// <summary>
        /// 护理模板设置
        /// </summary>
        public HuLiTemplateMgrFragmentVM TemplateVM
        {
            get { return (HuLiTemplateMgrFragmentVM)GetValue("TemplateVM"); }
            set { SetValue(value, "TemplateVM"); }
        }

        /// <summary>
        /// Handed to the report as the "ZdExtendFns" parameter in PreviewPrinter. Init assembles it
        /// from the nursing-level and skin dictionaries.
        /// </summary>
        public string PrintDomainString
        {
            get
            {
                return printDomainString;
            }

            set
            {
                printDomainString = value;
            }
        }

        /// <summary>
        /// Base print template id read in Init. PreviewPrinter appends "_16K" when 16K paper is
        /// chosen.
        /// </summary>
        public string TemplateId
        {
            get
            {
                return templateId;
            }

            set
            {
                templateId = value;
            }
        }

        public double Width
        {
            get
            {
                return width;
            }

            set
            {
                width = value;
            }
        }

        public int Lines
        {
            get
            {
                return lines;
            }

            set
            {
                lines = value;
            }
        }

        /// <summary>
        /// Summary row number whose detailed page was last filled, or int.MinValue when none is
        /// cached. PreviewPrinter skips a detailed preview when the selected summary row still
        /// equals it.
        /// </summary>
        public int PreCaldaBexIndex
        {
            get
            {
                return preCaldaBexIndex;
            }

            set
            {
                preCaldaBexIndex = value;
            }
        }
        /// <summary>
        /// 详细模式-标题
        /// </summary>
        public string CaldaBexTitle
        {
            get
            {
                return GetString("CaldaBexTitle");
            }

            set
            {
                SetValue(value, "CaldaBexTitle");
            }
        }

        /// <summary>
        /// 性别映射字典
        /// </summary>
        public Dictionary<object, object> SexMap
        {
            get { return (Dictionary<object, object>)GetValue("SexMap"); }
            set { SetValue(value, "SexMap"); }
        }

        /// <summary>
        /// 婴儿信息管理VM
        /// </summary>
        public BabyInfoMgrVM BabyInfoMgrVM
        {
            get { return (BabyInfoMgrVM)GetValue("BabyInfoMgrVM"); }
            set { SetValue(value, "BabyInfoMgrVM"); }
        }

        /// <summary>
        /// 界面展示的护理vm
        /// </summary>
        public BabyNursingSheetModel HuLiInfo
        {
            get { return (BabyNursingSheetModel)GetValue("huLiInfo"); }
            set { SetValue(value, "huLiInfo"); }
        }
        /// <summary>
        /// 护理日期
        /// </summary>
        public DateTime? HuLiDate
        {
            // Required by OnSaveCommand, which refuses to save while it is null.
            get { return (DateTime?)GetValue("HuLiDate"); }
            set { SetValue(value, "HuLiDate"); }
        }
        /// <summary>
        /// 舒张压
        /// </summary>
        public string DiastolicBP
        {
            get { return GetString("DiastolicBP"); }
            set { SetValue(value, "DiastolicBP"); }
        }
        /// <summary>
        /// Edited separately from DiastolicBP. SaveInfo joins the two as "systolic/diastolic" into
        /// Bp only when both are filled.
        /// </summary>
        public string SystolicBP
        {
            get { return GetString("SystolicBP"); }
            set { SetValue(value, "SystolicBP"); }
        }
        /// <summary>
        /// Stored on the record as "1" or "0" in QiBuShenXue; IsQBHZ maps to QiBuHongZhong in the
        /// same way.
        /// </summary>
        public bool IsQBSX
        {
            get { return GetBool("IsQBSX"); }
            set { SetValue(value, "IsQBSX"); }
        }
        public bool IsQBHZ
        {
            get { return GetBool("IsQBHZ"); }
            set { SetValue(value, "IsQBHZ"); }
        }
        /// <summary>
        /// Maps to the record's nullable IsHuiZong, where null reads as false, and is printed as
        /// "1" or "0" in the IsHuiZongLine column.
        /// </summary>
        public bool IsHuiZongLine
        {
            get { return GetBool("IsHuiZongLine"); }
            set { SetValue(value, "IsHuiZongLine"); }
        }
        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="patientInfo"></param>
        public void Init(PatientModel patientInfo)
        {
            // Runs once per patient. The template id and paper size are set before babies are
            // loaded, so the first preview uses the right template and wrap width.
            TemplateId = His.Common.HisModule.HisReport(ModuleId, "BabyHuLiRecordTempate", "");
            PatientInfo = patientInfo;
            PatientId = patientInfo.Id;
            //初始化纸张大小
            PrintPaperSize16K = GetIs16kConfig();

            List<CachedBaseDict> sexList = HisLocalCacheUtil.LoadBaseDict("SEX");
            // Keys are boxed as object to match the SexList of BabyInfoMgrVM; the print preview
            // looks up the selected baby's Sex in it.
            SexMap = sexList!=null?sexList.ToDictionary(k => (object)k.Id, v => (object)v.Name):null;

            // A blank entry with an empty Id is put first, so the level picker offers an empty
            // choice. When the dictionary cannot be loaded, a single fallback entry with Id "0" is
            // used.
            CachedBaseDict lectureEmptyState = new CachedBaseDict { Id = "", Name = " " };
            List<CachedBaseDict> lectures = HisLocalCacheUtil.LoadBaseDict("NursingLevel");
            lectures?.Insert(0, lectureEmptyState);
            HuLiLevelList = lectures!=null? lectures.ToDictionary(k => k.Id, v => v.Name):new Dictionary<string, string>() { { "0","特级" } };

            List<CachedBaseDict> skins = HisLocalCacheUtil.LoadBaseDict("skinno");
            // Skin entries are sorted by Id before becoming the picker dictionary.
            SkinList = skins!=null?skins.OrderBy(s => s.Id).ToDictionary(k => k.Id, v => v.Name):null;

            // Skip(1) drops the first entry of each loaded list; for lectures this is the blank
            // entry inserted above.
            String str = "function caseNursingState(v) { return getDictItemById(v,'';";
            str += "'" + ListToString(lectures.Skip(1), "Id,Name") + ");}";
            str += "'" + ListToString(skins.Skip(1), "Id,Name") + ");}";

            PrintDomainString = str;

            //拿到婴儿管理实例
            BabyInfoMgrVM = new BabyInfoMgrVM(PatientId);
            BabyInfoMgrVM.SexList = SexMap;
            BabyInfoMgrVM.Messager = Messager;
            // When a baby is chosen, its records are reloaded with the current selection's Id, so
            // the same record is reselected when it exists.
            BabyInfoMgrVM.OnBabySelected += (BabyInfo baby, int babyId) =>
            {
                LoadData(babyId, SelectedHuLi != null ? SelectedHuLi.Id : null);
            };

            //加载婴儿
            BabyInfoMgrVM.LoadBabyData();

            // Applying a template replaces the form's content, and saving as a template reads the
            // form's content; see OnSelectedTemplateContent and OnGetSaveAsContent.
            TemplateVM = new HuLiTemplateMgrFragmentVM();
            TemplateVM.OnSelectedTemplateContent = OnSelectedTemplateContent;
            TemplateVM.OnGetSaveAsContent = OnGetSaveAsContent;
            TemplateVM.InitMenu(EmrFragmentType.BabyBLHuLiRecord);
        }

        /// <summary>
        /// 護理記錄-加載數據
        /// </summary>
        private async void LoadData(int babyId, long? id = null)
        {
            try
            {
                var datalist = await BabyNursingSheetApi.List(PatientId,babyId);
                HuLiList = datalist;
                // An empty list clears the selection and leaves the form as it was.
                if (HuLiList?.Count > 0)
                {
                    BabyNursingSheet info = null;
                    if (HuLiInfo != null)
                    {
                        info = HuLiList.Find(h => h.No == HuLiInfo.No);
                    }
                    // Comparing a null long? with 0 is false, so a null id never takes this
                    // branch. OnSaveCommand passes 0 after adding a new record, which selects the
                    // last record in the list.
                    if (id == 0)
                    {
                        info = HuLiList[HuLiList.Count - 1];
                    }
                    else if (id != null)
                    {
                        info = HuLiList.Find(h => h.Id == id);
                    }
                    if (info == null) { info = HuLiList[0]; }
                    SelectedHuLi = info;
                }
                else
                {
                    SelectedHuLi = null;
                }
            }
            catch (Exception e)
            {
                ShowErrorMsg("操作失败:" + e.Message);
                return;
            }
        }

        /// <summary>
        /// Refresh reloads the babies, and the records are reloaded through the baby-selection
        /// handler rather than directly here.
        /// </summary>
        private void OnRefreshCommand(object obj)
        {
            BabyInfoMgrVM.LoadBabyData();
        }

        /// <summary>
        /// Fills the form from a list record. The form model is a separate JSON-built copy, so
        /// edits do not change the list item until it is saved and reloaded.
        /// </summary>
        private void ShowInfo(BabyNursingSheet info)
        {
            HuLiInfo = JsonConvert.DeserializeObject<BabyNursingSheetModel>(JsonConvert.SerializeObject(info));
            SystolicBP = "";
            DiastolicBP = "";
            if (!String.IsNullOrEmpty(info.Bp))
            {
                String Bp = info.Bp;
                // Bp "120/80" gives systolic "120" and diastolic "80". A value without "/" leaves
                // both empty, and any part after a second "/" is ignored.
                if (Bp.Contains("/"))
                {
                    String[] BpArray = Bp.Split('/');
                    SystolicBP = BpArray[0];
                    DiastolicBP = BpArray[1];
                }
            }
            HuLiDate = info.NursingDate;
            IsQBSX = "1".Equals(info.QiBuShenXue);
            IsQBHZ = "1".Equals(info.QiBuHongZhong);
            IsHuiZongLine = info.IsHuiZong??false;
        }
        /// <summary>
        /// Refused while editing, so unsaved changes are not discarded. Otherwise the form is
        /// cleared, with the date set to now.
        /// </summary>
        private void OnAddCommand(object obj)
        {
            if (IsEdit)
            {
                this.ShowMessage("当前为编辑状态，请保存");
                return;
            }
            HuLiDate = DateTime.Now;
            DiastolicBP = "";
            SystolicBP = "";
            IsQBSX = false;
            IsQBHZ = false;
            // Id 0 tells OnSaveCommand and OnCancelCommand that this is a new record.
            EditingInfo = new BabyNursingSheet();
            EditingInfo.Id = 0;
            HuLiInfo = new BabyNursingSheetModel();
            IsEdit = true;
            IsHuiZongLine = false;
        }
        /// <summary>
        /// The checks run in this order: a record must be selected, a signed record must pass
        /// CanEdit, and no other edit may be in progress.
        /// </summary>
        private void OnEditCommand(object obj)
        {
            if (SelectedHuLi == null)
            {
                ShowErrorMsg("请选择记录", IconType.Warning);
                return;
            }
            if (SelectedHuLi.SignUserId != null && !CanEdit(SelectedHuLi))
            {
                this.ShowMessage("护士已签字不能修改");
                return;
            };
            if (IsEdit)
            {
                this.ShowMessage("当前为编辑状态，请保存");
                return;
            }
            // Reference comparison: the form is reloaded only when switching to a different
            // record, so reopening the same record keeps the form as it is.
            if (SelectedHuLi != EditingInfo)
            {
                ShowInfo(SelectedHuLi);
                this.EditingInfo = SelectedHuLi;
            }
            IsEdit = true;
        }
        /// <summary>
        /// For a new record this only leaves edit mode and the cleared form stays shown. For an
        /// existing record the form is restored from EditingInfo.
        /// </summary>
        private void OnCancelCommand(object obj)
        {
            if (this.EditingInfo.Id == 0)
            {
                IsEdit = false;
                return;
            }
            ShowInfo(this.EditingInfo);
            IsEdit = false;
        }

        /// <summary>
        /// 保存-id=0时为新增,id>0时为修改
        /// </summary>
        /// <param name="obj"></param>
        private async void OnSaveCommand(object obj)
        {
            if (IsEdit)
            {
                if (HuLiDate == null)
                {
                    ShowErrorMsg("请选择护理日期", IconType.Warning);
                    return;
                }
                SaveInfo();

                // The Id comes from EditingInfo, so 0 saves a new record and an existing Id
                // updates that record.
                this.HuLiInfo.Id = EditingInfo.Id;
                try
                {
                    await BabyNursingSheetApi.Save(HuLiInfo);
                    IsEdit = false;
                    this.ShowMessage("保存成功", IconType.Success);
                    // Reloads the list and reselects by Id; for a new record the Id of 0 selects
                    // the last record.
                    LoadData(BabyInfoMgrVM.SelectedBaby.No, HuLiInfo.Id);
                }
                catch (System.Exception e)
                {
                    ShowErrorMsg("保存失败:" + e.Message, IconType.Warning);
                }
            }
        }

        /// <summary>
        /// Signs an unsigned record, or revokes the signature of a signed one. The record being
        /// edited cannot be signed.
        /// </summary>
        private async void OnQianZiCommand(object obj)
        {
            if (SelectedHuLi == null)
            {
                return;
            }

            //修改记录不签字
            if (IsEdit&& SelectedHuLi==EditingInfo)
            {
                ShowErrorMsg("当前记录正在修改，请保存");
                return;
            }

            //已签字只允许本人或护士长撤销
            if (SelectedHuLi.SignUserId != null)
            {
                // Only the nurse who signed may revoke the signature. The exception is when
                // EmrAllowHuShiZhangQianZi is "1" and the current user's post name contains "护士长".
                long userId = His.Common.His.his.UserId;
                if (userId != SelectedHuLi.SignUserId
                    && !(("1").Equals(EmrSystem.EmrAllowHuShiZhangQianZi) && His.Common.His.his.PostName.Contains("护士长")))
                {
                    ShowErrorMsg("护士已签字不能撤销");
                    return;
                }
            }

            try
            {
                // The second argument is true when the record is already signed, which asks the
                // API to revoke rather than sign.
                await BabyNursingSheetApi.Sign(SelectedHuLi.Id, SelectedHuLi.SignUserId != null);
                LoadData(this.BabyInfoMgrVM.SelectedBaby.No, SelectedHuLi.Id);
            }
            catch (System.Exception e)
            {
                ShowErrorMsg("操作失败：" + e.Message);
            }
        }

        /// <summary>
        /// Deletion needs every check below to pass: a record is selected, it is unsigned, it is
        /// not being edited, it belongs to the current user, and the user confirms.
        /// </summary>
        private async void OnDeleteCommand(object obj)
        {
            if (SelectedHuLi == null)
            {
                ShowErrorMsg("请选择记录");
                return;
            }
            if (SelectedHuLi.SignUserId != null)
            {
                ShowErrorMsg("护士已签字不能删除");
                return;
            }
            if (IsEdit && SelectedHuLi == EditingInfo)
            {
                ShowErrorMsg("当前记录正在编辑，请先保存");
                return;
            }
            //只允许本人删除
            if (His.Common.His.his.UserId != SelectedHuLi.OpUserId)
            {
                ShowErrorMsg("不是本人数据");
                return;
            }
            if (RenneZa.His.Common.WdWinUtils.AskYesNo("确定要删除该记录吗?", "删除确认") == System.Windows.MessageBoxResult.Yes)
            {
                //把当前选择的记录从列表里删除并刷新
                try
                {
                    await BabyNursingSheetAutoApi.Delete(SelectedHuLi.Id);
                    // Reloaded without an id, so the selection falls back to the record matching
                    // the form's No, or to the first record.
                    LoadData(this.BabyInfoMgrVM.SelectedBaby.No);
                }
                catch (System.Exception e)
                {
                    ShowErrorMsg("操作失败：" + e.Message);
                }
            }
        }

        /// <summary>
        /// 保存信息Vm
        /// </summary>
        private void SaveInfo()
        {
            HuLiInfo.QiBuShenXue = IsQBSX ? "1" : "0";
            HuLiInfo.QiBuHongZhong = IsQBHZ ? "1" : "0";
            // With either blood pressure part empty, Bp is saved as an empty string rather than a
            // partial value.
            if (!String.IsNullOrEmpty(DiastolicBP)
            && !String.IsNullOrEmpty(SystolicBP)) { HuLiInfo.Bp = SystolicBP + "/" + DiastolicBP; } else { HuLiInfo.Bp = ""; }
            HuLiInfo.PatientId = PatientId;
            HuLiInfo.No = BabyInfoMgrVM.SelectedBaby.No;
            // OnSaveCommand checks HuLiDate for null before calling this, so the cast always has a
            // value here.
            HuLiInfo.NursingDate = (DateTime)HuLiDate;
            HuLiInfo.OpDate = DateTime.Now;
            HuLiInfo.OpUserId = His.Common.His.his.UserId;
            HuLiInfo.OpUserName = His.Common.His.his.UserName;
            HuLiInfo.HospCode = His.Common.His.his.HospitalCode;
            HuLiInfo.IsHuiZong = IsHuiZongLine;
        }
        #region 打印+预览

        /// <summary>
        /// Rebuilds the summary report (ReportIndex 0) or the detailed report (1) from a fresh copy
        /// of the baby's records fetched from the API. Both use the same table, and the detailed
        /// report is cropped to the selected row's page.
        /// </summary>
        private async void PreviewPrinter()
        {
            if (BabyInfoMgrVM == null) { return; }
            if (BabyInfoMgrVM?.SelectedBaby == null)
            {
                ShowErrorMsg("婴儿信息为空");
                return;
            }

            // A summary preview requested from source 0 is ignored. It is rebuilt only for a tab
            // switch (1) or a paper-size change (2), and the detailed preview always goes on.
            if (ReportIndexFrom == 0 && ReportIndex == 0) { return; }

            //切换状态时不更改xudaindex
            ReportIndexFrom = 0;
            // A detailed preview is skipped when its page was already filled for the same summary
            // row.
            if (PreCaldaBexIndex == Report.SelRowNo() && ReportIndex == 1) { return; }

            ReportHelper _report = Report;
            if (ReportIndex == 1)
            {
                _report = CaldaBexReport;
            }
            // The 16K variant is a separate template named as the base id plus "_16K".
            String printTemplateId = TemplateId;
            if (PrintPaperSize16K)
            {
                printTemplateId += "_16K";
            }
            _report.TemplateId = printTemplateId;
            _report.LoadTemplate();

            // The patient's surgery record names become an HTML list, such as
            // "<br><span>1、name</span>", passed as the "Domain" parameter.
            var domainList = await PatientSurgeryRecApi.List(PatientId);
            var domainStr = "";
            for (var i = 0; i < domainList?.Count; i++)
            {
                var item = domainList[i];
                domainStr += $"<br><span>{(i + 1)}、{item.Name}</span>";
            }
            // When this system parameter is "1", unsigned records print the operator's name in the
            // signature column.
            bool signAtPrint = "1".Equals(His.Common.HisModule.HisParam(ModuleId, His.Common.HisSysParam.SYS_PA_100005, "", false));

            var hlList = await BabyNursingSheetApi.List(PatientId,BabyInfoMgrVM.SelectedBaby.No);

            DataTable data = CreatePrintRecordTable();

            int index = 0;
            foreach (var bn in hlList)
            {
                // A JSON round trip into a printable model. The continuation flags are reset here
                // because AddPrintTableRecord sets them only on the extra rows it creates.
                BabyNursingSheetModel model = JsonConvert.DeserializeObject<BabyNursingSheetModel>(JsonConvert.SerializeObject(bn));
                if (signAtPrint&& String.IsNullOrEmpty(model.SignUserName))
                {
                    model.SignUserName = model.OpUserName;
                }
                model.IsNewLine = false;
                model.IsNewQz = false;
                model.IsNewDate = false;
                model.Content = InitContent(model.Content);
                // Adds the number of printed rows the record took, so later records start at the
                // correct page position.
                index+=AddPrintTableRecord(data, model, index);
            }

            var ageDayInt = int.Parse(PatientInfo.AgeDay.ToString());
            var ageMonthInt = int.Parse(PatientInfo.AgeMonth.ToString());
            var ageInt = int.Parse(PatientInfo.Age.ToString());

            //设置报表数据
            _report.SetReportParam(ReportParamConstant.HospitalName, His.Common.His.his.HospitalName);
            _report.SetReportParam(ReportParamConstant.DeptName, PatientInfo.DeptName);
            _report.SetReportParam(ReportParamConstant.Name, PatientInfo.Name);
            _report.SetReportParam(ReportParamConstant.MZ_SEX, SexMap?[BabyInfoMgrVM.SelectedBaby.Sex]);
            // Shows years when above 0, otherwise months when above 0, otherwise days; for
            // example, age 0 and 3 months prints "3月".
            _report.SetReportParam(ReportParamConstant.Age, ageInt>0?$"{ageInt}岁": ageMonthInt > 0? $"{ageMonthInt}月": $"{ageDayInt}日");
            _report.SetReportParam(ReportParamConstant.BedCode, PatientInfo.BedCode);
            _report.SetReportParam(ReportParamConstant.ZyCode, PatientInfo.ZyCode);
            _report.SetReportParam(ReportParamConstant.RuYuanDate, PatientInfo.RuYuanDate);
            _report.SetReportParam("ZdDiag", BabyInfoMgrVM.SelectedBaby.DiagName);
            _report.SetReportParam("ZdNo", BabyInfoMgrVM.SelectedBaby.No);
            _report.SetReportParam("Domain", domainStr);
            _report.SetReportParam("Guomin", PatientInfo.AllergyMedicine);
            _report.SetReportParam("ZdExtendFns", PrintDomainString);
            // Defaults for the summary mode; the detailed branch below overrides the mode, the
            // selected row and the page.
            _report.SetReportParam("IsCaldabex", "0");
            _report.SetReportParam("IsExist", "1");
            _report.SetReportParam("SelectRow", "0");
            _report.SetReportParam("Lines", Lines.ToString());
            _report.SetReportParam("CaldabexPage", "0");
            _report.SetReportParam("Is16KPrint", "0");
            _report.SetReportParam("IsCaldabex", "0");

            _report.SetReportParam("ZdRuyuanDate", Convert.ToDateTime(PatientInfo.RuYuanDate));
            if (ReportIndex == 1)
            {
                int selPage = HuLiUtil.GetPageNo(Report.SelRowNo(), Lines);
                int selLine = Report.SelRowNo() % Lines + 1;
                //标识这是详细模式
                _report.SetReportParam("IsCaldabex", "1");
                _report.SetReportParam("IsExist", "1");
                _report.SetReportParam("SelectRow", Report.SelRowNo().ToString());
                _report.SetReportParam("Lines", Lines.ToString());
                _report.SetReportParam("CaldabexPage", selPage.ToString());

                //裁剪详细表
                data = HuLiUtil.BuildCaldabexData(data, Lines, Report.SelRowNo());

                // The page number in the title is one-based, so the title reads as page selPage +
                // 1.
                CaldaBexTitle = $"护理记录单--第{selPage + 1}页({selLine})";

            }
            // The selected summary row is recorded after a detailed fill, for the check above. A
            // summary fill clears it, so the next detailed preview is rebuilt.
            _report.FillData(data);
            //刷新值
            PreCaldaBexIndex = ReportIndex == 1 ? Report.SelRowNo() : int.MinValue;
        }
        #endregion

        #region 前端打印预览表格特殊解析

        /// <summary>
        /// Every column is added by name only, so each is a string column. Columns that
        /// AddPrintTableRecord does not set stay DBNull.
        /// </summary>
        private DataTable CreatePrintRecordTable()
        {
            DataTable data = new DataTable();
            foreach (String col in "NursingName,FullDate,Time,Content,TimeContent,Tt,Bp,Pula,Rr,IntakeName,Intake,OutputName,Output,Tenddiag,OpUserName,Id,NursingLevel,Weight,PiFuColor,PiFuStatus,QiBuShenXue,QiBuHongZhong,MuRu,NaiFen,SugarWater,Feces,WenXiangBtIn,Urine,WenXiangBtOut,ContentAllow,IsHuiZongLine,IsNewLine,IsNewQz,IsNewDate,NursingDate".Split(','))
            {
                data.Columns.Add(col);
            }
            return data;
        }


        /// <summary>
        /// 序列化一条数据
        /// </summary>
        /// <param name="data">数据集</param>
        /// <param name="hl">对象</param>
        /// <param name="rowIndex">行号</param>
        /// <param name="newLine">是否新行输出</param>
        /// <returns>返回增加的行数</returns>
        private int AddPrintTableRecord(DataTable data, BabyNursingSheetModel hl, int rowIndex, bool newLine = false)
        {
            // Writes one record, plus a continuation row for each extra line of wrapped content,
            // and returns how many rows were added. rowIndex is the record's position in the whole
            // table, used to find page edges.
            DataRow row = data.NewRow();
            // Continuation rows keep DateTime.MinValue unless they open a page, so their date and
            // time cells stay empty.
            if (hl.NursingDate != DateTime.MinValue)
            {
                row["NursingDate"] = hl.NursingDate;
                row["FullDate"] = hl.NursingDate.ToString("G");
                row["Time"] = hl.NursingDate.ToString("HH:mm");
            }
            row["Tt"] = hl.Bt;
            row["Bp"] = hl.Bp;
            row["Pula"] = hl.Pulse;
            row["Rr"] = hl.Br;
            row["IntakeName"] = hl.IntakeName;
            row["Intake"] = hl.Intake;
            row["OutputName"] = hl.OutputName;
            row["Output"] = hl.Output;
            row["Tenddiag"] = hl.Tenddiag;
            row["OpUserName"] = hl.SignUserName;
            row["Id"] = hl.Id;
            row["NursingLevel"] = hl.NursingLevel;
            row["Weight"] = hl.Weight;
            row["PiFuColor"] = hl.PiFuColor;
            row["PiFuStatus"] = hl.PiFuStatus;
            row["QiBuShenXue"] = hl.QiBuShenXue;
            row["QiBuHongZhong"] = hl.QiBuHongZhong;
            row["MuRu"] = hl.MuRu;
            row["NaiFen"] = hl.NaiFen;
            row["SugarWater"] = hl.SugarWater;
            row["Feces"] = hl.Feces;
            row["WenXiangBtIn"] = hl.WenXiangBtIn;
            row["Urine"] = hl.Urine;
            row["WenXiangBtOut"] = hl.WenXiangBtOut;
            row["Content"] = hl.Content;
            row["IsHuiZongLine"] = hl.IsHuiZong.GetValueOrDefault() ? "1" : "0";
            row["IsNewLine"] = hl.IsNewLine ? "1" : "0";
            row["IsNewQz"] = hl.IsNewQz ? "1" : "0";
            row["IsNewDate"] = hl.IsNewDate ? "1" : "0";
            data.Rows.Add(row);
            // Continuation rows come through this recursive call with newLine set. They are added
            // as they are, one row each, without further wrapping.
            if (newLine)
            {
                row["Content"] = hl.Content;
                return 1;
            }
            // Each newline-separated part is wrapped to Width on its own, with "&emsp;" removed
            // first. A paper-size change can therefore change the row count.
            String[] rowContents = HuLiUtil.PreBuildContent(hl.Content).Split('\n');
            var contentList = new List<String>();
            foreach (String rowContent in rowContents)
            {
                contentList.AddRange(HuLiUtil.SplitString(rowContent.Replace("&emsp;", ""), Width));
            }
            // Content that yields no pieces still takes one row, with an empty Content cell.
            if (contentList.Count == 0)
            {
                row["Content"] = "";
                return 1;
            }
            row["Content"] = contentList[0];
            String qzName = row["OpUserName"]?.ToString();
            DateTime nursingDate = DateTime.Parse(row["NursingDate"].ToString());
            String level = row["NursingLevel"]?.ToString();
            //护士签名在多行时只显示在最后一行
            if (contentList.Count > 1) { row["OpUserName"] = ""; }
            //多行内容在页末时保留签名
            if (contentList.Count > 1 && (rowIndex + 1) % Lines == 0)
            {
                // The first line is the last row of its page, so it keeps the signature and is
                // marked with IsNewQz.
                row["OpUserName"] = qzName;
                row["IsNewQz"] = "1";
            }

            for (int j = 1; j < contentList.Count; j++)
            {
                int thisRowIndex = rowIndex + j;
                BabyNursingSheetModel m = new BabyNursingSheetModel();

                m.Content = contentList[j];
                m.IsHuiZong = hl.IsHuiZong;
                m.IsNewLine = true;
                m.IsNewQz = false;
                m.IsNewDate = false;
                // A continuation row that ends a page carries the signature, so every page that
                // has part of the record shows it.
                if ((thisRowIndex + 1) % Lines == 0)
                {
                    m.SignUserName = qzName;
                    m.IsNewQz = true;
                }
                // A continuation row that opens a page repeats the date and nursing level, so the
                // new page is not left without them.
                if ((thisRowIndex + 1) % Lines == 1)
                {
                    m.NursingDate = nursingDate;
                    m.NursingLevel = level;
                    m.IsNewDate = true;
                }
                // The last line always shows the signature. IsNewQz is cleared because the
                // signature belongs there anyway, even when that row also ends a page.
                if (j == contentList.Count - 1) { m.SignUserName = qzName; m.IsNewQz = false; }
                AddPrintTableRecord(data, m, thisRowIndex, true);
            }
            // Counts the first row plus every continuation row, matching the rows added to data.
            return contentList.Count;
        }
        #endregion

        #region 加载幅度模板
        /// <summary>
        /// A chosen template replaces the whole content of the form. It does nothing while no
        /// record is shown.
        /// </summary>
        private void OnSelectedTemplateContent(DictNursingTmpl template, string content)
        {
            if (HuLiInfo != null)
            {
                HuLiInfo.Content = content;
            }
        }

        /// <summary>
        /// Supplies the form's content for saving as a template; this is null while no record is
        /// shown.
        /// </summary>
        private string OnGetSaveAsContent()
        {
            return HuLiInfo?.Content;
        }
        #endregion
    }
}
