/*
 * Backs a paged list of patients for other-fare calculation, with commands that open child
 * fragments for editing a patient, adding fares and calculating fares. InitDatas must run first:
 * it checks a required system parameter, builds the calc-flag choices, sets the default start date
 * and creates every command. Searches send the date range, calc flag, search key and paging to the
 * service, then fill PatientDatas and PageTotal. Child fragments are pushed onto
 * Fragment.ParentFragment's stack, so Fragment must be set before any command runs. The patient
 * editor calls back into SeachPatients after a save.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Security;
using System.Windows.Input;
using RenneZa.His.Common;
using System.Windows;
using RenneZa.Common.Command;
using RenneZa.Common.Fragments;
using RenneZa.His.Common.HisCache;
using Renneza.Service.Client;
using Data = Renneza.Service.Client.Data;
using RenneZa.Common.Util;
using RenneZa.His.Models.Db;
using RenneZa.His.ZhuYuan.Fragments.Fare;




namespace RenneZa.His.ZhuYuan.Fragments.Fare
{
    public class ZyOtherFareMainModel : ListViewModel<ExpandoObject>
    {
        public ZyOtherFareMainFragment Fragment { get; internal set; }

        

        public DateTime BeginDate { get => GetDateTime(DateTime.Now, "BeginDate");   set => SetValue(value, "BeginDate"); }


        public DateTime EndDate { get => GetDateTime(DateTime.Now, "EndDate"); set => SetValue(value, "EndDate"); }


        public string SearchKey { get => GetString("SearchKey"); set => SetValue(value, "SearchKey"); }



        /// <summary>
        /// Maps each FARE_CALC_FLAG label to its value, with a blank label and value placed first;
        /// CalcFlag is sent unchanged as the search filter.
        /// </summary>
        public Dictionary<object, object> CalcMap { get => (Dictionary<object, object>)GetValue("CalcMap"); set => SetValue(value, "CalcMap"); }

        public string CalcFlag { get => GetString("CalcFlag"); set => SetValue(value, "CalcFlag"); }

        public List<ZyFareOtherCalc> PatientDatas { get => (List<ZyFareOtherCalc>)GetValue("PatientDatas"); set => SetValue(value, "PatientDatas"); }

        /// <summary>
        /// Selected row read by the edit, add-fare and calc commands; each warns and stops when it
        /// is null.
        /// </summary>
        public ZyFareOtherCalc PaitentRow { get => (ZyFareOtherCalc)GetValue("PaitentRow"); set => SetValue(value, "PaitentRow"); }


        public ICommand CommandSeachPatients { get => (ICommand)GetValue("CommandSeachPatients"); set => SetValue(value, "CommandSeachPatients"); }

        public ICommand CommandAddPatientInfo { get => (ICommand)GetValue("CommandAddPatientInfo"); set => SetValue(value, "CommandAddPatientInfo"); }


        public ICommand CommandEditPatientInfo { get => (ICommand)GetValue("CommandEditPatientInfo"); set => SetValue(value, "CommandEditPatientInfo"); }


        public ICommand CommandAddPatientFare { get => (ICommand)GetValue("CommandAddPatientFare"); set => SetValue(value, "CommandAddPatientFare"); }


        public ICommand CommandCalcPatientFare { get => (ICommand)GetValue("CommandCalcPatientFare"); set => SetValue(value, "CommandCalcPatientFare"); }

        public void InitDatas()
        {
            try
            {
                Loading?.Show();
                // Without this parameter the method alerts and returns before any command is
                // created, though the finally block still hides the loading indicator.
                if (!HisModule.HaveHisParam(this.ModuleId, HisSysParam.SYS_PA_100141))
                {
                    WdWinUtils.Alert("医保接口参数【SYS_PA_100141】未设置请联系软件供应商");
                    return;
                }
                var cl = HisLocalCacheUtil.LoadGroupData("FARE_CALC_FLAG");
                dynamic all = new ExpandoObject();
                all.Label = "";
                all.Value = "";
                // The blank entry goes in before ToDictionary, so it becomes the first key; two
                // entries with the same label make ToDictionary throw, which the catch reports as
                // an alert.
                cl.Insert(0,all);
                this.CalcMap = cl.ToDictionary<object, object, object>(k => ((dynamic)k).Label, v => ((dynamic)v).Value);
                // Only the start date gets a default here, one month back; EndDate is left to its
                // getter.
                BeginDate = DateTime.Now.AddMonths(-1);
                this.CommandSeachPatients = new ActionCommand(SeachPatients, 500);
                this.CommandAddPatientInfo = new ActionCommand(AddPatientInfo, 500);
                this.CommandEditPatientInfo = new ActionCommand(EditPatientInfo, 500);
                this.CommandAddPatientFare = new ActionCommand(AddPatientFare, 500);
                this.CommandCalcPatientFare = new ActionCommand(CalcPatientFare, 500);
            }
            catch(Exception e)
            {
                WdWinUtils.Alert(e.Message);

            }
            finally
            {
                Loading?.Hide();
                
            }
        }

        public override void OnCommandRefresh(object parameter)
        {
            // A non-int parameter resets to page 0. The search re-runs only when a previous search
            // reported a PageTotal above zero; for example, a parameter of 3 with PageTotal 40
            // reloads page 3.
            PageIndex = parameter as int? ?? 0;
            if (PageTotal > 0)
                SeachPatients(null);
        }

        private void AddPatientInfo(object obj)
        {
            ZyFareOtherCalc patient = new ZyFareOtherCalc();
            // A new patient starts with an in-hospital date seven days before now.
            patient.InHospitalDate = DateTime.Now.AddDays(-7);
            PatientInfoAddEdit(patient);


        }

        private void EditPatientInfo(object obj)
        {
            var model = PaitentRow;
            if (model == null)
            {
                Messager?.Warning("未选中行!");
                return;

            }

            // Only IsCalcate equal to 1 blocks editing; any other value lets the editor open.
            if (model.IsCalcate == 1)
            {
                Messager?.Warning("该病人算费已完成，无法修改!");
                return;
            }
            // The editor gets the Trans result built from the row, not the PaitentRow reference.
            var patient = Data.TransExp<ZyFareOtherCalc, ZyFareOtherCalc>.Trans(model);
            PatientInfoAddEdit(patient);


        }

        private void PatientInfoAddEdit(ZyFareOtherCalc patient)
        {
            var fragZyFareOtherPatient = new ZyOtherFarePatientFragment(patient);
            // After a save the list is searched again with the current filters and page.
            fragZyFareOtherPatient.Model.SavePatientAction = delegate
            {
                SeachPatients(null);
            };
            Fragment.ParentFragment.FragmentStackPush(new FragmentHolder(fragZyFareOtherPatient), -1);
        }

        private async void SeachPatients(object obj)
        {
            try
            {
                // BeginDate is moved to the start of its day and EndDate to the end of its day
                // before both become long timestamps, so a range from one day to the same day
                // covers that whole day.
                var response = await ServiceRequestV2.Get(SysConstant.PatientDatas)
                        .Arg("BeginDate", DateTimeUtil.DateTimeToLongTimeStamp(DateTimeUtil.DayToSrart(BeginDate)))
                        .Arg("EndDate", DateTimeUtil.DateTimeToLongTimeStamp(DateTimeUtil.DayToEnd(EndDate)))
                        .Arg("CalcFlag", CalcFlag)
                        .Arg("SearchKey", SearchKey)
                        .Arg("PageIndex", PageIndex)
                        .Arg("PageSize", PageSize)
                        .RequestAsync();
                PatientDatas = response.List<ZyFareOtherCalc>("PatientDatas");
                // PageTotal drives the check in OnCommandRefresh.
                PageTotal = response.One<int>("PageTotal");
                // The count is the rows on this page, shown as 0 when the response has no list.
                Messager?.Success($"共查询到{PatientDatas?.Count ?? 0}条数据!");

            }
            catch (Exception e)
            {
                WdWinUtils.Alert(e.Message);
            }





        }

        private void AddPatientFare(object obj)
        {
            var model = PaitentRow;
            if (model == null)
            {
                Messager?.Warning("未选中行!");
                return;

            }
            // Same guard as editing: a finished calculation cannot take more fares.
            if (model.IsCalcate == 1)
            {
                Messager?.Warning("该病人算费已完成，无法修改!");
                return;
            }
            var fragFareYiZhuBill = new YiZhuOtherFareFragment(model);
            Fragment.ParentFragment.FragmentStackPush(new FragmentHolder(fragFareYiZhuBill), -1);
        }

        private void CalcPatientFare(object obj)
        {
            var model = PaitentRow;
            if (model == null)
            {
                Messager?.Warning("未选中行!");
                return;
            }
            // Unlike edit and add-fare, there is no IsCalcate check, so already-calculated
            // patients can still be opened here.
            var patient = Data.TransExp<ZyFareOtherCalc, ZyFareOtherCalc>.Trans(model);
            // A missing CalcDate is set to now on the Trans result before the calc fragment opens;
            // an existing date is kept.
            if (!patient.CalcDate.HasValue)
            {
                patient.CalcDate = DateTime.Now;
            }
            var fragFareYiZhuBill = new ZyOtherFareCalcFragment(patient);
            Fragment.ParentFragment.FragmentStackPush(new FragmentHolder(fragFareYiZhuBill), -1);
        }

    }
}
