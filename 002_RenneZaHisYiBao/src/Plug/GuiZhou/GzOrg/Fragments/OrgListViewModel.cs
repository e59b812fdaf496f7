/*
 * Backs a list screen of stock records: the user sets a date range, a keyword and a
 * purchase-or-return type, and rows land in RecList either from a direct "Mt31/Mgr3503" query
 * (page command "0") or from the inherited paged loader. Most state lives in the base class's
 * keyed value store through GetValue and SetValue, so bindings see changes by key. Setting Order
 * loads its details. Selecting a record while Order is set opens a dialog that asks how many days
 * back to search, then runs a remote upload-status query for that record's tracing code inside a
 * wait window.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;

using RenneZa.Common;
using RenneZa.Common.Command;
using RenneZa.Common.Util;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using BribeFen;
using Newtonsoft.Json;

namespace RenneZa.His.YiBao.Plug.GuiZhou.GzOrg.Fragments {
    public partial class OrgListViewModel : ListViewModel<object> {

        /// <summary>
        /// Parsed from the system parameter in the constructor; stays null when the parameter is
        /// empty or is not a valid date.
        /// </summary>
        private DateTime? PAN_DIAN_DATE;


        public GzOrgMgrPanelVM MgrPanelVm { get; set; }


        public OrgListViewModel() {

            string value = HisModule.HisParam(-1, HisSysParam.SUPER_SYS_PA_1, "", false);
            if (!string.IsNullOrEmpty(value)) {
                DateTime dt;
                if (DateTime.TryParse(value, out dt)) {
                    PAN_DIAN_DATE = dt;
                }
            }

            // Default window runs from one month back to the end of today: with today at day D,
            // Begin is D minus one month at 00:00:00 and End is D at 23:59:59.
            Begin = DateTime.Now.Date.AddMonths(-1);
            End = DateTime.Now.Date.AddDays(1).AddSeconds(-1);

            // Keys are the codes kept as text and values are the display labels; the empty key
            // means no filter, and UploadStatus starts on it.
            UploadStatusMap = new Dictionary<object, object>() {
                {"", "全部"},
                {"0", "未计算"},
                {"1", "已计算"}
            };
            UploadStatus = "";

            UploadStatusMap1 = new Dictionary<object, object>() {
                {"0", "未上传"},
                {"1", "已上传"}
            };

            CgOrThMap = new Dictionary<object, object>() {
                {"0", "采购结算"},
                {"1", "退货结算"}
            };

            // "0" selects purchase settlement, and both LoadData and the direct query read this
            // value.
            PurchaseReturnType = "0";
            this.PageSize = 50;
        }

        public DateTime? Begin {
            get { return (DateTime?)GetValue("Begin"); }
            set { SetValue(value, "Begin"); }
        }

        public DateTime? End {
            get { return (DateTime?)GetValue("End"); }
            set { SetValue(value, "End"); }
        }

        public string Key {
            get { return GetString("Key"); }
            set { SetValue(value, "Key"); }
        }

        public Dictionary<object, object> UploadStatusMap {
            get { return (Dictionary<object, object>)GetValue("UploadStatusMap"); }
            set { SetValue(value, "UploadStatusMap"); }
        }

        public Dictionary<object, object> UploadStatusMap1 {
            get { return (Dictionary<object, object>)GetValue("UploadStatusMap1"); }
            set { SetValue(value, "UploadStatusMap1"); }
        }

        public Dictionary<object, object> CgOrThMap {
            get { return (Dictionary<object, object>)GetValue("CgOrThMap"); }
            set { SetValue(value, "CgOrThMap"); }
        }

        public string UploadStatus {
            get { return GetString("UploadStatus"); }
            set { SetValue(value, "UploadStatus"); }
        }

        /// <summary>
        /// Stored under the key "CgOrTh", not under the property name, so anything reading that key
        /// sees this value.
        /// </summary>
        public string PurchaseReturnType {
            get { return GetString("CgOrTh"); }
            set { SetValue(value, "CgOrTh"); }
        } 

        public List<object> RecList {
            get { return (List<object>)GetValue("RecList"); }
            set { SetValue(value, "RecList"); }
        }

        /// <summary>
        /// A non-null assignment also starts the tracing-code query for the current Order;
        /// LoadTracingCode does nothing while Order is null.
        /// </summary>
        public dynamic SelectedRec {
            get { return GetValue("SelectedRec"); }
            set {
                SetValue(value, "SelectedRec");
                if (value != null) {
                    LoadTracingCode(Order, value);
                }
            }
        }

        public List<object> OrderList {
            get { return (List<object>)GetValue("OrderList"); }
            set { SetValue(value, "OrderList"); }
        }

        /// <summary>
        /// Every assignment, null included, is passed on to LoadDetails through LoadOrderItems.
        /// </summary>
        public dynamic Order {
            get { return GetValue("Order"); }
            set {
                SetValue(value, "Order");
                LoadOrderItems(value);
            }
        }

        /// <summary>
        /// Each getter builds a new ActionCommand, and search always reloads from page index 0.
        /// </summary>
        public ICommand SearchCommand {
            get { return new ActionCommand(async (object param) => { await LoadData(0); }); }
        }

        public ICommand UploadCommand {
            get { return new ActionCommand(o => Upload()); }
        }

        public ICommand SearchUploadCommand {
            get { return new ActionCommand(o => BtnQueryClick()); }
        }

        public ICommand OnCommandPage {
            get { return CommandPage; }
        }

        public ICommand CancelCommand {
            get { return new ActionCommand(o => BtnQueryCancel()); }
        }

        /// <summary>
        /// Parameter "0" runs the direct query and fills RecList itself; any other value is read as
        /// a page index through NumberUtil.ToInt and handed to LoadData.
        /// </summary>
        public ICommand CommandPage {
            get {
                return new ActionCommand(async (object param) => {
                    switch (Convert.ToString(param)) {
                        case "0":
                            // Missing bounds end the query silently, while reversed bounds warn
                            // the user first.
                            if (this.Begin == null || this.End == null) {
                                return;
                            }
                            if (this.Begin.Value > this.End.Value) {
                                WdWinUtils.Alert("开始时间不能大于结束时间", "提示");
                                return;
                            }
                            dynamic orders = await GetAsync("Mt31/Mgr3503", new {
                                Begin = this.Begin.Value,
                                End = this.End.Value,
                                StockMode = PurchaseReturnType,
                                Key = Key
                            });
                            dynamic orders1 = orders;

                            // Rows are numbered from "1" in reply order, and D_DIRECT codes -1, 0,
                            // 1 and 4 become display labels while any other code becomes an empty
                            // string; for example, the third row with D_DIRECT "4" gets No "3" and
                            // the sales label.
                            int i = 0;
                            foreach (var item in orders1) {
                                item.No = (++i).ToString();
                                switch ((string)item.D_DIRECT) {
                                    case "-1":
                                        item.D_DIRECT = "销售退货";
                                        break;
                                    case "0":
                                        item.D_DIRECT = "系统成本初始化";
                                        break;
                                    case "1":
                                        item.D_DIRECT = "采购入库";
                                        break;
                                    case "4":
                                        item.D_DIRECT = "销售";
                                        break;
                                    default:
                                        item.D_DIRECT = "";
                                        break;
                                }
                            }
                            // Assigned before the count check, so an empty reply still replaces
                            // the list with no rows.
                            this.RecList = orders1;
                            if (orders.Count == 0) {
                                return;
                            }
                            break;
                        default:
                            await LoadData(NumberUtil.ToInt(param));
                            break;
                    }
                });
            }
        }

        /// <summary>
        /// The index comes from the page command, and search passes 0; the rows themselves are
        /// filled by the inherited PageLoad.
        /// </summary>
        private async Task LoadData(int index) {
            // Cleared first so stale rows are not shown while the paged query (PageLoad) runs.
            this.RecList = new List<object>();
            string StockMode = "";
            if (this.PurchaseReturnType=="0") {
                StockMode = "Mt31.RecCgInfo";
            }else{
                StockMode = "Mt31.RecThInfo";
            }
            Dictionary<string, object> condition = new Dictionary<string, object> {
                {"STOCKTYPE", ""},
                {"GetBegin", Begin},
                {"GetEnd", this.End},
                {"getPRODUCT", ""},
                {"III", "1"}
            };
            await PageLoad(index);
            return;
        }

        private void LoadOrderItems(dynamic order) {
            LoadDetails(order);
        }

        //查询国改医保上传状态
        private async Task LoadTracingCode(dynamic order, dynamic rec) {
            // Stops before any dialog when either argument is null or the record's DIGEST is
            // "-99".
            if (order == null || rec == null) {
                return;
            }

            if (GetString(rec, "DIGEST") == "-99") {
                return;
            }

            // Field lines are joined with CRLF, and each "||" inside EXEC_FLAG_ is turned into a
            // line break; the callback enlarges the dialog to 600 by 480.
            var result = MyMgBox.Show("", Application.Current?.MainWindow, "国改医保上传查询",
                "操作类型: " + GetString(rec, "EXEC_FLAG_").Replace("||", "\r\n")
                + "\r\n药品追溯码: " + GetString(rec, "DIGEST")
                + "\r\n药品医保编码: " + GetString(rec, "ylpzno")
                + "\r\n药品医保批次号: " + GetString(rec, "ypppzwh")
                + "\r\n药品医保批准文号: " + GetString(rec, "NW12")//药品批准文号
                + "\r\n药品用法代码: " + GetString(rec, "E_USEAGE")
                + "\r\n医药机构:\r\n" + GetString(rec, "E_TRANOUT"),
                new string[] { "今天之内", "昨天之内", "前天之内", "大前天之内", "四前天之内", "取消" },
                (Action<Window>)delegate (Window win) {
                    win.Width = 600;
                    win.Height = 480;
                });

            string dayNum;

            // The pressed button's index n becomes queryTimeRange n+1, so the first button sends
            // "1" and the third sends "3"; any other result leaves without querying.
            switch (result.DialogResult) {
                case 2:
                    dayNum = "3";
                    break;
                case 3:
                    dayNum = "4";
                    break;
                case 4:
                    dayNum = "5";
                    break;
                case 5:
                    dayNum = "6";
                    break;
                case 1:
                    dayNum = "2";
                    break;
                case 0:
                    dayNum = "1";
                    break;
                default:
                    return;
            }

            // Read before the delegate so OnDeal captures a plain string.
            var USERNAME = RenneZa.His.Common.His.his.UserAccount;
            // OnDeal holds the work the wait window runs; rec, dayNum and USERNAME are captured by
            // the delegate.
            var stay = new IntervalStay("正在查询...");
            stay.OnDeal += delegate () {
                var queryFke31 = new Dictionary<string, object>();
                queryFke31["xx_seq_no"] = "-1";//导出当前批次所有结果
                queryFke31["txnCode"] = "3502";
                queryFke31["queryTimeRange"] = dayNum;//查询起始日
                queryFke31["userName"] = USERNAME;//用户名
                queryFke31["hospitalNo"] = "";
                queryFke31["id"] = GetString(rec, "ID");//透传id
                // The request goes through DealHisBD under code "5301", with the 3502 parameters
                // wrapped in a "param" member.
                dynamic fke31 = DealHisBD("5301", new {
                    param = queryFke31
                });
                string replyText = Convert.ToString(fke31.ToString());
                // An empty-string or null "result" in the reply text is rewritten to 0 before
                // parsing, so the later JSON parse reads a number there; when neither form
                // appears, the reply's resultMap is serialized instead.
                dynamic info = (replyText.Contains("\"result\":\"\"")) ? (replyText.Replace("\"result\":\"\"", "\"result\":0")) : ((!replyText.Contains("\"result\":null")) ? Convert.ToString(JsonConvert.SerializeObject(fke31.resultMap)) : (replyText.Replace("\"result\":null", "\"result\":0")));
                var model = ((dynamic)JsonConvert.DeserializeObject((string)info)).resultMap;
                // A missing chr_code is shown as an empty string in the result dialog.
                var vCHR_CODE = model.chr_code == null ? "" : Convert.ToString(model.chr_code);
                Action showResult = delegate {
                    WdWinUtils.Alert(
                        "报文ID：" + GetString(rec, "ID")
                        + "\r\n交易编码：" + model.txn_code
                        + "\r\n透传ID：" + model.txn_flow_id
                        + "\r\n接口返回码：" + model.interface_return_code
                        + "\r\n解密前结果：\r\n" + model.result
                        + "\r\n解密后结果：\r\n" + model.jiamichulijieguo
                        + "\r\n追溯码解密结果：\r\n" + vCHR_CODE, "BribeFen");
                };
                // The result dialog is not shown inside OnDeal. It is handed over as an action
                // that IntervalStay runs on the window's thread afterwards.
                stay.AfterDeal = showResult;
            };
            // Opens the wait window, which runs the OnDeal work assigned above.
            stay.Show();
        }

    }
}
