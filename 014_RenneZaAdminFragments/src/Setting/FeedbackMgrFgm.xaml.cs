/*
 * Lists uploaded client feedback logs, filtered by a date range, a hospital code and a key. The
 * fragment constructor loads the layout and then calls Init, which sets the status labels and
 * starts the first load. The search command reloads the list using whatever filter values are
 * current. Each returned log path gets the configured update root as a prefix, and the list is
 * sorted newest first. Clicking a hyperlink opens its target with the system handler.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model;
using RenneZa.Common.Command;
using RenneZa.His.Models.Db;
using RenneZa.Api.V2.His.Api;
using System.Windows;

namespace RenneZa.Admin.Fragments.Setting
{
    public class FeedbackMgrFgmVM : ModalViewModel
    {
        public FeedbackMgrFgmVM()
        {
            // The zero Add calls change nothing, so Begin is exactly one month before now: 10:15
            // on the 20th gives 10:15 on the 20th of the previous month.
            Begin = DateTime.Now.AddMonths(-1).AddHours(0).AddMinutes(0).AddSeconds(0);
            // End is now plus 23:59:59, not the end of today; starting at 10:15 it becomes
            // 10:14:59 the next day.
            End = DateTime.Now.AddHours(23).AddMinutes(59).AddSeconds(59);
            SearchCommand = new ActionCommand(OnSearchCommand, 500);
        }
        public System.Windows.Input.ICommand SearchCommand { get { return (System.Windows.Input.ICommand)GetValue(); } set { SetValue(value); } }

        public DateTime? Begin { get { return (DateTime?)GetValue(); } set { SetValue(value); } }
        public DateTime? End { get { return (DateTime?)GetValue(); } set { SetValue(value); } }
        public List<GyClientLogUpload> FeedbackList { get { return (List<GyClientLogUpload>)GetValue(); } set { SetValue(value); } }

        public string SelectedHospcode { get { return GetString(); } set { SetValue(value); } }

        public Dictionary<object, Object> StatusMap { get { return (Dictionary<object, Object>)GetValue(); } set { SetValue(value); } }

        public string Key { get { return GetString(); } set { SetValue(value); } }

        public void Init()
        {
            try
            {
                StatusMap = new Dictionary<object, object>{ { "-1", "不通过" }, { "0", "待审核" }, { "1", "通过" } };
                // LoadData is async void, so this call returns at its first await. Its errors are
                // caught inside LoadData, not by this catch block.
                LoadData();
            }
            catch (Exception e)
            {
                ShowErrorMsg("刷新列表，请求数据失败:" + e.Message);
            }
            finally
            {
                // This runs before the request started by LoadData has finished.
                WaitMessage = null;
            }
        }

        private async void LoadData()
        {
            try
            {
                var root = AppConfig.Config.UpdateUrl;
                var re = await GyClientLogUploadApi.List(new Dictionary<string, object> { { "Begin", Begin }, { "End", End }, { "SelectedHospcode", SelectedHospcode }, { "Key", Key } });
                re?.ForEach(f =>
                {
                    // The root is joined to the path as it stands, with no separator added: a root
                    // of R/ and a path of a.log give R/a.log.
                    f.LogFilePath = root + f.LogFilePath;
                });
                // A null result gives an empty list; otherwise a new list is built, ordered by
                // CreateTime from newest to oldest.
                FeedbackList = re == null ? new List<GyClientLogUpload>() : new List<GyClientLogUpload>(re.OrderByDescending(f => f.CreateTime));
            }
            catch (Exception e)
            {
                ShowErrorMsg("项目列表，请求数据失败:" + e.Message);
            }
        }

        private void OnSearchCommand(object obj)
        {
            LoadData();
        }
    }

    /// <summary>
    /// FeedbackMgrFgm.xaml 的交互逻辑
    /// </summary>
    public partial class FeedbackMgrFgm : FragmentModal
    {
        public FeedbackMgrFgm() : base()
        {
            InitializeComponent();
            Model.Init();
        }
        private void OnHyperlinkClick(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                System.Windows.Documents.Hyperlink link = e.Source as System.Windows.Documents.Hyperlink;
                if (link != null)
                {
                    // The Process that Start returns is disposed straight away. A failure here,
                    // including a null NavigateUri, is shown in a message box.
                    using (Process.Start(link.NavigateUri.ToString())) { }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "打开链接失败");
            }
        }
    }
}
