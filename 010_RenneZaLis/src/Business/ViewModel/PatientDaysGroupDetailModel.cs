/*
 * Loads several lookup tables for a paged detail query screen, runs that query with the user's
 * filters, and exports the result grid to Excel. InitDatas runs first: it waits for the local
 * cache and fetches each lookup list. It puts an entry with an empty id at the front of each keyed
 * list, builds the id-to-name maps the filters bind to, and then sets haveInited.
 * LoadPatintApplyDatas, reached through OnCommandRefresh, does nothing until that flag is set. It
 * then sends the date range, the selected ids and the paging values in one API call and replaces
 * PatientDatas with the reply.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;
using RenneZa.Common.Constant;
using RenneZa.Common.Util;
using RenneZa.Common.Fragments;
using RenneZa.Common.Command;
using RenneZa.Lis.Models;
using RenneZa.Lis.Utils;
using RenneZa.Lis.Valid;
using RenneZa.His.Common;
using System.Dynamic;
using RenneZa.His.Common.HisCache;

namespace RenneZa.Lis.Business.ViewModel
{
    class PatientDaysGroupDetailModel : ListViewModel<ExpandoObject>
    {
        internal DataGrid DgDatas;
        internal Fragment Fragment;
        /// <summary>
        /// Holds the same list object as _hospitalEquips in InitDatas, so the empty-id entry
        /// inserted there also appears in this field.
        /// </summary>
        private List<HospitalEquip> hospitalEquips;
        public List<object> PatientDatas
        {
            get { return (List<object>)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// GetDateTime is given DateTime.Now as its fallback, so an unset filter date reads as the
        /// current moment. The end date therefore defaults to now, and InitDatas moves only the
        /// begin date back.
        /// </summary>
        public DateTime FilterBeginDate
        {
            get { return GetDateTime(DateTime.Now); }
            set { SetValue(value); }
        }

        public DateTime FilterEndDate
        {
            get { return GetDateTime(DateTime.Now); }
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

        public ICommand CommandExportExcel
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }
        bool haveInited;
        /// <summary>
        /// Every lookup must load before haveInited is set. If any call throws, the error is
        /// shown to the user, haveInited stays false, and later refreshes do nothing.
        /// </summary>
        internal async void InitDatas()
        {
            // Must finish before the try block because LoadTableData below reads the cache
            // synchronously. Unlike the calls inside the try, a failure here is not routed to
            // Messager.
            await HisLocalCacheUtil.WaitCacheLoaded(Loading);
            try
            {
                var examinees = await LisApiUtils.SendTypdDatas(StateType.Use);
                examinees.Insert(0, new ExamineType { TypeId = "", TypeName = "全部" });
                // ToDictionary throws on a duplicate key, including a server row whose TypeId is
                // empty and so collides with the inserted entry. That aborts the whole
                // initialisation through the catch. The same applies to every map built below.
                SendTypeDatas = examinees.ToDictionary(k => (object)k.TypeId, v => (object)v.TypeName);
                //医院设备
                var _hospitalEquips = (await LisApiUtils.HospitalEquipmentDatas(StateType.Use)).List<HospitalEquip>("list", true);
                hospitalEquips = _hospitalEquips;
                var hospitalEquip = new HospitalEquip();
                hospitalEquip.Id = "";
                hospitalEquip.Name = "全部";
                _hospitalEquips.Insert(0, hospitalEquip);
                // Keys are the equipment ids as strings; the selected key becomes HospitalEquipId
                // in the query.
                HospitalEquipMap = _hospitalEquips.ToDictionary(k => k.Id, v => v.Name);
                //申请科室
                var _applyDepts = await LisApiUtils.HospitalDeptDatas();
                ApplyDeptDatas = _applyDepts;
                //住院医生
                var _applyDoctors = await LisApiUtils.HospitalDocotorDatas();
                DoctorDatas = _applyDoctors;
                UserDatas = HisLocalCacheUtil.LoadTableData(HisLocalCacheUtil.Hospital_User);
                var testTypes = await LisApiUtils.TestTypdDatas(StateType.Use);
                testTypes.Insert(0, new TestType { TypeId = "", TypeName = "全部" });
                TestTypeMap = testTypes.ToDictionary(k => (object)k.TypeId, v => (object)v.TypeName);

                var groups = (await LisApiUtils.GroupDatas(StateType.Use)).List<TestGroup>("list", true);
                groups.Insert(0, new TestGroup() { Id = "", CombinationName = "全部" });
                GroupMap = groups.ToDictionary(k => (object)k.Id, v => (object)v.CombinationName);

                var examinePositions = await LisApiUtils.BiaoBenTypdDatas(StateType.Use);
                examinePositions.Insert(0, new ExemplarInfo { Id = "", Name = "全部" });
                ExemplarTypeMap = examinePositions.ToDictionary(k => (object)k.Id, v => (object)v.Name);

                // Created only after all lookups succeed, so a failed initialisation leaves no
                // export command bound.
                CommandExportExcel = new ActionCommand(DgToExportExcel, 500);
                // Opens the default query window at seven days back from now, ending at now
                // through the FilterEndDate fallback.
                FilterBeginDate = DateTime.Now.AddDays(-7);
                haveInited = true;
            }
            catch (Exception ex) { Messager?.Send(ex.Message); }
        }

        /// <summary>
        /// The refresh parameter is passed straight through as the page index.
        /// </summary>
        public override void OnCommandRefresh(object parameter)
        {
            base.OnCommandRefresh(parameter);
            LoadPatintApplyDatas(parameter);
        }

        /// <summary>
        /// Calls made before InitDatas completes are ignored, not queued, so the first query has to
        /// be triggered again after initialisation.
        /// </summary>
        internal async void LoadPatintApplyDatas(object pageIndex)
        {
            if (!haveInited)
                return;
            Loading?.Show();
            try
            {
                // A boxed int unboxes to its value, while null or any non-int parameter becomes
                // page 0.
                PageIndex = (pageIndex as int?).GetValueOrDefault();
                var beginDate = DateTimeUtil.DateFormatString(FilterBeginDate, DateTimeUtil.DateFormatShort);
                var endDate = DateTimeUtil.DateFormatString(FilterEndDate, DateTimeUtil.DateFormatShort);
                // Runs after the dates are formatted but before the API call, with a 366-day
                // limit. If it throws for a longer span, such as 400 days, the query is not sent,
                // the message reaches Messager and the previous PatientDatas stays in place.
                HisUtils.PDLimitDate(FilterBeginDate, FilterEndDate, 366, "分组合条码明细只能按时间段查询1年内");
                // Each filter is sent as its selected key. An empty string comes from the leading
                // entries, and null is sent when nothing was chosen. Paging uses the PageIndex
                // just set and the inherited PageSize.
                var datas = await LisApiUtils.HistoryGroupDetails(beginDate, endDate, ApplyDept, ApplyDoctor, RegisterUser, ReceiveUser, AuditUser, TestType, HospitalEquipId, GroupId, ExemplarType, SendType, PatientName, PatientCode,
                    PageIndex, PageSize);
                // Replaces the list as a whole rather than appending, so each page load shows only
                // that page.
                PatientDatas = datas;
            }
            catch (Exception ex) { Messager?.Send(ex.Message); }
            finally { Loading?.Hide(); }
        }
        private void DgToExportExcel(object obj)
        {
            // Reads from DgDatas and Fragment, which this class never assigns; the owning view has
            // to set both before the export command runs.
            Controls.Excel.ExcelExport.ExportExcel(Fragment, DgDatas, "体检报告明细", true);
        }
    }
}
