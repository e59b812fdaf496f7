/*
 * View model for a dialog that queries ward advance-payment records. The constructor sets a
 * default date range, creates the cost domain and wires the search command. Init must run before
 * searching, because it fills every dropdown map, selects each default and loads the domain's
 * lookup maps. OnSearchCommand checks the dates, sends the selected filters as a key/value
 * dictionary to the advance-payment query API, and replaces CostList with the normalised result.
 * Failures are caught and shown as error messages rather than thrown to the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RenneZa.Common.Fragments;
using RenneZa.Common.Command;
using System.Windows.Input;
using RenneZa.Api;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.Api.V2.His.Api;
using RenneZa.Common.Constant;
using RenneZa.His.Models.Db;

namespace RenneZa.His.ZhuYuan.Fragments.Cost
{
    public class YuJiaoJinQueryFgmVM : ModalViewModel
    {
        public YuJiaoJinQueryFgmVM()
        {
            Title = "病区预缴金查询";
            // Begin keeps the current time of day one month back, while End is pushed to 23:59:59
            // today, so records entered later today still fall inside the range.
            this.Begin = DateTime.Now.AddMonths(-1);
            this.End = DateTime.Now.Date.AddHours(23).AddMinutes(59).AddSeconds(59);
            this.Domain = new CostDomain();
            this.SearchCommand = new ActionCommand(OnSearchCommand, 500);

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
        public Dictionary<string, string> PatientCostTypeList
        {
            get => (Dictionary<string, string>)GetValue();
            set => SetValue(value);
        }
        public string PatientCostType
        {
            get => GetString();
            set => SetValue(value);
        }

        public string Operator
        {
            get => GetString();
            set => SetValue(value);
        }
        public string OperatorId
        {
            get => GetString();
            set => SetValue(value);
        }
        public Dictionary<string, string> QueryTypeMap
        {
            get => (Dictionary<string, string>)GetValue();
            set => SetValue(value);
        }

        public string QueryType
        {
            get => GetString();
            set => SetValue(value);
        }

        public Dictionary<object, object> PayTypeMap
        {
            get => (Dictionary<object, object>)GetValue();
            set => SetValue(value);
        }
        public string PayType
        {
            get => GetString();
            set => SetValue(value);
        }

        public Dictionary<string, string> ZhuYuanStatusMap
        {
            get => (Dictionary<string, string>)GetValue();
            set => SetValue(value);
        }

        public string ZhuYuanStatus
        {
            get => GetString();
            set => SetValue(value);
        }

        public Dictionary<string, string> PayStatusMap
        {
            get => (Dictionary<string, string>)GetValue();
            set => SetValue(value);
        }
        public string PayStatus
        {
            get => GetString();
            set => SetValue(value);
        }
        public string Key
        {
            get => GetString();
            set => SetValue(value);
        }
        public ICommand SearchCommand
        {
            get => (ICommand)GetValue();
            set => SetValue(value);
        }
        public List<dynamic> CostList
        {
            get => (List<dynamic>)GetValue();
            set => SetValue(value);
        }
        public dynamic Cost
        {
            get => GetValue();
            set => SetValue(value, nameof(Cost));
        }
        public CostDomain Domain
        {
            get => (CostDomain)GetValue();
            set => SetValue(value);
        }
        public ICommand ExportCommand
        {
            get => (ICommand)GetValue();
            set => SetValue(value);
        }

        /// <summary>
        /// 就诊类型下拉都需要缓存
        /// </summary>
        public async void Init()
        {
            try
            {
                // Both selectors receive the same element, so each entry maps a value to itself; a
                // repeated value makes ToDictionary throw, which lands in the catch below and
                // skips the rest of Init.
                PatientCostTypeList = RenneZa.His.Common.HisCache.HisLocalCacheUtil.HospitalYiBaoDatas().ToDictionary(k => (string)k, v => (string)v);
                PatientCostType = "";
                QueryTypeMap = new Dictionary<string, string>()
                {
                    {"1" , "执行日期"},
                    {"2" , "收费日期"},
                    {"3" , "收费单录入日期"},
                };
                // Defaults to execution date; the key chosen here is sent unchanged as the
                // QueryType filter.
                QueryType = "1";

                // Codes and names are boxed to object so they fit PayTypeMap's Dictionary<object,
                // object>; a duplicate PayCode throws here.
                var payTypes = (await BasePayTypeApi.List(His.Common.His.his.HospitalCode, SysConstant.ZY)).ToDictionary(p => (object)p.PayCode, p => (object)p.PayName);//支付方式
                // The "all" entry is added first so it heads the dropdown; a fetched PayCode equal
                // to "" would make Add throw and end Init.
                var payTypeMap = new Dictionary<object, object>() { { "", "全部" } };
                foreach (var payType in payTypes)
                {
                    payTypeMap.Add(payType.Key, payType.Value);
                }
                PayTypeMap = payTypeMap;
                PayType = "";

                ZhuYuanStatusMap = new Dictionary<string, string>()
                {
                    {"" , "全部"},
                    {"1" , "在院"},
                    {"2" , "出院"},
                };
                ZhuYuanStatus = "";

                PayStatusMap = new Dictionary<string, string>()
                {
                    {"" , "全部"},
                    {"1" , "已结"},
                    {"2" , "未结"},
                };
                PayStatus = "";

                // The domain maps load one after another, so an exception in any of them leaves
                // the later ones unloaded.
                Domain.PatientCostTypeMapInit();//医保类型
                await Domain.KeShiMapInit();//科室
                await Domain.UserAccountMapInit();//操作员
                await Domain.PayTypeMapInit();//支付方式
                await Domain.UserMapInit();//人员
            }
            catch (Exception e)
            {
                // Properties set before the failing step keep their values, so the dialog can be
                // partly populated.
                this.ShowErrorMsg("初始化失败：" + e.Message);
            }


        }

        /// <summary>
        /// The async void handler never lets an exception escape, because every awaited call sits
        /// inside the try below.
        /// </summary>
        private async void OnSearchCommand(Object obj)
        {
            if (Begin == null || End == null)
            {
                this.ShowErrorMsg("请选择开始日期和结束日期");
                return;
            }
            // The range, the 365 limit and the label go to the shared helper; if it returns false
            // the search ends and the current CostList is left as it was.
            if (!HisUtils.PDLimitDate(Begin.Value, End.Value, 365, "预缴金查询"))
            {
                return;
            }

            try
            {
                // Unset filters go out as their current values, so an "all" selection is sent as
                // an empty string rather than left out of the dictionary.
                var list = await ZyAdvancePaymentRecApi.Query(new Dictionary<string, object>()
                {
                    {"Begin", Begin},
                    {"End", End},
                    {"HospitalCode", His.Common.His.his.HospitalCode},
                    {"PatientCostType", this.PatientCostType},
                    {"Key", this.Key},
                    {"OperatorId", OperatorId},
                    {"PayType", PayType},
                    {"ZhuYuanStatus", ZhuYuanStatus},
                    {"PayStatus", PayStatus},
                    {"QueryType", QueryType},
                });
                // The result may be null, in which case no normalisation runs and CostList becomes
                // null; items are dynamic, so an item with no Quantity member throws at run time
                // and is caught below.
                list?.ForEach(cost =>
                {
                    if (cost.Quantity == null)
                    {
                        cost.Quantity = 0;
                    }
                });
                // The list is replaced only after a successful query; on failure the previous
                // results stay on screen.
                CostList = list;
            }
            catch (Exception e)
            {
                this.ShowErrorMsg("查询住院清单信息失败：" + e.Message);

            }

        }




    }
}
