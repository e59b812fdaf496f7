using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using RenneZa.Api.V2;
using RenneZa.His.Common;
using RenneZa.His.Models;
using RenneZa.Common;
using RenneZa.Common.Command;
using System.Linq;
using System.Threading.Tasks;
using RenneZa.Common.Fragments;
using System.Text;
using log4net;
using System.Data;
using RenneZa.Controls;
using System.Runtime.Remoting.Messaging;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Net.NetworkInformation;
using Newtonsoft.Json;

namespace RenneZa.His.YiBao.Plug.LiaoNing.Fragments
{
    public partial class CaiGouUploadListViewModel : ListViewModel<object>
    {
        private DateTime? PAN_DIAN_DATE;
        private HuaXinMgrPanelVM mgrPanelVm;

        public HuaXinMgrPanelVM MgrPanelVm
        {
            get => mgrPanelVm;
            set => mgrPanelVm = value;
        }
        public CaiGouUploadListViewModel() {
            
            // PAN_DIAN_DATE is set only when the parameter is non-empty and parses as a date, and
            // stays null otherwise.
            var param = HisModule.HisParam<string>(-1, HisSysParam.SUPER_SYS_PA_1, null);
            if (!string.IsNullOrEmpty(param) && DateTime.TryParse(param, out var date) )
            {
                this.PAN_DIAN_DATE = date;
            }
            // Default range starts at midnight one month back. It ends at 23:59:59 today, so
            // everything recorded today is included.
            this.Begin = DateTime.Now.Date.AddMonths(-1);
            this.End = DateTime.Now.Date.AddDays(1).AddSeconds(-1);
            // The "" key lets UploadStatus default to the first entry, set on the next line.
            this.UploadStatusMap = new Dictionary<object, object>{ { "", "全部" }, { "4", "确认" }, { "8", "撤销" } };
            this.UploadStatus = "";
            this.UploadStatusMap1 = new Dictionary<object, object> {  { "4", "确认" }, { "8", "撤销" } };
            this.CgOrThMap = new Dictionary<object, object>{ { "f", "项目" }, { "t", "药品" } };
            // "f" is one of the two keys LoadData branches on.
            this.OrderType = "f";
            this.PageSize = 50;
        }


        public DateTime? Begin
        {
            get => (DateTime?)this.GetValue();
            set => this.SetValue(value);
        }

        public DateTime? End
        {
            get => (DateTime?)this.GetValue();
            set => this.SetValue(value);
        }
        public string Key
        {
            get => this.GetString();
            set => this.SetValue(value);
        }

        public Dictionary<object, object> UploadStatusMap
        {
            get => (Dictionary<object, object>)this.GetValue();
            set => this.SetValue(value);
        }

        public Dictionary<object, object> UploadStatusMap1
        {
            get => (Dictionary<object, object>)this.GetValue();
            set => this.SetValue(value);
        }
        public Dictionary<object, object> CgOrThMap
        {
            get => (Dictionary<object, object>)this.GetValue();
            set => this.SetValue(value);
        }
        public string UploadStatus
        {
            get => this.GetString();
            set => this.SetValue(value);
        }
        public string OrderType
        {
            get => this.GetString();
            set => this.SetValue(value);
        }
        public List<object> RecList
        {
            get => (List<object>)this.GetValue();
            set => this.SetValue(value);
        }

    
        /// <summary>
        /// A tracing-code load runs only for a non-null selection. It uses whatever Order holds at
        /// that moment.
        /// </summary>
        public dynamic SelectedRec
        {
            get => this.GetValue();
            set
            {
                this.SetValue(value, nameof(SelectedRec));
                if (value != null)
                {
                    LoadTracingCode(value, this.Order);
                }
            }
        }

        public List<object> OrderList
        {
            get => (List<object>)this.GetValue();
            set => this.SetValue(value);
        }

        /// <summary>
        /// Items are reloaded on every assignment, null included.
        /// </summary>
        public dynamic Order
        {
            get => this.GetValue();
            set
            {
                this.SetValue(value, nameof(Order));
                this.LoadOrderItems(value);
            }
        }

        

        

        /// <summary>
        /// Each read builds a new ActionCommand, and all three commands go through LoadData,
        /// differing only by index.
        /// </summary>
        public ICommand SearchCommand => new ActionCommand(async param =>
        {
            await LoadData(0);
        });

        public ICommand UploadCommand => new ActionCommand(async param =>
        {
            await LoadData(1);
        });

        public ICommand SearchUploadCommand => new ActionCommand(async param =>
        {
            await LoadData(2);
        });

#if false // the list loader of another version: stored procedures through an engine (HisEngine.QueryJToList, MgrPanelVm.BeginTran, EhpVm), a dispatch framework (DispatchCallBack) and an Error state the tab lacks; LoadData(int) loads through the tab's own LoadPage (CaiGouUploadListViewModel.LoadPage.cs)
        /// <summary>
        /// index 0 searches, 1 uploads, 2 searches uploaded rows. It also selects the
        /// DispatchCallBack name, and any other index leaves that name empty.
        /// </summary>
        private async Task LoadData(int index)
        {
            this.Error = null;
            var serviceName = "";
            if (index == 0)
            {
                serviceName = "SearchRec";
            }
            else if (index == 1)
            {
                serviceName = "Upload";
            }
            else if (index == 2)
            {
                serviceName = "SearchUpload";
            }
            // Cleared before the query so rows from the previous search are not shown while the
            // new one runs.
            this.RecList = null;
            
            await serviceName.DispatchCallBack(async () =>
            {
                List<object> ret = new List<object>();
                // Procedures are chosen by kind: "f" uses the item procedures and "t" the drug
                // ones. Every call passes the same four filter values.
                if (this.OrderType == "f")
                {
                    if (index == 0)
                    {
                        this.RecList = await HisEngine.QueryJToList("zy_yb41_search_rec_v2", new Dictionary<string, object>
                        {
                            ["begin"] = this.Begin,
                            ["end"] = this.End,
                            ["text"] = this.Key,
                            ["upload_status"] = this.UploadStatus,
                        });
                    }
                    else if (index == 1)
                    {
                        this.RecList = await HisEngine.QueryJToList("dbo.zy_yb41_search_rec_v2", new Dictionary<string, object>
                        {
                            ["begin"] = this.Begin,
                            ["end"] = this.End,
                            ["text"] = this.Key,
                            ["upload_status"] = this.UploadStatus,
                        });
                    }
                    else if (index == 2)
                    {
                        this.RecList = await HisEngine.QueryJToList("dbo.zy_yb41_search_upload_v2", new Dictionary<string, object>
                        {
                            ["begin"] = this.Begin,
                            ["end"] = this.End,
                            ["text"] = this.Key,
                            ["upload_status"] = this.UploadStatus,
                        });
                    }
                }
                else if (this.OrderType == "t")
                {
                    if (index == 0)
                    {
                        this.RecList = await HisEngine.QueryJToList("dbo.zy_yb41_search_drug_rec_v2", new Dictionary<string, object>
                        {
                            ["begin"] = this.Begin,
                            ["end"] = this.End,
                            ["text"] = this.Key,
                            ["upload_status"] = this.UploadStatus,
                        });
                    }
                    else if (index == 1)
                    {
                        this.RecList = await HisEngine.QueryJToList("dbo.zy_yb41_search_drug_rec_v2", new Dictionary<string, object>
                        {
                            ["begin"] = this.Begin,
                            ["end"] = this.End,
                            ["text"] = this.Key,
                            ["upload_status"] = this.UploadStatus,
                        });
                    }
                    else if (index == 2)
                    {
                        this.RecList = await HisEngine.QueryJToList("dbo.zy_yb41_search_upload_drug_v2", new Dictionary<string, object>
                        {
                            ["begin"] = this.Begin,
                            ["end"] = this.End,
                            ["text"] = this.Key,
                            ["upload_status"] = this.UploadStatus,
                        });
                    }
                }
                

                // This also catches an OrderType other than "f" or "t", which runs no query and
                // leaves RecList null. The message is shown and no rows are prepared.
                if (this.RecList == null || this.RecList.Count == 0)
                {
                    MessageBox.Show("没查询到数据");
                    return;
                }
                // Every returned row is rewritten in place inside this callback, so the bound
                // RecList holds the prepared values.
                this.MgrPanelVm.BeginTran((conn, tran) =>
                {
                    this.RecList.ForEach(item =>
                    {
                        // gmsfhm is copied from person_id, and a row without person_id gets "".
                        item.SetValue("gmsfhm", item.GetString("person_id",""));
                        if (this.OrderType == "f")
                        {
                            item.SetValue("yyjbbm", this.MgrPanelVm.EhpVm.YiCiYiBao.yydjbm);
                        }
                        else if (this.OrderType == "t")
                        {
                            item.SetValue("yyjbbm", this.MgrPanelVm.EhpVm.YiCiYiBao.yydjbm);
                            // Drug rows get the fixed literal prepended to their own startcode.
                            item.SetValue("startcode", "110FH21090450000001"+item.GetString("startcode"));
                        }
                        var cgrqjz = item.GetDateTime("cgrqjz");
                        var rec_date = item.GetDateTime("rec_date");
                        var jzrqji = cgrqjz.HasValue ? cgrqjz.Value.AddDays(-1) : cgrqjz;
                        // "ff" keeps two fractional digits, so 10:30:05.678 is written as
                        // "10:30:05.67". A null date becomes "" rather than being left unset.
                        item.SetValue("cgrqjz", cgrqjz == null ? "": cgrqjz.Value.ToString("yyyy-MM-dd HH:mm:ss.ff"));
                        item.SetValue("rec_date", rec_date == null ? "" : rec_date.Value.ToString("yyyy-MM-dd HH:mm:ss.ff"));
                        item.SetValue("jzrqji", jzrqji == null ? "" : jzrqji.Value.ToString("yyyy-MM-dd HH:mm:ss.ff"));
                        item.SetValue("cantran", this.MgrPanelVm.EhpVm.YiCiYiBao.yydjbm);
					});
                });
            });
            
        }

#endif

        /// <summary>
        /// Loads the given page of purchase orders through the tab's loader (LoadPage).
        /// </summary>
        private Task LoadData(int index)
        {
            return LoadPage(index);
        }

        public ICommand OnCommandPage { get; }

        public ICommand CancelCommand => new ActionCommand(async param =>
        {

        });

        public ICommand CommandPage => new ActionCommand(async param =>
        {
        });

        private void LoadOrderItems(object order)
        {
            LoadData((dynamic)order);
        }
#if false // repeats: the fuller LoadTracingCode(rec, order) is built in CaiGouUploadListViewModel.LoadTracingCode.cs
        private async Task LoadTracingCode(object order, object rec)
        {
            
        }
#endif
    }
}
