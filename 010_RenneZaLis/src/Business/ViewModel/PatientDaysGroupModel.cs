/*
 * Drives a patient history query screen with filter lookups, paged loading and Excel export.
 * InitDatas fills the lookup dictionaries and lists that feed the filter choices, putting a
 * blank-key entry first in each dictionary so that "no filter" can be chosen. Only after every
 * lookup has loaded does it set haveInited, which gates LoadPatintApplyDatas. Refreshes go through
 * OnCommandRefresh into that load, which formats the date range, checks its span and sends every
 * filter value plus paging to one history query. Export uses DgDatas and Fragment, which are
 * assigned from outside this class.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Windows.Input;
using RenneZa.Common.Command;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.Controls.Excel;
using RenneZa.His.Common;
using RenneZa.His.Common.HisCache;
using RenneZa.Lis.Utils;
using RenneZa.Lis.Valid;

namespace RenneZa.Lis.Business.ViewModel
{
    class PatientDaysGroupModel : ListViewModel<ExpandoObject>
    {
        public List<dynamic> PatientDatas { get => GetValue<List<dynamic>>(); set => SetValue(value); }

        /// <summary>
        /// Both dates fall back to the current time while unset; InitDatas later moves the begin
        /// date seven days back, so a first query covers about a week.
        /// </summary>
        public System.DateTime FilterBeginDate { get => GetDateTime(DateTime.Now); set => SetValue(value); }
        public System.DateTime FilterEndDate { get => GetDateTime(DateTime.Now); set => SetValue(value); }
        public string PatientName { get => GetString(); set => SetValue(value); }
        public string PatientCode { get => GetString(); set => SetValue(value); }



        internal Dictionary<object,object> SendTypeDatas { get => GetValue<Dictionary<object, object>>(); set => SetValue(value); }
        public string SendType { get => GetString(); set => SetValue(value); }


        internal Dictionary<object, object> SexDatas { get => GetValue<Dictionary<object, object>>(); set => SetValue(value); }


        internal Dictionary<object, object> AgeUtilDatas { get => GetValue<Dictionary<object, object>>(); set => SetValue(value); }

        /// <summary>
        /// Assigned from outside; DgToExportExcel needs it and Fragment set before the export
        /// command runs.
        /// </summary>
        internal System.Windows.Controls.DataGrid DgDatas;
        /// <summary>
        /// Holds the same list that later gets the blank entry inserted, so it includes that entry
        /// at index 0.
        /// </summary>
        private List<HospitalEquip> hospitalEquips;
        public Dictionary<string, string> HospitalEquipMap { get => GetValue<Dictionary<string, string>>(); set => SetValue(value); }
        public string HospitalEquipId { get => GetString(); set => SetValue(value); }
        public Dictionary<object, object> GroupMap { get => GetValue<Dictionary<object ,object>>();  set => SetValue(value); }
        public string GroupId { get => GetString(); set => SetValue(value); }

        public Dictionary<object, object> ExemplarTypeMap { get => GetValue<Dictionary<object, object>>(); set => SetValue(value); }

        public string ExemplarType { get => GetString(); set => SetValue(value); }
       
        internal List<dynamic> ApplyDeptDatas { get => GetValue<List<dynamic>>(); set => SetValue(value); }
        public string ApplyDept { get => GetString(); set => SetValue(value); }
        internal List<dynamic> DoctorDatas { get => GetValue<List<dynamic>>(); set => SetValue(value); }
        public string ApplyDoctor { get => GetString(); set => SetValue(value); }

        internal List<dynamic> UserDatas { get => GetValue<List<dynamic>>(); set => SetValue(value); }
        public string RegisterUser { get => GetString(); set => SetValue(value); }
        public string ReceiveUser { get => GetString(); set => SetValue(value); }
        public string AuditUser { get => GetString(); set => SetValue(value); }

        internal Dictionary<object,object> TestTypeMap { get => GetValue<Dictionary<object,object>>(); set => SetValue(value); }
        public string TestType { get => GetString(); set => SetValue(value); }

        public ICommand CommandExportExcel { get => GetValue<ICommand>(); set => SetValue(value); }

        /// <summary>
        /// Runs as async void, so callers cannot await it. If any step throws, the message goes to
        /// Messager, the remaining steps are skipped and haveInited stays false, which makes every
        /// later load return at once.
        /// </summary>
        internal async void InitDatas()
        {
            try
            {
                await HisLocalCacheUtil.WaitCacheLoaded(Loading);
                var sendTypeDatas = await LisApiUtils.SendTypdDatas( Models.StateType.Use);
                // Index 0 gets an empty id with a text resource label as the "all" choice.
                // ToDictionary throws if the returned data also holds an empty or duplicate
                // TypeId, and that error ends up in the catch below.
                sendTypeDatas.Insert(0, new ExamineType { TypeId = "", TypeName = TextResources.Get(37202) });
                SendTypeDatas = sendTypeDatas.ToDictionary(k => (object)k.TypeId, v => (object)v.TypeName);

                var devDatas = (await LisApiUtils.HospitalEquipmentDatas( Models.StateType.Use)).List<HospitalEquip>(TextResources.Get(35756));
                hospitalEquips = devDatas;
                var hospitalEquipInsertNull = new HospitalEquip();
                hospitalEquipInsertNull.Id = "";
                hospitalEquipInsertNull.Name = TextResources.Get(37202);
                devDatas.Insert(0, hospitalEquipInsertNull);
                HospitalEquipMap = devDatas.ToDictionary(k => k.Id, v => v.Name);

                ApplyDeptDatas = await LisApiUtils.HospitalDeptDatas(); 
                DoctorDatas = await LisApiUtils.HospitalDocotorDatas();
                UserDatas = HisLocalCacheUtil.LoadTableData(HisLocalCacheUtil.Hospital_User);

                var testTypeDatas = await LisApiUtils.TestTypdDatas( Models.StateType.Use);
                testTypeDatas.Insert(0, new TestType { TypeId = "", TypeName = TextResources.Get(37202) });
                TestTypeMap = testTypeDatas.ToDictionary(k => (object)k.TypeId, v => (object)v.TypeName);

                // Groups are requested with a page size of 300, so the map holds only what this
                // single call returns.
                var groupDatas = (await LisApiUtils.GroupDatas(  Models.StateType.Use, pageSize:300)).List<TestGroup>(TextResources.Get(35756));
                var groupInsertNull =  new TestGroup();
                groupInsertNull.Id = "";
                groupInsertNull.CombinationName = TextResources.Get(37202);
                groupDatas.Insert(0 , groupInsertNull);
                GroupMap = groupDatas.ToDictionary(k => (object)k.Id , v=>(object)v.CombinationName);

                var exemplarTypeDatas = await LisApiUtils.BiaoBenTypdDatas(Models.StateType.Use);
                var exemplarTypeDatasInsereNull= new ExemplarInfo { Id = "", Name = TextResources.Get(37202) };
                exemplarTypeDatas.Insert(0, exemplarTypeDatasInsereNull);
                ExemplarTypeMap = exemplarTypeDatas.ToDictionary(k => (object)k.Id, v => (object)v.Name);

                // The export command exists only once all lookups above have loaded without error.
                CommandExportExcel = new ActionCommand(DgToExportExcel);

                FilterBeginDate = DateTime.Now.AddDays(-7);

                // Set last so that loads cannot run against half-filled lookups.
                haveInited = true;
            }
            catch (Exception e) { Messager?.Send(e.Message); }
        }

        bool haveInited = false;
        public override void OnCommandRefresh(object parameter)
        {
            // The base refresh runs first, then the same parameter is reused as the page index.
            base.OnCommandRefresh(parameter);
            LoadPatintApplyDatas(parameter);
        }

        internal async void LoadPatintApplyDatas(object pageIndex)
        {
            // Returns without showing or hiding the loading indicator while initialization has not
            // finished.
            if (!haveInited)
                return;
            Loading?.Show();
            try
            {
                // A parameter that is not a boxed int, including null, yields page 0.
                PageIndex = (pageIndex as int?).GetValueOrDefault();

                var beginStr = DateTimeUtil.DateFormatString(FilterBeginDate , TextResources.Get(11516));
                var endStr = DateTimeUtil.DateFormatString(FilterEndDate, TextResources.Get(11516));

                // The range is checked against a 366-day limit before the request is sent. If this
                // check throws, the message goes to Messager and PatientDatas keeps its previous
                // value.
                HisUtils.PDLimitDate(FilterBeginDate, FilterEndDate, 366 , TextResources.Get(46248));
                // Blank filter strings come from the index-0 entries, for example an empty GroupId
                // when "all" is selected.
                PatientDatas = await LisApiUtils.HistoryGroups(beginStr, endStr, ApplyDept, ApplyDoctor,RegisterUser, ReceiveUser , AuditUser,  TestType , HospitalEquipId, GroupId , ExemplarType , SendType , PatientName , PatientCode ,  PageIndex,PageSize);
            }
            catch (Exception e)
            {
                Messager?.Send(e.Message);
            }
            finally
            {
                // Runs on success and on failure alike, so the indicator shown above is always
                // hidden.
                Loading?.Hide();
            }
        }

        private void DgToExportExcel(object obj)
        {
            // Exports through the hosting Fragment, with a resource text passed as the third
            // argument.
            ExcelExport.ExportExcel(Fragment, DgDatas, TextResources.Get(30232));
        }

        internal  RenneZa.Common.Fragments.Fragment Fragment;
    }
}
