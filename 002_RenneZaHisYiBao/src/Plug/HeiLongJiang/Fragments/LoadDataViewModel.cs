#pragma warning disable 1591

namespace RenneZa.His.YiBao.Plug.HeiLongJiang.Fragments
{
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Documents;
    using System.Windows.Ink;
    using System.Windows.Input;
    using System.Threading.Tasks;
    using RenneZa.Common;
    using RenneZa.Common.Fragments;
    using RenneZa.Common.Command;
    using RenneZa.Controls;
    using RenneZa.Api.V2;
    using RenneZa.His.Common;
    using Renneza.Service.Client;
    using BribeFen;

    public partial class LoadDataViewModel : ListViewModel<object>
    {
        private DateTime? PAN_DIAN_DATE;
        private RaldaVioMgrPanelVM mgrPanelVm;

        public RaldaVioMgrPanelVM MgrPanelVm
        {
            get { return mgrPanelVm; }
            set { mgrPanelVm = value; }
        }

        public LoadDataViewModel()
        {
            // An empty or unparsable parameter leaves PAN_DIAN_DATE null, so Begin starts empty
            // and no start date is sent.
            var sp_pari_date = HisModule.HisParam(-1, HisSysParam.SUPER_SYS_PA_1);
            DateTime pari_date;
            if (!string.IsNullOrEmpty(sp_pari_date) && DateTime.TryParse(sp_pari_date, out pari_date))
            {
                PAN_DIAN_DATE = pari_date;
            }

            Begin = PAN_DIAN_DATE;
            // The keys are the values sent as "state"; the empty key stands for all records, "0"
            // for pending upload and "1" for uploaded.
            UploadStatusMap = new Dictionary<object, object>()
            {
                { "", "全部" },
                { "0", "待上传" },
                { "1", "上传成功" }
            };
            // Starts on the "all" entry, so the first query is not filtered by upload state.
            UploadStatus = "";
            // Sent as "rows", so each query asks for at most 200 records.
            PageSize = 200;
        }

        public DateTime? Begin
        {
            get { return (DateTime?)GetValue("开始时间"); }
            set { SetValue(value, "开始时间"); }
        }

        public DateTime? End
        {
            get { return (DateTime?)GetValue("结束时间"); }
            set { SetValue(value, "结束时间"); }
        }

        public string Key
        {
            get { return GetString("key"); }
            set { SetValue(value, "key"); }
        }

        public Dictionary<object, object> UploadStatusMap
        {
            get { return (Dictionary<object, object>)GetValue("上传状态集合"); }
            set { SetValue(value, "上传状态集合"); }
        }

        public string UploadStatus
        {
            get { return GetString("上传状态"); }
            set { SetValue(value, "上传状态"); }
        }

        public List<dynamic> RecList
        {
            get { return (List<dynamic>)GetValue("记录集"); }
            set { SetValue(value, "记录集"); }
        }

        public dynamic SelectedRec
        {
            get { return GetValue("选择记录"); }
            set { SetValue(value, "选择记录"); }
        }

        public ICommand SearchCommand
        {
            get { return new ActionCommand(OnSearch, 500); }
        }

        public ICommand UploadCommand
        {
            get { return new ActionCommand(OnUpload, 500); }
        }

        public ICommand CommandPage
        {
            get { return new ActionCommand(OnPageChanged, 500); }
        }

        public ICommand CancelCommand
        {
            get { return new ActionCommand(OnCancel, 500); }
        }

#if false // another version: the stock-check list through a task framework (TaskMgr.CreateIYbTask, HeiLongJiangConst, HospConnectDto, ShowEx, IsBusy) that stands nowhere; LoadDataViewModel.Load holds the program's Load and UploadPD, and the handlers below route to them
        private async Task LoadData(int index)
        {
            IsBusy = true;
            try
            {
                var param = new Dictionary<string, object>();
                // The index is zero-based while the service counts pages from one, so index 0 asks
                // for page 1.
                param["page"] = index + 1;
                param["rows"] = PageSize;
                // Only the date part is sent, so any time of day in Begin or End is dropped.
                if (ValueUtils.IsNotNull(Begin))
                {
                    DateTime begin_date;
                    if(DateTime.TryParse(Begin.ToString(), out begin_date))
                    {
                        param["start_date"] = begin_date.Date.ToString("yyy-MM-dd");
                    }
                }

                if (ValueUtils.IsNotNull(End))
                {
                    DateTime end_date;
                    if (DateTime.TryParse(End.ToString(), out end_date))
                    {
                        param["end_date"] = end_date.Date.ToString("yyy-MM-dd");
                    }
                }

                // The keyword goes to key1 for all or pending records and to key2 for uploaded
                // ones. Any other state sends no keyword.
                if ((UploadStatus == "" || UploadStatus == "0"))
                    param["key1"] = Key;
                else if (UploadStatus == "1")
                    param["key2"] = Key;
                param["insu_code"] = HeiLongJiangConst.HLJ_INSUID;
                param["state"] = UploadStatus;

                // The query travels in the "QUERY" entry of step 1. Run is called without
                // awaiting.
                var task = TaskMgr.CreateIYbTask(HeiLongJiangConst.YLYW_3501, HeiLongJiangConst.YB_ID_3501, MgrPanelVm);
                var step = task.GetStep(1);
                var input = step.StepInfo;
                input["QUERY"] = param;
                var result = task.Run();
                if (result.Response != null)
                {
                    var response = result.Response;
                    var rec_list = new List<dynamic>();
                    // Rows are replaced rather than appended, so a response without data leaves
                    // the list empty.
                    if (response["data"])
                    {
                        int record_num = (int)response["data"].records.Count;
                        for (var i = 0; i < record_num; i++)
                        {
                            dynamic rec = response["data"].records[i];
                            rec_list.Add(rec);
                        }
                    }
                    RecList = rec_list;
                    // TotalCount comes from the same response as the rows, so the pager stays in
                    // step with the page shown.
                    TotalCount = (int)response["data"].total;
                }
            }
            catch (Exception ex)
            {
                // The error is shown together with the hospital's connection details held in the
                // "hospconnect" value.
                this.ShowEx(RenneZa.Controls.MessageBox.ShowErrorHandle, ex, (HospConnectDto)GetValue("hospconnect"));
            }
            finally
            {
                // Clearing IsBusy in finally releases the screen even when the task throws.
                IsBusy = false;
            }
        }
#endif

#if false // another version: the stock-check list through a task framework (TaskMgr.CreateIYbTask, HeiLongJiangConst, HospConnectDto, ShowEx, IsBusy) that stands nowhere; LoadDataViewModel.Load holds the program's Load and UploadPD, and the handlers below route to them
        private async Task LoadTracingCode(dynamic rec)
        {
            IsBusy = true;
            try
            {
                var task = TaskMgr.CreateIYbTask(HeiLongJiangConst.YLYW_3502, HeiLongJiangConst.YB_ID_3502, MgrPanelVm);
                var step = task.GetStep(1);
                var input = step.StepInfo;
                // The whole selected record is passed as the query input, and the result is not
                // read.
                input["QUERY"] = rec;
                var result = task.Run();
            }
            catch (Exception ex)
            {
                this.ShowEx(RenneZa.Controls.MessageBox.ShowErrorHandle, ex, (HospConnectDto)GetValue("hospconnect"));
            }
            finally
            {
                IsBusy = false;
            }
        }
#endif

#if false // another version: the stock-check list through a task framework (TaskMgr.CreateIYbTask, HeiLongJiangConst, HospConnectDto, ShowEx, IsBusy) that stands nowhere; LoadDataViewModel.Load holds the program's Load and UploadPD, and the handlers below route to them
        private async void OnSearch(object param)
        {
            try
            {
                Dictionary<string, object> qydyxx = new Dictionary<string, object>()
                {
                    { "insu_code", HeiLongJiangConst.HLJ_INSUID },
                    { "skmk_code", "3501" },
                };
                // A null result means this insurance type has no drug catalogue, and the user is
                // told to download one first.
                var hlj_medinsu = await GetMedinsuInfo(qydyxx);
                if (hlj_medinsu == null)
                {
                    System.Windows.MessageBox.Show("该险种无药品目录，请先下载药品目录", "提示");
                    return;
                }

                await LoadData(0);
            }
            catch (Exception ex)
            {
                this.ShowEx(RenneZa.Controls.MessageBox.ShowErrorHandle, ex, (HospConnectDto)GetValue("hospconnect"));
            }
        }
#endif

#if false // another version: the stock-check list through a task framework (TaskMgr.CreateIYbTask, HeiLongJiangConst, HospConnectDto, ShowEx, IsBusy) that stands nowhere; LoadDataViewModel.Load holds the program's Load and UploadPD, and the handlers below route to them
        private async void OnUpload(object param)
        {
            try
            {
                // Upload and cancel both need a selected record before anything is queried.
                if (SelectedRec == null)
                {
                    System.Windows.MessageBox.Show("请选择上传药品库项目", "提示");
                    return;
                }

                await LoadData(1);
            }
            catch (Exception ex)
            {
                this.ShowEx(RenneZa.Controls.MessageBox.ShowErrorHandle, ex, (HospConnectDto)GetValue("hospconnect"));
            }
        }
#endif

#if false // another version: the stock-check list through a task framework (TaskMgr.CreateIYbTask, HeiLongJiangConst, HospConnectDto, ShowEx, IsBusy) that stands nowhere; LoadDataViewModel.Load holds the program's Load and UploadPD, and the handlers below route to them
        private async void OnPageChanged(object param)
        {
            // There is no try block here because LoadData catches and shows its own errors.
            await LoadData(CurrPageIndex);
        }
#endif

#if false // another version: the stock-check list through a task framework (TaskMgr.CreateIYbTask, HeiLongJiangConst, HospConnectDto, ShowEx, IsBusy) that stands nowhere; LoadDataViewModel.Load holds the program's Load and UploadPD, and the handlers below route to them
        private async void OnCancel(object param)
        {
            try
            {
                if (SelectedRec == null)
                {
                    System.Windows.MessageBox.Show("请选择取消的药品库项目", "提示");
                    return;
                }

                await LoadData(1);
            }
            catch (Exception ex)
            {
                this.ShowEx(RenneZa.Controls.MessageBox.ShowErrorHandle, ex, (HospConnectDto)GetValue("hospconnect"));
            }
        }
#endif

        /// <summary>
        /// 查询: loads the first page of stock-check records (Load).
        /// </summary>
        private async void OnSearch(object param)
        {
            await Load(0);
        }

        /// <summary>
        /// 上传: uploads the listed records that are not yet uploaded (RefreshData).
        /// </summary>
        private void OnUpload(object param)
        {
            if (RecList == null || RecList.Count == 0)
            {
                ShowErrorMsg("请先查询盘点信息");
                return;
            }
            RefreshData();
        }

        private async void OnPageChanged(object param)
        {
            await Load(param is int index ? index : 0);
        }

        /// <summary>
        /// 取消: loads the selected record's tracing codes again (UploadPD), dropping the checks.
        /// </summary>
        private async void OnCancel(object param)
        {
            if (SelectedRec == null)
            {
                ShowErrorMsg("请选择取消的药品库项目");
                return;
            }
            await UploadPD(SelectedRec);
        }
    }
}
