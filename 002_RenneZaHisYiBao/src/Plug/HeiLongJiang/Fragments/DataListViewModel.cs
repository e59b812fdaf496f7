using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using RenneZa.Common.Command;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.YiBao.Service;

namespace RenneZa.His.YiBao.Plug.HeiLongJiang.Fragments
{
    /// <summary>
    /// Lists purchase and return records for the insurance interface and uploads or cancels the
    /// selected one.
    /// </summary>
    public partial class DataListViewModel : ListViewModel<object>
    {
        public RaldaVioMgrPanelVM MgrPanelVm { get; set; }

        public DataListViewModel()
        {
            var PAN_DIAN_DATE_STR = HisModule.HisParam(-1, HisSysParam.SUPER_SYS_PA_1);
            // Left null when the parameter is empty or doesn't parse as a date.
            if (!string.IsNullOrEmpty(PAN_DIAN_DATE_STR) && DateTime.TryParse(PAN_DIAN_DATE_STR, out DateTime PAN_DIAN_DATE))
            {
                this.PAN_DIAN_DATE = PAN_DIAN_DATE;
            }
            this.Begin = DateTime.Now.Date.AddMonths(-1);
            // Midnight tomorrow minus one second, i.e. 23:59:59 today, so the whole current day is
            // included; Begin is midnight one month earlier.
            this.End = DateTime.Now.Date.AddDays(1).AddSeconds(-1);

            this.UploadStatusMap = new Dictionary<object, object>
            {
                { "", "上传状态" },
                { IsUpload.NO, "未上传" },
                { IsUpload.YES, "已上传" }
            };
            // The empty key picks the placeholder entry of UploadStatusMap.
            this.UploadStatus = "";

            this.UploadStatusMap1 = new Dictionary<object, object>
            {
                { IsUpload.NO, "未上传" },
                { IsUpload.YES, "已上传" },
            };

            this.CgOrThMap = new Dictionary<object, object>
            {
                { "0", "采购" },
                { "1", "退货" },
            };

            // Must be one of the CgOrThMap keys; it is sent as MrtParam6 when loading.
            this.SelectedTypeCode = "0";

            this.PageSize = 50;
        }

        public DateTime? Begin
        {
            get => (DateTime?)GetValue();
            set => SetValue(value);
        }
        public DateTime? End
        {
            get => (DateTime?)GetValue();
            set => SetValue(value);
        }
        public string Key
        {
            get => GetString();
            set => SetValue(value);
        }
        public Dictionary<object, object> UploadStatusMap
        {
            get => (Dictionary<object, object>)GetValue();
            set => SetValue(value);
        }
        public Dictionary<object, object> UploadStatusMap1
        {
            get => (Dictionary<object, object>)GetValue();
            set => SetValue(value);
        }
        public Dictionary<object, object> CgOrThMap
        {
            get => (Dictionary<object, object>)GetValue();
            set => SetValue(value);
        }
        public string UploadStatus
        {
            get => GetString();
            set => SetValue(value);
        }
        public string SelectedTypeCode
        {
            get => GetString();
            set => SetValue(value);
        }
        private DateTime? PAN_DIAN_DATE;


        public List<object> RecList
        {
            get => (List<object>)GetValue();
            set => SetValue(value);
        }
        public dynamic SelectedRec
        {
            get => GetValue();
            set => SetValue(value, nameof(SelectedRec));
        }

        public List<object> OrderList
        {
            get => (List<object>)GetValue();
            set => SetValue(value);
        }

        public dynamic Order
        {
            get => GetValue();
            set
            {
                SetValue(value, nameof(Order));
                // Every assignment, including null, reloads the record's lines (Search).
                Search(value);
            }
        }

#if false // another version: the purchase list through a SQL framework (HTSqlAdvNew, ClientPool, ResultSet, UploadWinVM) and panel flags (InYb, IsMoveDate) that stand nowhere; DataListViewModel.InitializeData-.5 hold the program's GoPage, Upload and Search, and the commands below route to them
        public ICommand SearchCommand => new ActionCommand(async (param) =>
        {
            // A null MgrPanelVm counts as not signed in.
            if (MgrPanelVm?.InYb != true)
            {
                ShowInfoMsg("请检查医保是否签到");
                return;
            }
            if (MgrPanelVm?.IsMoveDate != true)
            {
                ShowInfoMsg("请检查医保时间是否已同步");
                return;
            }
            Loading?.Show("加载数据中……");
            try
            {
                await LoadData(0);
            }
            finally
            {
                Loading?.Hide();
            }
        });
#endif

#if false // another version: the purchase list through a SQL framework (HTSqlAdvNew, ClientPool, ResultSet, UploadWinVM) and panel flags (InYb, IsMoveDate) that stand nowhere; DataListViewModel.InitializeData-.5 hold the program's GoPage, Upload and Search, and the commands below route to them
        public ICommand UploadCommand => new ActionCommand(async (param) =>
        {
            if (MgrPanelVm?.InYb != true)
            {
                ShowInfoMsg("请检查医保是否签到");
                return;
            }
            if (MgrPanelVm?.IsMoveDate != true)
            {
                ShowInfoMsg("请检查医保时间是否已同步");
                return;
            }
            Loading?.Show("加载数据中……");
            try
            {
            // Exactly one history row must exist for the selected SO_NO; none or several throw
            // before anything is uploaded.
            var rsp = (ResultSet)ClientPool.Client.DatabasePool.Database.ExecuteTable(HTSqlAdvNew.sqlBasic("ZZ_GET_UPLOAD_INFO", null, null, null, HTSqlAdvNew.Trim(new
            {
                So_No = SelectedRec.SO_NO,
                Sp_Class = "3503"
            })));
            if (rsp == null)
            {
                throw new Exception($"数据库连接失败!");
            }
            if (rsp.Tables.Count <= 0 || rsp.Tables[0].Rows.Count <= 0)
            {
                throw new Exception($"未查询到历史单据:{SelectedRec.SO_NO}!");
            }
            else if (rsp.Tables[0].Rows.Count > 1)
            {
                throw new Exception($"历史单据:{SelectedRec.SO_NO}查询结果错误!");
            }
            UploadWinVM vm = new UploadWinVM();
            vm.RawVM = SelectedRec;
            var zyOrder = (HTDataDobjList)(ClientPool.Client.DatabasePool.Database.ExecuteTable(HTSqlAdvNew.sqlSelect("ZZ_GET_DZBPZ_UPLOAD_ITEMS", HTSqlAdvNew.Cols(new[] {
                   "SO_NO",
                   "SHP_NO",
                   "SHP_NAME",
                   "SPEC_DES",
                   "PLAN_CODE",
                   "QTY",
                   "PRICE",
                   "TOT_AMT",
                   "PRODUCTION_DATE",
                   "BARCODE",
                   "LOT_NO",
                   "STORE_NO",
                   "DCTO_ID",
                   "DWL_DATE",
                   "DEPT_ID",
                }), null, HTSqlAdvNew.Where(new[] {
                    HTSqlAdvNew.Equal("SO_NO", SelectedRec.SO_NO),
                    HTSqlAdvNew.NotLessThanOrEqual("TCB_ITEM_CODE", "0"),
                    HTSqlAdvNew.Equal("ITEM_CLASS", "B"),
                }), HTSqlAdvNew.Order("SHP_NO"))));
            // A null or empty item list throws, so the upload never runs without items.
            if (zyOrder?.Count > 0)
            {
                vm.RawItems = zyOrder;
            }
            else
            {
                throw new Exception($"未查询到历史采购退货单明细:{SelectedRec.SO_NO}!");
            }
            // The upload window gets the same Loading object, so the indicator is hidden here and
            // left to it.
            Loading?.Hide();
            vm.Loading = Loading;
            var (errCode, errInfo) = ((RaldaVioYbPlug)YBService.New(RaldaVioYbPlug.ID).Interface).UploadShangPinUpload(vm);
            // The list is reloaded only when the upload reports error code 0.
            if (errCode == 0)
            {
                await LoadData(0);
            }
            }
            catch (Exception e)
            {
                Loading?.Hide();
                ShowErrorMsg($"{"上传失败"}！{e.Message}");
            }
        });
#endif


        public ICommand OnCommandPage => CommandPage;
#if false // another version: the purchase list through a SQL framework (HTSqlAdvNew, ClientPool, ResultSet, UploadWinVM) and panel flags (InYb, IsMoveDate) that stand nowhere; DataListViewModel.InitializeData-.5 hold the program's GoPage, Upload and Search, and the commands below route to them
        public ICommand CancelCommand => new ActionCommand(async (param) =>
        {
            if (MgrPanelVm?.InYb != true)
            {
                ShowInfoMsg("请检查医保是否签到");
                return;
            }
            if (MgrPanelVm?.IsMoveDate != true)
            {
                ShowInfoMsg("请检查医保时间是否已同步");
                return;
            }
            try
            {
                // Checked inside the try so the error is shown through the catch below.
                if (SelectedRec == null)
                {
                    throw new Exception($"未选择数据!");
                }
                Loading?.Show("加载数据中……");
                // The loading text stays up for half a second before the cancel call.
                await Task.Delay(500);
                var request = new Dictionary<string, object>();
                request["YbUploadModel"] = SelectedRec;
                request["operType"] = "2";
                ((RaldaVioYbPlug)YBService.New(RaldaVioYbPlug.ID).Interface).UploadShangPinCancel(request);
                await LoadData(0);
            }
            catch (Exception e)
            {
                ShowErrorMsg($"{"撤销失败"}！{e.Message}");
            }
            finally
            {
                Loading?.Hide();
            }
        });
#endif
#if false // another version: the purchase list through a SQL framework (HTSqlAdvNew, ClientPool, ResultSet, UploadWinVM) and panel flags (InYb, IsMoveDate) that stand nowhere; DataListViewModel.InitializeData-.5 hold the program's GoPage, Upload and Search, and the commands below route to them
        public ICommand CommandPage => new ActionCommand(async (param) =>
        {
            // Any parameter that isn't an int loads the first page.
            if (param is int index)
            {
                await LoadData(index);
            }
            else
            {
                await LoadData(0);
            }
        });
#endif


#if false // another version: the purchase list through a SQL framework (HTSqlAdvNew, ClientPool, ResultSet, UploadWinVM) and panel flags (InYb, IsMoveDate) that stand nowhere; DataListViewModel.InitializeData-.5 hold the program's GoPage, Upload and Search, and the commands below route to them
        private async Task LoadData(int index)
        {
            // Nullable DateTime.ToString gives an empty string when no date is set; otherwise the
            // text follows the current culture's format. A null Key is passed as null.
            var table = (ResultSet)ClientPool.Client.DatabasePool.Database.ExecuteTable(HTSqlAdvNew.sqlBasic("ZZ_GET_DZBPZ_UPLOAD", null, null, null, HTSqlAdvNew.Trim(new
            {
                SO_NO = Key?.Trim(),
                MrtParam1 = "",
                MrtParam2 = "",
                MrtParam3 = Begin.ToString(),
                MrtParam4 = End.ToString(),
                MrtParam5 = "",
                MrtParam6 = SelectedTypeCode,
            })));
            // A null result compares false against a null count, so the loop is skipped.
            for (int i = 0; i < table?.Tables[0].Rows.Count; i++)
            {
                // Any cell whose text isn't IsUpload.YES, including a null one, becomes
                // IsUpload.NO, so the grid only ever sees the two keys of UploadStatusMap1.
                // IS_CANCEL follows the same rule.
                table.Tables[0].Rows[i]["UPLOAD_STATUS"] = IsUpload.YES == table.Tables[0].Rows[i]["UPLOAD_STATUS"]?.ToString() ? IsUpload.YES : IsUpload.NO;
                table.Tables[0].Rows[i]["IS_CANCEL"] = IsUpload.YES == table.Tables[0].Rows[i]["IS_CANCEL"]?.ToString() ? IsUpload.YES : IsUpload.NO;
            }
            // A null result gives 0 rows.
            this.TotalRows = table?.Tables[0].Rows.Count ?? 0;
            RecList = new List<object>((List<object>)Data.Service.Service.ItemsList(table));
            // Null when the query returned no rows.
            SelectedRec = RecList?.FirstOrDefault();
            this.TotalRows = table?.Tables[0].Rows.Count ?? 0;
        }
#endif

#if false // another version: the purchase list through a SQL framework (HTSqlAdvNew, ClientPool, ResultSet, UploadWinVM) and panel flags (InYb, IsMoveDate) that stand nowhere; DataListViewModel.InitializeData-.5 hold the program's GoPage, Upload and Search, and the commands below route to them
        private async void LoadOrderItems(object order)
        {
            OrderList = new List<object>();
        }
#endif

        /// <summary>
        /// 查询: the first page of purchase records (GoPage).
        /// </summary>
        public ICommand SearchCommand => new ActionCommand(async (param) => await GoPage(0));

        /// <summary>
        /// 上传: registers the selected record's lines (Upload).
        /// </summary>
        public ICommand UploadCommand => new ActionCommand((param) => Upload());

        /// <summary>
        /// 撤销: sends the selected record's cancel to the centre, then reloads the first page.
        /// </summary>
        public ICommand CancelCommand => new ActionCommand(async (param) =>
        {
            try
            {
                if (SelectedRec == null)
                {
                    throw new Exception("未选择数据!");
                }
                Loading?.Show("加载数据中……");
                var request = new Dictionary<string, object>();
                request["YbUploadModel"] = SelectedRec;
                request["operType"] = "2";
                ((RaldaVioYbPlug)YBService.New(RaldaVioYbPlug.ID).Interface).UploadShangPinCancel(request);
                await GoPage(0);
            }
            catch (Exception e)
            {
                ShowErrorMsg($"{"撤销失败"}！{e.Message}");
            }
            finally
            {
                Loading?.Hide();
            }
        });

        public ICommand CommandPage => new ActionCommand(async (param) => await GoPage(param is int index ? index : 0));

        /// <summary>
        /// Upload states of the purchase lines.
        /// </summary>
        private static class IsUpload
        {
            public const string NO = "0";
            public const string YES = "1";
        }
    }
}
