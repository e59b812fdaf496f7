/*
 * Drives a screen that lists inpatient medicine-return details for one pharmacy and a date range,
 * lets the user select rows, prints a return authorization sheet and submits the selected returns
 * for authorization. InitData must run first: it waits for the local cache, builds the commands
 * and lookup maps, and sets IsInited, which gates OnCommandRefresh. A refresh loads one page from
 * the service into PrescriptionDetailDatas. The selection commands, printing and authorization all
 * work from the IsSelected flags in that collection. When the tracing-code parameter is on,
 * authorization first tries a tracing-code binding dialog.
 */
#pragma warning disable 0168
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Dynamic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using Newtonsoft.Json;
using WdResource = RenneZa.His.YaoFang.Properties.Resources;
using HisApp = RenneZa.His.Common.His;
using RenneZa.Common.Command;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.His.Common.Helper;
using RenneZa.His.Common.HisCache;
using RenneZa.His.MenZhen;
using RenneZa.His.Models.Db;
using RenneZa.His.Models.Model;
using RenneZa.His.Models.View;
using Renneza.Service.Client;
using Renneza.Service.Client.Data;

namespace RenneZa.His.YaoFang.Fragments
{
    public class ZhuYuanTuiYaoAuthViewModel : ListViewModel<ExpandoObject>
    {
        internal Fragment Fragment { get; set; }
        public string PatientCode
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        public DateTime BeginDate
        {
            // When no value has been set, seven days before the current time is passed as the
            // fallback.
            get { return GetDateTime(DateTime.Now.AddDays(-7)); }
            set { SetValue(value); }
        }
        public DateTime EndDate
        {
            // Falls back to the current time; the query stretches this date to the end of its day.
            get { return GetDateTime(DateTime.Now); }
            set { SetValue(value); }
        }

        /// <summary>
        /// Stays null until the first query and is set back to null at the start of every query, so
        /// the commands below treat null as an empty list.
        /// </summary>
        public ObservableCollection<ZyYaoFangPrescriptionDetail> PrescriptionDetailDatas
        {
            get { return (ObservableCollection<ZyYaoFangPrescriptionDetail>)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// The current grid row, which OnRowCheckedChange uses to find every row sharing its Id.
        /// </summary>
        public ZyYaoFangPrescriptionDetail PrescriptionDetailRow
        {
            get { return (ZyYaoFangPrescriptionDetail)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 药品管理单位
        /// </summary>
        public Dictionary<object, object> MedicinalUnit
        {
            get { return (Dictionary<object, object>)GetValue(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// Set only as the last step of a successful InitData, so a failed or refused
        /// initialization leaves refresh disabled.
        /// </summary>
        public bool IsInited { get; set; }

        /// <summary>
        /// 药房名称
        /// </summary>
        public Dictionary<object, object> YaoFangMap
        {
            get { return (Dictionary<object, object>)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 容器编码
        /// </summary>
        public Dictionary<object, object> ContainerNumberMap
        {
            get { return (Dictionary<object, object>)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 物资指定配送方式MAP
        /// </summary>
        public Dictionary<object, object> MaterialModes
        {
            get { return (Dictionary<object, object>)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 规格设置Map
        /// </summary>
        public Dictionary<object, object> PackageSettings
        {
            get { return (Dictionary<object, object>)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 药房
        /// </summary>
        public string YaoFangCode
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// True when InitData received zyBack 0, the same flag that chooses the pharmacy source
        /// list.
        /// </summary>
        public bool IsZyBackAuth
        {
            get { return GetBool(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// Read from a system parameter during InitData; when true, ZyBackAuth runs
        /// TracingBindingBack before deciding whether to post directly.
        /// </summary>
        internal bool UseTracingCode
        {
            get { return GetBool(); }
            set { SetValue(value); }
        }

        public ICommand CommandAllRows
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }
        public ICommand CommandPrint
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }
        public ICommand CommandRowCheckedChange
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }
        public ICommand CommandZyBackAuth
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }

        internal async void InitData(int zyBack)
        {
            // Hospital admin accounts get a warning and nothing else is set up, so IsInited stays
            // false.
            if (HisApp.IsHospitalAdmin)
            {
                WdWinUtils.Alert(Messager, WdResource.ERROR_HOSPITAL_ADMIN, IconType.Warning);
                return;
            }

            try
            {
                // The cache must finish loading before the LoadTableData and PackageSettingMap
                // reads below, or they could return incomplete tables.
                await HisLocalCacheUtil.WaitCacheLoaded(Loading);

                CommandAllRows = new ActionCommand(OnCommandAllRows);
                CommandPrint = new ActionCommand(OnCommandPrint, 500);
                CommandRowCheckedChange = new ActionCommand(OnRowCheckedChange);
                CommandZyBackAuth = new ActionCommand(ZyBackAuth);

                List<object> medicinalUnits = HisLocalCacheUtil.LoadTableData(HisLocalCacheUtil.Project_Unit, null, "");
                // Keys are the unit Id as a string and values are the row's patientName field.
                MedicinalUnit = medicinalUnits.ToDictionary<object, object, object>(k => ((dynamic)k).Id.ToString(), v => ((dynamic)v).patientName);

                // zyBack 0 takes the pharmacy list from YaoFangDatas(true, false). Any other value
                // reads the pharmacy table filtered to IS_COLLECT = 0.
                bool isDayBack = zyBack == 0;
                List<object> dataList = null;
                if (isDayBack)
                {
                    dataList = HisLocalCacheUtil.YaoFangDatas(true, false);
                }
                else
                {
                    Dictionary<string, object> map = new Dictionary<string, object> { { "IS_COLLECT", 0 } };
                    dataList = HisLocalCacheUtil.LoadTableData(HisLocalCacheUtil.Yao_Fang, map);
                }

                // An empty pharmacy list is thrown so it is reported through the same
                // initialization-failure alert as every other error here.
                if (dataList == null || dataList.Count == 0)
                {
                    throw new Exception(WdResource.ERROR_DATA_NOT_FOUND);
                }
                // ToDictionary throws on a duplicate key, and that too ends initialization in the
                // catch before IsInited is set.
                YaoFangMap = dataList.ToDictionary<object, object, object>(k => ((dynamic)k).drug_dept_code.ToString(), v => ((dynamic)v).patientName);
                // With exactly one pharmacy it is preselected, so the user can query without
                // choosing.
                if (dataList.Count == 1)
                {
                    YaoFangCode = ((dynamic)dataList[0]).drug_dept_code.ToString();
                }

                //获取容器编码
                List<object> containerInfos = HisLocalCacheUtil.LoadTableData(HisLocalCacheUtil.YaoFang_Container_Info);
                ContainerNumberMap = containerInfos.ToDictionary<object, object, object>(k => ((dynamic)k).container_number, v => ((dynamic)v).container_name);

                //获取物资指定方式
                List<object> medicines = HisLocalCacheUtil.LoadTableData(HisLocalCacheUtil.YaoPin_Info);
                MaterialModes = medicines.ToDictionary<object, object, object>(k => ((dynamic)k).item_code, v => ((dynamic)v).delivery_mode);

                PackageSettings = HisLocalCacheUtil.PackageSettingMap();
                IsZyBackAuth = isDayBack;
                UseTracingCode = HisModule.HaveHisParam(ModuleId, HisSysParam.SYS_PA_100322, "value", "1", false);
                IsInited = true;
            }
            catch (Exception e)
            {
                WdWinUtils.Alert(Messager, "初始化数据失败：" + e.Message, IconType.Error);
            }
        }

        private void OnCommandAllRows(object obj)
        {
            // The parameter "all" selects every row and any other value clears every selection.
            // Nothing happens if no query has filled the list yet.
            bool isAll = string.Equals("all", obj?.ToString());
            foreach (var item in PrescriptionDetailDatas ?? new ObservableCollection<ZyYaoFangPrescriptionDetail>())
            {
                item.IsSelected = isAll;
            }
        }

        private void OnRowCheckedChange(object obj)
        {
            // The parameter "all" marks the matched rows as selected and any other value clears
            // them, which keeps rows sharing an Id in the same state.
            bool isAll = string.Equals("all", obj?.ToString());
            var row = PrescriptionDetailRow;
            if (row == null)
            {
                return;
            }
            var rows = PrescriptionDetailDatas.ToList().FindAll((item) => Equals(item.Id, row.Id));
            foreach (var item in rows)
            {
                item.IsSelected = isAll;
            }
        }

        public override void OnCommandRefresh(object parameter)
        {
            // Refresh requests arriving before InitData has fully succeeded are ignored.
            if (!IsInited)
            {
                return;
            }
            ZyBackAuthDatas(parameter);
        }

        public async void ZyBackAuthDatas(object parameter)
        {
            // Clearing first empties the grid while the query runs and leaves it null if the query
            // fails.
            PrescriptionDetailDatas = null;
            Loading?.Show(WdResource.MSG_QUERYING);
            try
            {
                string drugDeptCode = YaoFangCode;
                // Returning here still runs the finally block, so the loading overlay is hidden.
                if (string.IsNullOrEmpty(drugDeptCode))
                {
                    WdWinUtils.Alert(Messager, WdResource.TIP_CHOICE_YAOFANG, IconType.Info);
                    return;
                }

                long startDate = DateTimeUtil.DateTimeToLongTimeStamp(BeginDate);
                // DayToEnd moves EndDate to the end of that day, so rows from the whole end day
                // fall inside the range and not only those before the current time.
                long endDate = DateTimeUtil.DateTimeToLongTimeStamp(DateTimeUtil.DayToEnd(EndDate));
                ReqV2 request = new ReqV2();
                request.Api("BackA+ YaoFang + ListZyYaoFangPrescriptionDetail")
                    .Arg("patient_code", PatientCode)
                    .Arg("drug_dept_code", drugDeptCode)
                    .Arg("begin_date", startDate)
                    .Arg("end_date", endDate)
                    .Arg("pageIndex", PageIndex)
                    .Arg("pageSize", PageSize);
                request.Method = ServiceRequestV2.METHOD_GET;
                // Only one page is fetched, using the base PageIndex and PageSize, and PageTotal
                // is updated from the response so paging controls stay in step.
                Paged<ZyYaoFangPrescriptionDetail> paged = await request.ListPage<ZyYaoFangPrescriptionDetail>();
                List<ZyYaoFangPrescriptionDetail> dataList = paged.DataList;
                PageTotal = paged.Total;
                foreach (ZyYaoFangPrescriptionDetail row in dataList)
                {
                    //行反查物资数据
                    row.MaxBackCoun = (int)row.Quantity - (int)row.AlreadyRefundQuantity.Value - (int)row.RefundQuantity.Value;
                    HisUtils.GetYbMatchItemByCode(row.ItemCode, row, HisApp.his.IsShowCountryInfo, HisApp.his.IsShowCountryInfo, 0);
                }
                ObservableCollection<ZyYaoFangPrescriptionDetail> datas = new ObservableCollection<ZyYaoFangPrescriptionDetail>();
                if (dataList?.Count > 0)
                {
                    // Ordering by RegisterId keeps each patient's rows together in the grid.
                    datas = new ObservableCollection<ZyYaoFangPrescriptionDetail>(dataList.OrderBy(a => a.RegisterId));
                }
                PrescriptionDetailDatas = datas;
                // The alert reports how many rows came back on this page, 0 when the list is
                // empty.
                WdWinUtils.Alert(Messager, WdResource.TIP_BEHOSP_SEND_FOUND_DATA + (dataList?.Count ?? 0) + WdResource.TIP_BEHOSP_SEND_DETAIL, IconType.Success);
            }
            catch (Exception e)
            {
                WdWinUtils.Alert(Messager, WdResource.MSG_QUERY_FAIL + e.Message, IconType.Error);
            }
            finally
            {
                Loading?.Hide();
            }
        }

        public void OnCommandPrint(object obj)
        {
            try
            {
                Loading?.Show();

                // Only selected rows are printed; with none, nothing prints, and the finally block
                // still hides the loading overlay.
                var sourceRows = PrescriptionDetailDatas?.ToList().FindAll((row) => row.IsSelected == true);
                if (sourceRows == null || sourceRows.Count == 0)
                {
                    return;
                }

                // The table holds one line per selected row followed by summary lines, all in
                // these five columns that the report template fills.
                DataTable dataTable = new DataTable();
                dataTable.Columns.Add("patientName", typeof(string));
                dataTable.Columns.Add("itemName", typeof(string));
                dataTable.Columns.Add("BackCount", typeof(int));
                dataTable.Columns.Add("Specs", typeof(string));
                dataTable.Columns.Add("ProduceBatchNo", typeof(string));

                foreach (ZyYaoFangPrescriptionDetail row in sourceRows)
                {
                    DataRow newRow = dataTable.NewRow();
                    newRow["patientName"] = row.PatientName;
                    newRow["itemName"] = row.ItemName;
                    newRow["BackCount"] = row.RefundQuantity;
                    newRow["Specs"] = row.Specs;
                    newRow["ProduceBatchNo"] = row.ProduceBatchNo;
                    dataTable.Rows.Add(newRow);
                }

                // Summary lines total RefundQuantity per item code, name, specs and batch, e.g.
                // two selected rows of the same item and batch refunding 2 and 3 give one line
                // with BackCount 5 and an empty patient name.
                var list = sourceRows.GroupBy(a => new { a.ItemCode, a.ItemName, a.Specs, a.ProduceBatchNo }).Select(group => new BackTotalInfo()
                {
                    ItemName = group.Key.ItemName,
                    Specs = group.Key.Specs,
                    ProduceBatchNo = group.Key.ProduceBatchNo,
                    BackCount = (int)group.Sum(g => g.RefundQuantity)
                }).ToList();
                foreach (var item in list)
                {
                    DataRow newRow = dataTable.NewRow();
                    newRow["patientName"] = "";
                    newRow["itemName"] = item.ItemName;
                    newRow["BackCount"] = item.BackCount;
                    newRow["Specs"] = item.Specs;
                    newRow["ProduceBatchNo"] = item.ProduceBatchNo;
                    dataTable.Rows.Add(newRow);
                }

                Dictionary<string, object> dictionary = new Dictionary<string, object>
                {
                    {
                        "hospitalName",
                        HisApp.his.HospitalName
                    },
                    {
                        "drugDeptName",
                        YaoFangMap[YaoFangCode]
                    },
                    {
                        "beginDate",
                        BeginDate.ToString(DateTimeUtil.DateFormatShort)
                    },
                    {
                        "endDate",
                        EndDate.ToString(DateTimeUtil.DateFormatShort)
                    }
                };
                // The template id is looked up for this module by the report name given here.
                var templateId = HisModule.HisReport(ModuleId, "住院退药授权单", "");
                var reportHelper = ReportHelper.NewPrint()
                    .SetTemplateId(templateId)
                    .AddParams(dictionary)
                    .Cache(false);
                reportHelper.LoadTemplate();
                if (dataTable != null)
                {
                    reportHelper.FillData(dataTable);
                }
                reportHelper.Print(false);
            }
            catch (Exception ex)
            {
                Messager.Warning(ex.Message);
            }
            finally
            {
                Loading?.Hide();
            }
        }

        private async void ZyBackAuth(object obj)
        {
            try
            {
                Loading?.Show();
                var datas = PrescriptionDetailDatas;
                // Only selected rows are submitted, and with none the method returns at once with
                // the loading overlay hidden by the finally block.
                var sourceRows = datas?.ToList().FindAll((row) => row.IsSelected == true);
                if ((sourceRows?.Count ?? 0) == 0)
                {
                    return;
                }
                List<object> patientBackInfos = new List<object>();
                // Builds one entry per RegisterId, so each patient's selected rows travel
                // together.
                foreach (var group in sourceRows.GroupBy(a => a.RegisterId))
                {
                    if (group.Count() > 0)
                    {
                        dynamic patientBackInfo = new ExpandoObject();
                        patientBackInfos.Add(patientBackInfo);
                        patientBackInfo.RegisterId = group.Key;
                        List<object> details = new List<object>();
                        foreach (var detail in group)
                        {
                            dynamic detailInfo = new ExpandoObject();
                            details.Add(detailInfo);
                            detailInfo.Id = detail.Id;
                            detailInfo.RefundQuantity = detail.RefundQuantity;
                            // The refund user sent is the row's OperatorId, and the row's
                            // RefundCode is sent as the original refund code.
                            detailInfo.RefundUserId = detail.OperatorId;
                            detailInfo.OriginalRefundCode = detail.RefundCode;
                        }
                        // Detail is sent as a JSON string inside each patient entry rather than as
                        // a nested list.
                        patientBackInfo.Detail = JsonConvert.SerializeObject(details);
                    }
                }
                // Tracing state 2 means the binding dialog closed without success, so nothing is
                // posted and no rows are removed. State 0 means there was nothing to bind, so the
                // direct post runs. State 1 skips the direct post here because the patient entries
                // were handed to the binding dialog's model.
                if (UseTracingCode)
                {
                    var state = TracingBindingBack(patientBackInfos);
                    if (state == 2)
                    {
                        return;
                    }
                    if (state == 0)
                    {
                        await ZyBackDrugAuth(patientBackInfos);
                    }
                }
                else
                {
                    await ZyBackDrugAuth(patientBackInfos);
                }

                // Submitted rows are removed from the grid only after the steps above completed;
                // an exception goes to the catch and leaves the list as it was.
                foreach (var sourceRow in sourceRows)
                {
                    datas.Remove(sourceRow);
                }
                Messager.Success(WdResource.TIP_TRACING_QUERY_BACK_DRUG_DETAIL);
            }
            catch (Exception ex)
            {
                Messager.Warning(ex.Message);
            }
            finally
            {
                Loading?.Hide();
            }
        }

        private int TracingBindingBack(List<object> patientBackInfos)
        {
            // Only selected rows whose CostCategoryId is not the empty string take part in
            // tracing-code binding.
            var rows = PrescriptionDetailDatas.ToList().FindAll((item) => item.IsSelected && !"".Equals(item.CostCategoryId));
            if (rows.Count == 0)
            {
                return 0;
            }
            List<YfTracingCode> tracingCodes = new List<YfTracingCode>();
            foreach (ZyYaoFangPrescriptionDetail prescriptionDetail in rows)
            {
                var registerId = prescriptionDetail.RegisterId;
                var patientName = prescriptionDetail.PatientName;
                //改变准备退药的数量为 获取盒码数量
                prescriptionDetail.BackCount = (int)prescriptionDetail.RefundQuantity.Value;
                var detailList = new List<ZyYaoFangPrescriptionDetail> { prescriptionDetail };
                // Codes are looked up one row at a time with that row's patient, and rows that
                // yield none add nothing.
                List<YfTracingCode> codes = YfSendDrugBindTracingModal.TracingBindingBack(registerId, patientName, detailList);
                if (codes.Count > 0)
                {
                    tracingCodes.AddRange(codes);
                }
            }
            // Returning 0 with no codes lets the caller post directly, without showing a dialog.
            if (tracingCodes.Count == 0)
            {
                return 0;
            }

            bool result = false;
            // The dialog gets every collected code and the full list of patient entries, including
            // patients whose rows produced no codes.
            var fragment = new YfSendDrugBindTracingFragment(tracingCodes, 3, false);
            fragment.Model.Title = "留观患者退药授权";
            fragment.Model.ZyBackDetails = patientBackInfos;
            var dialog = new FragmentDialogWindow(fragment, null);
            // The close callback records success and closes the modal dialog with the same result,
            // which ShowDialog then returns on.
            fragment.Model.OnDialogCloseAction = (succ) =>
            {
                result = succ;
                dialog.DialogResult = succ;
            };
            dialog.ShowDialog();
            if (!result)
            {
                return 2;
            }
            return 1;
        }

        private async Task ZyBackDrugAuth(List<object> patientBackInfos)
        {
            // Posts the patient entries as JSON under the "request" key; a failure surfaces as an
            // exception in ZyBackAuth.
            await ServiceRequestV2.Post("BackAuth + ZhuYuanBindBackAuth")
                .Json().Add("request", patientBackInfos, true)
                .RequestAsync("", true, 1);
        }
    }
}
#pragma warning restore 0168
