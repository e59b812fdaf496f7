/*
 * Loads lookup dictionaries from the local cache, queries stock-in records from a remote service
 * by date range and filters, and opens an editing fragment for the selected record. InitData must
 * finish first: it waits for the cache, fills Waies, Users and Places, and creates the two
 * commands only at the end. LoadDatas replaces Items with the server result and clears
 * SelectedItem. RewriteYkInRec seeds a RuKuBillRewriteFrg from SelectedItem, and that fragment
 * writes edits back into the same item through a callback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using RenneZa.Common.Command;
using RenneZa.Common.Constant;
using RenneZa.Common.Extension;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.His.Common.HisCache;
using RenneZa.His.Models.Db;
using Renneza.Service.Client;
using RenneZa.Controls.Component;

namespace RenneZa.His.YaoKu.Fragments
{
    /// <summary>
    /// Each property is stored in the base class under its own string key through GetValue/SetValue
    /// and the typed helpers.
    /// </summary>
    public class RuKuBillRewriteViewModel : RenneZa.Common.Fragments.ListViewModel<RenneZa.His.Models.Db.YkInStockRec>
    {
        /// <summary>
        /// The host fragment that RewriteYkInRec pushes the editor onto. It is used without a null
        /// check, so it must be set before the rewrite command runs.
        /// </summary>
        public RenneZa.Common.Fragments.Fragment Fragment { get; internal set; }
        public string HospitalCode { get { return GetString("code"); } set { SetValue(value, "code"); } }
        /// <summary>
        /// 药房字典
        /// </summary>
        public Dictionary<object, object> Waies { get { return GetValue("waies") as Dictionary<object, object>; } set { SetValue(value, "waies"); } }
        /// <summary>
        /// 用户字典
        /// </summary>
        public Dictionary<object, object> Users { get { return GetValue("users") as Dictionary<object, object>; } set { SetValue(value, "users"); } }
        /// <summary>
        /// 摆药地点
        /// </summary>
        public Dictionary<object, object> Places { get { return GetValue("places") as Dictionary<object, object>; } set { SetValue(value, "places"); } }
        /// <summary>
        /// 摆药地点-Value
        /// </summary>
        public string PlaceValue { get { return GetString("placeValue"); } set { SetValue(value, "placeValue"); } }
        /// <summary>
        /// 时间区间
        /// </summary>
        public TimeInterval TimeIntervalIndex { get { return (TimeInterval)GetInt(3, "timeInterval"); } set { SetInt((int)value, "timeInterval"); } }
        /// <summary>
        /// 开始时间
        /// </summary>
        public DateTime DateStart { get { return GetDateTime(DateTime.Today, "dateStart"); } set { SetDateTime(value, "dateStart"); } }
        /// <summary>
        /// 结束日期
        /// </summary>
        public DateTime DateEnd { get { return GetDateTime(DateTime.Today, "dateEnd"); } set { SetDateTime(value, "dateEnd"); } }
        /// <summary>
        /// 核对人
        /// </summary>
        public string Auditor { get { return GetString("auditor"); } set { SetValue(value, "auditor"); } }
        /// <summary>
        /// 验收人
        /// </summary>
        public string Author { get { return GetString("author"); } set { SetValue(value, "author"); } }
        /// <summary>
        ///  供应商
        /// </summary>
        public string Supplier { get { return GetString("supplier"); } set { SetValue(value, "supplier"); } }
        /// <summary>
        /// 查询命令
        /// </summary>
        public ActionCommand CommandLoadDatas { get { return GetValue("commandLoadDatas") as ActionCommand; } set { SetValue(value, "commandLoadDatas"); } }
        /// <summary>
        /// 重新命令
        /// </summary>
        public ActionCommand CommandRewrite { get { return GetValue("commandRewrite") as ActionCommand; } set { SetValue(value, "commandRewrite"); } }

        /// <summary>
        /// Being async void, it catches every exception itself, shows it as an error alert, and
        /// always hides Loading in finally.
        /// </summary>
        internal async void InitData()
        {
            try {
                // The cache must be loaded before the LoadBaseDict, LoadTableAllData and
                // YaoFangDatas reads below, so the spinner is shown only after this wait.
                await RenneZa.His.Common.HisCache.HisLocalCacheUtil.WaitCacheLoaded(Loading);
                Loading?.Show();

                this.HospitalCode = His.Common.His.his.HospitalCode;

                var lists = RenneZa.His.Common.HisCache.HisLocalCacheUtil.LoadBaseDict(RenneZa.His.Common.HisCache.HisLocalCacheUtil.Hospital_YFBM0);
                // ToDictionary throws on a duplicate Id. The catch then alerts, and the commands
                // below are never created.
                Waies = lists.ToDictionary<CachedBaseDict, object, object>(k => k.Id, v => v.Name);

                var uLists = RenneZa.His.Common.HisCache.HisLocalCacheUtil.LoadTableAllData(RenneZa.His.Common.HisCache.HisLocalCacheUtil.Hospital_User);
                Users = uLists.ToDictionary(k => k.Id, v => v.Name);

                var pLists = RenneZa.His.Common.HisCache.HisLocalCacheUtil.YaoFangDatas();
                // Items are read through dynamic, so a missing Id or Name member fails only at run
                // time and lands in the catch.
                Places = pLists.ToDictionary(k => (object)((dynamic)k).Id, v => (object)((dynamic)v).Name);

                // Commands are created only after all dictionaries load, so they stay null if any
                // earlier step fails.
                CommandLoadDatas = new ActionCommand(LoadDatas, 500);
                CommandRewrite = new ActionCommand(RewriteYkInRec, 500);
            } catch (Exception ex) { RenneZa.Common.Fragments.WdMessageBox.Alert(this.Messager, ex.Message, IconType.Error); } finally { Loading?.Hide(); }
        }
        private async void LoadDatas(object obj)
        {
            try {
                // Clears the selection so a rewrite cannot target an item from the previous result
                // list.
                this.SelectedItem = null;
                Loading?.Show();

                // Queries only when PDLimitDate accepts the range against a 365-day limit.
                // Otherwise nothing is requested and Items stays unchanged.
                if (HisUtils.PDLimitDate(this.DateStart, this.DateEnd, 365, "查询入库记录")) {
                    DateTime dStart = DateTimeUtil.DateTimeToStart(this.DateStart);
                    // Moves the end to the last tick of its day, so an end value at noon still
                    // includes records from that whole day.
                    DateTime dEnd = this.DateEnd.Date.AddDays(1).AddTicks(-1);

                    long timeStampStart = DateTimeUtil.DateTimeToLongTimeStamp(dStart); //单位毫秒
                    long timeStampEnd = DateTimeUtil.DateTimeToLongTimeStamp(dEnd); //单位毫秒

                    // The filters are passed as they stand, even when empty or null.
                    var lists = await ServiceRequestV2.Get("yaoku/service/queryYkInRecords")
                        .Arg("placeValue", this.PlaceValue)
                        .Arg("from", timeStampStart)
                        .Arg("to", timeStampEnd)
                        .Arg("supplier", this.Supplier)
                        .Arg("author", this.Author)
                        .Arg("auditor", this.Auditor)
                        .RequestList<YkInStockRec>("records");
                    // Replaces the collection instead of mutating it, so bindings see one swap.
                    this.Items = new System.Collections.ObjectModel.ObservableCollection<YkInStockRec>(lists);
                    RenneZa.Common.Fragments.WdMessageBox.Alert(this.Messager, string.Format("查询入库记录完成，共有记录 {0} 条。\r\n选中右侧列表后，可重新操作", lists.Count), IconType.Info);
                    // Returning inside try still runs finally, so Loading is hidden.
                    return;
                }
            } catch (Exception ex) { this.ShowMessage(ex); } finally { Loading?.Hide(); }
        }
        /// <summary>
        /// Does nothing when no row is selected.
        /// </summary>
        private void RewriteYkInRec(object obj)
        {
            var item = this.SelectedItem;
            if (item == null)
                return;

            var frag = new RuKuBillRewriteFrg();
            frag.Model.Id = item.Id;
            frag.Model.GoodsNumber = item.SuiHuoNo;
            frag.Model.InvoiceNumber = item.InvoiceNo;
            frag.Model.Remark = item.Remark;
            frag.Model.SupplierName = item.Manufacturer;

            // The callback receives goods number, invoice number, remark and supplier in that
            // order. It updates the same object held in Items, so no reload is needed.
            frag.Model.SaveRewriteAction = (shd, fph, remark, gys) => {
                item.SuiHuoNo = shd;
                item.InvoiceNo = fph;
                item.Remark = remark;
                item.Manufacturer = gys;
            };
            this.Fragment.FragmentStackPush(new FragmentHolder(frag, false), -1);
        }
    }
}
