/*
 * Records extra per-period living charges for one inpatient and lists the ones already saved.
 * InitDatas stores the patient and loads valid pay types from the service into a code-to-name
 * dictionary. It also fills a fixed fare-type dictionary, starts loading the patient's saved
 * entries and creates the save and print commands. Loading the entries works out the next charge
 * period, which the save uses and then refreshes by reloading. Delete, change and print act on the
 * selected row, and every bound value is stored in the base class by its property name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using RenneZa.Common.Command;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.Controls.Component;
using RenneZa.His.Common;
using RenneZa.His.Common.Helper;
using RenneZa.His.Common.Util;
using Renneza.Service.Client;
using RenneZa.Common;
using System.Collections.ObjectModel;
using RenneZa.His.Models.Db;

namespace RenneZa.His.ZhuYuan.Fragments.Fare {
    using His = RenneZa.His.Common.His;
    public class YiZhuOtherFareViewModel : FragmentViewModel {

        /// <summary>
        /// ChangeDayFare pushes its edit panel onto this fragment's stack, so it must be set before
        /// that command runs.
        /// </summary>
        public YiZhuOtherFareFragment Fragment { get; internal set; }

        public ZyFareOtherCalc PatientInfo {
            get { return (ZyFareOtherCalc)GetValue("PatientInfo"); }
            set {
                SetValue(value, "PatientInfo"); ;
            }
        }

        public DateTime ChargeDayDate {
            get { return GetDateTime(DateTime.Now, "ChargeDayDate"); }
            set {
                SetValue(value, "ChargeDayDate"); ;
            }
        }

        public DateTime ChargeEndDayDate {
            get { return GetDateTime(DateTime.Now, "ChargeEndDayDate"); }
            set {
                SetValue(value, "ChargeEndDayDate"); ;
            }
        }

        /// <summary>
        /// Kept as the entered text and posted unchanged as DayTotal by SaveDayFare.
        /// </summary>
        public string DayTotalMoeny {
            get { return GetString("DayTotalMoeny"); }
            set {
                SetValue(value, "DayTotalMoeny"); ;
            }
        }

        /// <summary>
        /// Keys are PayCode and values PayName, so PayTypeCode holds one of these keys once the
        /// user picks a pay type.
        /// </summary>
        public Dictionary<object, object> PayTypeDatas {
            get { return (Dictionary<object, object>)GetValue("PayTypeDatas"); }
            set {
                SetValue(value, "PayTypeDatas"); ;
            }
        }

        public string PayTypeCode {
            get { return GetString("PayTypeCode"); }
            set {
                SetValue(value, "PayTypeCode"); ;
            }
        }

        public Dictionary<object, object> FareTypeDatas {
            get { return (Dictionary<object, object>)GetValue("FareTypeDatas"); }
            set {
                SetValue(value, "FareTypeDatas"); ;
            }
        }

        public string FareTypeCode {
            get { return GetString("FareTypeCode"); }
            set {
                SetValue(value, "FareTypeCode"); ;
            }
        }

        /// <summary>
        /// Replaced by a new collection on every reload, and edited in place by delete.
        /// </summary>
        public ObservableCollection<ZyFareOther> PatientOtherFareDatas {
            get { return (ObservableCollection<ZyFareOther>)GetValue("PatientOtherFareDatas"); }
            set {
                SetValue(value, "PatientOtherFareDatas"); ;
            }
        }

        /// <summary>
        /// The selected saved entry; delete, change and print all return without doing anything
        /// while it is null.
        /// </summary>
        public ZyFareOther DayFareRow {
            get { return (ZyFareOther)GetValue("DayFareRow"); }
            set {
                SetValue(value, "DayFareRow");
            }
        }

        public ICommand CommandSaveDayFare {
            get { return (ICommand)GetValue("CommandSaveDayFare"); }
            set {
                SetValue(value, "CommandSaveDayFare"); ;
            }
        }

        public ICommand CommandUpdateDayFare {
            get { return (ICommand)GetValue("CommandUpdateDayFare"); }
            set {
                SetValue(value, "CommandUpdateDayFare");
            }
        }

        public ICommand CommandDeleteDayFare {
            get { return (ICommand)GetValue("CommandDeleteDayFare"); }
            set {
                SetValue(value, "CommandDeleteDayFare");
            }
        }

        public ICommand CommandPrintChange {
            get { return (ICommand)GetValue("CommandPrintChange"); }
            set {
                SetValue(value, "CommandPrintChange"); ;
            }
        }

        /// <summary>
        /// Any exception here is swallowed by the empty catch, so a failed pay-type request leaves
        /// the save and print commands unassigned.
        /// </summary>
        public async void InitDatas(ZyFareOtherCalc patientInfo) {
            try {
                Loading?.Show();
                this.PatientInfo = patientInfo;
                var payTypes = await ServiceRequestV2.Get(SysConstant.PayTypeDatas)
                    .Arg("HospitalCode", His.his.HospitalCode)
                    .Arg("IsValid", "1")
                    .RequestList<BasePayType>();
                // ToDictionary throws if two pay types share a PayCode, which lands in the empty
                // catch above.
                PayTypeDatas = payTypes.ToDictionary<BasePayType, object, object>(k => k.PayCode, v => v.PayName);
                FareTypeDatas = new Dictionary<object, object> { { "0", "住院费" }, { "1", "门诊费" } };
                // Not awaited, so Loading is hidden before the saved entries and the derived dates
                // arrive.
                LoadPatientFareDatas();
                CommandSaveDayFare = new ActionCommand(SaveDayFare);
                CommandPrintChange = new ActionCommand(PrintChange);
            } catch (Exception) {
            } finally {
                Loading?.Hide();
            }
        }

        /// <summary>
        /// 加载用户的生活费用明细
        /// </summary>
        private async void LoadPatientFareDatas() {
            try {
                var datas = await ServiceRequestV2.Get(SysConstant.PatientLivingFareDatas)
                    .Arg("PatientCode", PatientInfo.PatientCode)
                    .RequestList<ZyFareOther>();
                // A null result fails this test and is treated like an empty list.
                if (datas?.Count > 0) {
                    PatientOtherFareDatas = new ObservableCollection<ZyFareOther>(datas);
                    // The last returned entry is taken as the latest one, so the next period
                    // depends on the service returning rows in date order.
                    var lastDayFare = datas[datas.Count - 1];
                    // If the last entry ends in some month M, the next start becomes the first day
                    // of month M+1; an unparsable ChargeEndDay throws and is shown by the catch
                    // below.
                    ChargeDayDate = DateTimeUtil.GetMonthsFirstDay(DateTime.Parse((lastDayFare.ChargeEndDay)).AddMonths(1));
                } else {
                    PatientOtherFareDatas = new ObservableCollection<ZyFareOther>();
                    // With no saved entries the first period starts on the admission date itself,
                    // not on the first day of its month.
                    ChargeDayDate = PatientInfo.InHospitalDate;
                }
                // The end always falls on the last day of the start's month, for example admission
                // midway through a month gives a period up to that month's end.
                ChargeEndDayDate = DateTimeUtil.GetMonthsLastDay(ChargeDayDate);
            } catch (Exception e) {
                WdWinUtils.Alert(e.Message);
            }
        }

        /// <summary>
        /// 保存用户生活费用
        /// </summary>
        /// <param name="obj"></param>
        internal async void SaveDayFare(object obj) {
            try {
                Loading?.Show();
                // Both dates are sent as short-format strings, matching how ChargeEndDay is parsed
                // back on reload.
                string chargeDay = DateTimeUtil.DateFormatString(ChargeDayDate, DateTimeUtil.DateFormatShort);
                string chargeEndDay = DateTimeUtil.DateFormatString(ChargeEndDayDate, DateTimeUtil.DateFormatShort);
                // A save is refused when an existing entry ends on or after this start day.
                if (PatientOtherFareDatas.FirstOrDefault(a => DateTime.Parse(a.ChargeEndDay).Date >= ChargeDayDate.Date) != null) {
                    WdWinUtils.Alert("已记录该日之后的生活费用");
                    return;
                }
                // The bound pay-type code, fare-type code and amount are posted exactly as they
                // stand.
                await ServiceRequestV2.Post(SysConstant.LivingFareSave)
                    .AddDataValues(new Dictionary<string, object> {
                        { "PatientCode", PatientInfo.PatientCode },
                        { "PayType",PayTypeCode},
                        { "FareType",FareTypeCode},
                        { "DayTotal",DayTotalMoeny},
                        { "ChargeDay",chargeDay},
                        { "ChargeEndDay",chargeEndDay}}, false)
                    .RequestAsync();
                // Reloading moves ChargeDayDate to the month after the new entry; it is not
                // awaited, so the success alert can show before the list refreshes.
                LoadPatientFareDatas();
                WdWinUtils.Alert("保存成功");
            } catch (Exception e) {
                WdWinUtils.Alert(e.Message);
            } finally {
                Loading?.Hide();
            }
        }

        internal async void DeleteDayFare(object obj) {
            try {
                if (DayFareRow == null) {
                    return;
                }
                Loading?.Show();
                // The server delete happens first, and the local row is removed only once the
                // request completes without throwing.
                await ServiceRequestV2.Post(SysConstant.LivingFareDelete)
                    .Add("Id", DayFareRow.Id, false)
                    .RequestAsync();
                // The selection then stays at the same position: with three rows, deleting index 2
                // leaves two rows, index equals Count, so index drops to 1 and the new last row is
                // selected.
                int index = PatientOtherFareDatas.IndexOf(DayFareRow);
                PatientOtherFareDatas.RemoveAt(index);
                // When the removed row was the only one, the list is empty and DayFareRow still
                // points at the removed entry.
                if (PatientOtherFareDatas.Count > 0) {
                    if (index == PatientOtherFareDatas.Count && index > 0) {
                        index--;
                    }
                    DayFareRow = PatientOtherFareDatas[index];
                }
                WdWinUtils.Alert("删除成功");
            } catch (Exception e) {
                WdWinUtils.Alert(e.Message);
            } finally {
                Loading?.Hide();
            }
        }

        internal void ChangeDayFare(object obj) {
            if (DayFareRow == null) {
                return;
            }
            // The panel opens prefilled with the row's current amount, and its Task does the
            // update with the text the user enters.
            TextInputPanel panel = new TextInputPanel("修改生活费", "生活费金额", DayFareRow.DayTotal.ToString()) {
                Task = async (dayTotal) => {
                    // DayFareRow is read when the Task runs, so the update targets whatever row is
                    // selected at that moment.
                    await ServiceRequestV2.Post(SysConstant.LivingFareUpdate)
                        .AddDataValues(new Dictionary<string, object> {
                            { "Id", DayFareRow.Id},
                            { "DayTotal", dayTotal} }, false)
                        .RequestAsync();
                    // The local row changes only after the post completes, parsing the entered
                    // text as a decimal.
                    DayFareRow.DayTotal = decimal.Parse(dayTotal);
                    WdWinUtils.Alert("修改成功");
                }
            };
            Fragment.FragmentStackPush(new FragmentHolder(panel));
        }

        /// <summary>
        /// 打印花费转移
        /// </summary>
        /// <param name="obj"></param>
        private async void PrintChange(object obj) {
            if (DayFareRow == null) {
                return;
            }
            // Sends the selected row and patient details to the "LivingChange" report; it has no
            // catch, so a print failure is not shown as an alert here.
            await ReportHelper.PrintAsync("LivingChange", new Dictionary<string, object> {
                { "PatientName",PatientInfo.PatientName},
                { "InDate",PatientInfo.InHospitalDate.ToString(DateTimeUtil.DateFormatShort)},
                { "Cardcode",PatientInfo.PatientIdNo},
                { "ZyCode",PatientInfo.PatientCode},
                { "DayCost",DayFareRow.ChargeDay+"--"+DayFareRow.ChargeEndDay },
                { "OtherCost",DayFareRow.DayTotal },
                { "Zc",His.his.UserName}
            });
        }

    }
}
