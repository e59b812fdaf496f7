/*
 * Shows one department's monthly doctor schedule as a grid of dynamic rows and saves edits to
 * single days and to the schedule-type settings. InitData has to run first: it fills the month,
 * schedule types, departments and commands, then sets IsInited and loads, so the loads fired by
 * property setters before that point return early. Each row maps Type plus Day{k}, DayInfo{k} and
 * DayTag{k} for every day k; rows from the service also carry DayId{k}. The first two rows are
 * built locally: one holds day numbers and one holds weekday names. ScheduleUtil.DayInfo, driven
 * by DateSetting, fills the display fields of each day, and printing and Excel export reuse the
 * same rows and grid.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Dynamic;
using System.Globalization;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;
using RenneZa.Common.Command;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.His.Common.Fragments.Schedule;
using RenneZa.His.Common.HisCache;
using RenneZa.His.Common.Helper;
using RenneZa.His.Models.Db;
using Renneza.Service.Client;
using RenneZa.Api.V2.His.Api;
using RenneZa.Controls.Excel;
using Newtonsoft.Json;

namespace RenneZa.His.Common.Fragments
{
public class DeptScheduleViewModel : ListViewModel<ExpandoObject>
{

    #region 参数
    /// <summary>
    /// Passed as the owner to the Excel export.
    /// </summary>
    public DeptScheduleFragment Fragment { get; internal set; }

    //日期
    public DateTime ScheduleMonth { get => GetDateTime(); set { SetValue(value); LoadDeptScheduleDatas(); } }

    //排班数据
    public ObservableCollection<object> DeptScheduleDatas { get => GetValue<ObservableCollection<object>>(); set => SetValue(value); }

    //是否有29号
    public bool HaveDay29 { get => GetBool(); set => SetValue(value); }

    //是否有30号
    public bool HaveDay30 { get => GetBool(); set => SetValue(value); }

    //是否有31号
    public bool HaveDay31 { get => GetBool(); set => SetValue(value); }

    //科室
    public Dictionary<object, object> DepartmentDatas { get => GetValue<Dictionary<object, object>>(); set => SetValue(value); }

    //科室code
    public string DeptCode { get => GetString(); set { SetValue(value); LoadDeptScheduleDatas(); } }

    //医生code
    public string DoctorCode { get => GetString(); set => SetValue(value); }

    //是否初始化
    private bool IsInited { get; set; }

    //排班基础设定
    public ObservableCollection<DeptScheduleType> DateSetting { get => GetValue<ObservableCollection<DeptScheduleType>>(); set => SetValue(value); }

    //一天排班设定
    public ICommand CommandDoctorDaySchedule { get => GetValue<ICommand>(); set => SetValue(value); }

    //保存基础设定
    public ICommand CommandSaveDateSetting { get => GetValue<ICommand>(); set => SetValue(value); }

    //打印本月排班
    public ICommand PrintCommand { get => GetValue<ICommand>(); set => SetValue(value); }

    /// <summary>
    /// The selected grid cell: its column DisplayIndex is used as the day number and its Item as
    /// the row dictionary when a day is saved.
    /// </summary>
    internal DataGridCellInfo CurrentCell;

    /// <summary>
    /// The grid handed to the Excel export.
    /// </summary>
    internal DataGrid DeptSchedule;

    //导出
    public ICommand ExportExcelCommand { get => GetValue<ICommand>(); set => SetValue(value); }

    #endregion

    #region 数据初始化

    /// <summary>
    /// Setting ScheduleMonth and DeptCode here calls LoadDeptScheduleDatas, but those calls return
    /// at once because IsInited is still false, so only the explicit load at the end sends a
    /// request.
    /// </summary>
    internal void InitData()
    {
        //设置月份
        ScheduleMonth = DateTime.Now;
        // This is set before any load because DayInfo and DateCheck read the schedule types from
        // DateSetting.
        DateSetting = ScheduleUtil.InitScheduleType(ModuleId);

        //初始化科室
        var deptList = HisLocalCacheUtil.LoadTableData(HisLocalCacheUtil.Department, null, "");
        // With no departments, DeptCode stays empty and every load stops at its DeptCode check.
        if (deptList.Count > 0)
        {
            // Maps department CODE to its NAME. ToDictionary throws ArgumentException on duplicate
            // codes.
            DepartmentDatas = deptList.ToDictionary<object, object, object>(k => ((dynamic)k).CODE.ToString(), v => ((dynamic)v).NAME);
            // The first department is selected by default.
            DeptCode = deptList[0].CODE.ToString();
        }
        // From here on, changing ScheduleMonth or DeptCode reloads the grid.
        IsInited = true;

        //命令初始化
        CommandDoctorDaySchedule = new ActionCommand(DoctorDaySchedule);
        CommandSaveDateSetting = new ActionCommand(SaveDateSetting);
        PrintCommand = new ActionCommand(PrintSchedule);
        ExportExcelCommand = new ActionCommand(OnCommandExport);

        //加载
        LoadDeptScheduleDatas();
    }

    /// <summary>
    /// 加载数据
    /// </summary>
    private async void LoadDeptScheduleDatas()
    {
        //未初始化时不加载
        if (!IsInited) { return; }

        //设置本月天数，同步星期
        int year = ScheduleMonth.Year, month = ScheduleMonth.Month;
        // For example, February 2024 gives 29, so keys run from Day1 to Day29.
        int monthDays = DateTimeUtil.GetMonthDays(ScheduleMonth);
        // datas becomes the day-number header row and weeks becomes the weekday row.
        IDictionary<string, dynamic> datas = new ExpandoObject(), weeks = new ExpandoObject();

        datas.Add("Type", "排班类型");
        weeks.Add("Type", "星期");
        for (int k = 1; k <= monthDays; k++)
        {
            datas.Add($"Day{k}", k);
            datas.Add($"DayInfo{k}", k);
            datas.Add($"DayTag{k}", "-");

            var dayofWeek = new DateTime(year, month, k).DayOfWeek;
            var dayName = CultureInfo.CurrentCulture.DateTimeFormat.GetDayName(dayofWeek);
            // Strips the "星期" prefix so "星期一" shows as "一"; a culture whose day names lack that
            // prefix keeps the full name.
            weeks.Add($"Day{k}", dayName.Replace("星期", ""));
            weeks.Add($"DayInfo{k}", dayName.Replace("星期", ""));
            weeks.Add($"DayTag{k}", "-");
        }
        // These flags control the columns for days 29 to 31. A 30-day month gives HaveDay31 false
        // and the other two true; a 28-day February gives all three false.
        HaveDay31 = monthDays == 31;
        HaveDay30 = monthDays > 29;
        HaveDay29 = monthDays > 28;

        try
        {
            // The flags are already updated at this point, but without a department
            // DeptScheduleDatas keeps its previous rows.
            if (string.IsNullOrEmpty(DeptCode))
            {
                return;
            }
            Loading?.Show();
            // Asks the "his.cn.doctor" service for the department's rows for that year and month.
            var list = await ServiceRequestV2
                .Post("/monthscheduling/query")
                .Add("deptCode", DeptCode)
                .Add("Year", ScheduleMonth.Year)
                .Add("Month", ScheduleMonth.Month)
                .RequestList<ExpandoObject>("his.cn.doctor");
            // The two header rows come first, so service rows start at index 2.
            var items = new ObservableCollection<object>
            {
                datas,
                weeks
            };

            foreach (IDictionary<string, object> item in list)
            {
                for (int k = 1; k <= monthDays; k++)
                {
                    // Computes the display fields for each day of the row from DateSetting.
                    ScheduleUtil.DayInfo(DateSetting, item, k);
                }
                items.Add(item);
            }
            // The whole collection is replaced in one step; if the request fails, the old rows
            // stay in place.
            DeptScheduleDatas = items;
        }
        catch (Exception ex)
        {
            Messager?.Warning(ex.Message);
        }
        finally
        {
            // This also runs after the early return, even though Show was never called.
            Loading?.Hide();
        }
    }
    #endregion

    #region 命令方法

    /// <summary>
    /// 保存排班信息
    /// </summary>
    /// <param name="obj"></param>
    private async void DoctorDaySchedule(object obj)
    {
        // obj is the chosen schedule type code as text.
        try
        {
            Loading?.Show();
            // Column 0 holds the Type label, so the display index equals the day. For example,
            // column 5 edits Day5 and DayId5.
            var index = CurrentCell.Column.DisplayIndex;
            if (index == 0) return;
            IDictionary<string, dynamic> item = (dynamic)CurrentCell.Item;
            // Returns without saving unless the row names a doctor code and a doctor name.
            if (item["Doctor2Name"] == null || item["Doctor2Code"] == null) return;
            string oldDoctor = item[$"DayId{index}"]?.ToString();

            // A day with no DayId is created through /save; otherwise the existing record is
            // changed through /replace using its id.
            bool isRepalce = string.IsNullOrWhiteSpace(oldDoctor);
            var s = ServiceRequestV2.Post("/monthscheduling" +
                (isRepalce ? "/save": "/replace"));
            if (isRepalce)
            {
                s.Add("deptCode", item["Doctor2Code"]);
                s.Add("OldDoctorName", item["Doctor2Name"]);
                // Builds a yyyy-MM-dd date; for example, March 2024 and day 7 give "2024-03-07".
                s.Add("UpDate", ScheduleMonth.ToString("yyyy-MM-") + (index < 10 ? "0" : "") + index.ToString());
            }
            else
            {
                s.Add("MonthSchedulingID", item[$"DayId{index}"]);
            }
            // A non-numeric obj throws here and ends up in the warning handler.
            var v1 = int.Parse(obj.ToString());
            s.Add("ReturnNumber", v1);
            // Looks up UsageType and DateFormat for the chosen type code.
            var date = ScheduleUtil.DateCheck(DateSetting, v1);
            s.Add("UsageType", date["UsageType"]);
            s.Add("DateFormat", date["DateFormat"]);
            // The returned id is stored only for a new record, so the next edit of that day goes
            // through /replace.
            var id = await s.RequestOne<string>("his.cn.doctor");
            if (isRepalce)
            {
                item[$"DayId{index}"] = id;
            }
            // Updates the row in place and recomputes its display fields so the grid changes
            // without a reload.
            item[$"Day{index}"] = obj.ToString();
            ScheduleUtil.DayInfo(DateSetting, item, index);
            Messager?.Success("保存成功!");
            item = null;
        }
        catch (Exception ex)
        {
            Messager?.Warning(ex.Message);
        }
        finally
        {
            Loading?.Hide();
        }
    }

    /// <summary>
    /// 保存基础设定
    /// </summary>
    /// <param name="obj"></param>
    private async void SaveDateSetting(object obj)
    {
        try
        {
            Loading?.Show();
            var v1 = int.Parse(obj.ToString());
            var date = ScheduleUtil.DateCheck(DateSetting, v1);
            // Joins as "UsageType;DateFormat" and collapses ", " to ",", so "1, 2;x" becomes
            // "1,2;x".
            var value = string.Concat(date["UsageType"]?.ToString(), ";", date["DateFormat"]?.ToString()).Replace(", ", ",");
            var explain = "[" + value + "]";
            int paramId;
            string description;
            // Types 1 to 5 each have their own parameter. Any other code saves, as JSON, every
            // type that is not hidden and has a TypeCode above 5, with an empty explanation.
            switch (v1)
            {
                case 1:
                    paramId = HisSysParam.SYS_PA_100232;
                    description = "上午出诊";
                    break;
                case 2:
                    paramId = HisSysParam.SYS_PA_100233;
                    description = "下午出诊";
                    break;
                case 3:
                    paramId = HisSysParam.SYS_PA_100234;
                    description = "夜间出诊";
                    break;
                case 4:
                    paramId = HisSysParam.SYS_PA_100235;
                    description = "值周";
                    break;
                case 5:
                    paramId = HisSysParam.SYS_PA_100236;
                    description = "出诊领导";
                    break;
                default:
                    paramId = HisSysParam.SYS_PA_100334;
                    description = "排班类型";
                    value = JsonConvert.SerializeObject(DateSetting.ToList().FindAll((a) => a.IsHidden == false && a.TypeCode > 5));
                    explain = "";
                    break;
            }
            await GyParameterApi.Save(new GyParameter()
            {
                Id = paramId,
                HospitalCode = His.his.HospitalCode,
                SysName = description,
                SysValue = value,
                SysExplain = explain
            });
            // Updates the local parameter cache after the server save so later reads see the new
            // value.
            HisModule.SetHisParam(paramId, value, false);

            Messager?.Success("保存成功!");
            value = null;
        }
        catch (Exception ex)
        {
            Messager?.Warning(ex.Message);
        }
        finally
        {
            Loading?.Hide();
        }
    }

    /// <summary>
    /// 打印本月排班
    /// </summary>
    /// <param name="obj"></param>
    private void PrintSchedule(object obj)
    {
        // Fewer than two rows means even the header rows are missing.
        if (DeptScheduleDatas == null || DeptScheduleDatas.Count < 2) return;

        int monthDays = DateTimeUtil.GetMonthDays(ScheduleMonth);
        DataTable datas = new DataTable();
        // Day0 holds the Type label and Day1 to DayN hold the days, so N+1 columns in all.
        for (int k = 0; k <= monthDays; k++)
        {
            datas.Columns.Add($"Day{k}", typeof(string));
        }
        for (int k = 0; k < DeptScheduleDatas.Count; k++)
        {
            var item = (IDictionary<string, dynamic>)DeptScheduleDatas[k];
            DataRow row = datas.NewRow();
            for (int j = 1; j <= monthDays; j++)
            {
                // Prints the computed DayInfo text rather than the raw Day value, with null shown
                // as "".
                row[$"Day{j}"] = item[$"DayInfo{j}"] ?? "";
            }
            row["Day0"] = item["Type"] ?? "";
            datas.Rows.Add(row);
        }

        // The department name is looked up by the current DeptCode, and the day flags are passed
        // as "1" or "0".
        var parameter = new Dictionary<string, object>
        {
            { "Department", DepartmentDatas[DeptCode]?.ToString() ?? "" },
            { "ScheduleMonth", ScheduleMonth.ToString("yyyy年MM月") },
            { "HaveDay29", HaveDay29 ? "1" : "0" },
            { "HaveDay30", HaveDay30 ? "1" : "0" },
            { "HaveDay31", HaveDay31 ? "1" : "0" },
            { "Data", datas }
        };
        ReportHelper.Print("report/his/base/printschedule.fr3", parameter, false);
    }
    #endregion

    //带参数  Excel表格导出
    public void OnCommandExport(object obj)
    {
        // Exports the grid as it is shown, under the title "科室医生出诊安排".
        ExcelExport.ExportExcel(Fragment, DeptSchedule, "科室医生出诊安排", true);
    }
}
}
