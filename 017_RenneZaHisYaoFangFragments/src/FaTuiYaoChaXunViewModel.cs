/*
 * Backs a query screen for dispensed and returned drugs. Filter values, pick lists and result
 * lists live in properties stored through the base class's GetValue/SetValue (or
 * GetString/GetDateTime) helpers. Setting QueryTypeValue switches one of five boolean flags.
 * OnCommandQuery packs the filters into a dictionary keyed by query field names and posts it to
 * the "YaoPinFaTuiQry" service. It then stores the returned rows in whichever of five result lists
 * the flags select, and reports the row count. The flags change only when QueryTypeValue is
 * assigned, so they must be set before a query is run.
 */
using System;
using System.Collections.Generic;

using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using System.Windows.Input;
using RenneZa.Controls;
using RenneZa.His.Models;
using RenneZa.Api.V2;
using Renneza.Service.Client;
using RenneZa.Common.Util;
using Newtonsoft.Json.Linq;
using RenneZa.Common.Constant;
using System.Dynamic;

namespace RenneZa.His.YaoFang.Fragments
{
    /// <summary>
    /// 发退药查询
    /// </summary>
    public class FaTuiYaoChaXunViewModel : ListViewModel<ExpandoObject>
    {
        /// <summary>
        /// 剂型
        /// </summary>
        public List<object> JiXingDatas { get => (List<object>)GetValue(); set => SetValue(value); }

        /// <summary>
        /// 药品类型
        /// </summary>
        public List<object> YaoPinTypeDatas { get => (List<object>)GetValue(); set => SetValue(value); }

        /// <summary>
        /// 操作员
        /// </summary>
        public List<dynamic> OperatorDatas { get => (List<object>)GetValue(); set => SetValue(value); }

        /// <summary>
        /// 查询类型
        /// </summary>
        public bool QueryTypeFocus { get => GetBool(); set => SetValue(value); }

        /// <summary>
        /// 医保备案类型
        /// </summary>
        public string HisCode { get => GetString(); set => SetString(value); }
        /// <summary>
        /// 查询类型
        /// </summary>
        public bool QueryTypeA { get => (bool)(GetValue() ?? false); set => SetValue(value); }

        /// <summary>
        /// 按药品查询
        /// </summary>
        public bool QueryTypeB { get => (bool)(GetValue() ?? false); set => SetValue(value); }

        /// <summary>
        /// 药品价格
        /// </summary>
        public bool QueryTypeC { get => (bool)(GetValue() ?? false); set => SetValue(value); }

        /// <summary>
        /// 按药品规格汇总
        /// </summary>
        public bool QueryTypeD { get => (bool)(GetValue() ?? false); set => SetValue(value); }

        /// <summary>
        /// 处方号汇总
        /// </summary>
        public bool QueryTypeE { get => (bool)(GetValue() ?? false); set => SetValue(value); }
        /// <summary>
        /// 查询类型
        /// </summary>
        public List<Dictionary<string, object>> QueryType { get => (List<Dictionary<string, object>>)GetValue(); set => SetValue(value); }

        /// <summary>
        /// 查询类型值
        /// </summary>
        public string QueryTypeValue
        {
            // When nothing has been stored, the getter reports "全部处方". The flags are only written
            // by the setter, so until the first assignment QueryTypeA still reads false even
            // though this label is shown.
            get => (string)(GetValue() ?? "全部处方");
            set
            {
                // The raw value is stored before the flags are updated, so the new label is kept
                // even when it matches none of the branches below.
                SetValue(value);
                // Each recognised label sets exactly one of QueryTypeA–E to true and the other
                // four to false. A null or unrecognised value matches no branch and leaves all
                // five flags unchanged.
                if ("全部处方".Equals(value))
                {
                    QueryTypeA = true;
                    QueryTypeB = false;
                    QueryTypeC = false;
                    QueryTypeD = false;
                    QueryTypeE = false;
                }
                else if ("按药品".Equals(value))
                {
                    QueryTypeA = false;
                    QueryTypeB = true;
                    QueryTypeC = false;
                    QueryTypeD = false;
                    QueryTypeE = false;
                }
                else if ("药品价格".Equals(value))
                {
                    // "药品价格" raises QueryTypeC. OnCommandQuery stores the rows for flag C in
                    // YaoPinGuiGeCollectDatas.
                    QueryTypeA = false;
                    QueryTypeB = false;
                    QueryTypeC = true;
                    QueryTypeD = false;
                    QueryTypeE = false;
                }
                else if ("按药品规格汇总".Equals(value))
                {
                    // "按药品规格汇总" raises QueryTypeD. OnCommandQuery stores the rows for flag D in
                    // YaoPinNameCollectDatas.
                    QueryTypeA = false;
                    QueryTypeB = false;
                    QueryTypeC = false;
                    QueryTypeD = true;
                    QueryTypeE = false;
                }
                else if ("按处方号汇总".Equals(value))
                {
                    // The label here is "按处方号汇总"; any other spelling leaves QueryTypeE untouched.
                    QueryTypeA = false;
                    QueryTypeB = false;
                    QueryTypeC = false;
                    QueryTypeD = false;
                    QueryTypeE = true;
                }
            }
        }
        /// <summary>
        /// 病人 ID
        /// </summary>
        public string BingRenName
        {
            // No default is applied, so this can be null. OnCommandQuery treats null or whitespace
            // as "no filter".
            get => (string)GetValue();
            set => SetValue(value);
        }
        /// <summary>
        /// 处方号
        /// </summary>
        public string ChuFangCode
        {
            // No default is applied, so this value can reach the query dictionary as null after
            // the trim.
            get => (string)GetValue();
            set => SetValue(value);
        }

        /// <summary>
        /// 药品名称
        /// </summary>
        public string YaoPinName
        {
            get => (string)GetValue();
            set => SetValue(value);
        }

        /// <summary>
        /// 药品分类
        /// </summary>
        public string DrugClassCode
        {
            get => (string)GetValue();
            set => SetValue(value);
        }

        /// <summary>
        /// 发药科室
        /// </summary>
        public string KeShiCode
        {
            // Falls back to "" so the "DeptCode" filter is sent as an empty string rather than
            // null when no department is chosen.
            get => (string)(GetValue() ?? "");
            set => SetValue(value);
        }

        /// <summary>
        /// 科室列表
        /// </summary>
        public Dictionary<object, object> DeptDatas { get => (Dictionary<object, object>)GetValue(); set => SetValue(value); }

        /// <summary>
        /// 性别
        /// </summary>
        public Dictionary<object, object> SexDict { get => (Dictionary<object, object>)GetValue(); set => SetValue(value); }

        /// <summary>
        /// 开始日期
        /// </summary>
        public DateTime BeginDate { get => GetDateTime(); set { SetDateTime(value);  Validate(() => true, "请选择开始时间"); } }

        /// <summary>
        /// 结束日期
        /// </summary>
        public DateTime EndDate { get => GetDateTime(); set { SetDateTime(value); Validate(() => true, "请选择结束时间"); } }
        /// <summary>
        /// 明细
        /// </summary>
        public List<ExpandoObject> YaoPinDetailQryDatas { get => (List<ExpandoObject>)GetValue(); set => SetValue(value); }
        /// <summary>
        /// 药品价格
        /// </summary>
        public List<ExpandoObject> YaoPinJiaGeCollectDatas { get => (List<ExpandoObject>)GetValue(); set => SetValue(value); }
        /// <summary>
        /// 药品规格
        /// </summary>
        public List<ExpandoObject> YaoPinGuiGeCollectDatas { get => (List<ExpandoObject>)GetValue(); set => SetValue(value); }
        /// <summary>
        /// 药品名称
        /// </summary>
        public List<ExpandoObject> YaoPinNameCollectDatas { get => (List<ExpandoObject>)GetValue(); set => SetValue(value); }
        /// <summary>
        /// 处方号汇总
        /// </summary>
        public List<ExpandoObject> ChuFangHaoCollectDatas { get => (List<ExpandoObject>)GetValue(); set => SetValue(value); }
        /// <summary>
        /// 病人类型
        /// </summary>
        public Dictionary<object, object> PatientTypes { get => (Dictionary<object, object>)GetValue(); set => SetValue(value); }


        /// <summary>
        /// 剂型筛选
        /// </summary>
        public List<Dictionary<string, object>> JiYaoType { get => (List<Dictionary<string, object>>)GetValue(); set => SetValue(value); }

        /// <summary>
        /// 剂型
        /// </summary>
        public string JiYaoValue
        {
            // Defaults to "" and is sent as the "g.DecItemClass" filter.
            get => (string)(GetValue() ?? "");
            set => SetValue(value);
        }

        /// <summary>
        /// 开方医生
        /// </summary>
        public Dictionary<object, object> OpenDoctor { get => (Dictionary<object, object>)GetValue(); set => SetValue(value); }

        /// <summary>
        /// 操作员
        /// </summary>
        public Dictionary<object, object> Operator { get => (Dictionary<object, object>)GetValue(); set => SetValue(value); }

        /// <summary>
        /// 药品类型
        /// </summary>
        public Dictionary<object, object> YaoPinType { get => (Dictionary<object, object>)GetValue(); set => SetValue(value); }

        /// <summary>
        /// 药品剂型
        /// </summary>
        public Dictionary<object, object> YaoPinJiXing { get => (Dictionary<object, object>)GetValue(); set => SetValue(value); }

        /// <summary>
        /// 剂型
        /// </summary>
        public string JiXinCode { get => (string)GetValue(); set => SetValue(value); }

        /// <summary>
        /// 计价单位
        /// </summary>
        public Dictionary<object, object> ValuationUnit { get => (Dictionary<object, object>)GetValue(); set => SetValue(value); }
        /// <summary>
        /// 药品状态筛选
        /// </summary>
        public List<Dictionary<string, object>> YaoPinState { get => (List<Dictionary<string, object>>)GetValue(); set => SetValue(value); }

        /// <summary>
        /// 药品状态
        /// </summary>
        public string YaoPinStateValue
        {
            // Defaults to "" and is sent as the "c.ChufState" filter.
            get => (string)(GetValue() ?? "");
            set => SetValue(value);
        }

        /// <summary>
        /// 日期类型筛选
        /// </summary>
        public List<Dictionary<string, object>> DateType { get => (List<Dictionary<string, object>>)GetValue(); set => SetValue(value); }

        /// <summary>
        /// 日期类型
        /// </summary>
        public string DateTypeValue
        {
            // Defaults to "全部处方" and is sent under the "h.BusinessType" key in OnCommandQuery.
            get => (string)(GetValue() ?? "全部处方");
            set => SetValue(value);
        }

        /// <summary>
        /// 药方
        /// </summary>
        public Dictionary<object, object> YaoFang { get => (Dictionary<object, object>)GetValue(); set => SetValue(value); }
        /// <summary>
        /// 药方代码
        /// </summary>
        public string YaoFangCode
        {
            // Defaults to "". OnCommandQuery trims it and sends it as "Zzyp_Ghdjb_DJ".
            get => (string)(GetValue() ?? "");
            set => SetValue(value);
        }


        /// <summary>
        /// 药品单位
        /// </summary>
        public Dictionary<object, object> YaoPinUnit { get => (Dictionary<object, object>)GetValue(); set => SetValue(value); }

        /// <summary>
        /// 业务类型筛选
        /// </summary>
        public List<Dictionary<string, object>> BusinessType { get => (List<Dictionary<string, object>>)GetValue(); set => SetValue(value); }
        /// <summary>
        /// 业务类型
        /// </summary>
        public string BusinessValue
        {
            // Defaults to "全部处方" and is sent under the "h.PayCode" key in OnCommandQuery.
            get => (string)(GetValue() ?? "全部处方");
            set => SetValue(value);
        }

        /// <summary>
        /// 病人类型
        /// </summary>
        public Dictionary<object, object> PatientType { get => (Dictionary<object, object>)GetValue(); set => SetValue(value); }


        /// <summary>
        /// 病人类型
        /// </summary>
        public string PatientValue
        {
            // Goes through GetString/SetString, and the ?? "" ensures callers never get null. The
            // value is sent, trimmed, as "b.name".
            get => GetString() ?? "";
            set => SetString(value);
        }

        /// <summary>
        /// 结算方式筛选
        /// </summary>
        public List<Dictionary<string, object>> JieSuanType { get => (List<Dictionary<string, object>>)GetValue(); set => SetValue(value); }
        /// <summary>
        /// 结算方式
        /// </summary>
        public string JieSuanValue
        {
            // Defaults to "" when unset. OnCommandQuery does not read this property.
            get => (string)(GetValue() ?? "");
            set => SetValue(value);
        }

        /// <summary>
        /// 发药医生
        /// </summary>
        public string FaYaoDoct { get => (string)GetValue(); set => SetValue(value); }

        /// <summary>
        /// 合并格式字符
        /// </summary>
        public string TjFmtStr { get => GetString(); set => SetValue(value); }


        /// <summary>
        /// 查询
        /// </summary>
        public ICommand CommandQuery { get => (ICommand)GetValue(); set => SetValue(value); }

        /// <summary>
        /// 导出
        /// </summary>
        public ICommand CommandExportPatient { get => (ICommand)GetValue(); set => SetValue(value); }


        /// <summary>
        /// 查询
        /// </summary>
        /// <param name="parameter"></param>

        public async void OnCommandQuery(object parameter)
        {

            // Everything, including the awaited request, sits inside this try. Because the method
            // is async void, a failure would otherwise escape to the caller's context, so the
            // catch below turns every failure into a message instead.
            try
            {
                // Loading may be null, in which case no indicator is shown. The finally block
                // hides it whether or not the query succeeds.
                Loading?.Show("正在查询中，请稍后……");
                // Info marks the query as in progress; it is replaced by Success or Error before
                // the method ends.
                MessageLevel = RenneZa.Common.Constant.IconType.Info;
                // Keys are the field names the service receives. BingRenName becomes a wildcard
                // pattern, so "123" is sent as "%123%", while a blank or whitespace-only name
                // becomes "". ChuFangCode and YaoPinName are trimmed but stay null when unset. The
                // dates are formatted with DateTimeUtil's start and end formats, and
                // QueryTypeValue tells the service which result shape to return.
                var qryDatas = new Dictionary<string, object>
                {
                    { "Zzyp_Ghdjb_DJ", this.YaoFangCode?.Trim()??"" },
                    { "b.name", this.PatientValue?.Trim() ?? "" },
                    { "a.mzh", string.IsNullOrWhiteSpace(BingRenName)?"":$"%{BingRenName?.Trim()}%"},
                    { "c.ChufNo", this.ChuFangCode?.Trim() },
                    { "d.ItemName", this.YaoPinName?.Trim() },
                    { "e.StaffName", this.FaYaoDoct },
                    { "DeptCode", this.KeShiCode },
                    { "g.DecItemClass", this.JiYaoValue },
                    { "c.ChufState", this.YaoPinStateValue },
                    { "DrugClass", this.DrugClassCode },
                    { "h.BusinessType", this.DateTypeValue },
                    { "bq.startdate", this.BeginDate.ToString(DateTimeUtil.DateFormatStart) },
                    { "bq.enddate", this.EndDate.ToString(DateTimeUtil.DateFormatEnd) },
                    { "h.PayCode", this.BusinessValue },
                    { "Query_Type", this.QueryTypeValue },
                    { "HospitalCode", Common.His.his.HospitalCode },
                };

                // Posts the dictionary as a JSON body and deserialises the reply into a list of
                // ExpandoObject rows, which are then read dynamically by field name.
                var items = await ServiceRequestV2.Post("YaoPinFaTuiQry")
                    .Json()
                    .AddDataValues(qryDatas)
                    .RequestList<ExpandoObject>();

                // Num ends up as the number of rows stored. Ye sums each row's KuCun field.
                int Num = 0;
                decimal Ye = 0;
                // Only the first true flag is handled. If all five are false, no list is touched
                // and the message reports 0 rows.
                if (QueryTypeA)
                {
                    // The 3 is the limit passed for the span between BeginDate and EndDate, and
                    // only the "全部处方" mode checks it. It runs after the request has returned; if
                    // it throws, the catch shows its message and the detail list keeps its
                    // previous rows.
                    DateTimeUtil.CheckDateSpanLimit(this.BeginDate, this.EndDate, 3);
                    // A null reply is treated as an empty list, so the loop runs zero times.
                    foreach (dynamic item in items ?? new List<ExpandoObject>())
                    {
                        // Reads OperDate1 on each row through the dynamic binder; the returned
                        // value is not kept.
                        DateTimeUtil.GetDateTime(item.OperDate1);
                        // NumberUtil.ToDecimal converts the dynamic KuCun value so it can be added
                        // to the decimal total.
                        Ye += NumberUtil.ToDecimal(item.KuCun);
                    }
                    // Only this list is replaced; the other four result lists keep rows from
                    // earlier queries in other modes.
                    YaoPinDetailQryDatas = items;

                    // A null reply counts as 0 rows.
                    Num = YaoPinDetailQryDatas == null ? 0 : YaoPinDetailQryDatas.Count;
                }
                else if (QueryTypeB)
                {
                    // Same row handling as the detail mode, but without the date span check.
                    foreach (dynamic item in items ?? new List<ExpandoObject>())
                    {
                        DateTimeUtil.GetDateTime(item.OperDate1);
                        Ye += NumberUtil.ToDecimal(item.KuCun);
                    }

                    // Rows for flag B go to YaoPinJiaGeCollectDatas.
                    YaoPinJiaGeCollectDatas = items;

                    Num = YaoPinJiaGeCollectDatas == null ? 0 : YaoPinJiaGeCollectDatas.Count;
                }
                else if (QueryTypeC)
                {

                    foreach (dynamic item in items ?? new List<ExpandoObject>())
                    {
                        DateTimeUtil.GetDateTime(item.OperDate1);
                        Ye += NumberUtil.ToDecimal(item.KuCun);
                    }

                    // Rows for flag C go to YaoPinGuiGeCollectDatas.
                    YaoPinGuiGeCollectDatas = items;

                    Num = YaoPinGuiGeCollectDatas == null ? 0 : YaoPinGuiGeCollectDatas.Count;
                }
                else if (QueryTypeD)
                {

                    foreach (dynamic item in items ?? new List<ExpandoObject>())
                    {
                        DateTimeUtil.GetDateTime(item.OperDate1);
                        Ye += NumberUtil.ToDecimal(item.KuCun);
                    }
                    // Rows for flag D go to YaoPinNameCollectDatas.
                    YaoPinNameCollectDatas = items;
                    Num = YaoPinNameCollectDatas == null ? 0 : YaoPinNameCollectDatas.Count;
                }
                else if (QueryTypeE)
                {
                    // In this mode the list is stored first and then iterated through the
                    // property, and OperDate1 is not read.
                    this.ChuFangHaoCollectDatas = items;
                    foreach (dynamic item in ChuFangHaoCollectDatas ?? new List<ExpandoObject>())
                    {
                        Ye += NumberUtil.ToDecimal(item.KuCun);
                    }
                    Num = ChuFangHaoCollectDatas == null ? 0 : ChuFangHaoCollectDatas.Count;
                }
                // The format string has only the {0} placeholder, so the text is the count
                // followed by a space (12 rows give "12 "); Ye is passed but does not appear in
                // the result.
                TjFmtStr = string.Format("{0} ", Num, Ye);

                // For example, 12 rows produce "共查询到：12条数据".
                Message = "共查询到：" + Num.ToString() + "条数据";
                MessageLevel = RenneZa.Common.Constant.IconType.Success;
            }
            catch (Exception ex)
            {
                // The exception text is shown as is. The result lists are not cleared, so rows
                // from the last successful query stay bound.
                Message = ex.Message;
                MessageLevel = RenneZa.Common.Constant.IconType.Error;
            }
            finally
            {
                // Runs after both success and failure, so the indicator shown at the start is
                // always hidden.
                Loading?.Hide();
            }
        }
    }
}
