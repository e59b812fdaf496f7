/*
 * Loads temperature-sheet data for the current patient in two steps: InitInfo fetches the dates
 * that have tests and selects one date, and InitDate fetches the tests recorded on one day and
 * selects one test. Both methods are async void, so each catches its own exceptions and reports
 * them through ShowErrorMsg instead of passing them to the caller. Results are stored in
 * ObservableCollection properties (DateList, TestList) alongside the selected values.
 */
using HC.View;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using RenneZa.Common;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Emr.Models.Db;
using RenneZa.Emr.Models.Model;
using RenneZa.His.Common;
using RenneZa.His.Models.Db;
using RenneZa.Api.V2.Emr;
using RenneZa.Api.V2.Emr.Api;
using Newtonsoft.Json.Linq;
using RenneZa.Api.V2;

namespace RenneZa.Emr.Main.Fragments.BingLi
{
    using His = RenneZa.His.Common.His;
    public partial class SanCeSheetFgmVM : ModalViewModel
    {
        private async void InitInfo()
        {
            try
            {
                // WaitMessage is cleared in the finally block, so the wait notice goes away even
                // when the request throws.
                WaitMessage = "正在查询数据...";
                _list = await PatientTemperatureSheetApi.ListTestDate(this.PatientId);
                // A null response becomes an empty list, so the Exists, Insert and Find calls
                // below never run on null.
                _list ??= new List<object>();
                string nowDateStr = DateTime.Now.ToString("yyyy-MM-dd");
                // For a patient not marked out, today's date is added as the first entry when the
                // server returned none for it, so today can always be picked.
                if (!IsOut && !_list.Exists(p => p.GetAttribute("date").Equals(DateTime.Now.ToString("yyyy-MM-dd"))))
                {
                    dynamic addList = new System.Dynamic.ExpandoObject();
                    addList.date = DateTime.Now.ToString("yyyy-MM-dd");
                    _list.Insert(0, addList);
                }
                DateList = new ObservableCollection<object>(_list);
                // The preferred date is TestDate when it has a value, otherwise today.
                string nowDate = TestDate == null ? nowDateStr : TestDate.Value.ToString("yyyy-MM-dd");
                dynamic item = _list.Find(p => p.GetAttribute("date") != null && p.GetAttribute("date").Equals(nowDate));
                // If the preferred date is not in the list, the search falls back to today's
                // entry; if that is missing too, SelectedDate keeps its earlier value.
                if (item == null && !nowDate.Equals(DateTime.Now.ToString("yyyy-MM-dd")))
                {
                    item = _list.Find(p => p.GetAttribute("date") != null && p.GetAttribute("date").Equals(DateTime.Now.ToString("yyyy-MM-dd")));
                }
                if (item != null)
                {
                    SelectedDate = item.date;
                }
            }
            catch (Exception e)
            {
                ShowErrorMsg("错误：" + e.Message);
            }
            finally
            {
                WaitMessage = null;
            }
        }
        protected async void InitDate(long? testTimeId, DateTime testDate)
        {
            try
            {
                string dateStr = testDate.ToString("yyyy-MM-dd");
                // The query window covers testDate from midnight up to 23:59:15.
                DateTime begin = DateTime.Parse(dateStr + " 00:00:00");
                DateTime end = DateTime.Parse(dateStr + " 23:59:15");
                //所有科室公用一张体温单
                List<PatientBtModel> _list = await PatientTemperatureSheetApi.ListTest(His.his.HospitalCode, PatientId, begin, end);
                // A null or empty result leaves TestList and SelectedTest as they were.
                if (_list != null && _list.Count > 0)
                {
                    if (!His.IsWeiHuOrg && "1".Equals(HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_100121, "")) == false)
                    {
                        DateTime beginTime = begin < StartDate ? StartDate.Value : begin;
                        DateTime endTime = end > EndDate ? EndDate.Value : end;
                        begin = beginTime.Hour >= 4 ? beginTime.AddHours(-4) : DateTime.Parse(beginTime.ToString("yyyy-MM-dd"));
                        end = endTime.AddHours(4).DayOfYear == endTime.DayOfYear ? endTime.AddHours(4) : DateTime.Parse(endTime.ToString("yyyy-MM-dd 23:59:15"));
                    }
                    TestList = new ObservableCollection<PatientBtModel>(_list);
                    if (_list.Count > 0)
                    {
                        // A test is selected only when testTimeId is given: the record with a
                        // matching TestTimeId is chosen, or else the first record; with a null id,
                        // nothing is selected.
                        if (testTimeId != null)
                        {
                            var result = _list.Find(p => p.TestTimeId.Equals(testTimeId));
                            if (result != null)
                            {
                                SelectedTest = result;
                            }
                            else
                            {
                                SelectedTest = TestList[0];
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                ShowErrorMsg("错误：" + e.Message);
            }
        }
    }
}
