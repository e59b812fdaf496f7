using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Dynamic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Reflection;
using System.Threading.Tasks;

using Microsoft.Win32;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using RenneZa.Common;
using RenneZa.Common.Fragments;
using RenneZa.His.MenZhen;
using RenneZa.His.Models;
using RenneZa.His.Models.Db;
using RenneZa.His.Models.Model;
using RenneZa.His.Models.View;


using System.Windows.Input;

namespace RenneZa.His.YaoFang.Fragments
{
    public partial class ZYHuiZongFaYaoViewModel : ListViewModel<ExpandoObject>
    {
        #region 属性

        public ICommand CommandLoadChuFang { get => GetValue(nameof(CommandLoadChuFang)) as ICommand; set => SetValue(value, nameof(CommandLoadChuFang)); }
        public ICommand CommandHuiZong { get => GetValue(nameof(CommandHuiZong)) as ICommand; set => SetValue(value, nameof(CommandHuiZong)); }

        public ICommand CommandChooseAll { get => GetValue(nameof(CommandChooseAll)) as ICommand; set => SetValue(value, nameof(CommandChooseAll)); }
        public ICommand CommandChooseClear { get => GetValue(nameof(CommandChooseClear)) as ICommand; set => SetValue(value, nameof(CommandChooseClear)); }

        public ICommand CommandLoadHuiZong { get => GetValue(nameof(CommandLoadHuiZong)) as ICommand; set => SetValue(value, nameof(CommandLoadHuiZong)); }
        public ICommand CommandFaYao { get => GetValue(nameof(CommandFaYao)) as ICommand; set => SetValue(value, nameof(CommandFaYao)); }
        public ICommand CommandRollback { get => GetValue(nameof(CommandRollback)) as ICommand; set => SetValue(value, nameof(CommandRollback)); }
        public ICommand CommandPrint { get => GetValue(nameof(CommandPrint)) as ICommand; set => SetValue(value, nameof(CommandPrint)); }
        public ICommand CommandRowCheckedChanged { get => GetValue(nameof(CommandRowCheckedChanged)) as ICommand; set => SetValue(value, nameof(CommandRowCheckedChanged)); }

        //回撤
        public ObservableCollection<YfZyHzSendDrugRecExt> HZChuFangMainDatas
        {
            get => GetValue(nameof(HZChuFangMainDatas)) as ObservableCollection<YfZyHzSendDrugRecExt>;
            set => SetValue(value, nameof(HZChuFangMainDatas));
        }
        public YfZyHzSendDrugRecExt HZChuFangMainRowData
        {

            get => GetValue(nameof(HZChuFangMainRowData)) as YfZyHzSendDrugRecExt;
            set
            {
                SetValue(value, nameof(HZChuFangMainRowData));
                // Every change of the selected summary order triggers a detail load. Setting null,
                // as ClearHuiZongDatas does, passes the null check inside and loads nothing.
                _ = TaskLoadDetail();
            }
        }
        public Dictionary<object, object> HuiZongTypeMap
        {
            get => GetValue(nameof(HuiZongTypeMap)) as Dictionary<object, object>;
            set => SetValue(value, nameof(HuiZongTypeMap));
        }
        #endregion

        public ZYHuiZongFaYaoViewModel()
        {
        }

        internal bool UseTracingCode
        {
            get => GetBool(nameof(UseTracingCode));
            set => SetValue(value, nameof(UseTracingCode));
        }



        #region 加载

        private void ClearChuFangDatas()
        {
            ChuFangMainDatas = null;
            ChuFangDetailsDatas = null;
            HuiZongChooseDatas?.Clear();
            ChooseMsg = "";
        }

        private void ClearHuiZongDatas()
        {
            HZChuFangMainDatas = null;
            HZChuFangMainRowData = null;
        }

#if false // another version's start-up and prescription query (PredicateBuilderExt<VFeeDetail>, YaoFangService, KnownException, WriteErr, DebugMode, SendTask); .3's OnNavigatedTo and .4's OnBtnSearch are built
        public async void InitData()
        {
            try
            {
                // NotHzState picks one of two modes: picking prescriptions to merge, or working on
                // existing summary orders. Only the commands of that mode are created.
                if (!NotHzState)
                {
                    CommandLoadChuFang = new DelegateCommand(LoadChuFangData);
                    CommandHuiZong = new DelegateCommand(OnCommandHuiZong);
                    CommandChooseAll = new DelegateCommand(OnCommandChooseAll);
                    CommandChooseClear = new DelegateCommand(OnCommandChooseClear);
                    CommandPrint = new DelegateCommand(OnCommandPrint);
                    CommandRowCheckedChanged = new DelegateCommand(RowCheckedChanged);
                    LoadChuFangData(null);
                }
                else
                {
                    CommandLoadHuiZong = new DelegateCommand(LoadHuiZongDatas);
                    CommandFaYao = new DelegateCommand(HuiZongDanFaYao);
                    CommandRollback = new DelegateCommand(HuiZongDanRollback);

                    LoadHuiZongDatas(null);
                }
                // Retries every two seconds until a dispensing room is found for the current
                // department, showing a message after each failed try. The delay also runs once
                // after a successful fetch.
                while (Ds == null)
                {
                    await StartNewTask(true, () => Ds = new YaoFangService().GetDeptOutRoom((long)CurrentUser.DeptId,1,1));
                    if (Ds == null)
                    {
                        MessageBox.Show(GetInfo.SelectCurrentDeptOutStockNull);
                        //不强行跳出循环
                    }
                    await Task.Delay(2000);
                }
            }
            catch (Exception ex)
            {
                WriteErr(ex);
                if (ex is KnownException)
                    MessageBox.Show(ex.Message);
            }
        }

        public async void LoadChuFangData(object obj)
        {
            err = "";
            try
            {
                ClearChuFangDatas();

                Loading?.Show();
                int flag;
                if (PatientViewType == null)
                {
                    // A null SearchType counts as 0, so no time range is applied.
                    flag = SearchType == null ? 0 : (int)SearchType;

                    #region 费用产生时间筛选条件
                    long? startDate = null;
                    long? endDate = null;
                    if (DateInfo["startDate"] != null)
                        startDate = long.Parse(DateInfo["startDate"].ToString());
                    if (DateInfo["endDate"] != null)
                        endDate = long.Parse(DateInfo["endDate"].ToString());
                    #endregion

                    predict?.Dispose();
                    //程序Prism缓存问题，每次加载时需要创建新对象
                    predict = new PredicateBuilderExt<VFeeDetail>(true);
                    predict.and(m => m.ExecutorId == CurrentUser.DeptId);
                    predict.and(m => true == m.IsActive);
                    predict.and(m => m.PrescriptNo > 0);
                    // ZYHuiZongFaYao keeps ChargeType 1 and ZYYiBaoSendDrugQuery keeps ChargeType
                    // 2. Other query types add no charge-type condition.
                    if (ZYHuiZongFaYao == QueryType)
                    {
                        predict.and(m => m.ChargeType == 1);//医保汇总，流水账不现实
                    }
                    else if (ZYYiBaoSendDrugQuery == QueryType)
                    {
                        predict.and(m => m.ChargeType == 2);
                    }
                    var flag1 = YaoFangService.ZhanTingKind;
                    if (ZYYiBaoSendDrugQuery == QueryType || ZYHuiZongFaYao == QueryType)
                    {
                        // ZhanTingKind values outside 0 to 3 add nothing, the same as 0.
                        switch (flag1)
                        {
                            case 0:
                                predict.and(m => true);
                                break;
                            case 1:
                                predict.and(m => m.IsChange == 0);
                                break;
                            case 2:
                                predict.and(m => m.IsChange == 0 && m.ChangeTo == 0);
                                break;
                            case 3:
                                predict.and(m => m.IsChange == 0 && m.ChangeTo > 0);
                                break;
                        }
                    }
                    predict.and(m => true == m.IsPrescription);

                    // A blank ward name becomes "全部病区". Any name containing "全部" resets WardIO to
                    // 0, which turns the ward filter off.
                    if (CurrentDispenseSendWard != null)
                    {
                        CurrentDispenseSendWardName = CurrentDispenseSendWard.GetPropertyValue("WardName")?.ToString();//科室
                        CommandSelectDispenseWard.Tooltip = CurrentDispenseSendWardName;
                        if (CurrentDispenseSendWardName.IsNull(true))
                            CurrentDispenseSendWardName = "全部病区";
                        if (!CurrentDispenseSendWardName.Contains("全部"))
                        {
                            // If the ward has no IO value, parsing throws and the load stops in
                            // the catch below.
                            WardIO = long.Parse(CurrentDispenseSendWard.GetPropertyValue("IO").ToString());
                        }
                        else
                        {
                            WardIO = 0;
                        }
                    }

                    if (WardIO != null && WardIO > 0)
                    {
                        predict.and(m => m.WardIo == WardIO);
                    }
                    // SearchType chooses the time column: 1 StartTime, 2 OperationTime, 3
                    // ExecTime, 4 CreateTime, and 0 none. Ranges include the start and exclude the
                    // end. IsSend 1 means sent, 0 unsent (null counts as unsent), and other values
                    // mean both.
                    switch (flag)
                    {
                        case 0:
                            switch (IsSend)
                            {
                                case 1:
                                    predict.and(m => m.Sended == 1);
                                    break;
                                case 0:
                                    predict.and(m => m.Sended == null || m.Sended == 0);
                                    break;
                                case 2:
                                    break;
                            }
                            break;
                        case 1:

                            switch (IsSend)
                            {
                                case 1:
                                    predict.and(m => m.Sended == 1 && m.StartTime >= startDate && m.StartTime < endDate);
                                    break;
                                case 0:
                                    predict.and(m => (m.Sended == null || m.Sended == 0) && m.StartTime >= startDate && m.StartTime < endDate);
                                    break;
                                default:
                                    predict.and(m => m.StartTime >= startDate && m.StartTime < endDate);
                                    break;
                            }

                            break;
                        case 2:
                            switch (IsSend)
                            {
                                case 1:
                                    predict.and(m => m.Sended == 1 && m.OperationTime >= startDate && m.OperationTime < endDate);
                                    break;
                                case 0:
                                    predict.and(m => (m.Sended == null || m.Sended == 0) && m.OperationTime >= startDate && m.OperationTime < endDate);
                                    break;
                                default:
                                    predict.and(m => m.OperationTime >= startDate && m.OperationTime < endDate);
                                    break;
                            }
                            break;
                        case 3:
                            switch (IsSend)
                            {
                                case 1:
                                    predict.and(m => m.Sended == 1 && m.ExecTime >= startDate && m.ExecTime < endDate);
                                    break;
                                case 0:
                                    predict.and(m => (m.Sended == null || m.Sended == 0) && m.ExecTime >= startDate && m.ExecTime < endDate);
                                    break;
                                default:
                                    predict.and(m => m.ExecTime >= startDate && m.ExecTime < endDate);
                                    break;
                            }
                            break;
                        case 4:
                            switch (IsSend)
                            {
                                case 1:
                                    predict.and(m => m.Sended == 1 && m.CreateTime >= startDate && m.CreateTime < endDate);
                                    break;
                                case 0:
                                    predict.and(m => (m.Sended == null || m.Sended == 0) && m.CreateTime >= startDate && m.CreateTime < endDate);
                                    break;
                                default:
                                    predict.and(m => m.CreateTime >= startDate && m.CreateTime < endDate);
                                    break;
                            }
                            break;
                    }
                    // Code "0" adds nothing, "1" keeps in-hospital rows, "2" keeps discharged
                    // rows, and any other code keeps only rows with IsInHospital null.
                    if (CurrentHospitalizedArea != null && CurrentHospitalizedArea.Code != "0")
                    {
                        if (CurrentHospitalizedArea.Code == "1")
                        {
                            predict.and(m => m.IsInHospital == 1);
                        }
                        else if (CurrentHospitalizedArea.Code == "2")
                        {
                            predict.and(m => m.IsInHospital == 0);
                        }
                        else
                        {
                            predict.and(m => m.IsInHospital == null);
                        }
                    }
                    // "1" keeps rows sent to HIS. "2" keeps rows where IsSendHis is false or null.
                    // Other codes add nothing.
                    if (HuiZongStates != null && HuiZongStates.Code != "0")
                    {
                        if (HuiZongStates.Code == "1")
                            predict.and(m => m.IsSendHis == true);
                        else if (HuiZongStates.Code == "2")
                            predict.and(m => m.IsSendHis != true);
                    }
                }
                else
                {
                    // With a patient chosen, both date bounds are cleared and only that visit's
                    // unsent lines are loaded. For any other QueryType the predicate from the
                    // previous load stays as it was.
                    DateInfo["startDate"] = DateInfo["endDate"] = null;
                    if (ZYHuiZongFaYao == QueryType)
                    {
                        predict?.Dispose();
                        //程序Prism缓存问题，每次加载时需要创建新对象
                        predict = new PredicateBuilderExt<VFeeDetail>(true);
                        predict.and(m => m.ExecutorId == CurrentUser.DeptId);
                        predict.and(m => true == m.IsActive);
                        predict.and(m => m.ChargeType == 1);
                        predict.and(m => true == m.IsPrescription);
                        predict.and(m => m.IsRecipe == 1);
                        predict.and(m => m.PatientId == PatientViewType.PatientId);
                        predict.and(m => m.VisitNum == PatientViewType.VisitNum);
                        predict.and(m => m.PrescriptNo > 0);
                        predict.and(m => m.Sended != 1 || m.Sended == null);
                    }
                    else if (ZYYiBaoSendDrugQuery == QueryType)
                    {
                        predict?.Dispose();
                        //程序Prism缓存问题，每次加载时需要创建新对象
                        predict = new PredicateBuilderExt<VFeeDetail>(true);
                        predict.and(m => m.ExecutorId == CurrentUser.DeptId);
                        predict.and(m => true == m.IsActive);
                        predict.and(m => m.ChargeType == 2);
                        predict.and(m => true == m.IsPrescription);
                        predict.and(m => m.IsRecipe == 1);
                        predict.and(m => m.PatientId == PatientViewType.PatientId);
                        predict.and(m => m.VisitNum == PatientViewType.VisitNum);
                        predict.and(m => m.PrescriptNo > 0);
                        predict.and(m => m.Sended != 1 || m.Sended == null);
                    }

                    CurrentDispenseSendWardName = PatientViewType.WardName;
                }

                await TaskLoadDetail();
            }
            catch (Exception ex)
            {
                WriteErr(ex);
                if (ex is KnownException)
                    MessageBox.Show(ex.Message);
            }
            finally
            {
                Loading?.Hide();
            }
        }

#endif
        private void RowCheckedChanged(object obj)
        {
            OnChuFangMainSelectedChanged(ChuFangMainRowData, true);
        }

#if false // another version's detail load (YaoFangService, SendTask, WriteErr, KnownException); .4's OnChuFangMainSelectedChanged and .5's QueryPrescriptionDetails are built
        private async void LoadChuFangDetailData(YaoFangPrescription huiZongModel, bool recalcute = false)
        {
            try
            {
                Loading?.Show();
                ChuFangDetailsDatas = null;
                // The previous details are dropped before the fetch, so the row has none while the
                // query is awaited.
                if (huiZongModel?.PrescriptionDetails != null)
                    huiZongModel.PrescriptionDetails = null;
                List<ZyPrescriptionDetailExt> returnDatas = new List<ZyPrescriptionDetailExt>();

                returnDatas = await QueryPrescriptionDetails(huiZongModel.PrescriptNo.ToString());

                #region LoadDetailDates

                if (huiZongModel != null)
                {
                    huiZongModel.PrescriptionDetails = returnDatas;
                }

                BindChooseData();
                #endregion
            }
            catch (Exception ex)
            {
                WriteErr(ex);
                if (ex is KnownException)
                    MessageBox.Show(ex.Message);
            }
            finally
            {
                Loading?.Hide();
            }
        }

        /// <summary>
        /// In DebugMode this waits a random number of 200 ms steps and returns an empty list.
        /// </summary>
        private async Task<List<ZyPrescriptionDetailExt>> QueryPrescriptionDetails(string prescriptNo)
        {
            List<ZyPrescriptionDetailExt> returnDatas = new List<ZyPrescriptionDetailExt>();
            if (DebugMode)
            {
                for (int i = 0; i < new Random().Next(5, 12); i++)
                    if (DebugMode)
                        await Task.Delay(200);
            }
            else
            {
                SetCallJobName(MethodBase.GetCurrentMethod().Name);
                returnDatas = await SendTask(() => new YaoFangService().GetZYPrescriptionByIdDetail(prescriptNo));
            }
            return returnDatas;
        }

#endif
        public void OnCommandChooseAll(object obj)
        {
            OnChooseAllChanged(true);
        }

        public void OnCommandChooseClear(object obj)
        {
            OnChooseAllChanged(false);
        }

#if false // selection through another version's WinForms grid (gridView); .4's OnChooseAllChanged is built
        private async void OnCommandChoose(bool chooseAll = true)
        {
            try
            {
                foreach (var item in ChuFangMainDatas)
                    item.IsSelected = chooseAll;
                // Replaces the grid's selected row with a new row whose CHECK matches chooseAll,
                // then rebuilds the summary.
                var exRow = gridView.DynamicRow();
                exRow["CHECK"] = chooseAll;
                foreach (var item in gridView.GetSelection())
                    item.DeleteRow();
                gridView.SetSelection(gridView.AddRow(exRow));
                BindChooseData();
            }
            catch (Exception ex)
            {
                WriteErr(ex);
                if (ex is KnownException)
                    MessageBox.Show(ex.Message);
            }
            finally { }
        }
#endif
        #endregion

        #region 汇总单

#if false // another version's list load (YaoFangService, predict, CurrentUserSimpleList, ToolHelper); .4's TaskLoadDetail is built
        private async Task TaskLoadDetail()
        {
            if (DebugMode)
            {
                ChuFangMainDatas = new List<YaoFangPrescription>();
                for (int i = 0; i < 15; i++)
                    ChuFangMainDatas.Add(JsonConvert.DeserializeObject<YaoFangPrescription>(JsonConvert.SerializeObject(PrescriptionViewExt(i % 2 == 0 ? VType.医助 : VType.医嘱))));
            }
            else
            {
                SetCallJobName(MethodBase.GetCurrentMethod().Name);
                AddLoadLog();
                ChuFangMainDatas = await SendTask(() => new YaoFangService().QueryPrescriptionData(null, predict));
                ChuFangMainDatas?.ForEach(m =>
                {
                    // Turns MemoryIds into user names. An id not found in CurrentUserSimpleList is
                    // kept as its number, so "3,7" with only 3 known becomes "name of 3,7".
                    var idList = m.MemoryIds.StringToIntList();
                    List<string> names = new List<string>();
                    foreach (var item in idList)
                    {
                        var user = CurrentUserSimpleList.Find((m1) => m1.Id == item);
                        names.Add(user?.Name == null ? item.ToString() : user.Name);
                    };
                    m.MemoryNames = string.Join(",", names);
                });
                // The view log is written only when the query returned a list.
                if (ChuFangMainDatas != null)
                    await SendTask(() => new YaoFangService().AddChuFangViewLog(CurrentUserInfo, ChuFangMainDatas, new ToolHelper().GetClientIP(), QueryType));
            }

            BindChooseData();
        }


#endif
        /// <summary>
        /// 绑定选择项数据
        /// </summary>
        private void BindChooseData()
        {
            try
            {
                Loading?.Show();
                // Merging runs only when NotHzState is true. Otherwise the method just shows and
                // hides the loading overlay. Any exception is shown and clears the previous
                // summary lines; the total is left in place.
                if (!NotHzState)
                    return;

                #region 统计发药项目
                List<ZyPrescriptionDetailExt> chooseDatas = new List<ZyPrescriptionDetailExt>();
                foreach (var prescription in ChuFangMainDatas)
                    if (prescription.IsSelected)
                        foreach (var detailItem in prescription.PrescriptionDetails)
                        {
                            #region 统计合并

                            //合并:药品类型、药品批次、药品半/最小、药品名称、药品规格
                            var joinDetail = chooseDatas.FirstOrDefault(m => m.DrugFlag == detailItem.DrugFlag &&
                                                                                (UseTracingCode ? m.TradeCode == detailItem.TradeCode : m.ProductBatch == detailItem.ProductBatch) &&
                                                                                m.SelfMenu == detailItem.SelfMenu &&
                                                                                m.ProductName == detailItem.ProductName &&
                                                                                m.PackSpec == detailItem.PackSpec);

                            // With UseTracingCode on, lines are grouped by TradeCode instead of
                            // ProductBatch. Lines in one group are added together: quantities 2
                            // and 3 with money 10 and 15 become one line of 5 and 25.
                            if (joinDetail != null)
                            {
                                joinDetail.Quantity += detailItem.Quantity;
                                joinDetail.Money = joinDetail.Money + detailItem.Money;
                            }
                            else
                            {
                                // The JSON round trip gives an independent copy. Adding quantities
                                // to the summary line therefore never changes the prescription's
                                // own detail.
                                var copyDetail = JsonConvert.DeserializeObject<ZyPrescriptionDetailExt>(JsonConvert.SerializeObject(detailItem));
                                // The batch is taken from BatchCodeMap only for the first line of
                                // a group. Because this happens after matching, later lines are
                                // compared against the replaced batch, not the original one.
                                if (BatchCodeMap.ContainsKey(copyDetail.DrugStockId))
                                    copyDetail.ProductBatch = BatchCodeMap[copyDetail.DrugStockId].ToString();
                                chooseDatas.Add(copyDetail);
                            }
                            #endregion
                        }
                #endregion

                #region 统计合计金额
                // The total is the sum of the selected prescriptions' own Money, not of the merged
                // lines. It is computed separately from the summary grid.
                var money = ChuFangMainDatas.FindAll(m => m.IsSelected).Sum(m => m.Money);
                TotalMoney = (decimal)money;
                #endregion
                HuiZongChooseDatas = new ObservableCollection<ZyPrescriptionDetailExt>(chooseDatas.OrderBy(t => t.Depart));
                ChooseMsg = $"合计项目：{chooseDatas.Count}条，合计金额：{ money}元";
            }
            catch (Exception ex)
            {
                HuiZongChooseDatas = new ObservableCollection<ZyPrescriptionDetailExt>();
                ChooseMsg = "";
                RenneZa.His.Common.WdWinUtils.Alert(Messager, ex.Message, RenneZa.Common.Constant.IconType.Error);
            }
            finally
            {
                Loading?.Hide();
            }
        }

        #region 汇总发药
#if false // another version's summarise and summary query (YaoFangService, ChufftYiBaoService, RenneZaMessageBox, WardIO, ...); .5's HuiZongFaYao and .4's QueryHuiZongRecord are built
        public async void OnCommandHuiZong(object obj)
        {
            err = "";
            try
            {
                Loading?.Show();
                bool return_ = false, sendSuccess = false;
                select = "";
                chufang = "";
                // Builds a comma list of the selected prescription numbers; 101 and 205 give
                // "101,205" after the trailing comma is cut. If nothing is selected, the method
                // returns without a message.
                for (int j = 0; j < ChuFangMainDatas.Count; j++)
                {
                    if (ChuFangMainDatas[j].IsSelected)
                    {
                        chufang += ChuFangMainDatas[j].PrescriptNo + ",";
                    }
                }
                // select becomes one "(null ," per department returned by HZ_Hos_Dept except the
                // last, then "null)". For three departments that gives "(null ,(null ,null)".
                // HZ_Hos_Dept is queried again on every check of the loop condition.
                // HuiZongDanFaYao later reads this select field.
                for (int j = 0; j < new Services.v3_Service.v3_DatabaseService().HZ_Hos_Dept(CurrentUser.DeptId).Count - 1; j++)
                {
                    select = select + "(null ,";
                }
                select = select + "null)";

                if (chufang == "") return_ = true;
                else
                {
                    chufang = chufang.Substring(0, chufang.Length - 1);
                    // The upload must return "1" before any dispensing. On any other reply the
                    // method returns silently.
                    sendSuccess = await SendTask(() => new InjectionService().UploadYJH_YZ(dept, chufang, true) == "1");
                }
                if (return_ || !sendSuccess) return;
                // The limit applies only when HuiZongLimitMoney is positive. With a total of 1200
                // and a limit of 1000, the user must confirm, and No cancels.
                if (TotalMoney > HuiZongLimitMoney && HuiZongLimitMoney > 0)
                {
                    return_ = RenneZaMessageBox.Show(string.Format(GetInfo.HuiZongDanMoneyLimit2, TotalMoney, HuiZongLimitMoney)
                        , MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No;
                    if (return_)
                        return;
                }
                // Trace codes are bound before the transaction starts. If binding does not report
                // success, nothing is dispensed.
                if (UseTracingCode)
                    if (!TracingBinding())
                        return;
                using (TransactionScope trans = new TransactionScope())
                {
                    try
                    {
                        void rollBack()
                        {
                            LogHelper.WriteInfo("========统计发药日志===========");
                            LogHelper.WriteInfo(DebugMode.GetString());
                            LogHelper.WriteInfo("TotalMoney:" + TotalMoney.ToString());
                            LogHelper.WriteInfo(JsonConvert.SerializeObject(ChuFangMainDatas));
                            LogHelper.WriteInfo(JsonConvert.SerializeObject(ChuFangMainRowData));
                            // The assignment to dept sits inside this log call, so it happens only
                            // when rollBack runs. The logged value falls back to 0 when
                            // DispenseDeptId is null.
                            LogHelper.WriteInfo((dept = EnumParam.DispenseDeptId)??0);
                            LogHelper.WriteInfo(CurrentUserInfo == null);
                            LogHelper.WriteInfo(new ToolHelper().GetClientIP());
                            trans.Rollback();
                        }

                        String info = "";
                        if (!DebugMode)
                        {
                            SetCallJobName(MethodBase.GetCurrentMethod().Name);
                            // In DebugMode info stays empty, so the failure branch below runs.
                            info = await OneSendTask(() => new PrescriptionDispensService().UnpackSendDrug(dept, chufang, CurrentUserInfo, false, new ToolHelper().GetClientIP()));
                        }

                        if (info.Equals("ok"))
                        {
                            #region 默认四类结算方式

                            if (ChuFangMainDatas != null)
                                ChuFangDetailsDatas = new List<ZyPrescriptionDetailExt>();
                            if (ChuFangMainRowData != null)
                                ChuFangMainRowData.PrescriptionDetails = null;

                            #endregion

                            WriteInfo("汇总：汇总发药成功");

                            // The summary is rebuilt and the slip printed only after Complete.
                            trans.Complete();

                            BindChooseData();

                            #region 打印统单
                            // With trace codes in use, no slip is printed automatically.
                            if (!UseTracingCode)
                            {
                                JObject selectDatas = new JObject();
                                // Only summary lines with SelectedState true are printed.
                                // summaryDatas is stored as a JSON string inside the object.
                                selectDatas["summaryDatas"] = JsonConvert.SerializeObject(new List<ZyPrescriptionDetailExt>(
                                    HuiZongChooseDatas.Where(m => m.SelectedState == true)));
                                selectDatas["chuFangDatas"] = chufang;
                                dynamic data = selectDatas;
                                await new PrintManager(PrintManager.PrintType.ZyHuiZongDanPreview).Print(data);
                            }
                            #endregion

                            RenneZaMessageBox.Show("发药成功", MessageBoxImage.Information);
                        }
                        else //出现错误时各种的回滚处理,各种报错
                        {
                            WriteErr("汇总：info：" + info);
                            rollBack();
                            RenneZaMessageBox.Show(info, MessageBoxImage.Error);
                            return;
                        }
                    }
                    catch (Exception ex)
                    {
                        if (DebugMode)
                            ToolHelper.ExceptionMessageBox.Show(ex);
                        if (trans != null)
                            trans.Rollback();
                        WriteErr(ex);
                        if (ex is KnownException)
                            MessageBox.Show(ex.Message);
                    }
                }
            }
            catch (Exception ex)
            {
                WriteErr(ex);
                if (ex is KnownException)
                    MessageBox.Show(ex.Message);
            }
            finally
            {
                Loading?.Hide();
            }
        }

        public async void LoadHuiZongDatas(object obj)
        {
            try
            {
                Loading?.Show();
                ClearHuiZongDatas();
                var wardIO = 0;

                if (CurrentHzDispenseSendWard != null)
                {
                    CurrentHzDispenseSendWardName = CurrentHzDispenseSendWard.GetPropertyValue("WardName")?.ToString();

                    if (!CurrentHzDispenseSendWardName.Contains("全部"))
                    {
                        wardIO = CurrentHzDispenseSendWard.GetPropertyValue("IO").TryParseInt(0);
                    }
                }

                // The date plus "000000" or "235959" forms a yyyyMMddHHmmss number, so the whole
                // end day is included. A missing date gives 0 and no bound on that side.
                var st = StartTime != null ? Convert.ToInt64(StartTime?.ToString("yyyyMMdd") + "000000") : 0;
                var et = EndTime != null ? Convert.ToInt64(EndTime?.ToString("yyyyMMdd") + "235959") : 0;

                predict?.Dispose();
                //程序Prism缓存问题，每次加载时需要创建新对象
                predict = new PredicateBuilderExt<VFeeDetail>(true);
                predict.and(m => m.ExecutorId == CurrentUser.DeptId);
                predict.and(m => true == m.IsPrescription);
                if (st > 0)
                    predict.and(m => m.DispensingOrSendTime >= st);
                if (et > 0)
                    predict.and(m => m.DispensingOrSendTime <= et);
                predict.and(m => m.d_isreturn == null || m.d_isreturn == 0);

                // Bits: 8 means NotHandDispens, 2 means printed, 4 means unprinted. 2 gives sent
                // only, 4 unsent only, 6 both, and 10 or 12 the not-hand-dispensed rows. Any other
                // sum (0, 8, 14) adds a false condition, so nothing is listed.
                var flag1 = (byte)(NotHandDispens ? 8 : 0);

                if (chkPrintedOutOrder.Checked)
                    flag1 += 2;
                if (chkUnprintedOutOrder.Checked)
                    flag1 += 4;
                switch (flag1)
                {
                    case 2:
                        predict.and(m => m.Sended == 1);
                        break;
                    case 4:
                        predict.and(m => (m.Sended == null || m.Sended == 0));
                        break;
                    case 6:
                        predict.and(m => true);
                        break;
                    case 10:
                        predict.and(m => m.PrintTotalOrderNo == 1 && m.IsNotHandlerDispen == true);
                        break;
                    case 12:
                        predict.and(m => m.IsNotHandlerDispen == true);
                        break;
                    default:
                        predict.and(m => false);
                        break;
                }

                // Unlike the prescription load, codes other than "1" and "2" add no condition
                // here.
                if (CurrentHospitalizedArea != null)
                    if (CurrentHospitalizedArea.Code == "1")
                    {
                        predict.and(m => m.IsInHospital == 1);
                    }
                    else if (CurrentHospitalizedArea.Code == "2")
                    {
                        predict.and(m => m.IsInHospital ==  0);
                    }
                if (wardIO != null && wardIO > 0)
                    predict.and(m => m.WardIo == wardIO);
                // A non-blank number must equal ApplyNo exactly.
                var huiZongDanNo = TxtHuiZongTradeNo.Text.Trim();
                if (!huiZongDanNo.IsBlank())
                    predict.and(m => m.ApplyNo == huiZongDanNo);
                await TaskLoadList(1, HzPageSize, true);
            }
            catch (Exception ex)
            {
                WriteErr(ex);
                if (ex is KnownException)
                    MessageBox.Show(ex.Message);
            }
            finally
            {
                Loading?.Hide();
            }
        }
#endif
        #endregion

#if false // another version's summary detail and summary dispensing (yiBaoIFService, ChufftYiBaoService, YiBaoManagementFragment, PrintManager, ConfirmDialog, TransactionScope.Rollback, ...; no part has a counterpart of its insurance settlement calls); .4's TaskLoadDetail and .2's FaYao_Click are built
        private async void LoadHuiZongChuFangDetail()
        {
            try
            {
                #region LoadDetailDates
                Loading?.Show();
                // Details are cached on the row and fetched only when missing or empty, so an
                // empty result is fetched again on the next selection.
                if (HZChuFangMainRowData != null)
                    if (HZChuFangMainRowData.ChuFangDetailsDatas == null || HZChuFangMainRowData.ChuFangDetailsDatas.Count == 0)
                    {
                        var chuFangDetailDatas = new List<ZyPrescriptionDetailExt>();
                        var rowData = HZChuFangMainRowData;

                        if (DebugMode)
                        {
                            for (int i = 0; i < new Random().Next(5, 12); i++)
                                chuFangDetailDatas.Add(new ZyPrescriptionDetailExt()
                                {
                                    ChnFlag = i % 3,
                                    DrugFlag = i % 5,
                                    CreateTime = DateTime.Now.AddDays((new Random().Next(0, 121) - 60)),
                                    LongNameWithSpec = "阿飞" + (i % 3 + 1) + "***" + (i % 3 + 1) + "颗",
                                    DoseNum = (i % 5) * 0.1M,
                                    Quantity = ((i + 37) % 4) * 5,
                                    Money = ((i % 3 + 1) * 50 + ((i + 37) % 4) * 5) * (((i % 5) + 5.0m) / 5),
                                    ProductSpec = "家代百英" + (i % 3 + 1) + "***" + (i % 3 + 1) + "颗",
                                    Unit = "颗",
                                    ProductBatch = "A001",
                                    ProductUnit = "盒" + (i + 3),
                                    Usage = "口直腔服" + i,
                                    Frequency = "每日三次A" + i,
                                    Days = (i & 17) + 1,
                                    SkinTestResult = ((i + 1) % 3 == 0) ? "  □阳性 □阴性" : string.Empty,
                                    DrugInstruction = ((i + 1) % 3 == 0) ? "直接座至服用" : (((i + 2) % 4 == 0) ? @"一、药品性状：
    1.药品名称：注射用红霉素！
    2.汉语拼音：ZhusheYonghongmeisu！
    二、药品组成。
    三、笑傲江湖.
    四、女神联盟.
    五、直捣黄龙！" : string.Empty),
                                    Distributing = ((i + 1) % 3 == 0) ? "每2次/日" : "",
                                    TraceCode = i % 3 == 0 ? "1234567890123456789012~4567890123456789012" : ""
                                });
                        }
                        else
                        {
                            SetCallJobName(MethodBase.GetCurrentMethod().Name);
                            chuFangDetailDatas = await SendTask(() => new YaoFangService().QueryPrescriptionHuiZongDetailData(rowData.ApplyNo));
                        }


                        rowData.ChuFangDetailsDatas = chuFangDetailDatas;
                    }
                #endregion
            }
            catch (Exception ex)
            {
                WriteErr(ex);
                if (ex is KnownException)
                    MessageBox.Show(ex.Message);
            }
            finally
            {
                Loading?.Hide();
            }
        }

        /// <summary>
        /// 汇总发药
        /// </summary>
        public async void HuiZongDanFaYao(object obj)
        {
            err = "";
            try
            {
                Loading?.Show();
                if (HZChuFangMainRowData == null) return;


                #region 获取患者信息

                // The order's own ward is used unless a ward is selected. A "全部" selection sets 0.
                var wardIO = HZChuFangMainRowData.WardIo;

                if (CurrentDispenseSendWard != null)
                {
                    CurrentDispenseSendWardName = CurrentDispenseSendWard.GetPropertyValue("WardName")?.ToString();

                    if (CurrentDispenseSendWardName.IsNull(true))
                        CurrentDispenseSendWardName = "全部病区";

                    if (!CurrentDispenseSendWardName.Contains("全部"))
                    {
                        wardIO = CurrentDispenseSendWard.GetPropertyValue("IO").TryParseInt(0);
                    }
                    else
                    {
                        wardIO = 0;
                    }
                }

                // Uses the select and chufang fields, which only OnCommandHuiZong assigns in the
                // shown code. No matching patient raises a KnownException, shown by the outer
                // catch.
                var listPatInfo = new YaoFangService().QueryPatientInfoData(select, (long)EnumParam.DispenseDeptId, wardIO);

                if (listPatInfo.Count == 0)
                {
                    throw new KnownException("未找到患者!");
                }
                #endregion

                var title = GetInfo.ConfirmTheApplyingDispensingPersons + "（" + HZChuFangMainRowData.ApplyNo + "）";

                var contentStyle = new StyleChufftModel()
                { FontSize = 16, Bold = false, FlowDirection = FlowDirection.LeftToRight };

                var content = CreateConfirmData(listPatInfo, out var viewData);

                // DebugMode skips the confirmation dialog.
                if (DebugMode ||
                    ConfirmDialog.ExecChufft(title, content, viewData, titleStyle, contentStyle) == true)
                {
                    var resultRowData = ConfirmDialog.ResultRowData;

                    bool sendSuccess = await SendTask(() => new InjectionService().UploadYJH_YZ(dept,chufang, true) == "1");
                    if (!sendSuccess)
                    {
                        return;
                    }

                    var actionName = "";
                    // PaidType 0 settles in cash. Any other value goes through medical insurance.
                    if (PaidType == 0)
                        #region 现金
                        using (TransactionScope trans = new TransactionScope())
                        {
                            void rollBack()
                            {
                                trans.Rollback();

                                Loading?.Hide();
                            }
                            actionName = GetInfo.HuiZongNo;
                            if (!DebugMode)

                            {
                                SetCallJobName(MethodBase.GetCurrentMethod().Name);
                            }

                            try
                            {
                                String info = "";
                                if (!DebugMode)
                                {
                                    SetCallJobName(MethodBase.GetCurrentMethod().Name);
                                    info = await OneSendTask(() => new PrescriptionDispensService().UnpackSendDrug(dept, chufang, CurrentUserInfo, false, new ToolHelper().GetClientIP()));
                                }

                                if (info.Equals("ok"))
                                {
                                    WriteInfo(GetInfo.ReceiveHuiZong);

                                    trans.Complete();

                                    BindChooseData();

                                    // Users whose name contains GetInfo.ADMIN do not get the list
                                    // reloaded here.
                                    if (!CurrentUser.Name.Contains(GetInfo.ADMIN))
                                    {
                                        LoadHuiZongDatas(null);
                                    }

                                    #region 自动统单打印
                                    if (!UseTracingCode)
                                    {
                                        JObject selectDatas = new JObject();
                                        selectDatas["summaryDatas"] = JsonConvert.SerializeObject(new List<ZyPrescriptionDetailExt>(
                                            HuiZongChooseDatas.Where(m => m.SelectedState == true)));
                                        selectDatas["chuFangDatas"] = chufang;
                                        dynamic data = selectDatas;
                                        await new PrintManager(PrintManager.PrintType.ZyHuiZongDanPreview).Print(data);

                                    }
                                    #endregion

                                    RenneZaMessageBox.Show("发药成功", MessageBoxImage.Information);
                                }
                                else//出现错误时各种的回滚处理
                                {
                                    WriteErr("汇总发药：info：" + info);
                                    rollBack();
                                    RenneZaMessageBox.Show(info, MessageBoxImage.Error);
                                }
                            }
                            catch (Exception ex)
                            {
                                if (DebugMode)
                                    ToolHelper.ExceptionMessageBox.Show(ex);
                                if (trans != null)
                                    trans.Rollback();
                                WriteErr(ex);
                                if (ex is KnownException) MessageBox.Show(ex.Message);
                            }
                        }
                    #endregion
                    else
                    #region 社保类(自费算社保)
                    {
                        using (TransactionScope trans = new TransactionScope())
                        {
                            void rollBack()
                            {
                                trans.Rollback();

                                Loading?.Hide();
                            }
                            if (!DebugMode)
                            {
                                SetCallJobName(MethodBase.GetCurrentMethod().Name);
                                #region 医保发药

                                // Every row of ListResource is sent to insurance, not only
                                // HZChuFangMainRowData.
                                var selectedData = (ObservableCollection<YfZyHzSendDrugRecExt>)ListResource;

                                bool yiBaoSendDrug = false;

                                actionName = GetInfo.YiBaoSendDrug;

                                #region 查询医保配置,是否使用小查询

                                // The provider flag chooses the settlement set id here and, later,
                                // whether payment records are written per row or once.
                                bool flagYBProvider = yiBaoIFService.GetYbProviderCode();

                                // A null OutpatientPaidMethodCode falls back to "58". The code is
                                // that value followed by PatientMedicalType, so a type "1" gives
                                // "581".
                                var ildaoXML = OutpatientPaidMethodCode == null ? "58" : OutpatientPaidMethodCode;
                                // 电子票据
                                var code = ildaoXML + PatientMedicalType; //门诊费用结算方式编码 + 医保类型

                                var medicaldownload = yiBaoIFService.GetMedicalInsuranceSetId(code,flagYBProvider ? 1 : 0);
                                #endregion

                                #region 创建尾差损益单
                                long tailOrderNo = 0;

                                // The profit-and-loss order is created only for a nonzero total.
                                // Its number is passed by ref to every per-row call below.
                                if (TotalMoney != 0)
                                {
                                    var inProeprty = new JObject();

                                    inProeprty["AllClinicMoney"] = TotalMoney;
                                    inProeprty["AllMedicalMoney"] = TotalMoney;
                                    inProeprty["SelfMoney"] = 0;
                                    inProeprty["PatientType"] = PatientMedicalType;
                                    inProeprty["FeeKind"] = ildaoXML;

                                    WriteInfo(inProeprty);

                                    tailOrderNo = yiBaoIFService.CreateProfitLossOrder(inProeprty);

                                    WriteInfo(tailOrderNo, "尾差损益单订单号");

                                    // A reply of -9999 is treated as failure. The scope is rolled
                                    // back and the send loop is skipped without a message.
                                    if (tailOrderNo == -9999)
                                    {
                                        yiBaoSendDrug = true;

                                        rollBack();
                                    }
                                    else
                                        ChufftYiBaoService.WriteYiBaoSendDrugRecord(trans, new ToolHelper().GetClientIP(),
                                            yibaocode: true
                                            );
                                }
                                #endregion

                                if (!yiBaoSendDrug)
                                {
                                    JObject totalInputObj = new JObject();
                                    JArray jArray = new JArray();

                                    foreach (YfZyHzSendDrugRecExt chufang in selectedData)
                                    {
                                        if (yiBaoSendDrug) break;

                                        yiBaoSendDrug = YiBaoManagementFragment.HuiZongYBSendDrug(
                                            out string _tradeNo, chufang, new ToolHelper().GetClientIP(),
                                            listPatInfo, medicaldownload, ref tailOrderNo, code, totalInputObj,
                                            jArray:jArray,rollBack: (failed) => rollBack(), content: content);

                                        // If any row fails, everything is rolled back and the
                                        // method returns before the confirm window is closed.
                                        if (yiBaoSendDrug)
                                        {
                                            trans.Rollback();

                                            Loading?.Hide();

                                            return;
                                        }
                                    }

                                    // The total is added only after every row has filled
                                    // totalInputObj and jArray.
                                    totalInputObj["MedicalTotalMoney"] = TotalMoney;
                                    string ouputJsonStr = await SendTask(() => yiBaoIFService.YiBaoSendDrug(totalInputObj, medicaldownload, jArray));//医保发药调用

                                    WriteInfo(ouputJsonStr);

                                    // Any reply other than "-9999" is taken as success. On "-9999"
                                    // the scope ends without Complete and no message is shown.
                                    if (ouputJsonStr != "-9999")
                                    {
                                        #region 交款记录
                                        // With the provider flag, one record is written per row
                                        // from the reply. Otherwise a single record is written.
                                        if (flagYBProvider == true)
                                        {
                                            foreach (YfZyHzSendDrugRecExt chuFangMainRowData in selectedData)
                                            {
                                                ChufftYiBaoService.WriteYiBaoSendDrugRecord(trans, ouputJsonStr, chuFangMainRowData);
                                            }
                                        }
                                        else
                                        {
                                            ChufftYiBaoService.WriteYiBaoSendDrugRecord(trans, new ToolHelper().GetClientIP(), 0);
                                        }
                                        #endregion

                                        trans.Complete();
                                        WriteInfo("医保发药完成");
                                        RenneZaMessageBox.Show("发药成功", MessageBoxImage.Information);
                                        BindChooseData();
                                        // The dialog is shown again with the insurance input and
                                        // output in place of the patient list.
                                        content = ChufftYiBaoService.LoadYiBaoInputJson(150000090, totalInputObj.ToString(), ouputJsonStr, "医保发药");

                                        ConfirmDialog.ExecChufft(title, content, viewData, titleStyle, contentStyle);

                                        // The slip is printed only for non-admin users without
                                        // trace codes. In that case the success message appears a
                                        // second time.
                                        if (!CurrentUser.Name.Contains(GetInfo.ADMIN) && !UseTracingCode)
                                        {
                                            JObject selectDatas = new JObject();
                                            selectDatas["summaryDatas"] = JsonConvert.SerializeObject(new List<ZyPrescriptionDetailExt>(
                                                HuiZongChooseDatas.Where(m => m.SelectedState == true)));
                                            selectDatas["chuFangDatas"] = chufang;
                                            dynamic data = selectDatas;
                                            await new PrintManager(PrintManager.PrintType.ZyHuiZongDanPreview).Print(data);

                                            RenneZaMessageBox.Show("发药成功", MessageBoxImage.Information);
                                        }
                                        LoadHuiZongDatas(null);

                                    }

                                }
                                #endregion
                            }
                        }
                    }
                    #endregion

                    // Closes the confirm window after either payment path, unless a path returned
                    // earlier.
                    ConfirmDialog.CloseCurrentWindow(false, false);
                }
            }
            catch (Exception ex)
            {
                WriteErr(ex);
                if (ex is KnownException)
                    MessageBox.Show(ex.Message);
            }
            finally
            {
                Loading?.Hide();
            }
        }
#endif

        /// <summary>
        /// 汇总回退
        /// </summary>
        public async void HuiZongDanRollback(object obj)
        {
            try
            {
                Loading?.Show();
                if (HZChuFangMainRowData == null) return;
                // An ApplyNo that is not a number becomes 0. The list is reloaded only when
                // HuiZongFaYao returns true.
                var huiZongCode = RenneZa.Common.Util.NumberUtil.ToLong(HZChuFangMainRowData.ApplyNo, 0);

                if (await HuiZongFaYao(huiZongCode))
                    await QueryHuiZongRecord();
            }
            catch (Exception ex)
            {
                RenneZa.His.Common.WdWinUtils.Alert(Messager, ex.Message, RenneZa.Common.Constant.IconType.Error);
            }
            finally
            {
                Loading?.Hide();
            }
        }
        #endregion

        #region 私有方法
        private bool TracingBinding()
        {
            bool result = false;

            List<YfTracingCode> yfTracingRecordList = new List<YfTracingCode>();

            // Only selected prescriptions with ChnFlag other than 1 are bound. Their details are
            // copied with the batch number taken from BatchCodeMap.
            foreach (YaoFangPrescription prescription in ChuFangMainDatas)
                if (prescription.IsSelected && prescription.ChnFlag != 1)
                {
                    var patientCode = prescription.PatientCode;
                    var patientName = prescription.Name;
                    List<ZyYaoFangPrescriptionDetail> chufangDetailDatas = new List<ZyYaoFangPrescriptionDetail>();

                    foreach (ZyPrescriptionDetailExt detailItem in prescription.PrescriptionDetails)
                    {
                        var tempDetail = JsonConvert.DeserializeObject<ZyYaoFangPrescriptionDetail>
                            (JsonConvert.SerializeObject(detailItem));
                        if (BatchCodeMap.ContainsKey(tempDetail.DrugStockId))
                            tempDetail.ProduceBatchNo = BatchCodeMap[tempDetail.DrugStockId].ToString();
                        chufangDetailDatas.Add(tempDetail);
                    }

                    var tracingCodes = YfSendDrugBindTracingModal.TracingBindingOrRepeat(
                          patientCode, patientName, chufangDetailDatas, null, true);
                    if (tracingCodes.Count > 0)
                        yfTracingRecordList.AddRange(tracingCodes);
                }

            // With no codes to bind, dispensing may go on.
            if (yfTracingRecordList.Count == 0)
                return true;

            var data = new List<YfTracingCode>(yfTracingRecordList.OrderBy(m => m.EntireCode));
            var bindProgressWindow = new YfSendDrugBindTracingFragment(data, 2, true);
            bindProgressWindow.Model.IsHzSendDrug = true;
            bindProgressWindow.Model.Title = "追溯码绑定汇总发药";
            var dialog = new FragmentDialogWindow(bindProgressWindow);

            bindProgressWindow.Model.OnDialogCloseAction = (res) =>
            {
                result = res;//绑定回调
                dialog.Close();
            };
            // ShowDialog blocks until the dialog closes. result stays false unless the close
            // callback reports success.
            dialog.ShowDialog();

            return result;
        }

#if false // another version's print (OutpatientService, GlobalValue, PrintManager, IsNull); .5's PrintZyHzSendDrugRec is built
        /// <summary>
        /// 打印
        /// </summary>
        private async void OnCommandPrint(object obj)
        {
            try
            {
                Loading?.Show();
                JObject jObject = new JObject();
                jObject["summaryDatas"] = JsonConvert.SerializeObject(new List<ZyPrescriptionDetailExt>(
                    HuiZongChooseDatas.Where(m => m.SelectedState == true)));
                jObject["chuFangDatas"] = "";
                // Prints the numbers of every loaded prescription, selected or not, with the
                // trailing comma trimmed.
                foreach (var item in ChuFangMainDatas)
                    jObject["chuFangDatas"] += item.PrescriptNo + ",";
                if (!jObject["chuFangDatas"].ToString().IsNull())
                    jObject["chuFangDatas"] = jObject["chuFangDatas"].ToString().TrimEnd(',');
                dynamic data = jObject;
                var deptInfo = new OutpatientService().GetHospitalDeptDictInfo(GlobalValue.CustomizedDispenseDeptId);
                // The dispensing department name is added only when the department is found.
                if (deptInfo != null)
                    data.dispenseDeptName = deptInfo.DepartmentName;
                await new PrintManager(PrintManager.PrintType.ZyHuiZongDanPreview).Print(data);
            }
            catch (Exception ex)
            {
                WriteErr(ex);
                if (ex is KnownException)
                    MessageBox.Show(ex.Message);
            }
            finally
            {
                Loading?.Hide();
            }
        }
#endif
        #endregion
    }
}
