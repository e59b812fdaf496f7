/*
 * View model for a reservation query dialog. It holds filter values, lookup maps for dropdowns, a
 * paged result list and the selected row, and it exposes search, visit, print and cancel commands.
 * The constructor only sets the date range and commands, so Init must run to fill the maps and
 * load the first page. LoadData sends every filter plus the hospital code to
 * GyReservationApi.List. The cancel and visit handlers call LoadData with the current PageIndex
 * after they succeed, so the grid refreshes. Each handler catches its own exceptions and shows
 * them as a message instead of rethrowing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using RenneZa.Common.Command;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using static RenneZa.His.Common.Helper.ReportHelper;
using RenneZa.His.Common.HisCache;
using RenneZa.His.Models.Db;
using Renneza.Service.Client.Data;
using RenneZa.His.Common.Api;

namespace RenneZa.His.Common.Fragments.YuYue
{
    public class YuYueQueryFragmentVM : ModalViewModel
    {
        YuYueQueryFragment fragment;
        public YuYueQueryFragmentVM()
        { 
            this.Title = "预约就诊查询";
            // Formatting to yyyy-MM-dd and parsing back drops the time of day, so Begin is
            // midnight today and End is midnight six days later.
            this.Begin = DateTime.Parse(DateTime.Now.ToString("yyyy-MM-dd"));
            this.End = DateTime.Parse(DateTime.Now.AddDays(6).ToString("yyyy-MM-dd"));
            this.SearchCommand = new ActionCommand(OnSearchCommand,500);
            this.CallCommand = new ActionCommand(OnCallCommand, 500);
            this.PrintCommand = new ActionCommand(OnPrintCommand, 500);
            this.CancelCommand = new ActionCommand(OnCancelCommand, 500);
        }
        public DateTime? Begin
        {
            get => GetValue<DateTime?>();
            set => SetValue(value);
        }
        public DateTime? End
        {
            get => GetValue<DateTime?>();
            set => SetValue(value);
        }
        public ICommand SearchCommand { get=>GetValue< ICommand>();set=> SetValue(value); }

        public Dictionary<object ,object > TypeMap { get => GetValue<Dictionary<object, object>>(); set => SetValue(value); }
        public string Type { get => GetString(); set => SetValue(value); }

        public long? KeShiId { get => GetValue< long?>(); set => SetValue(value); }
        public long? DoctorId { get => GetValue<long?>() ; set => SetValue(value); }
        public Dictionary<object, object> FuZhenMap { get => GetValue<Dictionary<object, object>>(); set => SetValue(value); }
        public string FuZhen { get => GetString(); set => SetValue(value); }

        /// <summary>
        /// Keyed by bool rather than string, so it can label a boolean value; FuZhenMap supplies
        /// the "0"/"1" string filter that is actually sent to the API.
        /// </summary>
        public Dictionary<object, object> FuZhenBoolMap { get => GetValue<Dictionary<object,object>>(); set => SetValue(value); }

        public Dictionary<object, object> StatusMap { get => GetValue<Dictionary<object, object>>(); set => SetValue(value); }

        public Dictionary<object, object> SexMap { get => GetValue<Dictionary<object, object>>(); set => SetValue(value); }

        public string Status { get => GetString() ; set => SetValue(value); }

        public string Key { get => GetString(); set=>SetValue(value); }
        
        public List<GyReservation> YuYueList { get => GetValue<List< GyReservation>>()  ; set => SetValue(value); }
        /// <summary>
        /// The selected row; the cancel and visit handlers act on it and stop with a message when
        /// it is null.
        /// </summary>
        public GyReservation YuYue { get => GetValue<GyReservation>(); set => SetValue(value); }

        /// <summary>
        /// Zero-based, since Init starts at 0; it changes only after a load succeeds, so a failed
        /// request keeps the previous page number.
        /// </summary>
        public int PageIndex { get => GetInt() ; set => SetValue(value); }
        /// <summary>
        /// Holds data.Total, which the success message reports as a record count, not a page count.
        /// </summary>
        public int PageTotal { get=>GetInt() ; set => SetValue(value); }
        public int PageSize { get=>GetInt() ; set => SetValue(value); }
        public ICommand CallCommand { get=>GetValue<ICommand>() ; set => SetValue(value); }
        public ICommand PrintCommand { get => GetValue<ICommand>(); set => SetValue(value); }
        public ICommand CancelCommand { get=>GetValue<ICommand>() ; set => SetValue(value) ; }

        public YuYueQueryFragment Fragment { get => fragment; set => fragment = value; }

        public void Init()
        {
            try
            {
                // Keys are the dictionary entry Ids; a duplicate Id would make ToDictionary throw,
                // which is reported as an init failure and leaves the later maps unset.
                this.SexMap = HisLocalCacheUtil.LoadBaseDict("P1_SEX").ToDictionary(k => (object)k.Id, v => (object)v.Name);
                this.TypeMap = new Dictionary<object, object>
                {
                    {"","全部" },
                    {"0","普通" },
                    {"1","专家" },
                    {"2","急诊" },
                };
                // An empty string selects the "全部" (all) entry of each string-keyed map; LoadData
                // sends these values unchanged.
                this.Type = "";
                this.FuZhenMap = new Dictionary<object, object> {
                    {"","全部" },
                    { "0","首诊"},
                    { "1","复诊"}
                };
                this.FuZhenBoolMap = new Dictionary<object, object> {
                    {true,"首诊" },
                    {false,"复诊" }
                };
                this.FuZhen = "";
                this.StatusMap = new Dictionary<object, object>
                {
                    {"","全部" },
                    {"1","已审核" },
                    {"0","待取号" },
                    {"2","已取消" }
                };
                this.Status = "";
                this.PageSize = 10;
                this.PageIndex = 0;
                // LoadData is async void, so Init returns before the query finishes, and query
                // errors are shown by LoadData itself, not by this catch.
                this.LoadData(this.PageIndex);
            }catch(Exception ex)
            {
                this.ShowErrorMsg("初始化失败：" + ex.Message, IconType.Error);
              
            }
        }

        async void LoadData(int index)
        {
            try
            {
                // Every filter is sent even when it is null or empty; the requested page index and
                // PageSize travel as separate arguments.
                var data =  await GyReservationApi.List(new Dictionary<string, object> {
                    {"HospitalCode",His.his.HospitalCode },
                    { "Begin",this.Begin},
                    { "End",this.End },
                    { "Type",this.Type },
                    { "KeShiId",this.KeShiId },
                    { "DoctorId",this.DoctorId },
                    { "FuZhen",this.FuZhen },
                    { "Status",this.Status },
                    { "Key",this.Key }
                }, this.PageSize, index);
                // The three results are assigned together only after the await succeeds, so the
                // list, total and index stay consistent.
                this.PageIndex = index;
                this.PageTotal = data.Total;
                this.YuYueList = data.DataList;
                this.ShowErrorMsg($"共{this.PageTotal}条数据", IconType.Success);
            }
            catch(Exception ex)
            {
                this.ShowErrorMsg("查询失败："+ex.Message, IconType.Error);
            }
        }

        void OnSearchCommand(object obj)
        {
            // Reloads the page last loaded rather than page 0, so a changed filter is applied to
            // the current page number.
            this.LoadData(this.PageIndex);
        }

        async void OnCancelCommand(object obj)
        {
            try
            {
                if(this.YuYue==null)
                {
                    this.ShowErrorMsg("请选择接诊病人预约记录", IconType.Error);
                    return;
                }
                // Only status 0 (labelled 待取号 in StatusMap) can be cancelled; status 1 or 2 is
                // rejected before any prompt.
                if(this.YuYue.Status != 0)
                {
                    this.ShowErrorMsg("当前预约无法取消，已经取号就诊", IconType.Error);
                    return;
                }
                
                // Any answer other than Yes leaves the record untouched and makes no API call.
                if (WdWinUtils.AskYesNo($"确定删除 {this.YuYue.PatientName} 在 {this.YuYue.ReservationDate} 发起的预约就诊吗？", "温馨提示") != System.Windows.MessageBoxResult.Yes)
                {
                    return;
                }
                await GyReservationApi.Cancel(this.YuYue.Id);
                WdWinUtils.Alert("预约成功取消");
                // The refresh is not awaited; its errors are reported inside LoadData.
                this.LoadData(this.PageIndex);
                   
               
            }catch(Exception ex)
            {
                this.ShowErrorMsg("操作失败:"+ex.Message , IconType.Error);
            }
        }

        async void OnPrintCommand(object obj)
        {
            try
            {
                // The command parameter string "1" sets the third PrintAsync argument to true; any
                // other parameter, including null, passes false. FuZhen and Key are not sent to
                // the template.
                await PrintAsync(Templates.Yuyue, new Dictionary<string, object>
                            {
                                { "Begin", Begin },
                                { "End", End },
                                { "HospitalName", His.his.HospitalName },
                                { "HospitalCode", His.his.HospitalCode },
                                { "Type", Type },
                                { "KeShiId", KeShiId },
                                { "DoctorId", DoctorId },
                                { "Status", Status  },
                            }, "1".Equals(obj));
            }catch(Exception ex)
            {
                this.ShowErrorMsg("操作失败" + ex.Message, IconType.Error);
            }
        }

        async void OnCallCommand(object obj)
        {
            try
            {
                if(this.YuYue==null)
                {
                    this.ShowErrorMsg("请选择接诊病人预约记录", IconType.Error);
                    return;
                }
                // Short-circuit evaluation means the prompt appears only for status 2 (cancelled);
                // other statuses go straight to the visit dialog.
                if (this.YuYue.Status == 2
                    && WdWinUtils.AskYesNo("当前预约信息已取消，是否强制接诊？", "温馨提示") != System.Windows.MessageBoxResult.Yes)
                {
                    return;
                }

                   // The dialog model receives the current user name and the selected record
                   // before its Init runs.
                   var win = new YuYueCallFragment();
                    win.Model.CallUserName = His.his.UserName;
                    win.Model.YuYueInfo = this.YuYue;
                    win.Model.Init();
                    // A dialog result of false or null aborts without contacting the server.
                    if (new FragmentDialogWindow(win, null).ShowDialog() != true)
                    {
                        return;
                    }
                   // Only the Id and revisit fields are sent. The doctor id is the logged-in
                   // user's UserId as a string, and the date and name are read back from the
                   // dialog model after it closes.
                   await GyReservationApi.ReturnVisit(new GyReservation
                   {
                        Id = this.YuYue.Id,
                        RevisitDoctorId = His.his.UserId.ToString(),
                        RevisitDoctorDate = win.Model.Date,
                        RevisitDoctorName = win.Model.CallUserName
                    });
                   
                   
                    WdWinUtils.Alert("接诊成功");
                    this.LoadData(this.PageIndex);
            }catch(Exception ex)
            {
                this.ShowErrorMsg("操作失败：" + ex.Message, IconType.Error);
             
            }
        }
    }
}
