using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using BribeFen.TDataDriver;
using RenneZa.Common;
using RenneZa.Common.Command;
using RenneZa.Common.Fragments;
using RenneZa.Controls;
using RenneZa.His.Common;
using RenneZa.His.Models;

namespace RenneZa.His.YiBao.Fragments
{
    public partial class YiBaoXiangMuMappingMgrFgmVM : ListViewModel<object>
    {
        private Fragment _fragment;

        private WorkDriverManager _workDriverManager;

        public ICommand AddCommand
        {
            get
            {
                return (ICommand)GetValue("AddCommand");
            }

            set
            {
                SetValue(value, "AddCommand");
            }
        }

        public ICommand SearchCommand
        {
            get
            {
                return (ICommand)GetValue("SearchCommand");
            }

            set
            {
                SetValue(value, "SearchCommand");
            }
        }

        public ICommand UploadCommand
        {
            get
            {
                return (ICommand)GetValue("UploadCommand");
            }

            set
            {
                SetValue(value, "UploadCommand");
            }
        }
        public ICommand QueryUploadCommand
        {
            get
            {
                return (ICommand)GetValue("QueryUploadCommand");
            }

            set
            {
                SetValue(value, "QueryUploadCommand");
            }
        }
        public ICommand DeleteAuditCommand
        {
            get
            {
                return (ICommand)GetValue("DeleteAuditCommand");
            }

            set
            {
                SetValue(value, "DeleteAuditCommand");
            }
        }
        public ICommand DeleteApplyCommand
        {
            get
            {
                return (ICommand)GetValue("DeleteApplyCommand");
            }

            set
            {
                SetValue(value, "DeleteApplyCommand");
            }
        }
        public ICommand SelectAllCommand
        {
            get
            {
                return (ICommand)GetValue("SelectAllCommand");
            }

            set
            {
                SetValue(value, "SelectAllCommand");
            }
        }

        public ICommand CleanCommand
        {
            get
            {
                return (ICommand)GetValue("CleanCommand");
            }

            set
            {
                SetValue(value, "CleanCommand");
            }
        }

        public ICommand PageCommand
        {
            get
            {
                return (ICommand)GetValue("PageCommand");
            }

            set
            {
                SetValue(value, "PageCommand");
            }
        }

        public ICommand AuditErrorCommand
        {
            get
            {
                return (ICommand)GetValue("AuditErrorCommand");
            }

            set
            {
                SetValue(value, "AuditErrorCommand");
            }
        }

        public ICommand RejectErrorCommand
        {
            get
            {
                return (ICommand)GetValue("RejectErrorCommand");
            }

            set
            {
                SetValue(value, "RejectErrorCommand");
            }
        }

        public ICommand DeleteErrorCommand
        {
            get
            {
                return (ICommand)GetValue("DeleteErrorCommand");
            }

            set
            {
                SetValue(value, "DeleteErrorCommand");
            }
        }

        public ICommand ResetErrorCommand
        {
            get
            {
                return (ICommand)GetValue("ResetErrorCommand");
            }

            set
            {
                SetValue(value, "ResetErrorCommand");
            }
        }

        public ICommand ShowErrorCommand
        {
            get
            {
                return (ICommand)GetValue("ShowErrorCommand");
            }

            set
            {
                SetValue(value, "ShowErrorCommand");
            }
        }
        public ICommand ForciblyResetErrorCommand
        {
            get
            {
                return (ICommand)GetValue("ForciblyResetErrorCommand");
            }

            set
            {
                SetValue(value, "ForciblyResetErrorCommand");
            }
        }
        public Dictionary<object, object> YBTypeMap
        {
            get
            {
                return (Dictionary<object, object>)GetValue("YBTypeMap");
            }

            set
            {
                SetValue(value, "YBTypeMap");
            }
        }

        /// <summary>
        /// YBType and YBClass go into both the grid query and every upload, cancel, reject and
        /// close request.
        /// </summary>
        public string YBType
        {
            get
            {
                return GetString("YBType");
            }

            set
            {
                SetValue(value, "YBType");
            }
        }
        
        public DateTime? Begin
        {
            get
            {
                return (DateTime?)GetValue("Begin");
            }

            set
            {
                SetValue(value, "Begin");
            }
        }

        public DateTime? End
        {
            get
            {
                return (DateTime?)GetValue("End");
            }

            set
            {
                SetValue(value, "End");
            }
        }

        public List<object> MuLuMappingList
        {
            get
            {
                return (List<object>)GetValue("MuLuMappingList");
            }

            set
            {
                SetValue(value, "MuLuMappingList");
            }
        }

        public dynamic MuLuMapping
        {
            get
            {
                return GetValue("MuLuMapping");
            }

            set
            {
                SetValue(value, "MuLuMapping");
            }
        }

        public Fragment Fragment
        {
            get
            {
                return _fragment;
            }

            set
            {
                _fragment = value;
            }
        }
        public Dictionary<object, object> StatusMap
        {
            get
            {
                return (Dictionary<object, object>)GetValue("StatusMap");
            }

            set
            {
                SetValue(value, "StatusMap");
            }
        }
        /// <summary>
        /// Keyword is sent only by the query-upload request. Search and paging go through LoadData,
        /// which does not read it.
        /// </summary>
        public string Keyword
        {
            get
            {
                return GetString("Keyword");
            }

            set
            {
                SetValue(value, "Keyword");
            }
        }
        /// <summary>
        /// Status filters only the queries. The action requests do not send it.
        /// </summary>
        public string Status
        {
            get
            {
                return GetString("Status");
            }

            set
            {
                SetValue(value, "Status");
            }
        }

        public Dictionary<object, object> YBClassMap
        {
            get
            {
                return (Dictionary<object, object>)GetValue("YBClassMap");
            }

            set
            {
                SetValue(value, "YBClassMap");
            }
        }

        public string YBClass
        {
            get
            {
                return GetString("YBClass");
            }

            set
            {
                SetValue(value, "YBClass");
            }
        }
        public bool IsShowErrorCommand
        {
            get
            {
                return GetBool("IsShowErrorCommand");
            }

            set
            {
                SetValue(value, "IsShowErrorCommand");
            }
        }

        public ICommand EditCommand
        {
            get
            {
                return (ICommand)GetValue("EditCommand");
            }

            set
            {
                SetValue(value, "EditCommand");
            }
        }

        public WorkDriverManager WorkDriverManager
        {
            get
            {
                return _workDriverManager;
            }

            set
            {
                _workDriverManager = value;
            }
        }

        /// <summary>
        /// Begin keeps the current time of day one month back, while End is now plus 23:59:59. For
        /// example, at 10:00 End becomes 09:59:59 on the next day.
        /// </summary>
        public YiBaoXiangMuMappingMgrFgmVM()
        {

            // 开始时间1个月前
            Begin = DateTime.Now.AddMonths(-1).AddHours(0).AddMinutes(0).AddSeconds(0);
            // 结束时间当前
            End = DateTime.Now.AddHours(23).AddMinutes(59).AddSeconds(59);

            // Upload, query, cancel, close and delete pass 5000 as the second argument. Select-all
            // and clean pass 0, and the rest use the single-argument form.
            SearchCommand = new ActionCommand(OnSearchCommand);
            UploadCommand = new ActionCommand(UpdateMapping, 5000);
#if false // their handlers are written against the transaction-driver framework (below)
            QueryUploadCommand = new ActionCommand(OnQueryUploadCommand, 5000);
#endif
            DeleteAuditCommand = new ActionCommand(DeleteAuditMuLuMapping, 5000);
            DeleteApplyCommand = new ActionCommand(DeleteApplyMuLuMapping, 5000);
#if false
            DeleteErrorCommand = new ActionCommand(OnDeleteErrorCommand, 5000);
#endif
            PageCommand = new ActionCommand(OnPageCommand);
#if false // OnAuditErrorCommand, OnResetErrorCommand and OnForciblyResetErrorCommand exist in no piece; OnRejectErrorCommand is written against the transaction-driver framework
            AuditErrorCommand = new ActionCommand(OnAuditErrorCommand);
            RejectErrorCommand = new ActionCommand(OnRejectErrorCommand);
            ResetErrorCommand = new ActionCommand(OnResetErrorCommand);
            ForciblyResetErrorCommand = new ActionCommand(OnForciblyResetErrorCommand);
#endif
            SelectAllCommand = new ActionCommand(OnSelectAllCommand, 0);
            CleanCommand = new ActionCommand(OnCleanCommand, 0);
            ShowErrorCommand = new ActionCommand(ToggleShowError);
            EditCommand = new ActionCommand(OnEditCommand);
        }

        /// <summary>
        /// Selection is cleared on the old list before reloading. Search is async void, so Init
        /// returns before the new rows arrive.
        /// </summary>
        public async void Init()
        {
            OnCleanCommand(this);
            Search(PageIndex);
        }

#if false // written against a transaction-driver framework the program does not have (driverClient, DriverContext, YBRequestXML, ResponseObject, Sys.MessageBox, YBHealper); the page's commands run Search, UpdateMapping, DeleteAuditMuLuMapping and DeleteApplyMuLuMapping (.9)
        private async void LoadData(int index)
        {
            // A positive index is sent as the page number; 0 (search) and -1 (init) send the
            // current PageIndex instead. FunCode reads PageIndex before the response updates it:
            // "0" when PageIndex is above 1, otherwise "1". For example, LoadData(3) with
            // PageIndex 2 sends page 3 with FunCode "0".
            var requestXML = new YBRequestXML<QueryUploadRequest> { PageNo = index >0 ? (index > 0 ? index : 1) : PageIndex, FunCode = PageIndex > 1 ? "0" : "1" };
            // Begin and End must hold values here, because .Value on a null nullable throws. The
            // constructor sets both, so a null can only arrive through binding.
            requestXML.InputParam.YBUploadStatusBegin = Begin.Value.ToString("yyyy-MM-dd HH:mm:ss");
            requestXML.InputParam.YBUploadStatusEnd = End.Value.ToString("yyyy-MM-dd HH:mm:ss");
            requestXML.InputParam.Param2201.YBType = YBType;
            requestXML.InputParam.Param2201.YBClass = YBClass;
            requestXML.InputParam.Param2201.Status = Status;
            ResponseObject<QueryUploadResponse> responseObject = await driverClient.QueryInfo2201(new DriverContext(), requestXML);
            // Only a positive index takes the server's page number. Search and init keep the local
            // PageIndex even if the server answers with a different page.
            if (index > 0)
            {
                PageIndex = responseObject.CurrentPageNO;
            }
            PageCount = responseObject.TotalPages;
            // The list is replaced as a whole, so Selected flags set on the previous rows do not
            // carry over to the new ones.
            MuLuMappingList = responseObject.info.detail;
        }
#endif

        private void OnSearchCommand(object obj)
        {
            Search(PageIndex);
        }

#if false // written against a transaction-driver framework the program does not have (driverClient, DriverContext, YBRequestXML, ResponseObject, Sys.MessageBox, YBHealper); the page's commands run Search, UpdateMapping, DeleteAuditMuLuMapping and DeleteApplyMuLuMapping (.9)
        /// <summary>
        /// obj is expected to be the selected rows as a List&lt;object&gt;. Any other parameter
        /// leaves detail unset, and the request is still sent.
        /// </summary>
        private async void OnUploadCommand(object obj)
        {
            YBRequestXML<UploadRequest> requestXML = new YBRequestXML<UploadRequest>();
            requestXML.InputParam.YBType = YBType;
            requestXML.InputParam.YBClass = YBClass;
            if (obj is List<object> list)
            {
                requestXML.InputParam.detail = list;
            }
            var info = await driverClient.Info2201(new DriverContext());
            // The flow continues only when the probe's ErrMsg differs from this exact string. When
            // it matches, the method returns and nothing is sent to the agency.
            if (info.ErrMsg != "业务成功")
            {
                Sys.MessageButtons messageButtons1 = new Sys.MessageButtons();
                messageButtons1.Add("是否继续向医保部门发送目录信息登记申请？");
                if (Sys.MessageBox.ShowDialog("提示", messageButtons1) == true)
                {
                    var response = await driverClient.Info2201Check(new DriverContext());
                    // Result is compared through ToString, so a numeric 1 and a string "1" both
                    // match. Any other result skips the second prompt and goes straight to
                    // sending.
                    if (response.Result.ToString() == "1")
                    {
                        Sys.MessageButtons messageButtons = new Sys.MessageButtons();
                        messageButtons.Add(response.person_name);
                        messageButtons.Add(response.person_info);
                        // The dialog title comes from the check response, and its body lists
                        // person_name and person_info. Anything but an explicit yes cancels the
                        // send.
                        if (Sys.MessageBox.ShowDialog(response.Message, messageButtons) != true)
                        {
                            return;
                        }
                    }
                }
                else
                {
                    return;
                }
            }
            else
            {
                return;
            }
            // This overload carries the request and does the actual registration. The
            // parameterless call above only decides whether the prompts run.
            ResponseObject<UploadResponse> responseObject = await driverClient.Info2201(new DriverContext(), requestXML);
            // Only the agency's ErrMsg is shown, passed with 10. The grid is not reloaded after
            // the upload.
            YBHealper.ShowMessage(responseObject.ErrMsg, 10);
        }

        /// <summary>
        /// Unlike LoadData, this request carries Keyword but sets no PageNo or FunCode. The
        /// response is shown only as a message and is never assigned to MuLuMappingList.
        /// </summary>
        private async void OnQueryUploadCommand(object obj)
        {
            YBRequestXML<QueryUploadRequest> requestXML = new YBRequestXML<QueryUploadRequest>();
            requestXML.InputParam.YBUploadStatusBegin =  Begin.Value.ToString("yyyy-MM-dd HH:mm:ss");
            requestXML.InputParam.YBUploadStatusEnd =  End.Value.ToString("yyyy-MM-dd HH:mm:ss");
            requestXML.InputParam.Param2201.Keyword =  Keyword;
            requestXML.InputParam.Param2201.YBType =  YBType;
            requestXML.InputParam.Param2201.YBClass =  YBClass;
            requestXML.InputParam.Param2201.Status = Status;
            var info = await driverClient.Info2201(new DriverContext());
            if (info.ErrMsg != "业务成功")
            {

                Sys.MessageButtons messageButtons1 = new Sys.MessageButtons();
                messageButtons1.Add("是否继续向医保部门发送目录信息查询申请？");
                if (Sys.MessageBox.ShowDialog("提示", messageButtons1) == true)
                {
                    var response = await driverClient.Info2201Check(new DriverContext());
                    if (response.Result.ToString() == "1")
                    {
                        Sys.MessageButtons messageButtons = new Sys.MessageButtons();
                        messageButtons.Add(response.person_name);
                        messageButtons.Add(response.person_info);
                        if (Sys.MessageBox.ShowDialog(response.Message, messageButtons) != true)
                        {
                            return;
                        }
                    }
                }
                else
                {
                    return;
                }
            }
            else
            {
                return;
            }
            // The same QueryInfo2201 call that fills the grid in LoadData, here used only for its
            // ErrMsg.
            ResponseObject<QueryUploadResponse> responseObject = await driverClient.QueryInfo2201(new DriverContext(), requestXML);
            YBHealper.ShowMessage(responseObject.ErrMsg, 10);
        }

        /// <summary>
        /// The warning prompt comes before any request is built, so declining it sends nothing. The
        /// probe-dependent prompts follow, so the user may confirm up to three times.
        /// </summary>
        private async void OnDeleteAuditCommand(object obj)
        {
            var messageButtons = new Sys.MessageButtons();
            // The text states the effect on the audit status. If DeleteAuditRequest's effect
            // changes, keep this message in line with it.
            var message = $"该操作仅会将医保备案、政策文件审批等审核状态调整为【第三方在线审核不通过】，是否继续？";
            messageButtons.Add(message);
            if (Sys.MessageBox.ShowDialog("提示", messageButtons) != true)
                return;
            YBRequestXML<DeleteAuditRequest> requestXML = new YBRequestXML<DeleteAuditRequest>();
            requestXML.InputParam.YBType = YBType;
            requestXML.InputParam.YBClass = YBClass;
            if (obj is List<object> list)
            {
                requestXML.InputParam.detail = list;
            }
            var info = await driverClient.Info2201(new DriverContext());
            if (info.ErrMsg != "业务成功")
            {
                Sys.MessageButtons messageButtons1 = new Sys.MessageButtons();
                messageButtons1.Add("是否继续向医保部门发送目录信息登记取消申请？");
                if (Sys.MessageBox.ShowDialog("提示", messageButtons1) == true)
                {
                    var response = await driverClient.Info2201Check(new DriverContext());
                    if (response.Result.ToString() == "1")
                    {
                        Sys.MessageButtons messageButtons2 = new Sys.MessageButtons();
                        messageButtons2.Add(response.person_name);
                        messageButtons2.Add(response.person_info);
                        if (Sys.MessageBox.ShowDialog(response.Message, messageButtons2) != true)
                        {
                            return;
                        }
                    }
                }
                else
                {
                    return;
                }
            }
            else
            {
                return;
            }
            ResponseObject<DeleteAuditResponse> responseObject = await driverClient.DeleteInfo2201(new DriverContext(), requestXML);
            YBHealper.ShowMessage(responseObject.ErrMsg, 10);
        }

        /// <summary>
        /// Same flow as the audit cancel, including the up-front warning. It only swaps the request
        /// type sent through DeleteInfo2201.
        /// </summary>
        private async void OnDeleteApplyCommand(object obj)
        {
            var messageButtons = new Sys.MessageButtons();
            // The text states what the cancellation marks and revokes. If DeleteApplyRequest's
            // effect changes, keep this message in line with it.
            var message = $"该操作仅会将数据标识为【在线审核已通过】，同时取消医保备案、软件著作信息、EBM支持信息、HIPAA的授权信息，是否继续？";
            messageButtons.Add(message);
            if (Sys.MessageBox.ShowDialog("提示", messageButtons) != true)
                return;
            YBRequestXML<DeleteApplyRequest> requestXML = new YBRequestXML<DeleteApplyRequest>();
            requestXML.InputParam.YBType = YBType;
            requestXML.InputParam.YBClass = YBClass;
            if (obj is List<object> list)
            {
                requestXML.InputParam.detail = list;
            }
            var info = await driverClient.Info2201(new DriverContext());
            if (info.ErrMsg != "业务成功")
            {
                Sys.MessageButtons messageButtons1 = new Sys.MessageButtons();
                messageButtons1.Add("是否继续向医保部门发送目录信息登记取消申请？");
                if (Sys.MessageBox.ShowDialog("提示", messageButtons1) == true)
                {
                    var response = await driverClient.Info2201Check(new DriverContext());
                    if (response.Result.ToString() == "1")
                    {
                        Sys.MessageButtons messageButtons2 = new Sys.MessageButtons();
                        messageButtons2.Add(response.person_name);
                        messageButtons2.Add(response.person_info);
                        if (Sys.MessageBox.ShowDialog(response.Message, messageButtons2) != true)
                        {
                            return;
                        }
                    }
                }
                else
                {
                    return;
                }
            }
            else
            {
                return;
            }
            ResponseObject<DeleteApplyResponse> responseObject = await driverClient.DeleteInfo2201(new DriverContext(), requestXML);
            YBHealper.ShowMessage(responseObject.ErrMsg, 10);
        }

#endif
        /// <summary>
        /// A null list, before the first load, makes this a no-op. Each row must accept
        /// Set("Selected", ...).
        /// </summary>
        private void OnCleanCommand(object obj)
        {
            MuLuMappingList?.ForEach(z => z.Set("Selected", false));
        }

        /// <summary>
        /// Marks every row on the current page only. Rows on other pages are not loaded and stay
        /// untouched.
        /// </summary>
        private void OnSelectAllCommand(object obj)
        {
            MuLuMappingList?.ForEach(z => z.Set("Selected", true));
        }

        /// <summary>
        /// The pager is expected to write PageIndex before invoking this.
        /// </summary>
        private void OnPageCommand(object obj)
        {
            Search(PageIndex);
        }

#if false // written against a transaction-driver framework the program does not have (driverClient, DriverContext, YBRequestXML, ResponseObject, Sys.MessageBox, YBHealper); the page's commands run Search, UpdateMapping, DeleteAuditMuLuMapping and DeleteApplyMuLuMapping (.9)
        /// <summary>
        /// Unlike the two cancel commands, there is no up-front warning. A confirmation appears
        /// only on the branch where the probe's ErrMsg is not the success string.
        /// </summary>
        private async void OnDeleteErrorCommand(object obj)
        {
            YBRequestXML<DeleteErrorRequest> requestXML = new YBRequestXML<DeleteErrorRequest>();
            requestXML.InputParam.YBType = YBType;
            requestXML.InputParam.YBClass = YBClass;
            if (obj is List<object> list)
            {
                requestXML.InputParam.detail = list;
            }
            var info = await driverClient.Info2201(new DriverContext());
            if (info.ErrMsg != "业务成功")
            {
                Sys.MessageButtons messageButtons1 = new Sys.MessageButtons();
                messageButtons1.Add("是否继续向医保部门发送目录信息关闭申请？");
                if (Sys.MessageBox.ShowDialog("提示", messageButtons1) == true)
                {
                    var response = await driverClient.Info2201Check(new DriverContext());
                    if (response.Result.ToString() == "1")
                    {
                        Sys.MessageButtons messageButtons = new Sys.MessageButtons();
                        messageButtons.Add(response.person_name);
                        messageButtons.Add(response.person_info);
                        if (Sys.MessageBox.ShowDialog(response.Message, messageButtons) != true)
                        {
                            return;
                        }
                    }
                }
                else
                {
                    return;
                }
            }
            else
            {
                return;
            }
            ResponseObject<DeleteErrorResponse> responseObject = await driverClient.DeleteInfo2201(new DriverContext(), requestXML);
            YBHealper.ShowMessage(responseObject.ErrMsg, 10);
        }

        /// <summary>
        /// Reject reuses DeleteInfo2201 with a RejectErrorRequest. Its prompt sequence matches the
        /// close command's, with no up-front warning.
        /// </summary>
        private async void OnRejectErrorCommand(object obj)
        {
            YBRequestXML<RejectErrorRequest> requestXML = new YBRequestXML<RejectErrorRequest>();
            requestXML.InputParam.YBType = YBType;
            requestXML.InputParam.YBClass = YBClass;
            if (obj is List<object> list)
            {
                requestXML.InputParam.detail = list;
            }
            var info = await driverClient.Info2201(new DriverContext());
            if (info.ErrMsg != "业务成功")
            {
                Sys.MessageButtons messageButtons1 = new Sys.MessageButtons();
                messageButtons1.Add("是否继续向医保部门发送目录信息拒绝申请？");
                if (Sys.MessageBox.ShowDialog("提示", messageButtons1) == true)
                {
                    var response = await driverClient.Info2201Check(new DriverContext());
                    if (response.Result.ToString() == "1")
                    {
                        Sys.MessageButtons messageButtons = new Sys.MessageButtons();
                        messageButtons.Add(response.person_name);
                        messageButtons.Add(response.person_info);
                        if (Sys.MessageBox.ShowDialog(response.Message, messageButtons) != true)
                        {
                            return;
                        }
                    }
                }
                else
                {
                    return;
                }
            }
            else
            {
                return;
            }
            // The response type follows the request type, so DeleteInfo2201 is generic over both.
            ResponseObject<RejectErrorResponse> responseObject = await driverClient.DeleteInfo2201(new DriverContext(), requestXML);
            YBHealper.ShowMessage(responseObject.ErrMsg, 10);
        }
#endif
    }
}
