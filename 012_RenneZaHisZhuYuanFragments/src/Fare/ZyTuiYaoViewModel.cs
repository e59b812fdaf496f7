/*
 * Drives an inpatient drug-return screen: it searches a patient's prescriptions in a date range,
 * loads the detail lines of the chosen prescription, and builds a list of return rows whose
 * quantities are capped at what can still be returned. Selecting a prescription row loads its
 * details, and selecting a detail row adds a return row for it, either directly or after the user
 * enters a quantity in a pushed input panel. InitData must run first: it fills the unit and
 * pharmacy lookups and sets IsInited, which refresh checks before searching. TracingBindingBack
 * opens a modal scan-registration dialog, and ZyBackDrug posts the assembled return to the
 * service.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Dynamic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Microsoft.Win32;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model.View;
using RenneZa.Common.Util;
using RenneZa.Controls.Component;
using RenneZa.His.Common;
using RenneZa.His.Common.HisCache;
using RenneZa.His.Models.Db;
using RenneZa.His.Models.Model;
using RenneZa.His.YaoFang.Fragments;
using Renneza.Service.Client;
using RenneZa.His.Models.View;
using Newtonsoft.Json;
using RenneZa.His.YiBao;

namespace RenneZa.His.ZhuYuan.Fragments.Fare
{
    public class ZyTuiYaoViewModel : ListViewModel<ExpandoObject>
    {

        public bool SearchKeyFocus { get => GetBool(nameof(SearchKeyFocus)); set => SetValue(value, nameof(SearchKeyFocus)); }
        /// <summary>
        /// Host fragment used by RowCountCommand to push the quantity input panel, so it must be
        /// set before a single detail row is selected.
        /// </summary>
        internal Fragment Fragment { get; set; }

        public string PatientCode
        {
            get { return GetString(nameof(PatientCode)); }
            set { SetValue(value, nameof(PatientCode)); }
        }

        public string PatientName
        {
            get { return GetString(nameof(PatientName)); }
            set { SetValue(value, nameof(PatientName)); }
        }

        public DateTime BeginDate
        {
            // With no stored value this defaults to seven days before now, e.g. opened on the 10th
            // it reads the 3rd.
            get { return GetDateTime(DateTime.Now.AddDays(-7), nameof(BeginDate)); }
            set { SetValue(value, nameof(BeginDate)); }
        }

        public DateTime EndDate
        {
            // Defaults to now; LoadPrescriptionDatas stretches it to the end of that day before
            // sending it.
            get { return GetDateTime(DateTime.Now, nameof(EndDate)); }
            set { SetValue(value, nameof(EndDate)); }
        }


        public List<PrescriptionBase> PatientPrescriptionDatas
        {
            get => (List<PrescriptionBase>)GetValue();
            set => SetValue(value);
        }
        /// <summary>
        /// Assigning a row immediately reloads its detail lines, so the search result's first-row
        /// assignment chains into a detail query.
        /// </summary>
        public PrescriptionBase PatientPrescriptionRow
        {
            get => (PrescriptionBase)GetValue();
            set
            {
                SetValue(value);
                OnRowSelectLoadCommand(0);
            }
        }

        public List<ZyYaoFangPrescriptionDetail> PrescriptionDetailDatas
        {
            get { return (List<ZyYaoFangPrescriptionDetail>)GetValue(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// Assigning a detail row runs the single-row path of OnRowSelectCountCommand, which may
        /// add a return row or prompt for a quantity.
        /// </summary>
        public ZyYaoFangPrescriptionDetail PrescriptionDetailRow
        {
            get { return (ZyYaoFangPrescriptionDetail)GetValue(); }
            set
            {
                SetValue(value);
                OnRowSelectCountCommand();
            }
        }

        public string ZhuYuanShowInfo
        {
            get => (string)GetValue();
            set => SetValue(value);
        }


        public ObservableCollection<TuiYaoModel> TuiYaoDatas
        {
            get => (ObservableCollection<TuiYaoModel>)GetValue();
            set => SetValue(value);
        }
        /// <summary>
        /// The setter checks the selected return row's quantity against its source detail line each
        /// time a row is selected.
        /// </summary>
        public TuiYaoModel TuiYaoRowItem
        {
            get => (TuiYaoModel)GetValue();
            set
            {
                SetValue(value);
                if (value != null)
                {
                    // Rows are matched on both item code and line Id, the same pair
                    // RowCountCommand uses to find existing return rows.
                    var detailRow = PrescriptionDetailDatas?.FirstOrDefault(a => a.ItemCode == value.ItemCode && a.Id == value.Id);
                    // If the details were reloaded and no line matches, the quantity is left
                    // unchecked.
                    if (detailRow == null)
                        return;
                    // Example: MaxBackCoun 3 and DrugBackCount 5 shows a warning and resets the
                    // count to 3.
                    if (detailRow.MaxBackCoun < value.DrugBackCount)
                    {
                        WdWinUtils.Alert(Messager, "退药数量不可大于可退药数量，请重新计算退药数量", IconType.Warning);
                        value.DrugBackCount = detailRow.MaxBackCoun;
                    }
                }
            }
        }

        public string GboxChuFagn
        {
            get { return GetString(nameof(GboxChuFagn)); }
            set { SetString(value); }
        }

        public Dictionary<object, object> MedicinalUnit
        {
            get => (Dictionary<object, object>)GetValue();
            set => SetValue(value);
        }
        public bool IsAdmin
        {
            // Reads false when nothing is stored yet; InitData sets it false when the
            // hospital-admin flag is on and true otherwise.
            get => GetValue() != null ? (bool)GetValue() : false;
            set => SetValue(value);
        }
        /// <summary>
        /// Pharmacy code-to-name lookup filled by InitData, including an extra entry with an empty
        /// code.
        /// </summary>
        public Dictionary<dynamic, dynamic> YaoFangMap
        {
            get => (Dictionary<dynamic, dynamic>)GetValue();
            set => SetValue(value);
        }

        public string YaoFangCode
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        public string PrescriptionCode
        {
            get { return GetString(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// Read from a system parameter of this module during InitData.
        /// </summary>
        internal bool UseTracingCode { get; set; }
        /// <summary>
        /// Becomes true only when InitData passes the permission check and completes without an
        /// exception.
        /// </summary>
        public bool IsInited { get; set; }

        public ICommand CommandClear { get => (ICommand)GetValue(); set => SetValue(value); }
        public ICommand CommandSubmit { get => (ICommand)GetValue(); set => SetValue(value); }
        public ICommand CommandAllRows { get => (ICommand)GetValue(); set => SetValue(value); }
        public ICommand CommandLostFocus { get => (ICommand)GetValue(); set => SetValue(value); }


        /// <summary>
        /// Prepares the screen: permission check, unit lookup, pharmacy lookup and the tracing
        /// flag, reporting any failure as an alert instead of throwing.
        /// </summary>
        internal void InitData()
        {
            // The return list is created before any early return, so later Clear, Add and IndexOf
            // calls have a collection even in the view-only or failed cases.
            TuiYaoDatas = new ObservableCollection<TuiYaoModel>();
            try
            {
                if (RenneZa.His.Common.His.IsHospitalAdmin)
                {
                    IsAdmin = false;
                    string message = "您当前权限为查看状态，无法进行退药操作哟～～！";
                    WdWinUtils.Alert(Messager, message, IconType.Warning);
                    return;
                }
                IsAdmin = true;
                var unitDatas = HisLocalCacheUtil.LoadTableData(HisLocalCacheUtil.Project_Unit, null, "Name");
                // Keys are stored as strings, so lookups must use string codes.
                this.MedicinalUnit = unitDatas.ToDictionary(k => (object)k.Code.ToString(), v => (object)v.Name);

                // Entry with an empty code meaning every pharmacy; YaoFangCode is set to that
                // empty code below and sent as is in the search.
                dynamic all = new ExpandoObject();
                all.Code = "";
                all.Name = "全部";

                var conditionMap = new Dictionary<string, object>()
                {
                    {"moduleId",  0} //  模块：药剂科 - 住院发药窗口
                };
                var datas = HisLocalCacheUtil.LoadTableData(HisLocalCacheUtil.Yao_Fang, conditionMap, "");
                // An empty result is thrown and caught below, which leaves IsInited false so
                // refresh does nothing.
                if (datas == null || datas.Count == 0)
                {
                    throw new Exception("当前窗口无可用发药药房或发药窗口");
                }
                datas.Insert(0, all);
                // Duplicate pharmacy codes would make ToDictionary throw, which the catch below
                // reports as an initialization error.
                this.YaoFangMap = datas.ToDictionary(k => (object)k.Code.ToString(), v => (object)v.Name);
                YaoFangCode = "";
                this.UseTracingCode = HisModule.HaveHisParam(ModuleId, HisSysParam.SYS_PA_100322);
                IsInited = true;
            }
            catch (Exception e)
            {
                WdWinUtils.Alert(Messager, "初始化药房数据，异常：" + e.Message, IconType.Error);
            }

        }

        /// <summary>
        /// Searches are ignored until InitData has succeeded.
        /// </summary>
        public override void OnCommandRefresh(object parameter)
        {
            if (!IsInited)
                return;
            LoadPrescriptionDatas();
        }

        /// <summary>
        /// Runs as async void from the row setter, so every failure is caught here and shown as an
        /// alert; the parameter is not used.
        /// </summary>
        public async void OnRowSelectLoadCommand(object parameter)
        {
            // Clearing first keeps stale lines from showing when no row is selected or the request
            // fails.
            PrescriptionDetailDatas = null;

            var prescriptionRow = this.PatientPrescriptionRow;
            if (prescriptionRow == null)
                return;
            GboxChuFagn = "患者【" + prescriptionRow.Name + "】处方明细";
            Loading?.Show("正在查询处方明细...");
            try
            {
                var datas = await ServiceRequestV2
                    .Get("Api/YaoFang/ListDrugDetail")
                     .Arg("prescriptNo", prescriptionRow.PrescriptNo)
                     .Arg("prescriptType", "")
                     .RequestList<ZyYaoFangPrescriptionDetail>("");
                foreach (var row in datas)
                {
                    // Returnable count is ordered quantity minus already refunded minus pending
                    // refund, e.g. 10 - 3 - 2 = 5.
                    row.MaxBackCoun = (int)row.Quantity - (int)row.AlreadyRefundQuantity.Value - (int)row.RefundQuantity.Value;
                    /*处理国家项目匹配信息， 处方列表+国家医保显示 */
                    HisUtils.GetYbMatchItemByCode(row.ItemCode, row, RenneZa.His.Common.His.his.IsShowCountryInfo, RenneZa.His.Common.His.his.IsShowCountryInfo, 0);
                }
                // Assigned after MaxBackCoun is computed, so bound views and later checks see
                // complete lines.
                this.PrescriptionDetailDatas = datas;
                this.ZhuYuanShowInfo = string.Format("{0} - 处方{1} - 共计{2}元",
                        prescriptionRow.Name,
                        prescriptionRow.PrescriptNo,
                        prescriptionRow.Money
                        );
                WdWinUtils.Alert(Messager, "处方明细加载完成，共" + (datas?.Count ?? 0) + "条", IconType.Info);
            }
            catch (Exception e)
            {
                WdWinUtils.Alert(Messager, "查询住院病人处方明细加载异常：" + e.Message, IconType.Error);
            }
            finally
            {
                Loading?.Hide();
            }
        }

        /// <summary>
        /// With isAllRows every detail line gets a return row at its full returnable count without
        /// prompting; otherwise only the selected detail row is handled.
        /// </summary>
        public void OnRowSelectCountCommand(bool isAllRows = false)
        {
            if (isAllRows)
            {
                foreach (var item in PrescriptionDetailDatas ?? new List<ZyYaoFangPrescriptionDetail>())
                {
                    RowCountCommand(item, true);
                }
            }
            else
            {
                RowCountCommand(PrescriptionDetailRow, false);
            }
        }

        /// <summary>
        /// Adds at most one return row per detail line; lines already in the return list are
        /// skipped silently.
        /// </summary>
        private void RowCountCommand(ZyYaoFangPrescriptionDetail detailRow, bool returnAll = false)
        {
            if (detailRow == null)
                return;
            var maxCount = detailRow.MaxBackCoun;
            // A count of zero or less means nothing is left to return, so only a warning is shown.
            if (maxCount > 0)
            {
                var tyRow = new TuiYaoModel(detailRow);
                string ypbm = detailRow.ItemCode;
                long zdbm = detailRow.Id;
                var tyModel = TuiYaoDatas?.FirstOrDefault(a => a.ItemCode == ypbm && a.Id == zdbm);
                if (tyModel == null)
                {
                    tyRow.ItemCode = detailRow.ItemCode;
                    tyRow.ItemName = detailRow.ItemName;
                    tyRow.Spec = detailRow.Specs;
                    tyRow.Price = detailRow.Price.HasValue ? detailRow.Price.ToString() : null;
                    tyRow.DrugStockId = detailRow.DrugStockId;
                    tyRow.Unit = detailRow.Unit;
                    tyRow.Id = detailRow.Id;

                    // Defaults to the full returnable quantity, which the all-rows path keeps as
                    // is.
                    tyRow.DrugBackCount = maxCount;
                    if (!returnAll)
                    {
                        var title = ("【" + tyRow.ItemName + "】的退药数量");
                        var message = "请输入本次需要发药的数量：\n（默认数量该药可退数量）";
                        // 创建输入框面板
                        var inputPanel = new TextInputPanel(title, message, maxCount.ToString())
                        {
                            ActionSubmited = (text) =>
                            {
                                int number = 0;
                                // Example with maxCount 5: "7" or non-numeric text is rejected
                                // with an exception, while "2" adds the row with a count of 2.
                                if (!int.TryParse(text, out number))
                                {
                                    throw new Exception("您输入的值不合法，请检查输入的内容");
                                }
                                if (number > maxCount)
                                {
                                    throw new Exception($"您输入的发药数量不可大于处方数量【{maxCount}】,请重新输入");
                                }
                                tyRow.DrugBackCount = number;
                                // The row enters the list only when the submit action completes,
                                // not when the panel opens.
                                this.TuiYaoDatas.Add(tyRow);
                            }
                        };
                        // Needs Fragment to be set; the panel is pushed onto the host fragment's
                        // stack.
                        Fragment.FragmentStackPush(new FragmentHolder(inputPanel, false), -1);
                    }
                    else
                    {
                        this.TuiYaoDatas.Add(tyRow);
                    }
                    return;
                }
                return;
            }
            else
            {
                Messager?.Warning("请选择正确的药品记录行，或该药品已退完，禁止反复操作");
            }
        }


        /// <summary>
        /// Moves the selection to the next return row, wrapping from the last to the first, e.g.
        /// with 3 rows index 2 goes to 0.
        /// </summary>
        internal void BackDrugLostFocus(object obj)
        {
            var rowModel = this.TuiYaoRowItem;
            if (rowModel == null)
                return;
            var index = TuiYaoDatas.IndexOf(rowModel);
            var total = TuiYaoDatas.Count - 1;
            if (index == total)
            {
                index = 0;
            }
            else
            {
                index++;
            }
            // Reassigning the selection reruns the quantity check in the TuiYaoRowItem setter for
            // the new row.
            this.TuiYaoRowItem = TuiYaoDatas[index];
            TuiYaoRowItem.IsGotFocus = true;
        }

        /// <summary>
        /// Searches the patient's returnable prescriptions for the current filters and page, then
        /// selects the first result.
        /// </summary>
        private async void LoadPrescriptionDatas()
        {
            try
            {

                var patientCode = PatientCode;
                // The early return still runs the finally block, so the return list is cleared
                // even when no search is made.
                if (string.IsNullOrEmpty(patientCode))
                {
                    Messager?.Info("请输入患者住院号/病案号，查询病人处方信息时不允许为空！");
                    return;
                }
                Loading?.Show();
                // Dates are sent as timestamps, with the end date pushed to the end of its day so
                // the whole last day is included.
                long beginDate = DateTimeUtil.DateTimeToLongTimeStamp(BeginDate);
                long endDate = DateTimeUtil.DateTimeToLongTimeStamp(DateTimeUtil.DayToEnd(EndDate));
                var request = new ReqV2();
                request.Api("Api/YaoFang/ListZyTuiYaoPrescript")
                    .Arg("key", patientCode)
                    .Arg("yaoFangCode", YaoFangCode)
                    .Arg("prescriptNo", PrescriptionCode)
                    .Arg("prescriptType", "")
                    .Arg("page", 0)
                    .Arg("size", 0)
                    .Arg("beginTime", beginDate)
                    .Arg("endTime", endDate)
                    .Arg("page", PageIndex)
                    .Arg("size", PageSize);
                request.Method = ServiceRequestV2.METHOD_GET;
                var data = await request.ListPage<PrescriptionBase>();
                PatientPrescriptionDatas = data.DataList;
                var count = data.Total;
                if (count > 0)
                {
                    // Selecting the first row triggers its detail load through the
                    // PatientPrescriptionRow setter.
                    PatientPrescriptionRow = data.DataList[0];
                }
                else
                {
                    Messager.Success("暂无住院病人待退药信息");
                    PatientPrescriptionRow = null;
                }
                // Total is the server-side count used for paging, not the size of the current
                // page.
                PageTotal = count;
            }
            catch (Exception e)
            {
                Messager?.Warning(e.Message);
            }
            finally
            {
                // Return rows belong to the previous details, so they are cleared after every
                // search, whether it succeeded or failed.
                TuiYaoDatas.Clear();
                Loading?.Hide();
            }
        }

        /// <summary>
        /// Returns 0 when no line needs trace-code scanning, 1 when the scan dialog closes
        /// successfully and 2 otherwise.
        /// </summary>
        internal int TracingBindingBack(string patientCode, string patientName, List<ZyYaoFangPrescriptionDetail> datas)
        {
            var filterList = YfSendDrugBindTracingModal.TracingBindingBack(patientCode, patientName, datas);
            if (filterList.Count == 0)
                return 0;
            bool result = false;
            var fragment = new YfSendDrugBindTracingFragment(filterList, (int)Prescript_Source.ZhuYuanPa, false);
            fragment.TracingModel.Title = "住院退药扫码登记";
            var dialog = new FragmentDialogWindow(fragment, null);
            // The dialog's close callback records the outcome and closes the window with the same
            // result.
            fragment.TracingModel.OnDialogCloseAction = (succ) =>
            {
                result = succ;
                dialog.DialogResult = succ;
            };
            // ShowDialog blocks until the window closes, so result is read only after the callback
            // has run.
            dialog.ShowDialog();
            if (!result)
            {
                return 2;
            }
            return 1;
        }

        /// <summary>
        /// Posts the return lines with the patient and prescription numbers as JSON; there is no
        /// catch here, so request errors reach the caller.
        /// </summary>
        internal async Task ZyBackDrug(List<object> backInfos, string patientCode, string prescriptNo)
        {
            await Renneza.Service.Client.ServiceRequestV2.Post("Api/YaoFang/BackDrug")
                            .Json()
                            .Add("backInfos", backInfos, false)
                            .Add("patientCode", patientCode, false)
                            .Add("prescriptNo", prescriptNo, false)
                            .RequestAsync();
        }
    }
}
