/*
 * Shows the stock movement detail for one drug over a date range. The constructors store the drug
 * identifiers, build the title and load the cached user list into a lookup. They then start a
 * refresh, which queries YkDrugStockApi.ListJinXiaoCun with the hospital code, the date bounds as
 * long timestamps, and the drug name, id and stock id. The refresh stores the returned rows and
 * builds a filter dictionary from their distinct godsName values. Other commands export the Grid
 * to Excel or show a message for print. The view model class holds its commands and lookup
 * dictionaries through the base GetValue/SetValue store.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using RenneZa.Api.V2.His.Api;
using RenneZa.Common.Command;
using RenneZa.Common.Constant;
using RenneZa.Common.Extension;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.Controls.Excel;
using RenneZa.His.Common;
using RenneZa.His.Common.HisCache;

namespace RenneZa.His.YaoKu.Fragments.FenXi
{
    /// <summary>
    /// JinXiaoCunMingXiFragment 的交互逻辑
    /// </summary>
    public partial class JinXiaoCunMingXiFragment : FragmentList
    {
        //药品ID
        public string ModelId { get; set; }

        //药品名称
        public string ModelName { get; set; }

        //规格
        public string ModelSpecs { get; set; }

        //库存药品ID
        public string DrugStockId { get; set; }

        //构造方法
        public JinXiaoCunMingXiFragment(string id, string name, string specs, string drugStockId)
        {
            // InitializeComponent must run first so Model and Grid exist before InitializeData
            // writes to them.
            InitializeComponent();
            InitializeData(id, name, specs, drugStockId);
        }

        //构造方法
        public JinXiaoCunMingXiFragment(string id, string name, string specs, string drugStockId, DateTime dateStart, DateTime dateEnd)
        {
            // The dates are set before InitializeData starts the first refresh, which reads them
            // before its first await.
            InitializeComponent();
            Model.DateStart = dateStart;
            Model.DateEnd = dateEnd;
            InitializeData(id, name, specs, drugStockId);
        }

        //初始化数据信息
        private void InitializeData(string id, string name, string specs, string drugStockId)
        {
            var refreshStarted = false;
            try
            {
                ModelId = id;
                ModelName = name;
                ModelSpecs = specs;
                DrugStockId = drugStockId;

                Model.Title = "[" + name + "][" + specs + "]药品进销存明细";
                Model.WaitMessage = "正在读取基础数据...";
                //初始化下拉框数据
                List<CachedUser> users = LocalCachedQuery<CachedUser>.New().Query();
                // Keys and values are boxed to object to fit the view model's dictionary type; a
                // repeated UserAcct makes ToDictionary throw, which lands in the catch below.
                Model.Users = users.ToDictionary(k => (object) k.UserAcct, v => (object) v.Name);
                //查询数据信息
                refreshStarted = true;
                // OnCommandRefresh is async void, so this call returns at its first await; its own
                // catch and finally handle errors and the wait text, not the try here.
                this.OnCommandRefresh(null);
                //聚焦事件
                Focus();
            }
            catch (Exception ex)
            {
                // Only failures raised before the refresh starts, such as the user cache query or
                // the dictionary build, are reported here.
                Model.ShowMessage(ex, "初始化数据信息失败，");
            }
            finally
            {
                // Once the refresh has started, it clears the wait text itself when data is loaded.
                if (!refreshStarted)
                {
                    Model.WaitMessage = null;
                }
            }
        }

        /// <summary>
        /// 初始化命令
        /// </summary>
        protected override void InitialCommand()
        {
            base.InitialCommand();
            Model.CommandExcel = new ActionCommand(OnCommandExcel);
            Model.CommandPrint = new ActionCommand(OnCommandPrint);
            // The refresh command reuses the same handler as construction, so a manual refresh
            // re-reads the current DateStart and DateEnd with the stored drug identifiers.
            Model.CommandRefresh = new ActionCommand(OnCommandRefresh);
        }

        //查询信息
        private async void OnCommandRefresh(object obj)
        {
            try
            {
                //组织数据
                Model.MdDatas = new List<object>();
                //重置提示信息
                Model.Message = "正在读取数据...";
                Model.MessageLevel = IconType.Info;
                // The blocking wait text appears only on the first load, while Items is still
                // null; later refreshes show just the status message.
                Model.WaitMessage = Model.Items == null ? "正在读取数据..." : null;

                //组织日期时间
                DateTime dateStart = DateTimeUtil.DateTimeToStart(Model.DateStart);
                // Both bounds go through DateTimeUtil before being turned into long timestamps for
                // the API call.
                DateTime dateEnd = DateTimeUtil.DateTimeToEnd(Model.DateEnd);
                List<object> datas = await YkDrugStockApi.ListJinXiaoCun(
                        RenneZa.His.Common.His.his.HospitalCode,
                        DateTimeUtil.DateTimeToLongTimeStamp(dateStart),
                        DateTimeUtil.DateTimeToLongTimeStamp(dateEnd),
                        ModelName,
                        ModelId,
                        DrugStockId);
                Model.MdDatas = datas;
                
                //业务类型
                Model.BussTypeChanged();

                // Each row is read dynamically, so a row without a godsName member throws at
                // runtime and is reported by the catch; Distinct keeps repeated names from
                // colliding in dict.Add.
                IEnumerable<dynamic> busstype = datas.Select(a => (a as dynamic).godsName).Distinct();
                Dictionary<object, object> dict = new Dictionary<object, object>();
                // The 全部药品 entry is added first so it comes before the names; for rows named A, B,
                // A the result is {"": 全部药品, A: A, B: B}.
                dict.Add("", "全部药品");
                foreach (string v in busstype)
                {
                    dict.Add(v, v);
                }
                Model.BussTypes = dict;
                //提示信息
                Model.ShowMessage("本次共读取了" + datas.Count + "条数据");
            }
            catch (Exception ex)
            {
                Model.ShowMessage(ex);
            }
            finally
            {
                // Runs on success and on failure, so the wait text set in InitializeData or above
                // is always cleared once the query ends.
                Model.WaitMessage = null;
            }
        }

        //打印
        private void OnCommandPrint(object obj)
        {
            Model.ShowMessage("打印功能暂不开放", IconType.Info);
        }

        //导出Excel
        private void OnCommandExcel(object obj)
        {
            //导出导Excel
            ExcelExport.ExportExcel(this, Grid, "药品进销存明细");
        }
    }

    /// <summary>
    /// 药品入库单
    /// </summary>
    public partial class YaoPinRuKuDanViewModel : ListViewModel<object>
    {
        /// <summary>
        /// 详情命令
        /// </summary>
        public ActionCommand CommandDetail
        {
            // Each property's value is kept in the base class's GetValue/SetValue store rather
            // than a field, and every getter casts the stored object to the declared type.
            get { return (ActionCommand)GetValue(); }
            set { SetValue(value); }
        }

        public ActionCommand CommandExcel
        {
            get { return (ActionCommand)GetValue(); }
            set { SetValue(value); }
        }

        public ActionCommand CommandPrint
        {
            get { return (ActionCommand)GetValue(); }
            set { SetValue(value); }
        }

        public IDictionary<object, object> Ways
        {
            get { return (IDictionary<object, object>)GetValue(); }
            set { SetValue(value); }
        }

        public IDictionary<object, object> Units
        {
            get { return (IDictionary<object, object>)GetValue(); }
            set { SetValue(value); }
        }

        public IDictionary<object, object> States
        {
            get { return (IDictionary<object, object>)GetValue(); }
            set { SetValue(value); }
        }

        public IDictionary<object, object> Users
        {
            get { return (IDictionary<object, object>)GetValue(); }
            set { SetValue(value); }
        }
    }
}
