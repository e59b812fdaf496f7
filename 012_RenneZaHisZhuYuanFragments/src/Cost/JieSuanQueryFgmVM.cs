/*
 * A WPF view model for a search of inpatient settlement records and for refunding one of them.
 * Init fills the filter lists and the lookup maps in Domain. The search command turns the filters
 * into a query and replaces CostList with the result. The refund command acts on the selected Cost
 * row and passes the Fragment to the pay service. Every bound property is kept in the base class's
 * name-keyed store through GetValue and SetValue.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using RenneZa.Common.Command;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.His.Common.HisCache;
using System.Dynamic;
using RenneZa.Api.V2.His.Api;
using System.Windows;
using RenneZa.ThirdParty.Interface.Pay;
using System.Windows.Controls;

namespace RenneZa.His.ZhuYuan.Fragments.Cost
{
    public class JieSuanQueryFgmVM : ModalViewModel
    {
        JieSuanQueryFgm _fgm;
        /// <summary>
        /// The date range starts one month back from now and ends now. Init still has to run before
        /// the filter lists and Domain maps hold anything.
        /// </summary>
        public JieSuanQueryFgmVM()
        {

            Title = "住院费用";
            Begin = DateTime.Now.AddMonths(-1);
            End = DateTime.Now;
            Domain = new CostDomain();
            SearchCommand = new ActionCommand(OnSearchCommand, 500);
            PayRefoundCommand = new ActionCommand(OnPayRefoundCommand, 500);
        }

        #region 字段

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



        public Dictionary<int, string> PatientCostTypeList
        {
            get
            {
                return (Dictionary<int, string>)GetValue("PatientCostTypeList");
            }
            set
            {
                SetValue(value, "PatientCostTypeList");
            }
        }

        /// <summary>
        /// A value of -1 selects the placeholder row that Init inserts. The search sends it as
        /// null, so the query applies no YiBao filter.
        /// </summary>
        public int PatientCostType
        {
            get
            {
                return GetInt("PatientCostType");
            }
            set
            {
                SetValue(value, "PatientCostType");
            }
        }

        public string Operator
        {
            get
            {
                return GetString("Operator");
            }
            set
            {
                SetValue(value, "Operator");
            }
        }

        public string OperatorId
        {
            get
            {
                return GetString("OperatorId");
            }
            set
            {
                SetValue(value, "OperatorId");
            }
        }

        public Dictionary<string, string> JieSuanStatusMap
        {
            get
            {
                return (Dictionary<string, string>)GetValue("JieSuanStatusMap");
            }
            set
            {
                SetValue(value, "JieSuanStatusMap");
            }
        }

        /// <summary>
        /// The empty key in JieSuanStatusMap stands for no status filter, and Init selects it by
        /// default.
        /// </summary>
        public string JisSuanStatus
        {
            get
            {
                return GetString("JisSuanStatus");
            }
            set
            {
                SetValue(value, "JisSuanStatus");
            }
        }

        public string Key
        {
            get
            {
                return GetString("Key");
            }
            set
            {
                SetValue(value, "Key");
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

        public List<object> CostList
        {
            get
            {
                return (List<object>)GetValue("CostList");
            }
            set
            {
                SetValue(value, "CostList");
            }
        }

        /// <summary>
        /// This is the selected settlement row, typed dynamic. The refund reads its Code and
        /// Yinlian members, so a row without them fails only at run time.
        /// </summary>
        public dynamic Cost
        {
            get
            {
                return GetValue("Cost");
            }
            set
            {
                SetValue(value, "Cost");
            }
        }

        public CostDomain Domain
        {
            get
            {
                return (CostDomain)GetValue("Domain");
            }
            set
            {
                SetValue(value, "Domain");
            }
        }

        public ICommand PayRefoundCommand
        {
            get
            {
                return (ICommand)GetValue("PayRefoundCommand");
            }
            set
            {
                SetValue(value, "PayRefoundCommand");
            }
        }
        #endregion

        /// <summary>
        /// The setter is internal, so the fragment has to be assigned from inside the assembly. The
        /// refund hands this value to the pay service as it is.
        /// </summary>
        public JieSuanQueryFgm Fragment
        {
            get
            {
                return _fgm;
            }

            internal set
            {
                _fgm = value;
            }
        }

        /// <summary>
        /// This is async void, so callers cannot await it. Any exception, including one from the
        /// awaited map loads, ends in the catch and is shown as an error message.
        /// </summary>
        public async void Init()
        {
            try
            {
                List<dynamic> list = HisLocalCacheUtil.HospitalYiBaoDatas();
                // This placeholder row with Id -1 is inserted at index 0, so a blank choice shows
                // first in the cost type list.
                dynamic emptyRow = new ExpandoObject();
                emptyRow.Id = -1;
                emptyRow.Name = " ";
                list.Insert(0, emptyRow);
                // Each Id is turned into a string and parsed as an int. An Id that does not parse,
                // or two rows with the same Id (for example a cached row whose Id is also -1),
                // throws, and the catch reports it.
                PatientCostTypeList = list.ToDictionary(k => (int)int.Parse(k.Id.ToString()), v => (string)v.Name);
                PatientCostType = -1;
                JieSuanStatusMap = new Dictionary<string, string>
                {
                    {"", "" },
                    {"1","已结算" },
                    {"0","未结算" },
                };
                // The "9" status entry is added only when this module parameter returns the string
                // "0".
                if (HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_100153, "", false).Equals("0"))
                {
                    JieSuanStatusMap.Add("9", "已作废");
                }
                JisSuanStatus = "";
                Domain.PatientCostTypeMapInit();
                Domain.SexMapInit();
                // The three map loads run one after another, each waiting for the one before.
                await Domain.KeShiMapInit();
                await Domain.DoctorMapInit();
                await Domain.PayTypeMapInit();


            }
            catch (Exception ex)
            {
                ShowErrorMsg("开启页面出错： " + ex.Message);
            }

        }

        private async void OnSearchCommand(object obj)
        {
            // Nothing happens unless both dates are set and PDLimitDate accepts the range with the
            // limit 365. This check runs outside the try block.
            if (Begin != null && End != null && HisUtils.PDLimitDate((DateTime)Begin, (DateTime)End, 365, "620100"))
            {
                try
                {
                    Dictionary<string, object> queryData = new Dictionary<string, object>
                    {
                        { "HospitalCode", His.Common.His.his.HospitalCode },
                        { "DateStart", Begin },
                        { "DateEnd", End },
                        { "YiBao", PatientCostType==-1?null:(int?) PatientCostType },
                        { "Code", Key },
                        { "JieSuanOperator", OperatorId },
                        { "JieSuan", JisSuanStatus },
                    };
                    //参数设置

                    CostList = await PatientCostApi.ListPatientSettlement(queryData);
                }
                catch (Exception ex)
                {
                    ShowErrorMsg("查询出错： " + ex.Message);
                }

            }

        }

        private async void OnPayRefoundCommand(object obj)
        {
            // The refund needs a selected row with a non-empty Code, and then a Yes answer to the
            // confirmation. Any other answer stops it with nothing changed.
            if (Cost == null || string.IsNullOrEmpty(Cost.Code))
            {
                return;
            }
            if (WdWinUtils.AskYesNo("确认对住院号为『" + Cost.Code + "』的病人进行退款操作？") != MessageBoxResult.Yes)
            {
                return;
            }
            try
            {
                // The refund goes through the pay service of the row's Yinlian value (its pay type).
                var record = PayService.New((int)NumberUtil.ToDecimal(Cost.Yinlian));
                var kv = Fragment;

                var result = await record.Refund(kv, Cost.Code);

                // A false result is turned into an exception so that it shares the catch path with
                // thrown errors.
                if (!result)
                {
                    throw new Exception("退款失败");
                }

                WdWinUtils.Alert("住院号『" + Cost.Code + "』的病人退款成功");
            }
            catch (Exception ex)
            {
                // The user sees only a generic failure alert. The exception text is written only
                // to the console.
                Console.WriteLine(ex.Message);
                WdWinUtils.Alert("住院号『" + Cost.Code + "』的病人退款失败");
            }
        }


    }
}
