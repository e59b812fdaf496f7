/*
 * Reconciles hospital (HIS) payment records against bank-side settlement records for a date range,
 * and lists every record that has no exact match on the other side. InitData must run first: it
 * waits for the local cache, sets the default dates and fills the lookup maps used to display
 * users, pay statuses and channels. LoadComapreDatas then fetches both record sets, marks and
 * collects the mismatches, and publishes all three lists together. Selecting a mismatch clears
 * OrderPayResult, and QueryDiffentReason fills it by asking the bank about that one order.
 */
using System.Linq;
using System.Collections.Generic;
using System;
using System.Dynamic;
using RenneZa.ThirdParty.Interface.Pay.Model;
using RenneZa.His.Common.HisCache;
using RenneZa.Common.Interfaces;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.Common.Command;
using RenneZa.Common;
using Renneza.Service.Client;
using System.Windows.Input;

namespace RenneZa.ThirdParty.Interface.Pay.Fragments {
    public class GznxPayCompareModel : ListViewModel<ExpandoObject> {

        public DateTime Begin {
            get => GetDateTime(DateTime.Now);
            set => SetValue(value);
        }
        public DateTime End {
            get => GetDateTime(DateTime.Now);
            set => SetValue(value);
        }


        public List<ThirdPayGznxHisRecord> PayHisRecordDatas {
            get => (List<ThirdPayGznxHisRecord>)GetValue();
            set => SetValue(value);
        }

        public List<ThirdPayGznxCompare> PayBankRecordDatas {
            get => (List<ThirdPayGznxCompare>)GetValue();
            set => SetValue(value);
        }

        public List<GznxCompareDifferent> NotCompareRecordDatas {
            get => (List<GznxCompareDifferent>)GetValue();
            set => SetValue(value);
        }

        /// <summary>
        /// Setting a new item replaces OrderPayResult with an empty object, so the bank result of
        /// the previously selected row is not shown against the new one.
        /// </summary>
        public GznxCompareDifferent NotCompareRecordItem {
            get => (GznxCompareDifferent)GetValue();
            set {
                SetValue(value);
                this.OrderPayResult = new ExpandoObject();
            }
        }

        public Dictionary<object, object> UserMap {
            get => (Dictionary<object, object>)GetValue();
            set => SetValue(value);
        }

        public Dictionary<object, object> PayStatusMap {
            get => (Dictionary<object, object>)GetValue();
            set => SetValue(value);
        }
        public Dictionary<object, object> PayChannelMap {
            get => (Dictionary<object, object>)GetValue();
            set => SetValue(value);
        }


        public dynamic OrderPayResult {
            get => GetValue();
            set => SetValue(value, nameof(OrderPayResult));
        }

        async internal void InitData() {
            try {
                try {
                    await HisLocalCacheUtil.WaitCacheLoaded(this.Loading);
                    Loading?.Show();

                    // Begin and End are set to the same day, two days back, so the default range
                    // covers a single day.
                    Begin = DateTime.Now.AddDays(-2);
                    End = DateTime.Now.AddDays(-2);
                    var userDatas = HisLocalCacheUtil.LoadTableData(HisLocalCacheUtil.Hospital_User);
                    // Keys are converted to strings, so lookups must use string keys. A duplicate
                    // key makes ToDictionary throw, and the empty catch below then leaves
                    // PayStatusMap and PayChannelMap unassigned.
                    UserMap = userDatas.ToDictionary(k => k.F_test_order_id.ToString(), v => v.F_100);
                    // Translates status codes from either side into display text. TRADE_FINISH and
                    // TRADE_SUCCESS share one label.
                    PayStatusMap = new Dictionary<object, object> {
                        {"ACCEPT",  "已受理" },
                        {"BUYERPAYING",  "等待用户付款" },
                        {"SUCCESS",  "支付成功" },
                        {"TRADE_CLOSED",  "关闭交易" },
                        {"TRADE_FINISH",  "交易成功" },
                        {"TRADE_SUCCESS",  "交易成功" },
                        {"WAIT_BUYER_PAY","等待用户付款"}
                    };
                    PayChannelMap = new Dictionary<object, object> {
                        {"5",  "支付宝" },
                        {"6",  "微信" },
                        {"7",  "市民卡" },
                        {"0", "山西农信" }
                    };
                } catch (Exception) {
                }
            } finally {
                // Runs even when the cache wait or map building fails, so the loading indicator
                // never stays visible.
                this.Loading?.Hide();
            }
        }

        /// <summary>
        /// Each read of this property builds a new command instance.
        /// </summary>
        public ICommand CommandLoadComapreDatas => new ActionCommand((param) => LoadComapreDatas());

        async internal void LoadComapreDatas() {
            try {
                Loading?.Show();
                var bDate = DateTimeUtil.DateFormatString(this.Begin, DateTimeUtil.DateFormatShort);
                var eDate = DateTimeUtil.DateFormatString(this.End, DateTimeUtil.DateFormatShort);

                // Both requests send the same short-format dates, and each result is read from its
                // "Tables_0" table.
                var list = await ServiceRequestV2.Post("General/ThirdInterface/Pay/GznxPay/Records/ListHisRecordsInThird")
                            .Add("BDate", bDate)
                            .Add("EDate", eDate)
                            .RequestAsync();
                var payHisRecordDatas = list.List<ThirdPayGznxHisRecord>("Tables_0");


                list = await ServiceRequestV2.Post("General/ThirdInterface/Pay/GznxPay/Records/ListCompareInHis")
                            .Add("BDate", bDate)
                            .Add("EDate", eDate)
                            .RequestAsync();
                var payBankRecordDatas = list.List<ThirdPayGznxCompare>("Tables_0");


                // Rows are compared pairwise, so the cost grows with the product of the two list
                // sizes.
                List<GznxCompareDifferent> result = new List<GznxCompareDifferent>();

                // An HIS record counts as matched only if some bank record has the same order
                // number and a Settlement string exactly equal to TotalFare.ToString(). The
                // comparison is textual, so "12.5" and "12.50" do not match.
                foreach (var his in payHisRecordDatas.Where(x => !payBankRecordDatas.Any(bank => bank.OrderNo == x.Id && bank.Settlement.Equals(x.TotalFare.ToString())))) {
                    // Marks the source record as well, so the HIS list can show which rows failed
                    // to match.
                    his.IsNotExists = true;
                    result.Add(new GznxCompareDifferent {
                        OrderNo = his.Id,
                        Moeny = his.TotalFare.ToString(),
                        TransDate = his.OrderDate,
                        MainOrderNo = his.MainOrderNo,
                        PayType = his.ChannelPayType,
                        ManyInfo = "未支付",
                        PayStatus = his.PayStatus,
                    });
                }

                // Mirror check from the bank side. A bank row with no HIS counterpart is shown as
                // a successful trade, and its "HIS无信息" text is the marker QueryDiffentReason uses
                // to skip it.
                foreach (var bank in payBankRecordDatas.Where(x => !payHisRecordDatas.Any(his => x.OrderNo == his.Id && x.Settlement.Equals(his.TotalFare.ToString())))) {
                    bank.IsNotExists = true;
                    result.Add(new GznxCompareDifferent {
                        OrderNo = bank.OrderNo,
                        Moeny = bank.Settlement,
                        TransDate = bank.CompareDate,
                        MainOrderNo = bank.MainOrderNo,
                        PayType = bank.PayChannel,
                        ManyInfo = "HIS无信息",
                        PayStatus = "TRADE_SUCCESS"
                    });
                }

                // The lists are replaced only after both requests succeed. If either request
                // fails, the previous lists stay in place and only a warning is shown.
                NotCompareRecordDatas = result;
                PayHisRecordDatas = payHisRecordDatas;
                PayBankRecordDatas = payBankRecordDatas;
            } catch (Exception ex) {
                Messager?.Warning(ex.Message);
                return;
            } finally {
                Loading?.Hide();
            }
        }

        public ICommand CommandGetPayResult => new ActionCommand((param) => QueryDiffentReason());

        async internal void QueryDiffentReason() {
            try {
                Loading?.Show();
                var item = this.NotCompareRecordItem;
                // Bank-only rows have no HIS order to query. Returning here still runs the finally
                // block, so the loading indicator is hidden.
                if (item == null || "HIS无信息".Equals(item.ManyInfo)) {
                    return;
                }
                dynamic payResult = new ExpandoObject();
                try {
                    // An amount that cannot be parsed leaves moneyValue at 0. For example, "abc"
                    // or "0" takes the order-result branch, while "15.00" queries the bank pay
                    // result by MainOrderNo.
                    decimal.TryParse(item.Moeny, out var moneyValue);
                    if (moneyValue > 0) {
                        var list = await ServiceRequestV2.Post("General/ThirdInterface/Pay/GznxPay/GetPayResultFromBank")
                                .Add("payOrderNo", item.MainOrderNo)
                                .Add("hospitalId", RenneZa.His.Common.His.his.HospitalCode)
                                .Add("transDate", item.TransDate)
                                .RequestAsync();
                        dynamic one = list.One();
                        payResult.BankPayStatus = one.payStatus;
                        payResult.BankDiffentReason = one.diffResult;
                        // Holds the second status block from the bank response. Its fields fill
                        // the HIS_ members when the block is present.
                        var bankAcctData = one.bankAcctData;
                        payResult.BankPayTime = one.payTime;

                        if (bankAcctData != null) {
                            payResult.HIS_BankPayStatus = bankAcctData.payStatus;
                            payResult.HIS_DiffentReason = bankAcctData.diffResult;
                            payResult.HIS_BankPayTime = bankAcctData.payTime;
                        } else {
                            // The HIS_ members are always set, to empty strings when there is no
                            // second block, so bindings find them in both branches.
                            payResult.HIS_BankPayStatus = "";
                            payResult.HIS_DiffentReason = "";
                            payResult.HIS_BankPayTime = "";
                        }

                    } else {
                        var list = await ServiceRequestV2.Post("General/ThirdInterface/Pay/GznxPay/GetOrderResult")
                                .Add("orderNo", item.OrderNo)
                                .Add("mainOrderNo", item.MainOrderNo)
                                .Add("transDate", item.TransDate)
                                .RequestAsync();
                        dynamic one = list.One();
                        // Maps the order query's status onto the keys of PayStatusMap: "SUCCESS"
                        // becomes TRADE_SUCCESS, and any other value becomes WAIT_BUYER_PAY.
                        // BankPayTime is not set on this path.
                        payResult.BankPayStatus = "SUCCESS".Equals(one.tradeStatus) ? "TRADE_SUCCESS" : "WAIT_BUYER_PAY";
                        payResult.BankDiffentReason = one.tradeMessage;
                        payResult.HIS_BankPayStatus = "";
                        payResult.HIS_DiffentReason = "";
                        payResult.HIS_BankPayTime = "";
                    }
                } catch (Exception) {
                }
                // This runs even when the inner request failed, because that exception is
                // swallowed. The shown result may then be empty or only partly filled.
                this.OrderPayResult = payResult;

            } catch (Exception ex) {
                Messager?.Warning(ex.Message);
            } finally {
                Loading?.Hide();
            }
        }
    }
}
