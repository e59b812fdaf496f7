/*
 * Drives a modal dialog for entering one round of temperature measurements for all patients of the
 * current department at once. Init must be awaited first: it loads the P0–P7 labels from a system
 * parameter and the list of test time slots, and defaults TestTime to the first slot. Searching
 * then fills PatientTestList from the server for the chosen Date, TestName and TestTime. Saving
 * checks every row before posting the selected ones one by one and removing each saved row from
 * the list. These steps share state only through the bound properties, read and written through
 * GetValue and SetValue.
 */
using Newtonsoft.Json;
using Prism.Commands;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using RenneZa.Api.V2.Emr;
using RenneZa.Api.V2.Emr.Api;
using RenneZa.Common.Command;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Common.Validation;
using RenneZa.Emr.Main.Fragments;
using RenneZa.Emr.Models.Db;
using RenneZa.Emr.Models.Model;
using RenneZa.His.Common;
using RenneZa.His.Dip;
using RenneZa.BribeFen;
using RenneZa.ThirdParty.Api;
using static RenneZa.His.Common.His;

namespace RenneZa.Emr.Main.Fragments.BingLi
{
    public class SanCeSheetBatchFgmVM : ModalViewModel
    {
        /// <summary>
        /// Adds a single preset weight entry, starts Date at the current moment and wires the
        /// commands. Search, no-test and save use ActionCommand with 500 passed alongside the
        /// handler, while select-all and clear use Prism DelegateCommand.
        /// </summary>
        public SanCeSheetBatchFgmVM()
        {
            base.Title = "批量口温表单";
            WeightList = new ObservableCollection<string>();
            // Weight text equal to this entry passes the save check even though it is not a
            // number.
            WeightList.Add("2.4~2.6公斤");
            Date = DateTime.Now;
            SearchCommand = new ActionCommand(OnSearchCommand, 500);
            SetNoTestCommand = new ActionCommand(OnSetNoTestCommand, 500);
            SelectAllCommand = new DelegateCommand<object>(OnSelectAllCommand);
            CleanCommand = new DelegateCommand<object>(OnCleanCommand);
            SaveCommand = new ActionCommand(OnSaveCommand, 500);
        }
        /// <summary>
        /// 日期
        /// </summary>
        public DateTime Date
        {
            get { return (DateTime)GetValue(); }
            set
            {
                // Dates in the future are clamped to the current moment, so searches and saves
                // never target a later day.
                if (value > DateTime.Now)
                {
                    value = DateTime.Now;
                }
                SetValue(value);
            }
        }
        /// <summary>
        /// 检测时间
        /// </summary>
        public ObservableCollection<DictTemperatureTestTime> TestTimeList
        {
            get { return (ObservableCollection<DictTemperatureTestTime>)GetValue(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// 时间
        /// </summary>
        public string TestName
        {
            get { return GetString(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// 检测时间
        /// </summary>
        public long TestTime
        {
            get { return GetLong(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// 当前科室病人检测情况
        /// </summary>
        public List<PatientBtModel> PatientTestList
        {
            get { return (List<PatientBtModel>)GetValue(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// 病人检测情况
        /// </summary>
        public PatientBtModel PatientTest
        {
            get { return (PatientBtModel)GetValue(); }
            set { SetValue(value); }
        }

        public ObservableCollection<string> WeightList
        {
            get { return (ObservableCollection<string>)GetValue(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// 搜索行为
        /// </summary>
        public ICommand SearchCommand
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// 无须检查行为
        /// </summary>
        public ICommand SetNoTestCommand
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// 全选
        /// </summary>
        public ICommand SelectAllCommand
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// 清空选择
        /// </summary>
        public ICommand CleanCommand
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// 保存
        /// </summary>
        public ICommand SaveCommand
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// P0特殊标识
        /// </summary>
        public string P0Name
        {
            get { return GetString(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// P1特殊标识
        /// </summary>
        public string P1Name
        {
            get { return GetString(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// P2特殊标识
        /// </summary>
        public string P2Name
        {
            get { return GetString(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// P3特殊标识
        /// </summary>
        public string P3Name
        {
            get { return GetString(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// P4特殊标识
        /// </summary>
        public string P4Name
        {
            get { return GetString(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// P5特殊标识
        /// </summary>
        public string P5Name
        {
            get { return GetString(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// P6特殊标识
        /// </summary>
        public string P6Name
        {
            get { return GetString(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// P7特殊标识
        /// </summary>
        public string P7Name
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        public async Task Init()
        {
            try
            {
                Loading?.Show("正在加载数据...");
                P0Name = "";
                P1Name = "";
                P2Name = "";
                P3Name = "";
                P4Name = "";
                P5Name = "";
                P6Name = "";
                P7Name = "";
                // The parameter is read as a JSON object whose keys are P0 to P7 and whose values
                // are the marker labels. The labels are cleared above first, so a key missing from
                // the parameter leaves its label empty instead of keeping a value from an earlier
                // Init.
                var params1 = HisModule.HisParam(SanCeSheetFgm.MODULE_ID, HisSysParam.SYS_PA_100286);
                if (!string.IsNullOrEmpty(params1))
                {
                    Dictionary<string, string> valuePairs = JsonConvert.DeserializeObject<Dictionary<string, string>>(params1);
                    // Keys other than P0–P7 fall through the switch and are ignored, and an empty
                    // value is skipped, leaving that label blank.
                    foreach (var item in valuePairs)
                    {
                        if (string.IsNullOrEmpty(item.Value))
                        {
                            continue;
                        }
                        var value = item.Value;
                        switch (item.Key)
                        {
                            case "P0":
                                P0Name = value;
                                break;
                            case "P1":
                                P1Name = value;
                                break;
                            case "P2":
                                P2Name = value;
                                break;
                            case "P3":
                                P3Name = value;
                                break;
                            case "P4":
                                P4Name = value;
                                break;
                            case "P5":
                                P5Name = value;
                                break;
                            case "P6":
                                P6Name = value;
                                break;
                            case "P7":
                                P7Name = value;
                                break;
                        }
                    }
                }
                // There is no catch here, so the ArgumentException below or any API failure
                // propagates to whoever awaited Init, while finally still hides the loading
                // indicator.
                var testTimeList = await DictTemperatureTestTimeApi.List(hospCode: his.HospitalCode);
                if (testTimeList == null || testTimeList.Count == 0)
                {
                    throw new ArgumentException("未获取到检测时间，请检查配置数据！");
                }
                TestTimeList = new ObservableCollection<DictTemperatureTestTime>(testTimeList);
                // The list is known to be non-empty here, so indexing the first entry is always
                // possible.
                TestTime = TestTimeList[0].Id;
            }
            finally
            {
                Loading?.Hide();
            }
        }
        /// <summary>
        /// async void, so callers cannot await it or observe its exceptions; every failure,
        /// including an unparseable TestName, is caught and shown as an error message.
        /// </summary>
        private async void LoadData()
        {
            try
            {
                Loading?.Show("正在加载科室检测信息...");
                // Formatting to yyyy-MM-dd and parsing back drops the time of day, so date is
                // midnight of the chosen Date.
                DateTime date = DateTime.Parse(Date.ToString("yyyy-MM-dd"));
                // ryDate is the last second of the hour named by TestName, which must parse as a
                // whole number of hours: TestName "14" on the 10th gives the 10th at 14:59:59. A
                // non-integer TestName makes int.Parse throw before the request is sent.
                var testList = await PatientTemperatureSheetApi.ListDeptPatientTest(hospCode: his.HospitalCode,deptId: his.DepartmentIdInt,
                    ryDate: date.AddHours(int.Parse(TestName)).AddMinutes(59).AddSeconds(59),
                    testTimeId: TestTime,
                    testDate: date);
                // Every returned row starts selected and is stamped with the searched date and
                // slot; a null result leaves PatientTestList null.
                testList?.ForEach(p =>
                {
                    p.IsSelected = true;
                    p.TestDate=date;
                    p.TestTimeId= TestTime;
                    // Rows with no status default to "T", and only "T" rows are editable, so a row
                    // without a recorded status can be filled in.
                    p.TestStatus=string.IsNullOrEmpty(p.TestStatus)? "T": p.TestStatus;
                    SanCeSheetFgmVM.SetEventData(p, p.EventContent);
                    SanCeSheetFgmVM.SetBloodPressure(p, p.Bp);
                    p.IsRowEdit = "T".Equals(p.TestStatus);
                });
                PatientTestList = testList;
            }
            catch (Exception ex)
            {
                ShowErrorMsg("出现错误：" + ex.Message);
            }
            finally
            {
                Loading?.Hide();
            }
        }
        //搜索
        private void OnSearchCommand(object obj)
        {
            // Confirmation is only asked when rows exist whose entries would be lost; an empty or
            // null list reloads straight away.
            if (PatientTestList?.Count > 0)
            {
                var r = WdWinUtils.AskYesNo("检索会刷新页面，当前已选填的内容会丢失。是否确认检索");
                if (r != System.Windows.MessageBoxResult.Yes)
                {
                    return;
                }
            }
            // LoadData is async void, so this returns before the data arrives.
            LoadData();
        }
        /// <summary>
        /// 设置不检测
        /// </summary>
        /// <param name="obj"></param>
        private void OnSetNoTestCommand(object obj)
        {
           // Without a current row there is nothing to update.
           if (PatientTest == null)
            {
                return;
            }
            // Recomputes editability after the row's TestStatus has changed: "T" makes the row
            // editable, any other status locks it.
            PatientTest.IsRowEdit = "T".Equals(PatientTest.TestStatus);
        }
        private void OnSelectAllCommand(object obj)
        {
            // Selection only decides which rows the save loop posts; the check on save still
            // covers every row.
            PatientTestList?.ForEach(pq => pq.IsSelected = true);
        }
        private void OnCleanCommand(object obj)
        {
            PatientTestList?.ForEach(pq => pq.IsSelected = false);
        }

        /// <summary>
        /// Works in two passes: the first checks every row, selected or not, and stops at the first
        /// bad one before anything is sent; the second saves only the selected rows.
        /// </summary>
        private async void OnSaveCommand(object obj)
        {
            if (PatientTestList == null)
            {
                return;
            }
            try
            {
                Loading?.Show("正在保存数据...");
                NumberValidate numberValidate = new NumberValidate
                {
                    IsAllowFloat = true
                };
                //批量修改时先检查所有数据是否正常，防止部分数据修改，部分数据未修改的情况发生
                foreach (var item in PatientTestList)
                {
                    var error = "病床[" + item.Name + "]：";
                    // ValidateTestInfo gets this view model and the prefix built above, so its
                    // messages carry the row's Name. A false result ends the save with nothing
                    // posted, and finally still hides the loading indicator.
                    if (!SanCeSheetFgmVM.ValidateTestInfo(item, this, error))
                    {
                        return;
                    }
                    // A weight passes when it is empty, equal to the preset range text, or a
                    // number with decimals allowed: "2.4~2.6公斤" and "3.1" pass, "abc" fails.
                    if (!string.IsNullOrEmpty(item.Weight)&&!WeightList.Contains(item.Weight)&& !numberValidate.Validate(item.Weight, null).IsValid)
                    {
                        ShowErrorMsg(error + "体重异常");
                        return;
                    }
                }
                Loading?.Show("正在批量更新...");
                int count = 0;
                // Walks backwards so removing a saved row does not shift the indices still to be
                // visited.
                for (int i = PatientTestList.Count - 1; i > -1; i--)
                {
                    var item = PatientTestList[i];
                    if (!item.IsSelected)
                    {
                        continue;
                    }
                    Loading?.Show("正在保存[" + item.Name + "]的数据...");
                    var temOne = SanCeSheetFgmVM.BuildTestData(item);
                    temOne.PatientId = item.PatientId;
                    temOne.TestTimeId = TestTime;
                    // TestDate takes Date with its time of day, unlike the midnight value used for
                    // the search.
                    temOne.TestDate = Date;
                    // Hospital day counts from 1 on the admission day. Both dates are cut to
                    // midnight first, so admission on the 8th at 14:00 and Date on the 10th at
                    // 08:00 gives day 3.
                    temOne.Days = (Date.Date - item.RuYuanDate.Date).Days + 1;
                    // A row without an Id is sent with 0.
                    temOne.Id = item.Id ?? 0;
                    // Saves are awaited one at a time. If one throws, rows saved before it have
                    // already been removed, the rest stay in the list, and the catch reports the
                    // failure.
                    await PatientTemperatureSheetApi.Save(temOne);
                    //更新病人检测情况
                    PatientTestList.Remove(item);
                    count++;
                }
                // With no row selected nothing is posted and no message appears.
                if (count > 0)
                {
                    WdWinUtils.Alert(string.Format("成功保存{0}条数据", count), "提示");
                }
                // List<T> raises no change events, so the in-place removals are invisible to
                // bindings; assigning a new copy gives the property a fresh reference to publish.
                PatientTestList = new List<PatientBtModel>(PatientTestList);
            }
            catch (Exception ex)
            {
                // Validation failures return earlier with their own message, so this only reports
                // exceptions, such as one from a Save call.
                ShowErrorMsg("保存失败" + ex.Message);
            }
            finally
            {
                Loading?.Hide();
            }

        }

    }
}
