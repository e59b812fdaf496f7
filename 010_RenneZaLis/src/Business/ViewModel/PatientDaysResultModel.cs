/*
 * Runs a paged query of patient test results over a date range, filtered by department, doctor,
 * staff, test type, equipment, group, specimen type, send type and patient. InitDatas must run
 * first: it waits for the local cache, fills the lookup maps and lists that the filter selectors
 * use, moves the start date back a week and then sets haveInited. Refreshes go through
 * OnCommandRefresh into LoadPatintApplyDatas, which sends the current filter properties and page
 * to LisApiUtils.HistoryResults and stores the rows in PatientDatas. Export writes the grid in
 * DgDatas to Excel through Fragment, so both fields must be set before it is used.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;
using RenneZa.Common.Command;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.Controls.Excel;
using RenneZa.His.Common;
using RenneZa.His.Common.HisCache;
using RenneZa.Lis.Models;
using RenneZa.Lis.Utils;
using RenneZa.Lis.Valid;

namespace RenneZa.Lis.Business.ViewModel
{
    class PatientDaysResultModel : ListViewModel<ExpandoObject>
    {

        /// <summary>
        /// Assigned from outside this class; only DgToExportExcel reads DgDatas and Fragment.
        /// </summary>
        internal DataGrid DgDatas;
        internal Fragment Fragment;
        /// <summary>
        /// Becomes true only as the last step of a successful InitDatas, so any refresh that comes
        /// earlier returns without querying.
        /// </summary>
        private bool haveInited;
        private List<HospitalEquip> hospitalEquips;
        //查询
        public List<dynamic> PatientDatas { get => (List<dynamic>)GetValue(); set => SetValue(value); }
        //查询-开始日期
        public DateTime FilterBeginDate { get => base.GetDateTime(DateTime.Now); set => SetValue(value); }
        //查询-截止日期
        public DateTime FilterEndDate { get => base.GetDateTime(DateTime.Now); set => SetValue(value); }
        //查询-患者姓名
        public string PatientName { get => base.GetString(); set => SetValue(value); }
        //查询-患者编号
        public string PatientCode { get => base.GetString(); set => SetValue(value); }
        //查询-送检类型
        internal Dictionary<object, object> SendTypeDatas { get => (Dictionary<object, object>)GetValue(); set => SetValue(value); }
        //查询-送检类型
        public string SendType { get => base.GetString(); set => SetValue(value); }
        //查询-申请科室信息
        internal List<dynamic> ApplyDeptDatas { get => (List<dynamic>)GetValue(); set => SetValue(value); }
        //查询-所属医院设备
        public Dictionary<string, string> HospitalEquipMap { get => (Dictionary<string, string>)GetValue(); set => SetValue(value); }
        //查询-所属医院设备
        public string HospitalEquipId { get => base.GetString(); set => SetValue(value); }
        //查询-申请项目组合
        public Dictionary<object, object> GroupMap { get => (Dictionary<object, object>)GetValue(); set => SetValue(value); }
        //查询-申请项目组合
        public string GroupId { get => base.GetString(); set => SetValue(value); }
        //查询-标本种类
        public Dictionary<object, object> ExemplarTypeMap { get => (Dictionary<object, object>)GetValue(); set => SetValue(value); }
        //查询-标本种类
        public string ExemplarType { get => base.GetString(); set => SetValue(value); }
        //查询-申请科室
        public string ApplyDept { get => base.GetString(); set => SetValue(value); }
        //查询-申请医生
        internal List<dynamic> DoctorDatas { get => (List<dynamic>)GetValue(); set => SetValue(value); }
        //查询-申请医生
        public string ApplyDoctor { get => base.GetString(); set => SetValue(value); }
        //查询-发送人
        internal List<dynamic> UserDatas { get => (List<dynamic>)GetValue(); set => SetValue(value); }
        //查询-发送人
        public string RegisterUser { get => base.GetString(); set => SetValue(value); }
        //查询-采集人
        public string ReceiveUser { get => base.GetString(); set => SetValue(value); }
        //查询-审核人
        public string AuditUser { get => base.GetString(); set => SetValue(value); }
        //查询-检验类型 
        internal Dictionary<object, object> TestTypeMap { get => (Dictionary<object, object>)GetValue(); set => SetValue(value); }
        //查询-检验类型
        public string TestType { get => base.GetString(); set => SetValue(value); }
        //导出excel
        public ICommand CommandExportExcel { get => (ICommand)GetValue(); set => SetValue(value); }
        //初始数据
        internal async void InitDatas()
        {
            // This method is async void, so the catch keeps any failure from escaping and shows it
            // through Messager, and haveInited then stays false, which disables loading.
            try
            {
                // The cache must be loaded first because LoadTableData below reads Hospital_User
                // from it synchronously.
                await HisLocalCacheUtil.WaitCacheLoaded(Loading);
                var sendTypeDatas = (await LisApiUtils.SendTypdDatas(StateType.Use, false)).ToList();
                // Putting the empty-key "(个人开单)" entry at index 0 makes it the first choice.
                // ToDictionary throws on a duplicate key, so a returned type with an empty TypeId
                // would clash with this entry and send InitDatas to the catch.
                sendTypeDatas.Insert(0, new ExamineType() { TypeId = "", TypeName = "(个人开单)" });
                SendTypeDatas = sendTypeDatas.ToDictionary(k => (object)k.TypeId, v => (object)v.TypeName);

                // Only the rows this single call returns go into the equipment map; no further
                // pages are requested.
                var equipmentResult = await LisApiUtils.HospitalEquipmentDatas(StateType.Use, "", 200, 0, "");
                hospitalEquips = equipmentResult.List<HospitalEquip>("Etps", true);
                var nHospitalEquip = new HospitalEquip();
                nHospitalEquip.Id = "";
                nHospitalEquip.Name = "(个人开单)";
                hospitalEquips.Insert(0, nHospitalEquip);
                // This map is keyed by string, unlike the object-keyed maps, to match the type of
                // HospitalEquipMap.
                HospitalEquipMap = hospitalEquips.ToDictionary(k => k.Id, v => v.Name);

                var applyDeptDatas = await LisApiUtils.HospitalDeptDatas();
                ApplyDeptDatas = applyDeptDatas;
                DoctorDatas = await LisApiUtils.HospitalDocotorDatas();
                UserDatas = HisLocalCacheUtil.LoadTableData(HisLocalCacheUtil.Hospital_User);

                var typeDatas = (await LisApiUtils.TestTypdDatas(StateType.Use, false)).ToList();
                typeDatas.Insert(0, new TestType() { TypeId = "", TypeName = "(个人开单)" });
                TestTypeMap = typeDatas.ToDictionary(k => (object)k.TypeId, v => (object)v.TypeName);

                var groupResult = await LisApiUtils.GroupDatas(StateType.Use, "", 300, 0, "", false);
                var groupList = groupResult.List<TestGroup>("comList", true);
                groupList.Insert(0, new TestGroup { Id = "", CombinationName = "(个人开单)" });
                GroupMap = groupList.ToDictionary(k => (object)k.Id, v => (object)v.CombinationName);

                var exemplarTypes = await LisApiUtils.BiaoBenTypdDatas(StateType.Use);
                exemplarTypes.Insert(0, new ExemplarInfo() { Id = "", Name = "(个人开单)" });
                ExemplarTypeMap = exemplarTypes.ToDictionary(k => (object)k.Id, v => (object)v.Name);


                // Created only after every lookup has loaded, so if any earlier step throws the
                // command stays unset.
                CommandExportExcel = new ActionCommand(DgToExportExcel, 500);

                // The end date still falls back to today through GetDateTime(DateTime.Now), so the
                // default window is seven days. For example, if today is the 10th, the range runs
                // from the 3rd to the 10th.
                FilterBeginDate = DateTime.Now.AddDays(-7);

                haveInited = true;
            }
            catch (Exception e)
            {
                Messager?.Send(e.Message);
            }
        }

        public override void OnCommandRefresh(object parameter)
        {
            // Runs the base refresh first, then passes the same parameter on as the page index.
            base.OnCommandRefresh(parameter);
            LoadPatintApplyDatas(parameter);
        }

        //列表数据加载
        internal async void LoadPatintApplyDatas(object pageIndex)
        {
            // This check comes before Loading.Show, so an early return needs no matching Hide.
            if (!haveInited)
            {
                return;
            }
            Loading?.Show();
            try
            {
                // A boxed int gives that page; null or any other type gives page 0 through
                // GetValueOrDefault.
                PageIndex = (pageIndex as int?).GetValueOrDefault();
                var beginDate = DateTimeUtil.DateFormatString(this.FilterBeginDate, "yyyy-MM-dd");
                var endDate = DateTimeUtil.DateFormatString(this.FilterEndDate, "yyyy-MM-dd");

                // Called after the dates are formatted and before the request, with 366 days and
                // the one-year message for the allowed span.
                HisUtils.PDLimitDate(this.FilterBeginDate, this.FilterEndDate, 366, "查询日期区间限制1年!");

                // The arguments are positional and must keep HistoryResults' order; every filter
                // is sent as it stands, empty strings included.
                var dayPatientDatas = await LisApiUtils.HistoryResults(beginDate, endDate, ApplyDept, ApplyDoctor,
                    RegisterUser, ReceiveUser, AuditUser,
                    TestType, HospitalEquipId, GroupId, ExemplarType,
                    SendType, PatientName, PatientCode, PageIndex, PageSize);
                PatientDatas = dayPatientDatas;
            }
            catch (Exception e)
            {
                Messager?.Send(e.Message);
            }
            finally
            {
                // The finally hides the loading indicator on success, on a caught error and after
                // any throw from the date check.
                Loading?.Hide();
            }
        }

        //导出excel
        private void DgToExportExcel(object obj)
        {
            // Exports whatever DgDatas holds at the time of the call, using the fixed title as the
            // export name.
            ExcelExport.ExportExcel(Fragment, DgDatas, "患者住院检验结果", true);
        }
    }
}
