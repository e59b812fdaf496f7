/*
 * Lists inpatient registrations from ZyRegisterInfoApi for a date range, operator, keyword and
 * status filter, and blocks confirmation until one row is selected. The constructor sets a default
 * range and creates the search command. Init and the search command both call LoadData, which
 * replaces DataList with the fetched list. Load failures appear as error messages and are not
 * rethrown.
 */
namespace RenneZa.His.ZhuYuan.Fragments.PatientInfo
{
    using System;
    using System.Collections.Generic;
    using RenneZa.Common.Command;
    using RenneZa.Common.Constant;
    using RenneZa.Common.Fragments;
    using RenneZa.His.Models.Db;
    using System.Windows;
    using System.Windows.Input;
    using RenneZa.Api.V2.His.Api;
    using RenneZa.His.Common;
    using RenneZa.His.Dip;

    public class DengJiPatientListFgmVM : ModalViewModel
    {
        private ICommand _searchCommand;

        public DengJiPatientListFgmVM()
        {
            Title = "等级患者";
            this.SelectedDataItem = null;

            // Begin is seven days before now at the current time of day, because adding zero
            // hours, minutes and seconds changes nothing. Opened at 10:30 on the 15th, Begin is
            // 10:30 on the 8th.
            DateTime bt = DateTime.Now;
            bt = bt.AddDays(-7);
            bt = bt.AddHours(0);
            bt = bt.AddMinutes(0);
            Begin = bt.AddSeconds(0);

            // End adds 23:59:59 to the current time instead of rounding to midnight. Opened at
            // 10:30 on the 15th, End is 10:29:59 on the 16th.
            DateTime et = DateTime.Now;
            et = et.AddHours(23);
            et = et.AddMinutes(59);
            End = et.AddSeconds(59);

            SearchCommand = new ActionCommand(OnSearch, 500);
            // The status filter starts as "-1" and is sent to ListRegister unchanged.
            PatientStatus = "-1";
        }

        private void OnSearch(object obj)
        {
            LoadData();
        }

        public void Init()
        {
            try
            {
                // LoadData is async void and returns to this caller at its first incomplete await.
                // The finally block can therefore clear WaitMessage before the data arrives.
                // Exceptions thrown after that point are handled inside LoadData, not by this
                // catch.
                WaitMessage = "加载数据中...";
                OperatorParams = His.his.HospitalCode + "/";
                LoadData();
            }
            catch (Exception ex)
            {
                ShowErrorMsg("加载数据失败：" + ex.Message, IconType.Error);
            }
            finally
            {
                WaitMessage = null;
            }
        }

        private async void LoadData()
        {
            try
            {
                // Begin.Value and End.Value throw if either date has been cleared. That exception
                // is caught below and reported like an API failure.
                List<ZyRegisterInfo> data =
                    await ZyRegisterInfoApi.ListRegister(His.his.HospitalCode,Begin.Value, End.Value,OperatorId,Keywords,PatientStatus);
                // DataList is assigned only on success, so after a failure it keeps its previous
                // contents.
                DataList = data;
            }
            catch (Exception ex)
            {
                ShowErrorMsg("加载数据失败：" + ex.Message, IconType.Error);
            }
        }

        #region override

        public override bool Validate()
        {
            // Without a selected row, validation adds an error keyed to "mainelement" and stops.
            // The base-class checks run only once a row is chosen.
            if (SelectedDataItem == null)
            {
                AddError("mainelement", "请选择患者");
                return false;
            }
            return base.Validate();
        }

        #endregion

        #region Getter Setter

        public List<ZyRegisterInfo> DataList
        {
            get { return (List<ZyRegisterInfo>) GetValue("DataList"); }
            set { SetValue(value, "DataList"); }
        }

        public ZyRegisterInfo SelectedDataItem
        {
            get { return (ZyRegisterInfo)GetValue("SelectedDataItem"); }
            set { SetValue(value, "SelectedDataItem"); }
        }

        public string Keywords
        {
            get { return GetString("Keywords"); }
            set { SetValue(value, "Keywords"); }
        }


        public ICommand SearchCommand
        {
            get { return _searchCommand; }
            set { _searchCommand = value; }
        }

        public Cost.CostDomain Domain
        {
            get { return (Cost.CostDomain)GetValue("Domain"); }
            set { SetValue(value, "Domain"); }
        }

        public DateTime? Begin
        {
            get { return (DateTime?)GetValue("Begin"); }
            set { SetValue(value, "Begin"); }
        }

        public DateTime? End
        {
            get { return (DateTime?)GetValue("End"); }
            set { SetValue(value, "End"); }
        }

        public string OperatorParams { get { return GetString("OperatorParams"); } set { SetValue(value, "OperatorParams"); } }

        /// <summary>
        /// 医生Id
        /// </summary>
        public long? OperatorId { get { return (long?)GetValue("OperatorId"); } set { SetValue(value, "OperatorId"); } }

        /// <summary>
        /// 医生姓名
        /// </summary>
        public string Operator { get { return GetString("Operator"); } set { SetValue(value, "Operator"); } }

        public string PatientStatus { get { return GetString("PatientStatus"); } set { SetValue(value, "PatientStatus"); } }

        #endregion
    }
}
