using Microsoft.Win32;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using RenneZa.Common.Converter;
using RenneZa.Common.Fragments;
using RenneZa.Common.Interfaces;
using RenneZa.His.Common;
using RenneZa.His.Models.Db;
using RenneZa.His.YiBao.Dip.HljYxDip;
using RenneZa.His.YiBao.Model;
using RenneZa.His.YiBao.Plug.GuiZhou;
using static RenneZa.His.Common.His;

namespace RenneZa.His.YiBao.Fragments
{
    public partial class UploadCostDetailToYBMgrFgmVM : ListViewModel<object>, IYbProcessMessage
    {
        #region 属性字段

        public string HospitalCity
        {
            get { return hospitalCity; }
            set { hospitalCity = value; }
        }

        /// <summary>
        /// Maps doctor Id to doctor name for the current department; it is filled in Init.
        /// </summary>
        public Dictionary<object, object> UserMap
        {
            get { return keShiDictionary; }
            set { keShiDictionary = value; }
        }

        public YBContextVM YBPanelVM
        {
            get { return ybContext; }
            private set { ybContext = value; }
        }

        public ICommand AuditCommand
        {
            get { return (ICommand)GetValue(StringTable.StringLookup.Lookup(384628)); }
            set { SetValue(value, StringTable.StringLookup.Lookup(384628)); }
        }

        /// <summary>
        /// 医生审核表头
        /// </summary>
        public string DoctorAuditTitle
        {
            get { return GetString(StringTable.StringLookup.Lookup(384656)); }
            set { SetValue(value, StringTable.StringLookup.Lookup(384656)); }
        }

        /// <summary>
        /// 医生审核按钮启用
        /// </summary>
        public bool DoctorAuditEnable
        {
            get { return GetBool(StringTable.StringLookup.Lookup(384692)); }
            set { SetValue(value, StringTable.StringLookup.Lookup(384692)); }
        }

        /// <summary>
        /// 医保审核表头
        /// </summary>
        public string CostAuditTitle
        {
            get { return GetString(StringTable.StringLookup.Lookup(384730)); }
            set { SetValue(value, StringTable.StringLookup.Lookup(384730)); }
        }

        /// <summary>
        /// 医保审核按钮启用
        /// </summary>
        public bool CostAuditEnable
        {
            get { return GetBool(StringTable.StringLookup.Lookup(384762)); }
            set { SetValue(value, StringTable.StringLookup.Lookup(384762)); }
        }

        /// <summary>
        /// 临床审核表头
        /// </summary>
        public string CaseAuditTitle
        {
            get { return GetString(StringTable.StringLookup.Lookup(384796)); }
            set { SetValue(value, StringTable.StringLookup.Lookup(384796)); }
        }

        /// <summary>
        /// 临床审核按钮启用
        /// </summary>
        public bool CaseAuditEnable
        {
            get { return GetBool(StringTable.StringLookup.Lookup(384828)); }
            set { SetValue(value, StringTable.StringLookup.Lookup(384828)); }
        }

        /// <summary>
        /// 是否启用医保上传
        /// </summary>
        public bool UploadEnable
        {
            get { return GetBool(StringTable.StringLookup.Lookup(384862)); }
            set { SetValue(value, StringTable.StringLookup.Lookup(384862)); }
        }

        public List<YbCostDetailUploadAudit> PatientAuditList
        {
            get { return (List<YbCostDetailUploadAudit>)GetValue(StringTable.StringLookup.Lookup(384890)); }
            set { SetValue(value, StringTable.StringLookup.Lookup(384890)); }
        }

        public Dictionary<object, object> UploadAuditTypeMap
        {
            get { return (Dictionary<object, object>)GetValue(StringTable.StringLookup.Lookup(384926)); }
            set { SetValue(value, StringTable.StringLookup.Lookup(384926)); }
        }

        public ICommand SettingsCommand
        {
            get { return (ICommand)GetValue(StringTable.StringLookup.Lookup(231808)); }
            set { SetValue(value, StringTable.StringLookup.Lookup(231808)); }
        }

        public YbCostDetailUploadAudit SelectedPatientAudit
        {
            get { return (YbCostDetailUploadAudit)GetValue(StringTable.StringLookup.Lookup(384966)); }
            set { SetValue(value, StringTable.StringLookup.Lookup(384966)); }
        }

        public ICommand UpdateStatusCommand
        {
            get { return (ICommand)GetValue(StringTable.StringLookup.Lookup(362166)); }
            set { SetValue(value, StringTable.StringLookup.Lookup(362166)); }
        }

        public ICommand QueryUpdateCommand
        {
            get { return (ICommand)GetValue(StringTable.StringLookup.Lookup(385010)); }
            set { SetValue(value, StringTable.StringLookup.Lookup(385010)); }
        }

        public ICommand SellectAllCommand
        {
            get { return (ICommand)GetValue(StringTable.StringLookup.Lookup(362264)); }
            set { SetValue(value, StringTable.StringLookup.Lookup(362264)); }
        }

        public ICommand CleanCommand
        {
            get { return (ICommand)GetValue(StringTable.StringLookup.Lookup(362302)); }
            set { SetValue(value, StringTable.StringLookup.Lookup(362302)); }
        }

        public bool IsAuditEnable
        {
            get { return GetBool(StringTable.StringLookup.Lookup(385050)); }
            set { SetValue(value, StringTable.StringLookup.Lookup(385050)); }
        }

        public bool IsShowSubmitButton
        {
            get { return GetBool(StringTable.StringLookup.Lookup(385080)); }
            set { SetValue(value, StringTable.StringLookup.Lookup(385080)); }
        }

        public Dictionary<string, string> TimeTypeMap
        {
            get { return (Dictionary<string, string>)GetValue(StringTable.StringLookup.Lookup(362448)); }
            set { SetValue(value, StringTable.StringLookup.Lookup(362448)); }
        }

        public string TimeType
        {
            get { return GetString(StringTable.StringLookup.Lookup(362474)); }
            set { SetValue(value, StringTable.StringLookup.Lookup(362474)); }
        }

        public RaldaVioYbCostUpload RaldaVioYbCostUpload
        {
            get { return raldaVioCostUpload; }
            set { raldaVioCostUpload = value; }
        }

        public GzOrgYbCostUpload GzOrgYbCostUpload
        {
            get { return gzOrg; }
            set { gzOrg = value; }
        }

        public HuaXinYbCostUpload HuaXinYbCostUpload
        {
            get { return huaXinCostUpload; }
            set { huaXinCostUpload = value; }
        }


        public CaseUploadApi CaseUploadApi
        {
            get { return (CaseUploadApi)GetValue(StringTable.StringLookup.Lookup(251094)); }
            set { SetValue(value, StringTable.StringLookup.Lookup(251094)); }
        }

        /// <summary>
        /// The indicator is replaced for each background upload.
        /// </summary>
        public ILoading LoadingEx
        {
            get { return loadingIndicator; }
            internal set { loadingIndicator = value; }
        }

        #endregion 属性字段

        #region 基础方法

#if false // repeat: Init0 is built from UploadCostDetailToYBMgrFgmVM.Init.cs
        /// <summary>
        /// Sets up the filter maps, the doctor list and the commands, then loads the insurance
        /// panel. The region check near the end must run after AuditCommand is first assigned,
        /// because it replaces that command.
        /// </summary>
        public async void Init()
        {
            // The department filter starts as the logged-in user's own department.
            KeShiId = his.User.DepartmentId;

            YbConfig.Init();

            #region 初始化下拉框数据
            UpdateStatusMap = YbCommonDl.QueryYbUploadAuditStatusList();
            UploadAuditTypeMap = YbCommonDl.QueryYbUploadAuditTypeList();
            // Keys and values are the same resource strings, so TimeType holds the display text.
            // It defaults to admission time.
            TimeTypeMap = new Dictionary<string, string> {
                {Resources.AdmissionTime, Resources.AdmissionTime },
                {Resources.Time, Resources.Time }
            };

            TimeType = Resources.AdmissionTime;
            // Keys are fixed literals for local and out-of-area insurance, and values are the
            // localized display text. AreaType is sent to the query under "AreaType".
            AreaTypeMap = new Dictionary<string, string>() {
                {"本地",Resources.Native },
                {"异地",Resources.Nonnative }
            };
            #endregion

            #region 初始化操作员数据
            var listOpera = new List<object>();
            BasicDataRule.GetDoctorListByDepartmentId(his.User.DepartmentId, ref listOpera);
            UserMap = new Dictionary<object, object>();
            // Only Doctor entries are kept, mapped from Id to Name. Dictionary.Add throws if two
            // doctors share an Id.
            foreach (var item in listOpera)
            {
                if (item is Doctor)
                {
                    var doc = item as Doctor;
                    UserMap.Add(doc.Id, doc.Name);
                }
            }
            #endregion

            #region 初始化按钮命令
            SettingsCommand = new DelegateCommand(OnSettingsCommand);
            SearchCommand = new DelegateCommand(OnSearchCommand);
            PageCommand = new DelegateCommand(OnCommandPage);
            CopyCommand = new DelegateCommand(OnCopyCommand, m => Items.Count > 0);
            // Enabled only when the parameter is a CommonZxff and the current selection is a
            // YbCostDetailUpload.
            CopyDetailCommand = new DelegateCommand(OnCopyDetailCommand, m => m is CommonZxff && SelectedItem is YbCostDetailUpload);
            PrintUploadPreviewCommand = new DelegateCommand(OnPrintPreviewCommand);
            PrintPreviewCommand = new DelegateCommand(OnPrintPreviewCommand);
            PrintDownloadCommand = new DelegateCommand(OnPrintDownloadCommand);
            UpdateStatusCommand = new DelegateCommand(OnUpdateStatusCommand);
            QueryUpdateCommand = new DelegateCommand(OnQueryUpdateCommand);
            DetailCommand = new DelegateCommand(OnDetailCommand);
            UploadCommand = new DelegateCommand(OnUploadCommand);
            AuditCommand = new DelegateCommand(OnAuditCommand);
            SellectAllCommand = new DelegateCommand(OnSellectAllCommand);
            CleanCommand = new DelegateCommand(OnCleanCommand);
            ExportCommand = new DelegateCommand(OnExportCommand);
            // Audit is enabled only for admin users.
            IsAuditEnable = AppDpapi.IsAdminUser(his.User.Id);// 审核权限
            // Show is available only while the list is empty.
            ShowCommand = new DelegateCommand(OnShowCommand, m => Items.Count == 0);
            SubmitXmlCommand = new DelegateCommand(OnSubmitXmlCommand, m => m is YbCommonZxff);
            ShowXmlCommand = new DelegateCommand(OnShowXmlCommand, m => m is YbCommonZxff);
            CopyXmlCommand = new DelegateCommand(OnCopyXmlCommand, m => m is YbCommonZxff);
            PrintUploadPreviewCommand = new DelegateCommand(OnPrintUploadPreviewCommand);
            #endregion

            #region 非收费标准
            IsAxzwData = YbJsDataMap.Instance.IsAxzwData;
            #endregion

            #region 湖北
            YBContext = YbConfig.Instance.YBContext;
            // For Huangshi, the audit command registered above is replaced by the Hubei audit
            // handler. This must stay after that assignment.
            if (YBContext.IsHuBeiHuangShi())
            {
                AuditCommand = new DelegateCommand(OnHuBeiAuditCommand);
            }
            #endregion

            // Runs last, after YBContext is set, and uses the logged-in user's YbId.
            InitYbPanel(his.User.YbId);
        }
#endif



        private void InitYbPanel(int? ybId)
        {
            // A null ybId clears the panel. Both branches run synchronously on the UI thread
            // through Dispatcher.Invoke.
            if (ybId == null)
            {
                Application.Current.Dispatcher.Invoke(new Action(ClearYbPanel));
            }
            else
            {
                YbPanelLoader loader = new YbPanelLoader();
                loader.Owner = this;
                loader.ids = new List<int>() { ybId.Value };
                Application.Current.Dispatcher.Invoke(new Action(loader.LoadYbPanel));
            }
        }



#if false // repeat: LoadData0 is built from UploadCostDetailToYBMgrFgmVM.LoadData.cs
        /// <summary>
        /// Errors are caught here and shown in a message box, so they do not escape this async void
        /// method. The finally block always clears IsBusy, even when the query fails.
        /// </summary>
        private async void LoadData(int index)
        {
            try
            {
                BeginLoading();

                var dic = this.BuildQueryData();
                var items = await Investigator.ybRuanjian.UpCost.UploadCost.QueryCostUploadDetailList(dic, RenneZaSort.Instance[SortField, SortMethod]);
                UserScope.ItemScope(items);

                // TotalCount comes from the result's own TotalCount, not from the number of rows
                // in Items.
                this.TotalCount = items.TotalCount;
                Investigator.YbRules.AddRangePartitions(this.Items, items);
                // Sum over double? skips null amounts and gives 0 for an empty result, so rows
                // without a self-pay value do not affect the total.
                this.TotalYbSelfPayMoney = items.Sum(x => x.MedSelCpay?.Double());
                // When the query's YbFlag entry equals Mk_flag_dm_16, the count is the sum of item
                // quantities; otherwise it is the number of rows returned.
                this.TotalYbCount = dic[Resources.YbFlag]?.ToString() == Resources.Mk_flag_dm_16 ? items.Sum(x => x.TotalQuantity) : items.Count;

                this.TotalSelfPayMoney = items.Sum(x => x.SelfPayMoney?.Double());
                this.TotalCount = items.TotalCount;
                this.TotalAmount = items.Sum(x => x.Money?.Double());
            }
            catch (Exception ex) { MsgBox.WriteError(ex); }
            finally { this.IsBusy = false; }
        }
#endif

        public Dictionary<string, object> BuildQueryData()
        {
            // Begin is cut to midnight and End is pushed to 23:59:59 of its own day, so the whole
            // end day is included; an End at any hour of a day covers up to one second before the
            // next midnight. A null Begin or End stays null. "ZhuanYuanBeiAn", "TimeType" and
            // "AreaType" are literal keys; the other keys come from the string table.
            Dictionary<string, object> dic = new Dictionary<string, object>() {
                { StringTable.StringLookup.Lookup(254740),his.HospitalCode },
                { StringTable.StringLookup.Lookup(362520),Begin?.Date},
                { StringTable.StringLookup.Lookup(362534),End?.Date.AddDays(1).AddSeconds(-1)},
                { StringTable.StringLookup.Lookup(362544),KeShiId},
                { StringTable.StringLookup.Lookup(362560),DoctorId},
                { StringTable.StringLookup.Lookup(246500),Key},
                { "ZhuanYuanBeiAn",ZhuanYuanBeiAn},
                { StringTable.StringLookup.Lookup(193570),Type},
                { StringTable.StringLookup.Lookup(382456),CostType},
                { StringTable.StringLookup.Lookup(362602),UpdateStatus},
                { "TimeType",TimeType},
                { "AreaType",AreaType}//异地标识
            };
            return dic;
        }

        private void OnSearchCommand(object obj)
        {
            LoadData(0);
        }

        private void OnCommandPage(object parameter)
        {
            // Page requests whose parameter is not an int are ignored.
            if (parameter is int)
            {
                int page = (int)parameter;
                LoadData(page);
            }
        }
        #endregion

        #region 业务方法
        /// <summary>
        /// 上传
        /// </summary>
        /// <param name="obj"></param>
#if false // another version of OnUploadCommand: uploads the selected YbCost rows through a framework the program does not have (YbConfig region checks, YbCostList, Investigator, MsgBox, Resources, RenneZaMonitor, LoadingFactory, CostUploadCondition); UploadCommand runs .18's UploadCostDetail, the program's upload with its status step
        private async void OnUploadCommand(object obj)
        {
            // With nothing selected, the user is prompted and no upload or monitor event happens.
            if (base.SelectedItems.Count < 1) { MsgBox.Show(Resources.PleaseSelectListItem); return; }

            // Every selected item must be a YbCost, or the cast throws.
            List<YbCost> ybCosts = this.SelectedItems.ConvertAll(x => (YbCost)x);

            YbCostList ybCostList = new YbCostList(ybCosts);

            if (YbConfig.Instance.YBContext.IsHuBeiYiChang()
            || YbConfig.Instance.YBContext.IsHuBeiHuangShi() || YbConfig.Instance.YBContext.IsHuNanZhuZhou() || YbConfig.Instance.YBContext.IsHuBeiEnshi()
            || YbConfig.Instance.YBContext.IsJiangSuYangZhou() || YbConfig.Instance.YBContext.IsGuangdongZhuhai() || YbConfig.Instance.YBContext.IsGuangdongZhongshanTgtt()
            || YbConfig.Instance.YBContext.IsGuangdongMaomingTgtt() || YbConfig.Instance.YBContext.IsGuangdongZhanjiangTgtt() || YbConfig.Instance.YBContext.IsBeijingFangshan()
            || YbConfig.Instance.YBContext.IsGuangxiZhongshanyiyuan()
            )
            {
                List<YbCost> ybCosts1 = this.SelectedItems.ConvertAll(x => (YbCost)x);
                // For the listed regions, one selected cost with a zero unit price blocks the
                // whole batch, and nothing is uploaded.
                if (ybCosts1.Any(x => x.MedXmDj.Double() == 0))
                {
                    MsgBox.Show(Resources.CheckUploadPrice);
                    return;
                }
            }

            // The monitor event is raised after the price check and before either upload path.
            // Batches rejected for price are not reported, but a later failed upload still is.
            RenneZaMonitor.Instance.OnCostUpload(EventType.MzFyScKs, this.SelectedItems); //上传监控方法

            // The command parameter chooses the path: only AsyncUplaod runs the background batch.
            // Any other parameter, including null, uploads directly through SendItems.
            if (obj as string == Resources.AsyncUplaod)
            {
                LoadingEx = LoadingFactory.Instance.Get();
                LoadingEx.ShowSync("正在上传中...");

                try
                {
                    // ToList copies the selection, so selection changes made while the await runs do
                    // not alter the batch being uploaded.
                    List<object> list = this.SelectedItems.ToList();
                    await Investigator.ybRuanjian.UpCost.UploadCost.UploadHnRmyyCostListAsync(list, YbConfig.Instance.YBContext.HospitalType, new CostUploadCondition(CostUploadCondition.ItemTypeEnum.Comprehensive));
                }
                catch (Exception ex) { MsgBox.WriteError(ex); }
                finally
                {
                    // If LoadingEx was cleared while awaiting, a new indicator is fetched so StopSync
                    // still has a target.
                    if (LoadingEx == null) LoadingEx = LoadingFactory.Instance.Get();
                    LoadingEx.StopSync();
                }
            }
            else
            {
                // Only a false result is reported. A successful direct upload shows no message.
                bool result = await Investigator.ybRuanjian.UpCost.UploadCost.SendItems();
                if (result == false) { MsgBox.Show(Resources.YbUploadError); return; }
            }
        }
#endif
        #endregion

        public ICommand CopyCommand
        {
            get { return (ICommand)GetValue(StringTable.StringLookup.Lookup(362494)); }
            set { SetValue(value, StringTable.StringLookup.Lookup(362494)); }
        }

        public bool IsShowPrintUploadPreview
        {
            get { return GetBool(StringTable.StringLookup.Lookup(385120)); }
            set { SetValue(value, StringTable.StringLookup.Lookup(385120)); }
        }

        public bool IsShowPrintPreview
        {
            get { return GetBool(StringTable.StringLookup.Lookup(385172)); }
            set { SetValue(value, StringTable.StringLookup.Lookup(385172)); }
        }

        public bool IsShowPrintDownload
        {
            get { return GetBool(StringTable.StringLookup.Lookup(385212)); }
            set { SetValue(value, StringTable.StringLookup.Lookup(385212)); }
        }

        public YxDipApi YxDipApi
        {
            get { return (YxDipApi)GetValue(StringTable.StringLookup.Lookup(385254)); }
            set { SetValue(value, StringTable.StringLookup.Lookup(385254)); }
        }

        public Dictionary<string, string> AreaTypeMap
        {
            get { return (Dictionary<string, string>)GetValue(StringTable.StringLookup.Lookup(385274)); }
            set { SetValue(value, StringTable.StringLookup.Lookup(385274)); }
        }

        public string AreaType
        {
            get { return GetString(StringTable.StringLookup.Lookup(385300)); }
            set { SetValue(value, StringTable.StringLookup.Lookup(385300)); }
        }

        public ICommand ExportCommand
        {
            get { return (ICommand)GetValue(StringTable.StringLookup.Lookup(385320)); }
            set { SetValue(value, StringTable.StringLookup.Lookup(385320)); }
        }

    }
}
