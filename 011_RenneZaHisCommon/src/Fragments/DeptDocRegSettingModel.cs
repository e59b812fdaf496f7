/*
 * Runs a monthly department schedule screen and the doctor register settings behind it. InitData
 * loads fare types from the service, and departments and doctors from the local cache, then
 * fetches the chosen department's schedule rows for the month. Changing ScheduleMonth or DeptCode
 * reloads those rows and selects the first one. Selecting a row rebuilds the doctor grid, with two
 * header rows above it, and clears the register codes. Setting CurrentCell looks up the register
 * codes for the schedule code in that cell. The three commands act on the day given by the current
 * column's display index plus one; they exist only once InitData has finished, and IsInited holds
 * off schedule loading until then.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Dynamic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using RenneZa.Common;
using RenneZa.Common.Command;
using RenneZa.Common.Converter;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.Controls;
using RenneZa.His.Common.Fragments.Schedule;
using RenneZa.His.Common.HisCache;
using RenneZa.His.Models.View;
using Renneza.Service.Client;
using Constant = RenneZa.Common.Constant;

namespace RenneZa.His.Common.Fragments
{
    /// <summary>
    /// 科室挂号安排
    /// </summary>
    public class DeptDocRegSettingModel : ListViewModel<ExpandoObject>
    {
        /// <summary>
        /// Kept in a plain field rather than the base property store; the CurrentCell setter also
        /// starts the register-code lookup for the new cell.
        /// </summary>
        private DataGridCellInfo cell;

        /// <summary>
        /// Doctor rows from the local cache, filled in InitData and searched by ID in
        /// GetDoctorRegFareType; null until InitData reaches that step.
        /// </summary>
        private List<dynamic> doctorDatas;

        /// <summary>
        /// The setter reloads the department schedule, but while IsInited is false that load only
        /// shows and hides the loading indicator, so the assignment at the start of InitData sends
        /// no request.
        /// </summary>
        public DateTime ScheduleMonth
        {
            get { return GetDateTime(); }
            set
            {
                SetValue(value);
                LoadDeptScheduleDatas();
            }
        }

        public ObservableCollection<object> DeptScheduleDatas { get => (ObservableCollection<object>)GetValue(); set => SetValue(value); }

        /// <summary>
        /// Setting a row rebuilds the doctor grid, may reset RegisterFareType, and then clears the
        /// register codes so codes from the previous row are not shown.
        /// </summary>
        public object DeptScheduleItem
        {
            get { return GetValue(); }
            set
            {
                SetValue(value);
                LoadDoctorScheduleDatas();
                GetDoctorRegFareType();
                DoctorRegisterCodes = new List<GyDoctRegCodesExt>();
            }
        }
        public ObservableCollection<object> DoctorScheduleDatas { get => (ObservableCollection<object>)GetValue(); set => SetValue(value); }

        /// <summary>
        /// The setter starts an async lookup; the cell's column DisplayIndex plus one is read as
        /// the day of the month, so the first column maps to key D1.
        /// </summary>
        public DataGridCellInfo CurrentCell
        {
            get => cell;
            set
            {
                cell = value;
                FindDoctorRegisterDatas();
            }
        }

        /// <summary>
        /// These flags are set from the month length in LoadDoctorScheduleDatas, so day columns
        /// past the end of the month can be turned off.
        /// </summary>
        public bool HaveDay29
        {
            get { return GetBool(); }
            set { SetValue(value); }
        }

        public bool HaveDay30
        {
            get { return GetBool(); }
            set { SetValue(value); }
        }

        public bool HaveDay31
        {
            get { return GetBool(); }
            set { SetValue(value); }
        }

        public Dictionary<object, object> DepartmentDatas { get => (Dictionary<object, object>)GetValue(); set => SetValue(value); }

        /// <summary>
        /// Like ScheduleMonth, assigning this reloads the schedule only after IsInited is true.
        /// </summary>
        public string DeptCode
        {
            get { return GetString(); }
            set
            {
                SetValue(value);
                LoadDeptScheduleDatas();
            }
        }

        public string DoctorCode { get => GetString(); set => SetValue(value); }

        public ObservableCollection<DeptScheduleType> DateSetting { get => (ObservableCollection<DeptScheduleType>)GetValue(); set => SetValue(value); }

        private bool IsInited { get; set; }

        /// <summary>
        /// Maps a fare type ID to its display text; key 0 maps to an empty string and matches
        /// RegisterFareType 0, which SaveRegFareCode treats as nothing to save.
        /// </summary>
        public Dictionary<object, object> RegisterFareMap { get => (Dictionary<object, object>)GetValue(); set => SetValue(value); }

        public long RegisterFareType { get => GetLong(); set => SetValue(value); }

        public List<GyDoctRegCodesExt> DoctorRegisterCodes { get => (List<GyDoctRegCodesExt>)GetValue(); set => SetValue(value); }

        public Dictionary<object, object> CodeTypeMap { get => (Dictionary<object, object>)GetValue(); set => SetValue(value); }


        public ICommand CommandDoctorDaySchedule { get => (ICommand)GetValue(); set => SetValue(value); }
        public ICommand CommandSaveRegFareCode { get => (ICommand)GetValue(); set => SetValue(value); }

        public ICommand CommandInitRegisterCodes { get => (ICommand)GetValue(); set => SetValue(value); }

        /// <summary>
        /// The order matters: DateSetting must exist before any schedule row is processed, and the
        /// cache must be loaded before departments and doctors are read. IsInited is set before the
        /// one explicit LoadDeptScheduleDatas call, which makes the first real request. A fare type
        /// failure only warns, so the schedule still loads.
        /// </summary>
        internal async void InitData()
        {
            ScheduleMonth = DateTime.Now;
            CodeTypeMap = new Dictionary<object, object>
            {
                { 1 , "挂号费"},
                { 2 , "诊疗费"}
            };
            
            DateSetting = ScheduleUtil.InitScheduleType(ModuleId);
            await HisLocalCacheUtil.WaitCacheLoaded(Loading);
            var departs = HisLocalCacheUtil.LoadTableData(HisLocalCacheUtil.Department);
            if (departs.Count > 0)
            {
                // Keys are the department ID as a string, the same form that is assigned to
                // DeptCode on the next line.
                DepartmentDatas = departs.ToDictionary<object, object, object>(k => (k as dynamic).ID.ToString(), v => (v as dynamic).DEPT_NAME);
                DeptCode = departs[0].ID.ToString();
            }
            doctorDatas = HisLocalCacheUtil.LoadTableData(HisLocalCacheUtil.Doctor_Info);
            IsInited = true;
            try
            {
                await LoadFareTypeDatas();
            }
            catch (Exception e)
            {
                Messager?.Warning(e.Message);
            }
            LoadDeptScheduleDatas();
            CommandDoctorDaySchedule = new ActionCommand(DoctorDaySchedule);
            CommandSaveRegFareCode = new ActionCommand(SaveRegFareCode);
            CommandInitRegisterCodes = new ActionCommand(InitRegisterCodes);
        }

        /// <summary>
        /// Builds the fare map: 0 maps to an empty string, then each fare maps to "NAME(PRICE)".
        /// For example, ID 5 named A with price 10 gives 5 → "A(10)". A repeated ID makes Add
        /// throw, which InitData reports as a warning.
        /// </summary>
        private async Task LoadFareTypeDatas()
        {
            var fareMap = new Dictionary<object, object>();
            fareMap.Add(0, "");
            List<dynamic> list =await ServiceRequestV2.Get("GY_Fare_Type/SelectFareTypeAll").Arg("hospitalCode", His.his.HospitalCode).RequestList();
            foreach (dynamic v in list)
            {
                fareMap.Add(v.ID, $"{v.NAME}({v.PRICE})");
            }
            RegisterFareMap = fareMap;
        }
        /// <summary>
        /// For every returned row, DayInfo is called once for each day of the month so the row
        /// gains its per-day fields before display. Any failure is shown as a warning, and the
        /// loading indicator is hidden in every case.
        /// </summary>
        private async void LoadDeptScheduleDatas()
        {
            try
            {
                Loading?.Show();
                if (IsInited)
                {
                    int year = ScheduleMonth.Year;
                    int month = ScheduleMonth.Month;
                    // For example, February 2024 gives 29, so days 1 to 29 are processed.
                    int days = DateTimeUtil.GetMonthDays(ScheduleMonth);

                    if (!string.IsNullOrEmpty(DeptCode))
                    {
                        var datas = await ServiceRequestV2.Post("UI_Common/Table")
                                .Add("deptCode", DeptCode, false)
                                .Add("year", ScheduleMonth.Year, false)
                                .Add("month", ScheduleMonth.Month, false)
                                .RequestList<ExpandoObject>();

                        var scheduleDatas = new ObservableCollection<object>();
                        foreach (var v in datas)
                        {
                            for (int i = 1; i <= days; i++)
                            {
                                ScheduleUtil.DayInfo(DateSetting, v, i);
                            }
                            scheduleDatas.Add(v);
                        }
                        DeptScheduleDatas = scheduleDatas;
                        // This assignment runs the DeptScheduleItem setter, so the doctor grid and
                        // register state follow the newly loaded rows; an empty result sets it to
                        // null, and the setter's helpers then return early.
                        DeptScheduleItem = scheduleDatas.Count > 0 ? scheduleDatas[0] : null;
                    }


                }
            }
            catch (Exception e)
            {
                Messager?.Warning(e.Message);
            }
            finally
            {
                Loading?.Hide();
            }
        }

        /// <summary>
        /// Each day i gets three keys, D{i}, D{i}DATA and D{i}HAVEPWD, in both header rows. The
        /// first header row holds the day number, and the second holds the current culture's
        /// weekday name with a fixed prefix removed. The selected department row follows as the
        /// third row.
        /// </summary>
        private void LoadDoctorScheduleDatas()
        {
            dynamic obj = DeptScheduleItem;
            if (obj == null)
            {
                return;
            }
            int year = ScheduleMonth.Year;
            int month = ScheduleMonth.Month;
            int days = DateTimeUtil.GetMonthDays(ScheduleMonth);
            IDictionary<string, object> header = new ExpandoObject();
            IDictionary<string, object> headerDisplayName = new ExpandoObject();
            for (int i = 1; i <= days; i++)
            {
                header.Add($"D{i}", i);
                header.Add($"D{i}DATA", i);
                header.Add($"D{i}HAVEPWD", "是否有密码");
                var weekday = new DateTime(year, month, i).DayOfWeek;
                var weekdayStr = CultureInfo.CurrentCulture.DateTimeFormat.GetDayName(weekday).Replace("星期", "");
                headerDisplayName.Add($"D{i}", weekdayStr);
                headerDisplayName.Add($"D{i}DATA", weekdayStr);
                headerDisplayName.Add($"D{i}HAVEPWD", "是否有密码");
            }
            
            // A 28-day month clears all three flags; 29 days sets only HaveDay29; 30 days sets
            // HaveDay29 and HaveDay30; 31 days sets all three.
            HaveDay31 = days == 31;
            HaveDay30 = days > 29;
            HaveDay29 = days > 28;
            var scheduleDatas = new ObservableCollection<object> { header, headerDisplayName };
            scheduleDatas.Add(obj);
            DoctorScheduleDatas = scheduleDatas;
        }

        /// <summary>
        /// Parses the row's DOCTOR_CODE and finds the doctor with that ID in doctorDatas. When one
        /// is found, the fare type is reset to 0. First throws when no doctor matches, and that
        /// exception, like a parse failure, is only written to the console.
        /// </summary>
        private void GetDoctorRegFareType()
        {
            try
            {
                Loading?.Show();
                dynamic obj = DeptScheduleItem;
                if (obj == null)
                {
                    return;
                }
                var doctorId = long.Parse(obj.DOCTOR_CODE.ToString());
                var datas = doctorDatas.First((a) => long.Parse(a.ID.ToString()) == doctorId);
                if (datas == null)
                {
                    return;
                }
                this.RegisterFareType = 0;
            }
            catch(Exception e)
            {
                Console.WriteLine(e.Message);
            }
            finally
            {
                Loading?.Hide();
            }
        }

        /// <summary>
        /// The list is cleared before any check, so a header cell or an empty day leaves no codes
        /// shown. A row without DOCTOR_CODE, such as a header row, or a day with no schedule code
        /// returns before any request is made.
        /// </summary>
        private async void FindDoctorRegisterDatas()
        {
            try
            {
                Loading?.Show();
                if (cell.Column == null)
                {
                    return;
                }
                DoctorRegisterCodes = new List<GyDoctRegCodesExt>();
                int index = cell.Column.DisplayIndex + 1;
                IDictionary<string, object> item = (dynamic)cell.Item;
                if (!item.ContainsKey("DOCTOR_CODE") 
                    || !item.ContainsKey($"D{index}")
                    || string.IsNullOrEmpty(item[$"D{index}"]?.ToString()))
                {
                    return;
                }
                string scheduleCode = item[$"D{index}"].ToString();
                var response = await ServiceRequestV2.Get("Gy_Doctor_Reg_Schedule/QueryScheduleRegisterById").Arg("scheduleCode", scheduleCode).RequestAsync();
                
                GetDoctorRegCodes(response);
            }
            catch(Exception e)
            {
                Console.WriteLine(e.Message);
            }
            finally
            {
                Loading?.Hide();
            }
        }

        /// <summary>
        /// When the list is non-empty and registerFareType parses to a value above 0, every code
        /// gets that value as FareCodeId. For example, "7" stamps 7 on each code, while "0" or text
        /// that does not parse leaves the codes as received. The list, which may be null, then
        /// replaces DoctorRegisterCodes.
        /// </summary>
        private void GetDoctorRegCodes(ResponseEntityV2 response)
        {
            var list = response.List<GyDoctRegCodesExt>("Doctor_Register_Code", true);
            if (list?.Count > 0 && long.TryParse(response.One<string>("registerFareType",true), out long fareTypeId ) 
                && fareTypeId > 0)
            {
                foreach (var c in list)
                {
                    c.FareCodeId = fareTypeId;
                }
            }

            DoctorRegisterCodes = list;
        }

        /// <summary>
        /// obj is the command parameter and is parsed as the day type. An empty day cell creates a
        /// schedule through ScheduleReg with the department, doctor and date. A filled cell changes
        /// the existing schedule through ChangeScheduleReg. The begin and end times for the day
        /// type come from DateCheck, and the current RegisterFareType is sent with them.
        /// </summary>
        public async void DoctorDaySchedule(object obj)
        {
            try
            {
                Loading?.Show();
                var cell = CurrentCell;
                int index = cell.Column.DisplayIndex + 1;
                IDictionary<string, object> item = (dynamic)cell.Item;
                if (!item.ContainsKey("DOCTOR_CODE"))
                {
                    return;
                }
                string scheduleCode = item[$"D{index}"]?.ToString();
                bool isNewSchedule = string.IsNullOrWhiteSpace(scheduleCode);
                ServiceRequestV2 serviceRequest = ServiceRequestV2.Post("Gy_Doctor_Reg_Schedule/" + (isNewSchedule ? "ScheduleReg" : "ChangeScheduleReg"));
                if (isNewSchedule)
                {
                    serviceRequest.Add("deptCode", item["DEPT_CODE"], false);
                    serviceRequest.Add("doctorCode", item["DOCTOR_CODE"], false);
                    // For a March 2024 ScheduleMonth and index 5, the date sent is "2024-03-05".
                    serviceRequest.Add("scheduleDate", $"{ScheduleMonth.ToString("yyyy-MM-")}{(index < 10 ? "0" : "")}{index}", false);
                }
                else
                {
                    serviceRequest.Add("REG_SCHEDULE_CODE", item[$"D{index}"], false);
                }
                int dayType = int.Parse(obj.ToString());
                serviceRequest.Add("day", dayType, false);
                var dateSettings = ScheduleUtil.DateCheck(DateSetting, dayType);

                serviceRequest.Add("begin", dateSettings["begin"], false)
                    .Add("end", dateSettings["end"], false)
                    .Add("REG_FARE_TYPE", RegisterFareType, false);
                string res = await serviceRequest.RequestOne<string>();
                
                // The new schedule code returned by the service is stored in the cell, so a later
                // edit of the same day takes the change path.
                if (isNewSchedule)
                {
                    item[$"D{index}"] = res;
                }
                // The day type is stored before DayInfo runs again, so the cell's display fields
                // reflect the new setting without a reload.
                item[$"D{index}DATA"] = obj.ToString();
                ScheduleUtil.DayInfo(DateSetting, item, index);
                Messager?.Success("编辑成功");
            }
            catch(Exception e)
            {
                Messager?.Warning(e.Message);
            }
            finally
            {
                Loading?.Hide();
            }
        }

        /// <summary>
        /// Returns without a request when no fare type is chosen or the current cell has no
        /// schedule code. Otherwise it sends the schedule code with RegisterFareType. No success
        /// message is shown, and errors go only to the console.
        /// </summary>
        public async void SaveRegFareCode(object obj)
        {
            try
            {
                Loading?.Show();
                if( RegisterFareType == 0)
                {
                    return;
                }
                int index = CurrentCell.Column.DisplayIndex + 1;
                IDictionary<string, object> item = (dynamic)CurrentCell.Item;
                if (!item.ContainsKey("DOCTOR_CODE") || !item.ContainsKey($"D{index}") || string.IsNullOrEmpty(item[$"D{index}"]?.ToString()))
                {
                    return;
                }
                string scheduleCode = item[$"D{index}"].ToString();
                if (string.IsNullOrWhiteSpace(scheduleCode))
                {
                    WdWinUtils.Alert("排班表ID为空，暂不能设置", "挂号");
                    return;
                }
                
                
                var response = await ServiceRequestV2.Post("Gy_Doctor_Reg_Schedule/ChangeScheduleRegisterById")
                    .Add("REG_SCHEDULE_CODE", scheduleCode,false)
                    .Add("REG_FARE_TYPE", RegisterFareType, false)
                    .RequestAsync();
                
            }
            catch(Exception e)
            {
                Console.WriteLine(e.Message);
            }
            finally
            {
                Loading?.Hide();
            }
        }

        /// <summary>
        /// Needs a column and a scheduled day whose stored day type is 1, 2 or 3, and alerts the
        /// user otherwise. The time window always comes from the DateSetting entry with TypeCode 1,
        /// while the day type is sent as period. The returned codes pass through GetDoctorRegCodes.
        /// </summary>
        public async void InitRegisterCodes(object obj)
        {
            try
            {
                Loading?.Show();
                var cell = CurrentCell;
                if (cell.Column == null)
                {
                    WdWinUtils.Alert(Messager, "列信息为空，暂不能设置", Constant.IconType.Warning);
                    return;
                }
                int index = cell.Column.DisplayIndex + 1;
                IDictionary<string, object> item = (dynamic)cell.Item;
                if (!item.ContainsKey("DOCTOR_CODE") || !item.ContainsKey($"D{index}") || string.IsNullOrEmpty(item[$"D{index}"]?.ToString()))
                {
                    WdWinUtils.Alert(Messager, "排班表ID为空，暂不能设置", Constant.IconType.Warning);
                    return;
                }
                string scheduleCode = item[$"D{index}"].ToString();
                int day = int.Parse(item[$"D{index}DATA"].ToString());
                if (day != 1 && day != 2 && day != 3)
                {
                    Messager?.Info("该日不是工作日、上午、下午之一，不能设置挂号序号！");
                    return;
                }
                var setting = DateSetting.FirstOrDefault(a => a.TypeCode == 1);
                // The trailing space separates the date from the time. For example, index 7 in
                // March 2024 with Begin "08:00" gives "2024-03-07 08:00:00".
                string dayDateStr = $"{DateTimeUtil.DateFormatString(ScheduleMonth, "yyyy-MM-")}{(index < 10 ? "0" : "")}{index} ";
                string begin = $"{dayDateStr}{setting.Begin}:00";
                string end = $"{dayDateStr}{setting.End}:00";
                DateTime dtBegin = DateTimeUtil.StringToFormatDate(begin, DateTimeUtil.DateFormatLong);
                DateTime dtEnd = DateTimeUtil.StringToFormatDate(end, DateTimeUtil.DateFormatLong);
                // Begin and end are sent as timestamps converted from the parsed DateTime values,
                // not as the formatted strings.
                var response = await ServiceRequestV2.Post("Gy_Doctor_Reg_Schedule/GenerateRegisterInfo")
                    .Add("scheduleCode", scheduleCode, false)
                    .Add("begin", DateTimeUtil.DateTimeToLongTimeStamp(dtBegin), false)
                    .Add("end", DateTimeUtil.DateTimeToLongTimeStamp(dtEnd), false)
                    .Add("period", day, false)
                    .RequestAsync();

                GetDoctorRegCodes(response);
            }
            catch(Exception e)
            {
                WdWinUtils.Alert(Messager, e.Message, Constant.IconType.Warning);
                Console.WriteLine(e.Message);
            }
            finally
            {
                Loading?.Hide();
            }
        }
    }
}
