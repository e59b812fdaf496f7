/*
 * Reconciles WeChat payment records against his-side payment records for a chosen date range.
 * InitData waits for the local cache, sets the default dates and builds lookup maps for users, pay
 * statuses and pay channels. LoadComapreDatas fetches both record lists for Begin to End, flags
 * the records that have no counterpart and collects them into NotCompareRecordDatas.
 * QueryDiffentReason then asks the server for payment details of the selected unmatched row. The
 * result goes into OrderPayResult, which is reset whenever the selection changes.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using RenneZa.Common.Command;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using Renneza.Service.Client;
using RenneZa.His.Common.HisCache;
using RenneZa.ThirdParty.Interface.Pay.Model;
using System;
using System.Dynamic;

namespace RenneZa.ThirdParty.Interface.Pay.Fragments
{
    /// <summary>
    /// Every property is stored through the base GetValue/SetValue. Setting NotCompareRecordItem
    /// replaces OrderPayResult with an empty object, so a detail result from one row is never shown
    /// against another row.
    /// </summary>
    public class WeChatPayCompareModel : ListViewModel<ExpandoObject>
    {
        #region 属性
        /// <summary>
        /// 开始时间
        /// </summary>
        public DateTime Begin { get { return GetDateTime(DateTime.Now); } set { SetValue(value); } }

        /// <summary>
        /// 结束时间
        /// </summary>
        public DateTime End { get { return GetDateTime(DateTime.Now); } set { SetValue(value); } }

        /// <summary>
        /// 广州 his 交易数据
        /// </summary>
        public List<ThirdPayWeChatHisRecord> PayHisRecordDatas { get { return GetValue<List<ThirdPayWeChatHisRecord>>(); } set { SetValue(value); } }

        /// <summary>
        /// 微信交易数据
        /// </summary>
        public List<ThirdPayWeChatCompare> PayWxRecordDatas { get { return GetValue<List<ThirdPayWeChatCompare>>(); } set { SetValue(value); } }

        /// <summary>
        /// 未被比对上的记录
        /// </summary>
        public List<GznxCompareDifferent> NotCompareRecordDatas { get { return GetValue<List<GznxCompareDifferent>>(); } set { SetValue(value); } }

        /// <summary>
        /// 未被比对上的记录中当前选中的值
        /// </summary>
        public GznxCompareDifferent NotCompareRecordItem { get { return GetValue<GznxCompareDifferent>(); } set { SetValue(value); OrderPayResult = new ExpandoObject(); } }

        /// <summary>
        /// 用户
        /// </summary>
        public Dictionary<object, object> UserMap { get { return GetValue<Dictionary<object, object>>(); } set { SetValue(value); } }

        /// <summary>
        /// 支付状态
        /// </summary>
        public Dictionary<object, object> PayStatusMap { get { return GetValue<Dictionary<object, object>>(); } set { SetValue(value); } }

        /// <summary>
        /// 渠道
        /// </summary>
        public Dictionary<object, object> PayChannelMap { get { return GetValue<Dictionary<object, object>>(); } set { SetValue(value); } }

        /// <summary>
        /// 比对结果
        /// </summary>
        public dynamic OrderPayResult { get { return GetValue<dynamic>(); } set { SetValue(value, nameof(OrderPayResult)); } }
        #endregion

        #region 方法
        /// <summary>
        /// The cache wait runs before the try block, so the loading indicator appears only once the
        /// cache is ready. Any failure inside the try is caught and ignored.
        /// </summary>
        internal async void InitData()
        {
            await HisLocalCacheUtil.WaitCacheLoaded(Loading);
            try
            {
                Loading?.Show(null);

                // Both ends get the same date, so the default range is one day. Run on day D, it
                // gives Begin = End = D-2.
                Begin = System.DateTime.Now.AddDays(-2);
                End = System.DateTime.Now.AddDays(-2);

                List<dynamic> users = HisLocalCacheUtil.LoadTableData(HisLocalCacheUtil.Doctor_Info);
                // Keys are ids turned into strings, mapped to names. A duplicate id makes
                // ToDictionary throw, and the catch then leaves the status and channel maps unset.
                UserMap = users.ToDictionary(k => k.id.ToString(), v => v.name);

                // Keys mix string status codes with the integers 0 and 1, so a lookup must use the
                // matching type: the string "0" does not find the entry stored under 0.
                PayStatusMap = new Dictionary<object, object>
                {
                    {"01", "待支付" }, {"02", "支付成功" }, {"03", "支付失败" }, {0, "全部" }
                    , {"04", "处理中" }, {"09", "已退款" }, {"99", "未知" }, {1, "" }
                };

                PayChannelMap = new Dictionary<object, object>
                {
                    {"ALIPAY", "支付宝" }, {"WECHAT","微信" }, {"UNIONPAY", "银联支付" }, {"ECARD", "电子医保卡" }
                };

            }
            catch (Exception ex)
            {

            }
            finally
            {
                Loading?.Hide();
            }
        }

        /// <summary>
        /// Each read of this property builds a new command.
        /// </summary>
        public ICommand CommandLoadComapreDatas { get { return new ActionCommand(t => LoadComapreDatas()); } }

        internal async void LoadComapreDatas()
        {
            try
            {
                Loading?.Show(null);

                // Only the day part is sent, so times in Begin and End play no part.
                var begin = DateTimeUtil.DateFormatString(Begin, "yyyy-MM-dd");
                var end = DateTimeUtil.DateFormatString(End, "yyyy-MM-dd");

                // The his-side list is requested first and the WeChat list second, one after the
                // other.
                var hisRes = await ServiceRequestV2.Get("t_his_record_pay_wechat/page/all")
                    .Arg("beginDate", begin).Arg("endDate", end)
                    .RequestAsync();
                var payHisRecordDatas = hisRes.List<ThirdPayWeChatHisRecord>("data");

                var wxRes = await ServiceRequestV2.Get("t_third_pay_wx_record/page/all")
                    .Arg("beginDate", begin).Arg("endDate", end)
                    .RequestAsync();
                var payWxRecordDatas = wxRes.List<ThirdPayWeChatCompare>("data");

                var notCompareHis = new List<GznxCompareDifferent>();
                // A his record counts as matched only when some WeChat record has the same order
                // number and a Settlement string exactly equal to TotalFare.ToString(). Because
                // this is a string comparison, "12.5" and "12.50" do not match. Each side is
                // scanned against the whole other list.
                foreach (var his in payHisRecordDatas.Where(his => !payWxRecordDatas.Any(wx => wx.OrderNo == his.Id && wx.Settlement.Equals(his.TotalFare.ToString()))))
                {
                    // The flag is set on the fetched record itself, before that list is published
                    // below.
                    his.IsNotExists = true;
                    var diff = new GznxCompareDifferent
                    {
                        OrderNo = his.Id,
                        Moeny = his.TotalFare.ToString(),
                        TransDate = his.OrderDate,
                        MainOrderNo = his.ChannelOrderNo,
                        PayType = his.ChannelPayType,
                        ManyInfo = "广州his端存在，微信端没有记录；",
                        PayStatus=his.PayStatus
                    };
                    notCompareHis.Add(diff);
                }
                // This uses the same predicate in the other direction, so a pair that matches is
                // left out of both sides.
                foreach (var wx in payWxRecordDatas.Where(wx => !payHisRecordDatas.Any(his => wx.OrderNo == his.Id && wx.Settlement.Equals(his.TotalFare.ToString()))))
                {
                    wx.IsNotExists = true;
                    // WeChat rows carry no status of their own, so a fixed completed status is
                    // used.
                    var diff = new GznxCompareDifferent
                    {
                        OrderNo = wx.OrderNo,
                        Moeny = wx.Settlement,
                        TransDate = wx.CompareDate,
                        MainOrderNo = wx.MainOrderNo,
                        PayType = wx.PayChannel,
                        ManyInfo = "微信端存在，广州his端没有记录；",
                        PayStatus="完成"
                    };
                    notCompareHis.Add(diff);
                }
                // his-only differences come first in the list, followed by WeChat-only ones.
                NotCompareRecordDatas = notCompareHis;

                // The lists are assigned only after every flag is set. If any request fails, the
                // previously shown data stays in place.
                PayHisRecordDatas = payHisRecordDatas;
                PayWxRecordDatas = payWxRecordDatas;
            }
            catch(Exception exp)
            {
                Messager?.Warning(exp.Message);
            }
            finally
            {
                Loading?.Hide();
            }
        }

        public ICommand CommandGetPayResult { get { return new ActionCommand(t => QueryDiffentReason()); } }

        /// <summary>
        /// 差异结果
        /// </summary>
        internal async void QueryDiffentReason()
        {
            try
            {
                Loading?.Show(null);
                // This text must equal the ManyInfo set for WeChat-only rows. Those rows have no
                // his order to look up, so they return early, and the finally block still hides
                // the loading indicator.
                var row = NotCompareRecordItem;
                if (null == row
                    || "微信端存在，广州his端没有记录；".Equals(row.ManyInfo)) return;

                // The lookup is by the selected row's order number only.
                var pay = await ServiceRequestV2.Post("thirdParty/getOrderPayDetails")
                    .Add("orderNo", row.OrderNo, false)
                    .RequestAsync("", true);

                OrderPayResult = pay.One();
            }
            catch (Exception exp)
            {
                Messager?.Warning(exp.Message);
            }
            finally
            {
                Loading?.Hide();
            }
        }
        #endregion
    }
}
