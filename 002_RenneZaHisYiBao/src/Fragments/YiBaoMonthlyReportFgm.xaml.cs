/*
 * Drives a monthly medical report screen through a view model and its code-behind fragment. When
 * the fragment loads, Init fills the YBType map from the hospital's dictionary and selects its
 * first entry. Selecting that entry fills the InsureType map through YbChange, and Init then
 * defaults the range to the whole previous month. Search builds a query, asks the service for the
 * chosen YBType and passes the result to the fragment, which rebuilds the grid. Export writes that
 * grid to Excel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using RenneZa.Api.V2.His.Api;
using RenneZa.Common.Command;
using RenneZa.Common.Fragments;
using RenneZa.Controls.Excel;
using RenneZa.His.Common;
using RenneZa.His.YiBao.Model;
using RenneZa.His.YiBao.Service;

namespace RenneZa.His.YiBao.Fragments;

/// <summary>
/// Fragment is the back-reference set by the fragment's constructor; search calls it without a null
/// check, so it must be set first.
/// </summary>
public class YiBaoMonthlyReportFgmVM : ModalViewModel
{
    public YiBaoMonthlyReportFgm Fragment { get; set; }

    public DateTime? Begin
    {
        get => GetValue(nameof(Begin)) as DateTime?;
        set => SetValue(value, nameof(Begin));
    }

    public DateTime? End
    {
        get => GetValue(nameof(End)) as DateTime?;
        set => SetValue(value, nameof(End));
    }

    public Dictionary<object, object> YBTypeMap
    {
        get => GetValue(nameof(YBTypeMap)) as Dictionary<object, object>;
        set => SetValue(value, nameof(YBTypeMap));
    }

    public string YBType
    {
        get => GetString(nameof(YBType));
        // Only a non-blank value reloads InsureTypeMap and resets InsureType; a blank value keeps
        // the previous map.
        set
        {
            SetValue(value, nameof(YBType));
            if (!string.IsNullOrWhiteSpace(value))
            {
                YbChange(value);
            }
        }
    }

    public Dictionary<object, object> InsureTypeMap
    {
        get => GetValue(nameof(InsureTypeMap)) as Dictionary<object, object>;
        set => SetValue(value, nameof(InsureTypeMap));
    }

    public string InsureType
    {
        get => GetString(nameof(InsureType));
        set => SetValue(value, nameof(InsureType));
    }

    public ICommand SearchCommand
    {
        get => GetValue(nameof(SearchCommand)) as ICommand;
        set => SetValue(value, nameof(SearchCommand));
    }

    public ICommand ExportCommand
    {
        get => GetValue(nameof(ExportCommand)) as ICommand;
        set => SetValue(value, nameof(ExportCommand));
    }

    public YiBaoMonthlyReportFgmVM()
    {
        SearchCommand = new ActionCommand(OnSearchCommand, 500L, null);
        ExportCommand = new ActionCommand(OnExportCommand, 500L, null);
    }

    private void OnSearchCommand(object obj)
    {
        try
        {
            // Dates go out as eight-digit year-month-day strings; an unset Begin or End is sent as
            // null.
            var queryData = new Dictionary<string, object>
            {
                ["Begin"] = Begin?.ToString("yyyyMMdd"),
                ["End"] = End?.ToString("yyyyMMdd"),
                ["InsureType"] = InsureType
            };

            // int.Parse throws on a blank or non-numeric YBType; the catch shows that message as
            // an alert.
            var reslt = YBService.New(int.Parse(YBType), true).Interface.GetMonthlyReport(queryData);

            Fragment.ShowToDataGrid(reslt);
        }
        catch (Exception ex)
        {
            WdWinUtils.Alert(ex.Message, "提示");
        }
    }

    public async void OnExportCommand(object obj)
    {
        try
        {
            Loading?.Show("正在导出，请稍后");
            await Task.Delay(500);

            // The workbook name ends with the label that InsureTypeMap holds for the selected
            // InsureType; a missing key throws and is alerted.
            Fragment?.ExportExcel(Fragment?.dgInfo, $"医疗月报@{InsureTypeMap[InsureType]}", false);
        }
        catch (Exception ex)
        {
            WdWinUtils.Alert(ex.Message, "提示");
        }
        finally
        {
            // Runs on success and on failure, so the indicator is always hidden.
            Loading?.Hide();
        }
    }

    public async void Init()
    {
        try
        {
        var dict = await YbDictSubApi.GetUseMap(Common.His.his.HospitalCode);
        // With no enabled entries the method alerts and returns, leaving both maps and both dates
        // unset.
        if (dict == null || dict.Count == 0)
        {
            WdWinUtils.Alert("当前未开放其他险种接口，请联系相关负责人", "提示");
            return;
        }

        var data = new Dictionary<object, object>();
        foreach (var kv in dict)
        {
            data[kv.Key] = kv.Value;
        }
        YBTypeMap = data;
        // This assignment runs YbChange, so InsureTypeMap is filled before the dates are set.
        YBType = data.First().Key.ToString();

        // Any day in March gives Begin as 1 February and End as February's last day, 28 or 29; in
        // January, AddMonths rolls back to December of the previous year.
        var se = DateTime.Now.AddMonths(-1);
        Begin = new DateTime(se.Year, se.Month, 1);
        var lastDay = DateTime.DaysInMonth(se.Year, se.Month);
        End = new DateTime(se.Year, se.Month, lastDay);
        }
        catch (Exception ex)
        {
            WdWinUtils.Alert(ex.Message, "提示");
        }
    }

    private void YbChange(string ybType)
    {
        // Reads the "insuranceInfoType" code dictionary for the parsed YBType and copies it into
        // an object-keyed map for binding.
        var ins = YBService.NewStatic(int.Parse(ybType)).GetDictByCode("insuranceInfoType");
        var data = new Dictionary<object, object>();
        foreach (var kv in ins)
        {
            data[kv.Key] = kv.Value;
        }
        InsureTypeMap = data;
        InsureType = InsureTypeMap?.First().Key.ToString();
    }
}

public partial class YiBaoMonthlyReportFgm
{
    public YiBaoMonthlyReportFgm()
    {
        InitializeComponent();
        // Lets the view model call ShowToDataGrid and ExportExcel on this fragment.
        Model.Fragment = this;
    }

    protected override void OnFragmentLoaded(object sender, RoutedEventArgs e)
    {
        base.OnFragmentLoaded(sender, e);

        // Init runs on every load event, so each load resets the selection and the date range.
        Model.Init();
    }

    public void ShowToDataGrid(YBUniversalQueryResult reslt)
    {
        // Columns are cleared so repeated searches don't pile up; each ShowFields key becomes a
        // binding path and its value the column header.
        dgInfo.Columns.Clear();
        dgInfo.ItemsSource = (System.Collections.IEnumerable)reslt.DataList;
        foreach (var item in reslt.ShowFields)
        {
            dgInfo.Columns.Add(new DataGridTextColumn { Header = item.Value, Binding = new System.Windows.Data.Binding(item.Key) });
        }
    }
}
