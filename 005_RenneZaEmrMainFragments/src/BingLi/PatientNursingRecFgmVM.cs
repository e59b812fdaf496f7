/*
 * Drives a patient nursing-record screen: it loads one page of records for the patient through
 * PatientNursingRecApi, binds the selected record into the form, and runs the add, edit, cancel,
 * save, sign and delete flows. IsEdit, EditingInfo and HuLiInfo are the shared editing state:
 * selection fills HuLiInfo and the form only while not editing, and save writes HuLiInfo back
 * using EditingInfo's id. Fragment must be assigned before Init, because Init sets Config and
 * PatientId, calls Fragment.Init and then loads the first page. Preview printing reads all of the
 * patient's records into a DataTable, wrapping each content to Width characters and paging by
 * Lines rows, then fills either Report or CaldaBexReport.
 */
using log4net;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Input;
using System.Windows.Threading;
using BribeFen.TDataDriver;
using RenneZa.Api.V2.Emr.Api;
using RenneZa.Common.Command;
using RenneZa.Common.Constant;
using RenneZa.Common.Extension;
using RenneZa.Common.Interfaces;
using RenneZa.Common.Model.View;
using RenneZa.Emr.Main.Constant;
using RenneZa.Emr.Main.Fragments.BingLiSystemSettings;
using RenneZa.Emr.Models.Db;
using RenneZa.Emr.Models.Model;
using RenneZa.His.Common;
using RenneZa.His.Common.Helper;
using RenneZa.His.Common.HisCache;
using Renneza.Service.Client.Data;

namespace RenneZa.Emr.Main.Fragments.BingLi
{
    /// <summary>
    /// View model behind PatientNursingRecFgm; the fragment sets Fragment and then calls Init.
    /// </summary>
    public class PatientNursingRecFgmVM : HuLiBaseFragment
    {
        private static readonly ILog log;

        static PatientNursingRecFgmVM()
        {
            log = LogManager.GetLogger(nameof(PatientNursingRecFgmVM));
        }

        public PatientNursingRecFgmVM()
        {
            // These defaults hold only until Init copies Lines, WordsPerLine and ReportTmplId from
            // the configuration.
            Lines = 17;
            Width = 18.5;
            PreCaldaBexIndex = Int32.MinValue;

            IsEdit = false;

            Report = ReportHelper.New();
            CaldaBexReport = ReportHelper.New();

            CaldaBexTitle = "序打";

            RefreshCommand = new ActionCommand(OnRefreshCommand);
            EditCommand = new ActionCommand(OnEditCommand);
            SaveCommand = new ActionCommand(OnSaveCommand, 2000);
            CancelCommand = new ActionCommand(OnCancelCommand);
            AddCommand = new ActionCommand(OnAddCommand);
            QianZiCommand = new ActionCommand(OnQianZiCommand);
            DeleteCommand = new ActionCommand(OnDeleteCommand);
            CommandPage = new ActionCommand(OnCommandPage);
            PageSize = 30;
        } // end PatientNursingRecFgmVM()

        public int TabSelectedIndex
        {
            get { return GetInt("TabSelectedIndex"); }
            set
            {
                SetValue(value, "TabSelectedIndex");
                // ReportIndexFrom is set before ReportIndex because the ReportIndex setter calls
                // PreviewPrinter, which returns at once when both values are 0; in the reverse
                // order, switching to tab 1 would not refresh the preview.
                if( value == 1 )
                {
                    // 如果是报表,则强制选择报表的文档(病程),只有一个嘛
                    ReportIndexFrom = 1;
                    ReportIndex = 0;
                }
            }
        } // end TabSelectedIndex()

        public List<PatientNursingRecObject> HuLiList
        {
            get { return (List<PatientNursingRecObject>)GetValue("HuLiList"); }
            set { SetValue(value, "HuLiList"); }
        } // end HuLiList()

        public PatientNursingRecObject SelectedHuLi
        {
            get { return (PatientNursingRecObject)GetValue("SelectedHuLi"); }
            set
            {
                SetValue(value, "SelectedHuLi");
                // Changing the selection while editing does not overwrite the form, so unsaved
                // input survives clicks in the list.
                if( value != null && !IsEdit )
                    ShowInfo(value);
            }
        } // end SelectedHuLi()

        public Dictionary<string, string> HuLiLevelList
        {
            get { return (Dictionary<string, string>)GetValue("HuLiLevelList"); }
            set { SetValue(value, "HuLiLevelList"); }
        } // end HuLiLevelList()

        public Dictionary<string, string> SensesList
        {
            get { return (Dictionary<string, string>)GetValue("SensesList"); }
            set { SetValue(value, "SensesList"); }
        } // end SensesList()

        public Dictionary<string, string> SkinStatusMap
        {
            get { return (Dictionary<string, string>)GetValue("SkinStatusMap"); }
            set { SetValue(value, "SkinStatusMap"); }
        } // end SkinStatusMap()

        public Dictionary<string, string> TiWeiList
        {
            get { return (Dictionary<string, string>)GetValue("TiWeiList"); }
            set { SetValue(value, "TiWeiList"); }
        } // end TiWeiList()

        public Dictionary<object, object> DietMap
        {
            get { return (Dictionary<object, object>)GetValue("DietMap"); }
            set { SetValue(value, "DietMap"); }
        } // end DietMap()

        public Dictionary<object, object> DaoGuanHuLiMap
        {
            get { return (Dictionary<object, object>)GetValue("DaoGuanHuLiMap"); }
            set { SetValue(value, "DaoGuanHuLiMap"); }
        } // end DaoGuanHuLiMap()

        public Dictionary<object, object> BasicNursingMap
        {
            get { return (Dictionary<object, object>)GetValue("BasicNursingMap"); }
            set { SetValue(value, "BasicNursingMap"); }
        } // end BasicNursingMap()

        // 当前正在编辑或者预览的
        private PatientNursingRecObject mEditingInfo;
        /// <summary>
        /// The record being edited; a Rec.Id of 0 marks a new record that is not yet saved, and
        /// cancel and save both rely on that.
        /// </summary>
        public PatientNursingRecObject EditingInfo
        {
            get { return mEditingInfo; }
            private set { mEditingInfo = value; }
        } // end EditingInfo()

        public bool IsEdit
        {
            get { return GetBool("IsEdit"); }
            set { SetValue(value, "IsEdit"); }
        } // end IsEdit()

        // 当编辑或新建时对于病程照顾空位预览打印
        private ReportHelper mReport;
        public ReportHelper Report
        {
            get { return mReport; }
            set { mReport = value; }
        } // end Report()

        // 当编辑或新建时对于续打照顾空位预览打印
        private ReportHelper mCaldaBexReport;
        public ReportHelper CaldaBexReport
        {
            get { return mCaldaBexReport; }
            set { mCaldaBexReport = value; }
        } // end CaldaBexReport()

        // 分页预览打印时, 记住从病程预览还是续打预览过来
        // 0:病程预览 1:续打预览
        private int mReportIndexFrom;
        public int ReportIndexFrom
        {
            get { return mReportIndexFrom; }
            set { mReportIndexFrom = value; }
        } // end ReportIndexFrom()

        public int ReportIndex
        {
            get { return GetInt("ReportIndex"); }
            set
            {
                // Every assignment runs PreviewPrinter, so setting this property is what renders
                // the plain or continued preview.
                SetValue(value, "ReportIndex");
                PreviewPrinter();
            }
        } // end ReportIndex()

        public HuLiTemplateMgrFragmentVM TemplateVM
        {
            get { return (HuLiTemplateMgrFragmentVM)GetValue("TemplateVM"); }
            set { SetValue(value, "TemplateVM"); }
        } // end TemplateVM()

        public PatientNursingRecConfModel Config
        {
            get { return (PatientNursingRecConfModel)GetValue("Config"); }
            set { SetValue(value, "Config"); }
        } // end Config()

        private string mTemplateId;
        public string TemplateId
        {
            get { return mTemplateId; }
            set { mTemplateId = value; }
        } // end TemplateId()

        private double mWidth;
        public double Width
        {
            get { return mWidth; }
            set { mWidth = value; }
        } // end Width()

        private int mLines;
        public int Lines
        {
            get { return mLines; }
            set { mLines = value; }
        } // end Lines()

        // 当编辑或新建时对于续打照顾空位预览打印
        // 记录之前预览的是哪一行, 如果不是同一行重新load数据
        private int mPreCaldaBexIndex;
        public int PreCaldaBexIndex
        {
            get { return mPreCaldaBexIndex; }
            set { mPreCaldaBexIndex = value; }
        } // end PreCaldaBexIndex()

        public string CaldaBexTitle
        {
            get { return GetString("CaldaBexTitle"); }
            set { SetValue(value, "CaldaBexTitle"); }
        } // end CaldaBexTitle()

        public ICommand CommandPage
        {
            get { return (ICommand)GetValue("CommandPage"); }
            set { SetValue(value, "CommandPage"); }
        } // end CommandPage()


        /// <summary>
        ///  界面编辑框中的数据
        /// </summary>
        public Dictionary<object, object> UserMap
        {
            get { return (Dictionary<object, object>)GetValue("UserMap"); }
            set { SetValue(value, "UserMap"); }
        } // end UserMap()

        public PatientNursingRecModel HuLiInfo
        {
            get => (PatientNursingRecModel)GetValue("HuLiInfo");
            set => SetValue(value, "HuLiInfo");
        }

        public string DiastolicBP
        {
            get { return GetString("DiastolicBP"); }
            set { SetValue(value, "DiastolicBP"); }
        }

        public string SystolicBP
        {
            get { return GetString("SystolicBP"); }
            set { SetValue(value, "SystolicBP"); }
        }

        public bool IsHuiZongLine
        {
            get => GetBool("IsHuiZongLine");
            set => SetValue(value, "IsHuiZongLine");
        }

        #region fragment
        private PatientNursingRecFgm mFragment;

        /// <summary>
        /// Init calls Fragment.Init and ShowInfo reads Fragment.formCtrl, so this must be set
        /// before either runs.
        /// </summary>
        public PatientNursingRecFgm Fragment
        {
            get { return mFragment; }
            internal set { mFragment = value; }
        }
        #endregion fragment
        public async void Init(PatientModel patientInfo, PatientNursingRecConf recConf)
        {
            // Waits for the local HIS cache, because the user table and the base dictionaries are
            // read from it below.
            await HisLocalCacheUtil.WaitCacheLoaded(null);
            Config = new PatientNursingRecConfModel(recConf);
            this.Lines = Config.Lines;
            this.Width = Config.WordsPerLine;
            this.TemplateId = Config.ReportTmplId;

            PatientInfo = patientInfo;
            PatientId = patientInfo.Id;
            TemplateVM = new HuLiTemplateMgrFragmentVM();
            TemplateVM.OnSelectedTemplateContent = TemplateVMOnSelectedTemplateContent;
            TemplateVM.OnGetSaveAsContent = TemplateOnGetSaveAsContent;
            this.TemplateVM.InitMenu("0");
            // Maps user id text to user name for the form; it stays null if the cached query
            // returns null.
            UserMap = LocalCachedQuery<CachedUser>.New().QueryAllTalbe()?.ToDictionary(u => u.Id.ToString() as object, u => u.Name as object);
            Fragment.Init(Config);
            // Starts at page 0 with no id, so LoadData selects the first record on the page.
            LoadData(null, 0);
        } // end Init()

        /// <summary>
        /// 选中模版时把模版内容写入当前记录
        /// </summary>
        private void TemplateVMOnSelectedTemplateContent(DictNursingTmpl template, string content)
        {
            // Selecting a template replaces the whole content rather than appending, and does
            // nothing until a record is shown.
            if( HuLiInfo != null )
            {
                HuLiInfo.Content = content;
            }
        } // end TemplateVMOnSelectedTemplateContent()

        /// <summary>
        /// 另存为模版时取当前记录内容
        /// </summary>
        private string TemplateOnGetSaveAsContent()
        {
            return HuLiInfo?.Content;
        } // end TemplateOnGetSaveAsContent()

        /// <summary>
        /// 重新读取医疗记录列表
        /// </summary>
        /// <param name="id">病程ID</param>
        /// <param name="index">当前页面</param>
        private async void LoadData(long? id = null, int index = -1)
        {
            // An index of -1 means reload the current page, as sign and delete do after changing a
            // record.
            if( index == -1 ) index = PageIndex;
            try
            {
                Paged<PatientNursingRec> data = await PatientNursingRecApi.ListByPage(
                    new Dictionary<string, object>()
                    {
                        { "patient_id", PatientId },
                        { "table_name", Config.Conf.RecTable },
                        { "code", Config.Conf.Code }
                    }, PageSize, index);
                // PageIndex and PageTotal change only after the request succeeds; on failure the
                // catch shows a message and the list stays as it was.
                PageIndex = index;
                PageTotal = data.Total;
                HuLiList = new List<PatientNursingRecObject>();
                if( data.DataList != null )
                {
                    foreach( PatientNursingRec huli in data.DataList )
                    {
                        // Each record's RecData JSON is parsed into Data; a record whose RecData
                        // is not valid JSON throws and lands in the catch.
                        HuLiList.Add(new PatientNursingRecObject()
                        {
                            Rec = huli,
                            Data = JsonConvert.DeserializeObject<JObject>(huli.RecData)
                        });
                    } // end foreach
                } // end if
                // Assigns a fresh list instance, so the property receives a new reference after
                // the items were added to the first one.
                HuLiList = new List<PatientNursingRecObject>(HuLiList);
                if( HuLiList?.Count > 0 )
                {
                    PatientNursingRecObject selHuli = null;
                    if( HuLiInfo != null )
                    {
                        // Keeps the selection on the record currently shown, matched by id, when
                        // it is still on this page.
                        selHuli = HuLiList.Find(h => h.Rec.Id == HuLiInfo.Id);
                    } // end if
                    // An id of exactly 0 comes from saving a new record (LoadData(0)), so the last
                    // row on the page is selected; with null or a real id this is skipped, and if
                    // nothing matched the first row is used.
                    if( id == 0 )
                    {
                        selHuli = HuLiList[HuLiList.Count - 1];
                    } // end if
                    if( selHuli == null )
                        selHuli = HuLiList[0];
                    SelectedHuLi = selHuli;
                } // end if
            }
            catch( Exception ex )
            {
                ShowErrorMsg("网络出现了一些问题：" + ex.Message);
            }
        } // end LoadData()

        /// <summary>
        /// 刷新按钮
        /// </summary>
        /// <param name="obj"></param>
        private void OnRefreshCommand(object obj)
        {
            LoadData(null, 0);
        }

        /// <summary>
        /// 展示详情
        /// </summary>
        private void ShowInfo(PatientNursingRecObject info)
        {
            // The Rec is round-tripped through JSON into a new PatientNursingRecModel, so edits
            // made to HuLiInfo do not change the Rec held in the list.
            HuLiInfo = JsonConvert.DeserializeObject<PatientNursingRecModel>(JsonConvert.SerializeObject(info.Rec));
            // Pushes the stored field values from RecData into the form controls; SaveInfo later
            // reads them back with Config.BuildData.
            Config.BindingData(HuLiInfo.RecData, Fragment.formCtrl);
        }

        /// <summary>
        /// 新增命令
        /// </summary>
        /// <param name="obj"></param>
        private void OnAddCommand(object obj)
        {
            // Only one edit or new record at a time; an open edit must be saved or cancelled
            // first.
            if( IsEdit )
            {
                this.ShowMessage("正在编辑中");
                return;
            }
            // Clears the blood-pressure fields so values from the previously shown record do not
            // carry into the new one.
            DiastolicBP = "";
            SystolicBP = "";
            // RecData starts as "{}" so the form binding in ShowInfo receives valid, empty JSON.
            EditingInfo = new PatientNursingRecObject()
            {
                Rec = new PatientNursingRec()
                {
                    RecDate = DateTime.Now,
                    OpDate = DateTime.Now,
                    RecData = "{}"
                },
                Data = new JObject()
            }; // end PatientNursingRecObject()
            // Id 0 is the new-record marker checked by OnCancelCommand and by LoadData after save.
            EditingInfo.Rec.Id = 0;
            HuLiInfo = new PatientNursingRecModel()
            {
                RecDate = DateTime.Now
            };
            IsEdit = true;
            IsHuiZongLine = false;
            // IsEdit is already true here, and ShowInfo replaces HuLiInfo with a copy of
            // EditingInfo.Rec and clears the form through the binding.
            ShowInfo(EditingInfo);
        }

        /// <summary>
        /// 编辑命令
        /// </summary>
        /// <param name="obj"></param>
        private void OnEditCommand(object obj)
        {
            if( SelectedHuLi == null ) return;
            // An unsigned record can always be opened for edit; a signed one only when the base
            // class's CanEdit allows it.
            if( SelectedHuLi.Rec.SignUserId != null && !CanEdit(SelectedHuLi.Rec) )
            {
                ShowErrorMsg("只允许对自己的记录进行操作", IconType.Error);
                return;
            }
            if( IsEdit )
            {
                this.ShowMessage("正在编辑中");
                return;
            }
            // If the selection is already the record being edited, the form is not rebound, so its
            // current content is kept.
            if( SelectedHuLi != EditingInfo )
            {
                ShowInfo(SelectedHuLi);
                EditingInfo = SelectedHuLi;
            } // end if
            IsEdit = true;
        } // end OnEditCommand()

        /// <summary>
        /// 取消编辑
        /// </summary>
        /// <param name="obj"></param>
        private void OnCancelCommand(object obj)
        {
            // A new record (Id 0) has no saved state to restore, so edit mode is left without
            // rebinding and the form keeps the typed values until another selection.
            if( EditingInfo == null || EditingInfo.Rec.Id == 0 )
            {
                IsEdit = false;// 如果是新增状态,直接退出编辑状态
                return;
            }
            // Rebinds the form from the stored record, discarding unsaved input, before edit mode
            // ends.
            ShowInfo(EditingInfo);
            IsEdit = false;
        }

        private async void OnSaveCommand(object obj)
        {
            if( !IsEdit ) return;
            // Fills author, hospital and timestamp fields and RecData from the form; it must run
            // before the id and code are set and the record is sent.
            SaveInfo();
            // For a new record this sends id 0, which the server call receives as-is.
            HuLiInfo.Id = EditingInfo.Rec.Id;
            HuLiInfo.Code = Config.Conf.Code;
            try
            {
                await PatientNursingRecApi.Save(Config.Conf.RecTable, HuLiInfo);
                // Edit mode ends only on success; on failure IsEdit stays true so the user can
                // retry without losing input.
                IsEdit = false;
                this.ShowMessage("保存成功", IconType.Success);
                // Passing the edited id matters for new records: id 0 makes LoadData select the
                // last row on the page.
                LoadData(EditingInfo.Rec.Id);
            }
            catch (Exception ex)
            {
                ShowErrorMsg("网络出现了一些问题：" + ex.Message);
            }
        } // end OnSaveCommand()

        private async void OnQianZiCommand(object obj)
        {
            if( SelectedHuLi == null ) return;
            // Signing works from the saved record, so the record open in the form must be saved
            // first.
            if( IsEdit && SelectedHuLi == EditingInfo )
            {
                ShowErrorMsg("请先保存当前编辑的病程记录再签字");
                return;
            }
            // A record that already has a signer may be signed again only by that signer, or by a
            // user whose post name contains the given text when the EmrAllowHuShiZhangQianZi
            // setting is "1"; unsigned records pass this check.
            if( SelectedHuLi.Rec.SignUserId != null &&
                His.Common.His.his.UserId != SelectedHuLi.Rec.SignUserId &&
                !("1".Equals(EmrSystem.EmrAllowHuShiZhangQianZi) && His.Common.His.his.PostName.Contains("护士长")) )
            {
                ShowErrorMsg("只允许对自己的记录进行操作");
                return;
            }
            try
            {
                // The last argument tells the API whether the record already carries a signer
                // (SignUserId not null).
                await PatientNursingRecApi.Sign(Config.Conf.RecTable, SelectedHuLi.Rec.Id, SelectedHuLi.Rec.SignUserId != null);
                LoadData(null, -1);
            }
            catch (Exception ex)
            {
                ShowErrorMsg("网络出现了一些问题：" + ex.Message);
            }
        } // end OnQianZiCommand()

        private async void OnDeleteCommand(object obj)
        {
            if( SelectedHuLi == null ) return;
            // This checks the selected list item, not the record shown in the form.
            if( SelectedHuLi.Rec.SignUserId != null )
            {
                ShowErrorMsg("不允许对已签字的记录操作");
                return;
            }
            // HuLiInfo holds the record in the form, so this blocks deleting the record that is
            // currently open for edit.
            if( IsEdit && SelectedHuLi.Rec.Id == HuLiInfo.Id )
            {
                ShowErrorMsg("当前记录正在编辑中,不允许删除");
                return;
            }
            // Deletion compares against the author (UserId), not the signer; only the user who
            // wrote the record may delete it.
            if(His.Common.His.his.UserId != SelectedHuLi.Rec.UserId )
            {
                ShowErrorMsg("只允许对自己的记录进行操作");
                return;
            }
            if( WdWinUtils.AskYesNo("确定要删除旧档该记录吗?删除后不可恢复，如需恢复请联系医院人员。", "提示") != System.Windows.MessageBoxResult.Yes )
                return;

            try
            {
                await PatientNursingRecApi.Delete(Config.Conf.RecTable, SelectedHuLi.Rec.Id);
                // Unless an edit is in progress, EditingInfo is cleared so the next edit loads the
                // form from the selection.
                if( !IsEdit ) EditingInfo = null;
                // Reloads the current page; if the deleted row was the selection, LoadData falls
                // back to the first row.
                LoadData();
            }
            catch (Exception ex)
            {
                ShowErrorMsg("网络出现了一些问题：" + ex.Message);
            }
        } // end OnDeleteCommand()

        /// <summary>
        /// 保存前初始化必要的信息
        /// </summary>
        private void SaveInfo()
        {
            // 设置基本信息
            HuLiInfo.PatientId = PatientId;
            HuLiInfo.OpDate = DateTime.Now;
            HuLiInfo.UserId = His.Common.His.his.UserId;
            HuLiInfo.UserName = His.Common.His.his.UserName;
            HuLiInfo.HospCode = His.Common.His.his.HospitalCode;
            // A null content is stored as an empty string, so printing and templates never read
            // null content from a saved record.
            HuLiInfo.Content = HuLiInfo.Content ?? "";

            // Collects all form field values into RecData as JSON; ShowInfo and
            // AddPrintTableRecord read the same keys back.
            HuLiInfo.RecData = Config.BuildData();
        } // end SaveInfo()

        /// <summary>
        /// 底部预览打印功能。
        /// 主要数据是要显示的模版内容，并分页显示
        /// </summary>
        public async void PreviewPrinter()
        {
            // Setting ReportIndex to 0 renders only when ReportIndexFrom was set to 1 beforehand
            // (the tab switch); continued previews (index 1) always pass this check.
            if( ReportIndexFrom == 0 && ReportIndex == 0 )
            {
                return;
            }
            // Reset at once, so a later plain ReportIndex = 0 does not render again unless the tab
            // setter arms it.
            ReportIndexFrom = 0;

            // A continued preview reloads only when the row selected in the main Report differs
            // from the last one previewed. PreCaldaBexIndex starts at Int32.MinValue, so the first
            // continued preview always loads.
            if( PreCaldaBexIndex == Report.SelRowNo() && ReportIndex == 1 )
            { // 如果与之前预览时页码相同则不需要重新装载数据
                return;
            }
            ReportHelper report = Report;
            // The continued preview renders into its own CaldaBexReport, while the row position is
            // still read from the main Report.
            if( ReportIndex == 1 ) report = CaldaBexReport;
            var tid = TemplateId;
            report.TemplateId = tid;
            try
            {
            report.LoadTemplate();
            var userMap = HisLocalCacheUtil.LoadBaseDict("sex");
            // Despite the variable name, this maps sex codes to names for the p_sex header field.
            var master = userMap.ToDictionary(k => k.Id, v => v.Name);

            var zhendUan = await BuildZhenDuan();
            var survery = await PatientSurgeryRecApi.List(this.PatientId);
            string diagnose = zhendUan;
            string pastHistory = "";
            // Builds a numbered list with one surgery per line, e.g. two surgeries give
            // "1、A\r\n2、B\r\n"; with no surgeries it stays empty.
            for( int i = 0; i < survery?.Count; i++ )
            {
                var surgery = survery[i];
                pastHistory += $"{i + 1}、{surgery.Name}\r\n";
            }

            // When the system parameter is "1", unsigned records show their author in the
            // signature column.
            bool showNegativeNote = "1".Equals(HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_100005, "", false));

            // The preview uses every record of this table and code for the patient, not just the
            // loaded page.
            var records = await PatientNursingRecApi.List(this.PatientId, Config.Conf.RecTable, Config.Conf.Code);

            DataTable data = this.CreatePrintRecordTable();
	        int rowIndex = 0;
	        foreach( var record in records )
            {
                PatientNursingRecModel nursingRecord = JsonConvert.DeserializeObject<PatientNursingRecModel>(JsonConvert.SerializeObject(record));
                if (showNegativeNote && String.IsNullOrEmpty(nursingRecord.SignUserName) )
                    nursingRecord.SignUserName = nursingRecord.UserName;
                // Flags are cleared so only the wrapping logic in AddPrintTableRecord marks
                // continuation, page-end signature and repeated-date rows.
                nursingRecord.IsNewLine = false;
                nursingRecord.IsNewQz = false;
                nursingRecord.IsNewDate = false;
                nursingRecord.Content = InitContent(nursingRecord.Content);
		        // rowIndex advances by the number of printed rows a record takes, so page
		        // positions for the next record stay correct.
		        rowIndex += AddPrintTableRecord(data, nursingRecord, rowIndex);
	        } // end foreach
            // 添加页头信息
            int? ageDay = PatientInfo.AgeDay;
            int? ageMonth = PatientInfo.AgeMonth;
            int age = PatientInfo.Age;

            report.SetReportParam("hospital_name", His.Common.His.his.HospitalName);
            report.SetReportParam("ruyuan_date", PatientInfo.RuYuanDate); //入院日期
            report.SetReportParam("kezu", PatientInfo.DeptName); //科室
            report.SetReportParam("p_name", PatientInfo.Name); //姓名
            report.SetReportParam("p_sex", master?[PatientInfo.Sex]); //性别
            // Age text: a positive age gives years; otherwise months if positive, else days; e.g.
            // age 0 and ageMonth 3 gives "3月".
            report.SetReportParam("p_age", age <= 0 ? ageMonth > 0 ? $"{ageMonth}月" : $"{ageDay}天" : $"{age}岁"); //年龄
            report.SetReportParam("p_bed", PatientInfo.BedCode); //床位
            report.SetReportParam("p_zycode", PatientInfo.ZyCode); //住院号
            report.SetReportParam("zhenduan", diagnose); //诊断
            report.SetReportParam("shoushushi", pastHistory); //手术史
            report.SetReportParam("guominshi", PatientInfo.AllergyMedicine); //过敏史
            report.SetReportParam("caldabex", "0");
            report.SetReportParam("caldabexTips", "1");
            report.SetReportParam("caldabexLine", "0");
            report.SetReportParam("linset", Lines.ToString());
            report.SetReportParam("caldabexPage", "0");
            report.SetReportParam("jskwcsj", "0");
            report.SetReportParam("ruyuandate", PatientInfo.RuYuanDate);
            if( ReportIndex == 1 )
            {
                int pageNo = HuLiUtil.GetPageNo(Report.SelRowNo(), Lines);
	            int curLine = Report.SelRowNo() % Lines + 1;
                report.SetReportParam("caldabex", "1");
                report.SetReportParam("caldabexTips", "1");
                report.SetReportParam("caldabexLine", Report.SelRowNo().ToString());
                report.SetReportParam("linset", Lines.ToString());
                report.SetReportParam("caldabexPage", pageNo.ToString());
                // The continued layout is derived from the full table, the line count and the
                // selected row, after the header parameters are set.
                data = HuLiUtil.BuildCaldabexData(data, Lines, Report.SelRowNo());
                // pageNo is shown as pageNo + 1, so the title counts pages from 1.
                CaldaBexTitle = $"续打 第{pageNo+1}页 第{curLine}行";
            }
            report.FillData(data);
            // This is recorded only after a continued preview, so the comparison above refers to
            // the latest continued fill.
            if( ReportIndex == 1 )
                PreCaldaBexIndex = Report.SelRowNo();
            }
            catch (Exception ex)
            {
                ShowErrorMsg("网络出现了一些问题：" + ex.Message);
            }
        } // end PreviewPrinter()

        /// <summary>
        /// 构建打印表
        /// </summary>
        /// <returns></returns>
        private DataTable CreatePrintRecordTable()
        {
            // Fixed layout columns come first; AddPrintTableRecord writes to them by name.
            DataTable table = new DataTable();
            // 创建默认列
            string columns = "rec_date,rec_date_ymd,rec_date_hm,content,is_new_line,sign_user_name_mgr,is_new_qz,is_new_date";
            string[] columnsArr = columns.Split(new char[] { ',' });
            for( int i = 0; i < columnsArr.Length; i++ )
            {
                table.Columns.Add(columnsArr[i]);
            }
            // 创建预览打印列
            foreach( DataNodeField nodeField in Config.DataNode.Children )
            {
                // One column per configured field code; RecData keys are written into columns by
                // name, and DataRow throws ArgumentException for a key with no matching column,
                // which surfaces through PreviewPrinter's catch.
                table.Columns.Add(nodeField.Code);
            }
            return table;
        } // end CreatePrintRecordTable()

        /// <summary>
        /// 添加表记录
        /// </summary>
        /// <param name="table">表格</param>
        /// <param name="hl"></param>
        /// <param name="rowIndex">当前行索引</param>
        /// <param name="newLine">是否是产生新行</param>
        private int AddPrintTableRecord(DataTable table, PatientNursingRecModel hl, int rowIndex, bool newLine = false)
        {
            // Returns how many table rows the record occupies: one per wrapped content line, and
            // at least one.
            DataRow newRow = table.NewRow();
            Dictionary<string, object> recordData = JsonConvert.DeserializeObject<Dictionary<string, object>>(hl.RecData);
            // Continuation rows keep DateTime.MinValue unless they start a page, so their date
            // columns stay empty.
            if( hl.RecDate != DateTime.MinValue )
            {
                newRow["rec_date"] = hl.RecDate;
                newRow["rec_date_ymd"] = hl.RecDate.ToString("MM-dd");
                newRow["rec_date_hm"] = hl.RecDate.ToString("HH:mm");
            } // end if
            newRow["is_new_line"] = hl.IsNewLine;
            newRow["is_new_qz"] = hl.IsNewQz ? "1" : "0";
            newRow["is_new_date"] = hl.IsNewDate;
            newRow["sign_user_name_mgr"] = hl.SignUserName;
            foreach( var print in recordData )
            {
                newRow[print.Key] = print.Value;
            }
            // The row is added before content is set; later assignments still apply because newRow
            // refers to the row in the table.
            table.Rows.Add(newRow);
	        // Continuation rows already hold one wrapped line, so they are written as-is and count
	        // as a single row.
	        if( newLine ) {
                newRow["content"] = hl.Content;
                return 1;
            }
            // Splits the prepared content on line breaks and wraps each piece to Width; carriage
            // returns are kept as "&#13;" inside the text.
            string[] hs = HuLiUtil.PreBuildContent(hl.Content).Split(new char[] { '\n' });
            List<String> contentS = new List<string>();
	        foreach (string h in hs) {
		        contentS.AddRange(HuLiUtil.SplitString(h.Replace("\r", "&#13;"), Width));
	        }
	        // Empty content still takes one row with an empty content cell.
	        if (contentS.Count == 0){
                newRow["content"] = "";
		        return 1;
	        }
	        string signUserInfo = newRow["sign_user_name_mgr"]?.ToString();
	        // Reads the date back from the row because continuation rows on a new page reuse it;
	        // an empty cell gives MinValue.
	        DateTime recDate = String.IsNullOrEmpty( newRow["rec_date"].ToString())?DateTime.MinValue:DateTime.Parse(newRow["rec_date"].ToString());
	        newRow["content"] = contentS[0];
	        // With several lines the signature moves off the first row and is placed on the last
	        // one.
	        if( contentS.Count > 1 )
		        newRow["sign_user_name_mgr"] = "";
	        // 看如果是最后一行刚好,要加签名
	        if (contentS.Count > 1 && (rowIndex + 1) % Lines == 0 ){
                newRow["sign_user_name_mgr"] = signUserInfo;
                newRow["is_new_qz"] = "1";
	        }
	        for (int i = 1; i < contentS.Count; i++) {
		        int curIndex = rowIndex + i;
		        PatientNursingRecModel newHuLi = new PatientNursingRecModel() {
			        RecData = "{}", 
			        Content = contentS[i],
			        IsNewLine = true,
			        IsNewQz = false,
			        IsNewDate = false
		        }; 
		        // A continuation row on the last line of a page repeats the signature so each
		        // printed page closes with one.
		        if( (curIndex + 1) % Lines == 0  ){
			        newHuLi.SignUserName = signUserInfo;
			        newHuLi.IsNewQz = true;
		        }
		        if( (curIndex + 1) % Lines == 1 ) {
			        newHuLi.RecDate = recDate;
			        newHuLi.IsNewDate = true;
		        }
		        // The final wrapped line always carries the signature, and its IsNewQz is false
		        // even when it is also the last line of a page.
		        if( i == contentS.Count - 1 ){
                    newHuLi.SignUserName = signUserInfo;
                    newHuLi.IsNewQz = false;
		        }
		
		        // The recursive call takes the newLine branch and returns 1, which is ignored
		        // because the total is returned below.
		        AddPrintTableRecord(table, newHuLi, curIndex, true);
	        }
	        return contentS.Count;
        } // end AddPrintTableRecord()

        private void OnCommandPage(object obj)
        {
            // Only an int page index reloads; any other parameter is ignored.
            if( obj is int index )
            {
                LoadData(null, index);
            }
        } // end OnCommandPage()
    } // end PatientNursingRecFgmVM
} // end RenneZa.Emr.Main
