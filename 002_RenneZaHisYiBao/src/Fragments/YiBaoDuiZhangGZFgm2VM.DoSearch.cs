using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using RenneZa.Api.V2;
using RenneZa.Common;
using RenneZa.Common.Constant;
using RenneZa.Common.Controls;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.Models;
using RenneZa.His.YiBao.Model;
using RenneZa.His.YiBao.Service;
using Renneza.Service.Client;

namespace RenneZa.His.YiBao.Fragments
{
    public partial class YiBaoDuiZhangGZFgm2VM : ModalViewModel
    {
        /// <summary>
        /// Runs one settlement query for the current tab. All result fields are cleared first, so a
        /// query that fails validation or returns nothing leaves empty lists rather than the
        /// previous results.
        /// </summary>
        private async void DoSearch()
        {
            try
            {
                JingBanJiGou = "";
                DuiZhangJieGuo = "";
                JieGuoShuoMing = "";

                YBResultList = null;

                YBResultAllList = null;

                JieSuanList = null;

                MxJieSuanList = null;

                MxJieSuanYDList = null;

                // The loading message is shown before validation; the finally block hides it on
                // every path, including the early returns below.
                Loading?.Show("正在查询结算数据...");

                // YBType must parse to a positive integer. Only 5202 and 5206 get their own
                // processing below; any other value leaves retList empty, so Count becomes 0.
                if (!int.TryParse(YBType, out int YBType1) || YBType1 <= 0)
                {
                    ShowErrorMsg("医保类型不正确。");
                    return;
                }

                if (string.IsNullOrWhiteSpace(InsureType))
                {
                    ShowErrorMsg("获取险种异常。");
                    return;
                }

                if (string.IsNullOrWhiteSpace(QingSuanType))
                {
                    ShowErrorMsg("请选择有效的清算类型");
                    return;
                }

                // Awaiting here returns control to the UI thread, so the loading message can
                // render before the synchronous query call below runs on that same thread.
                await System.Threading.Tasks.Task.Delay(500);

                var patientQueryParams = new YBZhuYuanPatientQueryParams();
                patientQueryParams.Begin = Begin;
                patientQueryParams.End = End;
                // Tab 2 always queries area classify "00"; the other tabs use the selected
                // YBClassifyType.
                patientQueryParams.AreaClassify = MainTabIndex == 2 ? "00" : YBClassifyType;
                patientQueryParams.Key = "20";
                var ret = YBService.New(YBType1, YBPanelVM?.NewContext()).Interface.PatientJieSuanQuery(patientQueryParams);

                // With no records, the method stops here: Count, the totals and the summary
                // strings keep their previous values and no success message is shown.
                if (ret.PatientList.Count == 0)
                {
                    return;
                }

                List<dynamic> retList = new List<dynamic>();

                if (YBType1 == 5202)
                {
                    foreach (var item in ret.PatientList)
                    {
                        // StatusTypeName takes the outpatient/inpatient label, because clearing
                        // type "3" below matches on "StatusTypeName-StatementSignName".
                        item.ResultData.Province = item.MzOrZy;
                        item.ResultData.StatusTypeName = item.MzOrZy;

                        // Sources shorter than 4 characters are replaced with the centre code. A
                        // null YBSource makes the lifted comparison false, so it stays null.
                        if (item.ResultData.YBSource?.Length < 4)
                        {
                            item.ResultData.YBSource = Common.His.his.YBCenterCode;
                        }

                        retList.Add(item.ResultData);
                    }

                    if (MainTabIndex == 0)
                    {
                        // Clearing types map to statement signs: 1→11, 2→12, 4→13, 5→14, 6→15.
                        // Type 3 matches three fixed label pairs, and any other type leaves the
                        // list unfiltered.
                        if (string.Equals(QingSuanType, "1"))
                        {
                            retList = retList.FindAll(x => { return x.StatementSign == 11; });
                        }
                        else if (string.Equals(QingSuanType, "2"))
                        {
                            retList = retList.FindAll(x => { return x.StatementSign == 12; });
                        }
                        else if (string.Equals(QingSuanType, "4"))
                        {
                            retList = retList.FindAll(x => { return x.StatementSign == 13; });
                        }
                        else if (string.Equals(QingSuanType, "5"))
                        {
                            retList = retList.FindAll(x => { return x.StatementSign == 14; });
                        }
                        else if (string.Equals(QingSuanType, "6"))
                        {
                            retList = retList.FindAll(x => { return x.StatementSign == 15; });
                        }
                        else if (string.Equals(QingSuanType, "3"))
                        {
                            retList = retList.FindAll(item =>
                            {
                                var value = item.StatusTypeName + "-" + item.StatementSignName;

                                if (string.Equals(value, "门诊-定点医疗机构门诊统筹业务清算"))
                                {
                                    return true;
                                }

                                if (string.Equals(value, "住院-职工医疗保险清算"))
                                {
                                    return true;
                                }

                                if (string.Equals(value, "住院-城乡居民医疗保险清算"))
                                {
                                    return true;
                                }

                                return false;
                            });
                        }
                    }
                    else if (MainTabIndex == 1)
                    {
                        // The detail tab keeps only statement signs 11 and 15, whatever clearing
                        // type is selected.
                        retList = retList.FindAll(x =>
                        {
                            if (string.Equals(x.StatementSign, "11")) return true;
                            if (string.Equals(x.StatementSign, "15")) return true;
                            return false;
                        });
                    }
                    else if (MainTabIndex == 2)
                    {
                        retList = retList.FindAll(x =>
                        {
                            if (string.Equals(x.StatementSign, "17")) return true;
                            return false;
                        });
                    }

                    ShowErrorMsg(string.Format($"查询成功！共：{retList.Count}条。"), IconType.Success);

                    // Each amount is cast from a dynamic field. A null field throws at runtime and
                    // ends up in the catch block. An empty list sums to 0. Example: SumAmount
                    // values 100, 250.5 and 49.5 give TotalAmount 400.
                    TotalAmount = retList.Select(x => { return (decimal)x.SumAmount; }).Sum();

                    FundPaymentAmount = retList.Select(x => { return (decimal)x.FundPaySumamt; }).Sum();

                    AccountPaymentAmount = retList.Select(x => { return (decimal)x.AcctPay; }).Sum();

                    var tjZje = retList.Select(x => { return (decimal)x.TotalAmt; }).Sum();

                    var tjFundPaySum = retList.Select(x => { return (decimal)x.FundPaySumamt; }).Sum();

                    var tjOverallPlanPaySum = retList.Select(x => { return (decimal)x.OverallPlanPaySum; }).Sum();

                    var tjInsProdPaySum = retList.Select(x => { return (decimal)x.InsProdPaySum; }).Sum();

                    var tjHosPartAmt = retList.Select(x => { return (decimal)x.HosPartAmt; }).Sum();

                    string tjStr = string.Format("共：{0}条。总金额：{1}，统筹基金：{3}，大病保险基金：{4}，公务员补助基金：{5}，账户基金：{6}", new object[]
                    {
                        retList.Count,
                        TotalAmount,
                        tjZje,
                        tjFundPaySum,
                        tjOverallPlanPaySum,
                        tjInsProdPaySum,
                        tjHosPartAmt,
                    });

                    // Each tab keeps its own summary line, so switching tabs does not overwrite
                    // another tab's text.
                    if (MainTabIndex == 0)
                    {
                        tjStr01 = tjStr;
                    }
                    else if (MainTabIndex == 1)
                    {
                        tjStr02 = tjStr;
                    }
                    else if (MainTabIndex == 2)
                    {
                        tjStr03 = tjStr;
                    }
                }
                else if (YBType1 == 5206)
                {
                    foreach (var item in ret.PatientList)
                    {
                        item.ResultData.Province = item.MzOrZy;
                        item.ResultData.StatusTypeName = item.MzOrZy;
                        retList.Add(item.ResultData);
                    }

                    // For 5206 on tab 2, no filtering, totals or summary are produced. The
                    // unfiltered records are still assigned to MxJieSuanYDList below.
                    if (MainTabIndex != 2)
                    {
                        // Only tab 0 filters by clearing type here (1→11, 2→12, 4→13, 5→14). Tab 1
                        // shows every returned record.
                        if (MainTabIndex == 0)
                        {
                            if (string.Equals(QingSuanType, "1"))
                            {
                                retList = retList.FindAll(x => { return x.StatementSign == 11; });
                            }
                            else if (string.Equals(QingSuanType, "2"))
                            {
                                retList = retList.FindAll(x => { return x.StatementSign == 12; });
                            }
                            else if (string.Equals(QingSuanType, "4"))
                            {
                                retList = retList.FindAll(x => { return x.StatementSign == 13; });
                            }
                            else if (string.Equals(QingSuanType, "5"))
                            {
                                retList = retList.FindAll(x => { return x.StatementSign == 14; });
                            }
                        }

                        ShowErrorMsg(string.Format($"查询成功！共：{retList.Count}条。"), IconType.Success);

                        TotalAmount = retList.Select(x => { return (decimal)x.SumAmount; }).Sum();

                        FundPaymentAmount = retList.Select(x => { return (decimal)x.FundPaySumamt; }).Sum();

                        AccountPaymentAmount = retList.Select(x => { return (decimal)x.AcctPay; }).Sum();

                        var tjZje = retList.Select(x => { return (decimal)x.TotalAmt; }).Sum();

                        var tjFundPaySum = retList.Select(x => { return (decimal)x.FundPaySumamt; }).Sum();

                        var tjOverallPlanPaySum = retList.Select(x => { return (decimal)x.OverallPlanPaySum; }).Sum();

                        var tjInsProdPaySum = retList.Select(x => { return (decimal)x.InsProdPaySum; }).Sum();

                        var tjHosPartAmt = retList.Select(x => { return (decimal)x.HosPartAmt; }).Sum();

                        var tjFlushProtPaySum = retList.Select(x => { return (decimal)x.FlushProtPaySum; }).Sum();

                        var tjEnterpPaySum = retList.Select(x => { return (decimal)x.EnterpPaySum; }).Sum();

                        var tjUnitpaySum = retList.Select(x => { return (decimal)x.UnitpaySum; }).Sum();

                        var tjResitemAmt = retList.Select(x => { return (decimal)x.ResitemAmt; }).Sum();

                        var tjOwnpayAmt = retList.Select(x => { return (decimal)x.OwnpayAmt; }).Sum();

                        string tjStr = string.Format("共：{0}条。总金额：{1}，基本医疗：{3}，大病医疗：{4}，公务员补助：{5}，账户:{6}，商业补充医疗：{7}，企业补充医疗：{8}，医疗救助或困难补助：{9}，大额补助：{10}，居民自费：{11}", new object[]
                        {
                            retList.Count,
                            TotalAmount,
                            tjZje,
                            tjFundPaySum,
                            tjOverallPlanPaySum,
                            tjInsProdPaySum,
                            tjHosPartAmt,
                            tjFlushProtPaySum,
                            tjEnterpPaySum,
                            tjUnitpaySum,
                            tjResitemAmt,
                            tjOwnpayAmt,
                        });

                        if (MainTabIndex == 0)
                        {
                            tjStr01 = tjStr;
                        }
                        else if (MainTabIndex == 1)
                        {
                            tjStr02 = tjStr;
                        }
                    }
                }

                // Count is the filtered count, while ShowPatient below receives the full
                // unfiltered query result.
                Count = retList.Count;

                Fragment.ShowPatient(ret, MainTabIndex);


                // The filtered list goes to the list bound to the current tab; any tab index other
                // than 0 or 1 fills MxJieSuanYDList.
                if (MainTabIndex == 0)
                {
                    JieSuanList = retList;

                }
                else if (MainTabIndex == 1)
                {
                    MxJieSuanList = retList;
                }
                else
                {
                    MxJieSuanYDList = retList;
                }
            }
            catch (Exception ex)
            {
                // Any exception from the query, the dynamic field access or the casts is shown as
                // a query failure with its message.
                ShowErrorMsg("查询住院数据失败，" + ex.Message);
            }
            finally
            {
                Loading?.Hide();
            }
        }
    }
}
