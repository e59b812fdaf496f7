/*
 * Shows a paged list of a user's operation history between two dates, fetched from the service on
 * each refresh. The view calls InitData once it has loaded. A refresh command then passes a page
 * index to LoadLogDatas. That method sends the page size, page index, both date bounds as
 * timestamps and UserId, then stores the total record count and the returned rows on the model.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using RenneZa.Common.Controls;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using Renneza.Service.Client;

namespace RenneZa.Admin.Fragments
{
    /// <summary>
    ///  UserLoginLogFragment.xaml
    /// </summary>
    public partial class UserLoginLogFragment : FragmentList
    {
        public UserLoginLogFragment() : base()
        {
            InitializeComponent();
        }

        protected override void OnFragmentLoaded(object sender, RoutedEventArgs e)
        {
            base.OnFragmentLoaded(sender, e);
            // Runs after the base load handling.
            Model.InitData();
        }
    }

    public class UserLoginLogModel : ListViewModel<ExpandoObject>
    {
        public List<object> UserLoginLogDatas { get => (List<object>)GetValue(); set => SetValue(value); }
        public string UserParams { get => GetString(); set => SetValue(value); }
        public string UserId { get => GetString(); set => SetValue(value); }

        public DateTime? Begin { get => (DateTime?)GetValue(); set => SetValue(value); }
        public DateTime? End { get => (DateTime?)GetValue(); set => SetValue(value); }

        public UserLoginLogModel()
        {
            // Midnight six days ago. With End at 23:59:59 today, the default range covers seven
            // calendar days, e.g. Wednesday 15:00 gives last Thursday 00:00 to Wednesday 23:59:59.
            Begin = DateTime.Now.AddDays(-6).Date.AddHours(0).AddMinutes(0).AddSeconds(0);
            End = DateTime.Now.Date.AddHours(23).AddMinutes(59).AddSeconds(59);
        }

        internal void InitData()
        {
            // Copied from the shared hospital object; the request below does not send it.
            UserParams = His.Common.His.his.HospitalCode;
        }

        public override void OnCommandRefresh(object parameter)
        {
            base.OnCommandRefresh(parameter);
            LoadLogDatas(parameter);
        }

        internal async void LoadLogDatas(object pageIndex)
        {
            try
            {
                // If either bound is cleared, it returns without a request and leaves the old rows
                // and totals in place.
                if (Begin == null || End == null) return;
                // Anything that is not a boxed int, including null, falls back to page 0.
                PageIndex = (pageIndex as int?) ?? 0;
                var response = await ServiceRequestV2
                    .Get("OperationHistoryQueryByUserId")
                    .Arg("pageSize", PageSize)
                    .Arg("pageIndex", PageIndex)
                    .Arg("startTime", DateTimeUtil.DateTimeToLongTimeStamp(Begin))
                    .Arg("endTime", DateTimeUtil.DateTimeToLongTimeStamp(End))
                    .Arg("userId", UserId)
                    .RequestAsync();
                // Counted from the "operationHistoryList" part of the response.
                PageTotal = response.TotalRecord("operationHistoryList");
                UserLoginLogDatas = response.Dynamics();
            }
            catch (Exception ex)
            {
                // The method is async void, so errors are caught here; if Messager is null they
                // are dropped silently.
                Messager?.Warning(ex.Message);
            }
        }
    }
}
