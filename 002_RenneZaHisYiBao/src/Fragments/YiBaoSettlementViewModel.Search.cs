/*
 * Runs the settlement query for the chosen insurance type and date range, then turns each returned
 * patient record into a row of the settlement list. It filters the rows by the chosen clearing
 * status and totals the payment columns into view-model properties and a summary string. Search
 * first clears all earlier results and checks that the insurance type, insurance kind and clearing
 * type are chosen. It then calls the insurance service, passes the full result to
 * Fragment.ShowPatient, and fetches the reconciliation number last. Type 5202 and all other types
 * sum different field names for the same totals.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using RenneZa.Common.Constant;
using RenneZa.His.Common;
using RenneZa.His.YiBao.Api;
using RenneZa.His.YiBao.Model;
using RenneZa.His.YiBao.Service;

namespace RenneZa.His.YiBao.Fragments
{
    public partial class YiBaoSettlementViewModel
    {
        private async Task Search()
        {
            try
            {
                // Results are reset before validation, so a failed check or a query error leaves
                // the screen empty instead of showing the previous search.
                JingBanJiGou = string.Empty;
                DuiZhangJieGuo = string.Empty;
                JieGuoShuoMing = string.Empty;
                YBResultList = null;
                JieSuanList = null;

                //医保类型
                if (!int.TryParse(YBType, out var yblx) || yblx <= 0)
                {
                    // The type must parse as a positive integer, so an empty or non-numeric
                    // choice, or 0, stops here. The finally block still runs Loading?.Hide() even
                    // though the indicator was never shown.
                    ShowErrorMsg("请先选择医保类型！", IconType.Error);
                    return;
                }

                if (string.IsNullOrWhiteSpace(InsureType))
                {
                    ShowErrorMsg("请先选择险种类型！", IconType.Error);
                    return;
                }

                if (string.IsNullOrWhiteSpace(QingSuanType))
                {
                    ShowErrorMsg("请先选择清算类型！", IconType.Error);
                    return;
                }

                Loading?.Show("正在查询");

                // The service call below is not awaited, so this delay is the last point where the
                // method yields before that call.
                await Task.Delay(500);

                var yBZhuYuanPatientQueryParams = new YBZhuYuanPatientQueryParams()
                {
                    Begin = Begin,
                    End = End,
                    AreaClassify = YBClassifyType,
                    Key = "1",
                };

                // YBService.New selects the interface for the numeric insurance type, and the
                // context argument is null when YBPanelVM is null. A null PatientList would throw
                // and be reported by the catch block.
                var result = YBService.New(yblx, YBPanelVM?.NewContext(), true).Interface.PatientJieSuanQuery(yBZhuYuanPatientQueryParams);

                // JieSuanList was set to null above, so in practice a new list is created here.
                // Either way the list starts empty before rows are added.
                if (JieSuanList == null)
                    JieSuanList = new List<dynamic>();
                else
                    JieSuanList.Clear();

                // With no patients the method returns before Count, the totals, the patient panel
                // and ClrNumber are updated, so they keep their earlier values.
                if (result.PatientList.Count == 0)
                    return;

                if (yblx == 5202)
                {
                    foreach (var pat in result.PatientList)
                    {
                        pat.ResultData.YBBH = pat.MzOrZy;
                        // CardNo is "门诊" only for an exact match, and any other value, including
                        // null, gives "住院".
                        pat.ResultData.CardNo = string.Equals(pat.MzOrZy,"门诊") ? "门诊" : "住院";

                        // A null JbrBm gives a null length, and the comparison is then false. Only
                        // non-null codes shorter than four characters, such as "12", are replaced
                        // with the centre code from the global His object.
                        if (pat.ResultData.JbrBm?.Length < 4)
                        {
                            pat.ResultData.JbrBm = ((RenneZa.His.Common.His)RenneZa.His.Common.His.his).YBCenterCode;
                        }

                        JieSuanList.Add(pat.ResultData);
                    }

                    // Each filter replaces the list with a new filtered list, and "全部" keeps a
                    // copy of every row. A clearing type that matches none of these options leaves
                    // the list unfiltered.
                    if (string.Equals(QingSuanType, "全部"))
                    {
                        JieSuanList = JieSuanList.FindAll(p => true);
                    }
                    else if (string.Equals(QingSuanType, "已清算"))
                    {
                        JieSuanList = JieSuanList.FindAll(p => p.FixAlready);
                    }
                    else if (string.Equals(QingSuanType, "半清算"))
                    {
                        JieSuanList = JieSuanList.FindAll(p => p.FixAlready && !p.JsMxValid);
                    }
                    else if (string.Equals(QingSuanType, "未清算"))
                    {
                        JieSuanList = JieSuanList.FindAll(p => p.Zhlx >= 4);
                    }
                    else if (string.Equals(QingSuanType, "异常"))
                    {
                        JieSuanList = JieSuanList.FindAll(p => p.ErrorFlag);
                    }
                    else if (string.Equals(QingSuanType, StringTable.StringLookup.Lookup(127808)))
                    {
                        // This option uses the condition method of a new DelegateCache instance as
                        // the predicate.
                        JieSuanList = JieSuanList.FindAll(new DelegateCache().EvaluateCondition);
                    }

                    ShowErrorMsg(string.Format("查询完成。共{0}人", JieSuanList.Count),IconType.Info);

                    // Each total converts a dynamic field to decimal at run time. A missing or
                    // non-convertible field throws and ends in the catch block, and an empty list
                    // sums to 0.
                    Zje = JieSuanList.Select(p => (decimal)p.Jfhj).Sum(p => p);
                    FundPaymentTotal = JieSuanList.Select(p => (decimal)p.Tcjj).Sum(p => p);
                    BigPay = JieSuanList.Select(p => (decimal)p.Dbjzf).Sum(p => p);
                    CivilServantPaymentTotal = JieSuanList.Select(p => (decimal)p.Gwybz).Sum(p => p);
                    AccountPaymentTotal = JieSuanList.Select(p => (decimal)p.Zhzf).Sum(p => p);

                    var bfptzf = JieSuanList.Select(p => (decimal)p.Bfptzf).Sum(p => p);
                    var grpay = JieSuanList.Select(p => (decimal)p.Grfdzf).Sum(p => p);
                    var tclqzf = JieSuanList.Select(p => (decimal)p.Tclqzf).Sum(p => p);
                    var ylqzf = JieSuanList.Select(p => (decimal)p.Ylqzf).Sum(p => p);
                    var zhzf = JieSuanList.Select(p => (decimal)p.Zhzf).Sum(p => p);

                    // tjStr takes the count and six sums in positional order. Its label text is
                    // built separately from the totals properties above.
                    var str = string.Format("共{0}人,合计{1}元,医保统筹基金支付{2}元,个人统支付{3}元,医保统筹基金起付标准支付{4}元,医保大额支付{5}元,公务员补充医保支付{6}元"
                        , new object[] { JieSuanList.Count, Zje, bfptzf, grpay, tclqzf, ylqzf, zhzf });

                    tjStr = str;
                }
                else
                {
                    foreach (var pat in result.PatientList)
                    {
                        pat.ResultData.YBBH = pat.MzOrZy;
                        pat.ResultData.CardNo = string.Equals(pat.MzOrZy, "门诊") ? "门诊" : "住院";
                        JieSuanList.Add(pat.ResultData);
                    }

                    // On this path the clearing filter applies only when MainTabIndex is 0, and
                    // only four options are recognised. On other tabs every row is kept.
                    if (MainTabIndex == 0)
                    {
                        if (string.Equals(QingSuanType, "全部"))
                        {
                            JieSuanList = JieSuanList.FindAll(p => true);
                        }
                        else if (string.Equals(QingSuanType, "已清算"))
                        {
                            JieSuanList = JieSuanList.FindAll(p => p.FixAlready);
                        }
                        else if (string.Equals(QingSuanType, "半清算"))
                        {
                            JieSuanList = JieSuanList.FindAll(p => p.FixAlready && !p.JsMxValid);
                        }
                        else if (string.Equals(QingSuanType, "未清算"))
                        {
                            JieSuanList = JieSuanList.FindAll(p => p.Zhlx >= 4);
                        }
                    }

                    ShowErrorMsg(string.Format("查询完成。共{0}人", JieSuanList.Count),IconType.Info);

                    // The same totals properties are filled here from this path's own field names.
                    Zje = JieSuanList.Select(p => (decimal)p.Jsje).Sum(p => p);
                    FundPaymentTotal = JieSuanList.Select(p => (decimal)p.Tcjjzf).Sum(p => p);
                    BigPay = JieSuanList.Select(p => (decimal)p.Bcylbx).Sum(p => p);
                    CivilServantPaymentTotal = JieSuanList.Select(p => (decimal)p.Gwypay).Sum(p => p);
                    AccountPaymentTotal = JieSuanList.Select(p => (decimal)p.Dwzf).Sum(p => p);

                    var tczf = JieSuanList.Select(p => (decimal)p.Tcjjzf).Sum(p => p);
                    var bcyl = JieSuanList.Select(p => (decimal)p.Bcylbx).Sum(p => p);
                    var gwzf = JieSuanList.Select(p => (decimal)p.Gwypay).Sum(p => p);
                    var dwzf = JieSuanList.Select(p => (decimal)p.Dwzf).Sum(p => p);
                    var xh = JieSuanList.Select(p => (decimal)p.Xhpt).Sum(p => p);
                    var qtzf = JieSuanList.Select(p => (decimal)p.Qtzf).Sum(p => p);

                    var str = string.Format("共{0}人,合计{1}元,统筹基金支付{2}元,医疗救助{3}元,公务员补助基金{4}元,团体补充基金{5}元,其他类补助{6}元,其他类补助{7}元"
                        , new object[] { JieSuanList.Count, Zje, tczf, bcyl, gwzf, dwzf, xh, qtzf });

                    tjStr = str;
                }

                Count = JieSuanList.Count();

                // The patient panel receives the unfiltered service result, not JieSuanList, with
                // 0 as the second argument.
                Fragment.ShowPatient(result, 0);

                Loading?.Show("正在获取网上对账验证号");

                // ClrNumber is fetched last. If this request fails, the list and totals already
                // set stay in place while the catch block shows the error.
                ClrNumber = await HisYiBaoApi.GetClrNumber(YBType, End, ((RenneZa.His.Common.His)RenneZa.His.Common.His.his).HospitalCode, InsureType, QingSuanType,YBClassifyType);

            }
            catch (Exception ex)
            {
                // Errors from the service call, the dynamic conversions or the reconciliation
                // request all end here with the exception message.
                ShowErrorMsg("查询错误：" + ex.Message, IconType.Error);
                return;
            }
            finally
            {
                Loading?.Hide();
            }
        }

    }
}
