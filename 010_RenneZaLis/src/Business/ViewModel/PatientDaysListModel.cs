/*
 * A patient lab-apply history screen: it loads filter dictionaries, queries one page of apply
 * records, and renders a report for the selected row. InitDatas must finish first. It fills every
 * filter map and then sets haveInited, which LoadPatintApplyDatas checks before querying with the
 * current filter values. Selecting a row through PatientItem starts LoadReportData. That method
 * fetches the row's projects and uses FindReportId to pick a template by project count and
 * equipment. FindReportId depends on the equipment list stored during InitDatas.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Windows.Input;
using RenneZa.Common.Command;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.His.Common.HisCache;
using RenneZa.His.Common.Helper;
using RenneZa.His.YiBao.Util;
using RenneZa.Lis.Models;
using RenneZa.Lis.Utils;
using RenneZa.Lis.Valid;
using Renneza.Service.Client;
using static RenneZa.His.Common.HisCache.HisLocalCacheUtil;

namespace RenneZa.Lis.Business.ViewModel
{
    class PatientDaysListModel : ListViewModel<ExpandoObject>
    {

        /// <summary>
        /// Host fragment that supplies the Messager and Loading used by the apply-list load.
        /// LoadPatintApplyDatas dereferences it without a null check, so it must be assigned before
        /// any refresh.
        /// </summary>
        internal Fragment MainFragment;

        /// <summary>
        /// Set only at the end of an InitDatas run that throws nothing. While it is false,
        /// LoadPatintApplyDatas returns at once, so a failed dictionary load leaves the list
        /// unloadable.
        /// </summary>
        private bool haveInited;

        /// <summary>
        /// 报表打印类
        /// </summary>
        public ReportHelper Reporter { get; set; }

        #region 列表数据
        /// <summary>
        /// 列表数据
        /// </summary>
        public List<ApplyPatient> PatientDatas
        {
            get { return (List<ApplyPatient>)GetValue(); }
            set { SetValue(value); }
        }
     
        /// <summary>
        /// 当前明细行
        /// </summary>
        public ApplyPatient PatientItem
        {
            get { return (ApplyPatient)GetValue(); }
            set {
                SetValue(value);
                // Selecting a row starts a report load at once. Quick reselection can run loads
                // that overlap; a load whose row is no longer selected shows nothing.
                LoadReportData();
            }
        }

        /// <summary>
        /// 关于筛选
        /// </summary>
        public DateTime FilterBeginDate
        {
            get
            {
                // The getter hands DateTime.Now to GetDateTime. InitDatas later stores a begin
                // date seven days back, and FilterEndDate is never set here.
                return GetDateTime(DateTime.Now);
            }

            set
            {
                SetValue(value);
            }
        }
        public DateTime FilterEndDate
        {
            get
            {
                return GetDateTime(DateTime.Now);
            }

            set
            {
                SetValue(value);
            }
        }
        public Dictionary<object, object> FilterStateDatas
        {
            get { return (Dictionary<object, object>)GetValue(); }
            set { SetValue(value); }
        }
        public string FilterApplyState
        {
            get { return GetString(); }
            set { SetValue(value); }
        }
        public string PatientName
        {
            get { return GetString(); }
            set { SetValue(value); }
        }
        public string PatientCode
        {
            get { return GetString(); }
            set { SetValue(value); }
        }
        internal Dictionary<object, object> SendTypeDatas
        {
            get { return (Dictionary<object, object>)GetValue(); }
            set { SetValue(value); }
        }
        public string SendType
        {
            get { return GetString(); }
            set { SetValue(value); }
        }
        internal Dictionary<object, object> SexDatas
        {
            get { return (Dictionary<object, object>)GetValue(); }
            set { SetValue(value); }
        }
        internal Dictionary<object, object> AgeUtilDatas
        {
            get { return (Dictionary<object, object>)GetValue(); }
            set { SetValue(value); }
        }
        

        public Dictionary<string, string> HospitalEquipMap
        {
            get { return (Dictionary<string, string>)GetValue(); }
            set { SetValue(value); }
        }

        public string HospitalEquipId
        {
            get { return GetString(); }
            set { SetValue(value); }
        }
        public Dictionary<object, object> GroupMap
        {
            get { return (Dictionary<object, object>)GetValue(); }
            set { SetValue(value); }
        }

        public string GroupId
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        public Dictionary<object, object> ExemplarTypeMap
        {
            get { return (Dictionary<object, object>)GetValue(); }
            set { SetValue(value); }
        }
        public string ExemplarType
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        internal List<object> ApplyDeptDatas
        {
            get { return (List<object>)GetValue(); }
            set { SetValue(value); }
        }
        public string ApplyDept
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        internal List<object> DoctorDatas
        {
            get { return (List<object>)GetValue(); }
            set { SetValue(value); }
        }
        public string ApplyDoctor
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        internal List<object> UserDatas
        {
            get { return (List<object>)GetValue(); }
            set { SetValue(value); }
        }
        public string RegisterUser
        {
            get { return GetString(); }
            set { SetValue(value); }
        }
        public string ReceiveUser
        {
            get { return GetString(); }
            set { SetValue(value); }
        }
        public string AuditUser
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        internal Dictionary<object, object> TestTypeMap
        {
            get { return (Dictionary<object, object>)GetValue(); }
            set { SetValue(value); }
        }
        public string TestType
        {
            get { return GetString(); }
            set { SetValue(value); }
        }
        #endregion

        #region Command
        public ICommand CommandYbQrCode
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }
        #endregion
        #region Command方法
        /// <summary>
        /// Module id passed to HisModule.HisReport when FindReportId resolves the report template
        /// name.
        /// </summary>
        public static int MODULE_ID = 231001;
        #endregion

        /// <summary>
        /// 初始化复杂字典数据
        /// </summary>
        internal async void InitDatas()
        {
            try
            {
               // The cache must be loaded before LoadTableData(Hospital_User) further down reads
               // the user table.
               await HisLocalCacheUtil.WaitCacheLoaded(Loading);

                List<WdDict> lstSex = await LisApiUtils.SexDatas();
                // Only the first sex entry's label is blanked. The null-conditional count also
                // skips this step when the list is null.
                if (lstSex?.Count > 0) lstSex[0].Value = "";
                SexDatas = lstSex?.ToDictionary(k => (object)k.Key, v => (object)v.Value);

                List<WdDict> lstAgeUsel = await LisApiUtils.AgeUnitDatas();
                AgeUtilDatas = lstAgeUsel?.ToDictionary(k => (object)k.Key, v => (object)v.Value);

                var lstSendType = await LisApiUtils.SendTypdDatas(StateType.Use, false);
                // An "全部" entry with an empty key goes first, and the same step repeats for
                // equipment, test type, group and sample type. ToDictionary throws on a duplicate
                // key, which ends InitDatas in the catch block.
                lstSendType.Insert(0, new ExamineType() { TypeId="",TypeName="全部"});
                SendTypeDatas = lstSendType.ToDictionary(k => (object)k.TypeId, v => (object)v.TypeName);

                var lstApplyState = await LisApiUtils.SampleStateDatas();
                FilterStateDatas = lstApplyState?.ToDictionary(k => (object)k.Key, v => (object)v.Value);

                var resultHosiEqum = await LisApiUtils.HospitalEquipmentDatas(StateType.Use, "", 200, 0, "");
                var lstHosiEqum= resultHosiEqum.List<HospitalEquip>("list");
                // This field holds the same list object that gets the empty-Id "全部" entry two
                // lines later, so FindReportId also searches that entry.
                hospitalEquips = lstHosiEqum;
                HospitalEquip key = new HospitalEquip();
                key.Id = "";
                key.Name = "全部";
                lstHosiEqum.Insert(0, key);
                HospitalEquipMap = lstHosiEqum.ToDictionary(k => k.Id, v => v.Name);


                var lstApplyDept = await LisApiUtils.HospitalDeptDatas();
                ApplyDeptDatas = lstApplyDept;

                var lstDoctors = await LisApiUtils.HospitalDocotorDatas();
                DoctorDatas = lstDoctors;
                UserDatas = HisLocalCacheUtil.LoadTableData(Hospital_User);

                var lstTestType = await LisApiUtils.TestTypdDatas(StateType.Use, false);
                lstTestType.Insert(0, new TestType() { TypeId = "", TypeName = "全部" });
                TestTypeMap = lstTestType.ToDictionary(k => (object)k.TypeId, v => (object)v.TypeName);

                var resultGroup = await LisApiUtils.GroupDatas(StateType.Use,"",300,0,"",false);
                var lstGroup = resultGroup.List<TestGroup>("list");
                lstGroup.Insert(0, new TestGroup() { Id = "", CombinationName = "全部" });
                GroupMap = lstGroup.ToDictionary(k => (object)k.Id, v => (object)v.CombinationName);

                var lstExemplarInfo = await LisApiUtils.BiaoBenTypdDatas(StateType.Delete);
                lstExemplarInfo.Insert(0, new ExemplarInfo() { Id = "", Name = "全部" });
                ExemplarTypeMap = lstExemplarInfo.ToDictionary(k => (object)k.Id, v => (object)v.Name);

                // This runs only after every lookup has succeeded. The command below is likewise
                // created only on success, so the QR button stays unbound if InitDatas fails.
                FilterBeginDate = DateTime.Now.AddDays(-7);
                haveInited = true;

                CommandYbQrCode = new ActionCommand(QrCodeFindPatient, 500);
            }
            catch(Exception ex) {
                // Errors go to the fragment's messenger instead of propagating out of this async
                // void method.
                MainFragment?.Messager?.Send(ex.Message);
            }
        }

        void QrCodeFindPatient(object obj)
        {
            try
            {
                // The patient's name and ID number fill the filters; any failure, including a null
                // patient, is shown in an alert.
                var patient= YBCommUtil.EleCertificateFindPatient();
                PatientName = patient.Name;
                PatientCode = patient.IDNo;

                // The empty string is not a boxed int, so the page index becomes 0 and the search
                // restarts from the first page.
                LoadPatintApplyDatas("");
            }
            catch(Exception ex)
            {
                WdWinUtils.Alert(ex.Message, "提示");
            }
         }

        public override void OnCommandRefresh(object parameter)
        {
            base.OnCommandRefresh(parameter);

            // The refresh parameter is the page index; any non-int parameter loads page 0.
            LoadPatintApplyDatas(parameter);
        }

        internal async void LoadPatintApplyDatas(object pageIndex )
        {
            if (!haveInited) return;
            MainFragment.Loading?.Show();
            try
            {
                // A boxed 3 gives PageIndex 3, while null or a string gives 0.
                PageIndex = (pageIndex as int?) ?? 0;
                // Both bounds use the same pattern, so each is truncated to midnight of its day.
                // For example, an end date of the 10th at 15:00 is sent as the 10th at 00:00:00.
                string  startTime = DateTimeUtil.DateFormatString(FilterBeginDate, "yyyy-MM-dd 00:00:00");
                string endTime = DateTimeUtil.DateFormatString(FilterEndDate, "yyyy-MM-dd 00:00:00");
                ResponseEntityV2 result = await LisApiUtils.HistoryApplyInfo(startTime, endTime,
                    ApplyDept, ApplyDoctor, RegisterUser, ReceiveUser, AuditUser, TestType, HospitalEquipId,
                    GroupId, ExemplarType,
                    FilterApplyState,SendType, PatientName,PatientCode,PageIndex, PageSize);
                // The total page count and the rows come from the "page_total" and "list" keys of
                // the response.
                PageTotal = result.One<int>("page_total");
                var datas = result.List<ApplyPatient>( "list");
                PatientDatas =datas;

            }
            catch (Exception ex)
            {
                MainFragment.Messager?.Send(ex.Message);
            }
            finally { MainFragment.Loading?.Hide(); }


        }

        /// <summary>
        /// 载入报表数据
        /// </summary>
        private async void LoadReportData()
        {
            // This uses the view model's own Loading, not MainFragment's as the list load does.
            Loading?.Show();
            try
            {
                // The selection is taken as a snapshot so the check after the await can tell
                // whether it has changed.
                var currentItem = PatientItem;
                if (currentItem != null)
                {
                    var projs = await LisApiUtils.ApplyProject(currentItem.Id);
                    // If another row was selected while projects were loading, this load stops
                    // without touching the reporter.
                    if (!ReferenceEquals(currentItem, PatientItem)) return;

                    // No await separates this call from the check above, so the PatientItem that
                    // FindReportId reads is still currentItem.
                    string reportId = FindReportId(projs.Count);
                    Dictionary<string, object> context = new Dictionary<string, object>
                    {
                        ["apply_id"] = currentItem.Id
                    };

                    Reporter.SetTemplateId(reportId);
                    // Images for the fetched projects are downloaded before the template is
                    // filled, and they are passed along with the apply_id context.
                    var bitImage = LisImageUtils.DownLoadImage(projs);
                    await Reporter.FillDataByTemplate(context, "ParseDataSet", bitImage);
                }
            }
            catch(Exception ex)
            {
            }
            finally
            {
                // Exceptions are swallowed above, so the only visible effect of a failure is that
                // the loading indicator hides.
                Loading?.Hide();
            }
        }

        /// <summary>
        /// Null until InitDatas has fetched the equipment list, so FindReportId throws if it is
        /// called earlier.
        /// </summary>
        List<HospitalEquip> hospitalEquips ;
        /// <summary>
        /// Picks the report template for the selected row by its equipment's configured report and
        /// the project count. The configured single-person form is swapped for the two-person one
        /// below 15 projects, and the two-person form for the single-person one above 14. For
        /// example, 10 projects with "单人报告单" configured yield "双人报告单".
        /// </summary>
        public string FindReportId(int count)
        {
            // With no matching equipment, the ReportName passed on is null, and HisReport falls
            // back on the empty default given here.
            HospitalEquip equipment = hospitalEquips.FirstOrDefault(a => a.Id.Equals(PatientItem.HospitalEquipId));
            string report = HisModule.HisReport(MODULE_ID, equipment?.ReportName, "");
            // Only these two names are swapped. Any other template name is returned unchanged
            // whatever the count, so 20 projects under a third template keep that template.
            if("单人报告单".Equals(report) && count < 15)
            {
                report = "双人报告单";
            }
            else if ("双人报告单".Equals(report) && count > 14)
            {
                report = "单人报告单";
            }
            return report;
        }
    }
}
