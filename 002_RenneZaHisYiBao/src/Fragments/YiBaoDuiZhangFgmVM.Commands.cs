/*
 * Reconciles the insurance settlement details shown in the DataGridDuiZhangsY_QingFen grid and
 * coordinates with other handlers through shared fields. For each selected settlement row, the
 * detail rows whose detlindent is "1" are walked in one-second passes and split into two
 * anonymous-record lists by drugChrgcls, while a running count and amount total are kept. Rows
 * whose hisPrc differs from detlTotalamt are also copied into a det record and handed to
 * YiBao_2205_Util.Test_2205_301. Progress is reported through MeidcareInfos.GetMeidcareInfo, and
 * waits poll string keys in the shared sfMxsDicfenjin5 dictionary. After each selected row, its
 * EnabledQz and ColorQz flags and PageVisibleY show whether any "1" detail rows remain; the
 * download-failure command instead counts down TBWorkTime seconds per selected row between
 * corl.LogStart and LogEnd.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using BribeFen;
using BribeFen.Command;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using log4net;
using ICSharpCode.SharpZipLib.Core;
using NPOI.HSSF.Util;
using NPOI.HSSF.UserModel;
using NPOI.HSSF.Model;
using NPOI.SS.UserModel;
using System.Windows.Controls;
using System.CodeDom;
using System.Collections;
using Newtonsoft.Json.Linq;

namespace RenneZa.His.YiBao.Fragments
{
    public partial class YiBaoDuiZhangFgmVM : ModalViewModel
    {

        /// <summary>
        /// 明细对账医保数据
        /// </summary>
        /// <param name="obj"></param>
        private async void OnMxDuiZhangYDCommand(object obj)
        {
            //医保参数东
            var stldmc = Stldmc;

            var aae002 = "";
            // A null month stops the command before any grid row is read or any counter is reset.
            if (month == null) 
            {
                RenneZa.Common.MessageBox.ShowError("请选择下载结算月份。");
                return;

            }
            else 
            {
                // Keeps the first seven characters of month and appends "-01", so a value of the
                // form yyyy-MM-dd becomes yyyy-MM-01; a month shorter than seven characters makes
                // Substring throw.
                aae002 = month.Substring(0, 7) + "-01";
            }

            IEnumerable list = DataGridDuiZhangsY_QingFen.ItemsSource;
            // Selected is read through dynamic binding, so every item in ItemsSource must expose
            // that member or the query throws when enumerated.
            IEnumerable source = list.Cast<object>().Where<object>((Func<object, bool>)(item => ((dynamic)item).Selected));
            IList mxydList = new List<object>();
            IList mxydList2 = new List<object>();
            // The per-run progress counters start at zero here, but mxydsysum and mxydamountsysum
            // are not reset in this method and keep growing across runs.
            mxMxSum = 0;
            mxMxNum = 0;
            PageVisibleY = Visibility.Collapsed;
            // Reassigning source inside this loop does not change what the loop enumerates; the
            // foreach keeps the sequence of selected rows it started with.
            foreach (dynamic obj1 in source)
            {

                list = DataGridDuiZhangsY_QingFen.DetailsSource;
                // "1".Equals matches only a detlindent that is the string "1"; a numeric 1 or null
                // does not match.
                source = list.Cast<object>().Where<object>(item => "1".Equals(((dynamic)item).detlindent));
                try
                {
                    var wt = int.Parse(TBWorkTime);
                    wt = 0;
                    while (true)
                    {
                        // Each pass waits one second before walking the detail rows again.
                        await Task.Delay(1000 * 1 * 1);
                        wt++;
                        var sumCount = 0;
                        foreach (dynamic item in source)
                        {
                            dynamic detail = item;
                            try
                            {
                                if (detail != null)
                                {
                                    // The two list arguments are passed through ToString, which
                                    // gives the list type name rather than the items; the last
                                    // argument is "命中" here because item is the same object as the
                                    // non-null detail.
                                    setMxYibaoDataSub(aae002, obj1.medInsuSettlId.ToString(), obj1.items.medListCodg.ToString(), detail.detlsn.ToString(), detail.chrgcls.ToString(), detail.cnt, detail.chrgitmlv.ToString(), (mxydList == null) ? "" : mxydList.ToString(), (mxydList2 == null) ? "" : mxydList2.ToString(), detail.drugChrgcls.ToString(), (item == null) ? "" : "命中");
                                    // Details with drugChrgcls "0" go to mxydList2 with every
                                    // amount cast to decimal; all others go to mxydList with the
                                    // amounts left as their dynamic values.
                                    if (detail.drugChrgcls.ToString().Equals("0"))
                                    {
                                        // ysResult is true only when the parent row's
                                        // medinsChrgpayamt is non-null and not zero.
                                        mxydList2.Add(new
                                        {
                                            itemsJson = new
                                            {
                                                medListCodg = obj1.items.medListCodg.ToString(),
                                                name = obj1.items.name.ToString(),
                                                detlsn = detail.detlsn.ToString(),
                                                cnt = detail.cnt.ToString(),
                                                detlTotalamt = (decimal)detail.hisPrc,
                                                incedCodgAmount = (decimal)detail.ggxrgrnflfamt,
                                                detlHospCut = (decimal)detail.detlHospCut,
                                                detlIdetWae = (decimal)detail.detlIdetWae,
                                                selfpayAmount = (decimal)detail.selfpayAmount,
                                                preeAmount = (decimal)detail.preeAmount,
                                                detlNetAmount = (decimal)detail.detlNetAmount,
                                                detlFordnAmout = (decimal)detail.detlFordnAmout,
                                                detlFundAmout = (decimal)detail.detlFundAmout,
                                                labAmout = (decimal)detail.labAmout,
                                                fundOwnpar = (decimal)detail.fundOwnpar,
                                                ownpayPropAmout = (decimal)detail.ownpayPropAmout,
                                                detlAmontStatCatg = detail.detlAmontStatCatg.ToString(),
                                                itemLv = detail.chrgitmlv.ToString(),
                                                cdLv = "0",
                                                dpctKey = "1",
                                                ts = "00:00:00",

                                                chrghcamt = (decimal)detail.medinsChrgpayamt,
                                                pharmHiNegoDrugFlag = detail.isChoose,
                                            },
                                            ysResult = obj1.items.medinsChrgpayamt != null && (decimal)obj1.items.medinsChrgpayamt != 0.0M
                                        });
                                        // The counter numbers each collected detail and is also
                                        // used below to build the dictionary keys and the batch
                                        // flag.
                                        mxydsysum += 1;
                                        // Banker's rounding to two places, so 1.005 adds 1.00 and
                                        // 1.015 adds 1.02 to the running total.
                                        mxydamountsysum += Math.Round(decimal.Parse(item.medinsChrgpayamt.Text.ToString()), 2, MidpointRounding.ToEven);

                                    }
                                    else
                                    {
                                        mxydList.Add(new
                                        {
                                            itemsJson = new
                                            {
                                                medListCodg = obj1.items.medListCodg.ToString(),
                                                name = obj1.items.name.ToString(),
                                                detlsn = detail.detlsn.ToString(),
                                                cnt = detail.cnt.ToString(),
                                                detlTotalamt = detail.hisPrc,
                                                incedCodgAmount = detail.ggxrgrnflfamt,
                                                detlHospCut = detail.detlHospCut,
                                                detlIdetWae = detail.detlIdetWae,
                                                selfpayAmount = detail.selfpayAmount,
                                                preeAmount = detail.preeAmount,
                                                detlNetAmount = detail.detlNetAmount,
                                                detlFordnAmout = detail.detlFordnAmout,
                                                detlFundAmout = detail.detlFundAmout,
                                                labAmout = detail.labAmout,
                                                fundOwnpar = detail.fundOwnpar,
                                                ownpayPropAmout = detail.ownpayPropAmout,
                                                detlAmontStatCatg = detail.detlAmontStatCatg.ToString(),
                                                itemLv = detail.chrgitmlv.ToString(),
                                                cdLv = "0",
                                                dpctKey = "1",
                                                ts = "00:00:00", 
                                                chrghcamt = (decimal)detail.medinsChrgpayamt,
                                                pharmHiNegoDrugFlag = detail.isChoose,
                                            },
                                            ysResult = obj1.items.medinsChrgpayamt != null && (decimal)obj1.items.medinsChrgpayamt != 0.0M
                                        });
                                        mxydsysum += 1;
                                        mxydamountsysum += Math.Round(decimal.Parse(item.medinsChrgpayamt.Text.ToString()), 2, MidpointRounding.ToEven);
                                        // Compares the string forms of hisPrc and detlTotalamt;
                                        // only rows where they differ are sent to the 2205 call
                                        // and counted in sumCount.
                                        if (NumberUtil.ToString(item.hisPrc) != NumberUtil.ToString(item.detlTotalamt))
                                        {
                                               // The key is the counter plus "lixo", for example
                                               // "7lixo" for the seventh collected detail.
                                               sfMxsDicfenjin5[mxydsysum.ToString()+"lixo"] = "norepeat";
                                            
                                                det tmp = new det();
                                                tmp.aae002 = aae002;
                                                tmp.medInsuSettlId = obj1.medInsuSettlId.ToString();
                                                tmp.medListCodg = obj1.items.medListCodg.ToString();
                                                tmp.detlsn = detail.detlsn.ToString();
                                                // chrgcls comes from medinsChrgcls here, while the
                                                // setMxYibaoDataSub call above passes
                                                // detail.chrgcls.
                                                tmp.chrgcls = NumberUtil.ToString(detail.medinsChrgcls);
                                                tmp.cnt = detail.cnt.ToString();
                                                tmp.chrgitmlv = detail.chrgitmlv.ToString();
                                                tmp.af = "0";
                                                tmp.ed = aae002;

                                               if (!string.IsNullOrEmpty(stldmc)) { tmp.stldmc = stldmc; }

                                            // lastFlag is set only when the running counter equals
                                            // exactly 50; because the counter is not reset per
                                            // run, a later run never reaches that value again.
                                            if (mxydsysum==50)
                                            {
                                                tmp.lastFlag = "1";
                                            }
                                                RenneZa.His.YiBao.Util.YiBao_2205_Util yiBao2205Util = new RenneZa.His.YiBao.Util.YiBao_2205_Util();
                                            // Any exception from Test_2205_301 is swallowed, so
                                            // one failed call does not stop the walk over the
                                            // remaining details.
                                            try
                                            {
                                                yiBao2205Util.Test_2205_301(tmp, mxydsysum);
                                            }
                                            catch (Exception ex)
                                            {

                                            }


                                            var wt8 = int.Parse(TBWorkTime);
                                                wt8 = 30;
                                                while (true)
                                                {
                                                    Task.Delay(1000 * 1 * 1);
                                                    wt8 += 1;
                                                    var isRes85 = sfMxsDicfenjin5.TryGetValue(mxydsysum.ToString() + "lixo", out var reO85);
                                                    if (isRes85)
                                                    {

                                                        sfMxsDicfenjin5.Remove(mxydsysum.ToString() + "lixo");
                                                        break;
                                                    }
                                                    if (wt8 >= 30)
                                                    {
                                                        break;
                                                    }
                                                }
                                                // The same counter key is written again after the
                                                // wait, leaving it set for other code that reads
                                                // sfMxsDicfenjin5.
                                                sfMxsDicfenjin5[mxydsysum.ToString() + "lixo"] = "norepeat";
                                            

                                            // sumCount counts only the mismatched rows sent to the
                                            // 2205 call during the current pass; it restarts at
                                            // zero on each pass.
                                            sumCount++;


                                        }
                                    }



                                    // The remaining count is read again from the DetailsSource
                                    // rows with detlindent "1".
                                    list = DataGridDuiZhangsY_QingFen.DetailsSource;
                                    // The re-run query feeds the remaining count in the progress
                                    // text and the green/red check after the pass; the loop in
                                    // progress keeps its own enumerator.
                                    source = list.Cast<object>().Where<object>(item3 => "1".Equals(((dynamic)item3).detlindent));
                                    mxMxSum += 1m;
                                    mxMxNum += 1m;
                                    // With mxMxSum 3 the text starts with "3-->" followed by the
                                    // parent medListCodg, the detail detlsn and the number of "1"
                                    // rows still present.
                                    ss1 = NumberUtil.ToString(mxMxSum) + "-->[" + obj1.items.medListCodg + "]正在匹配:[" + item.detlsn + "]-->剩余结果：[" + NumberUtil.ToString(source.Cast<object>().Count<object>()) + "]" + "mxMxSum=" + NumberUtil.ToString(mxMxSum);
                                    try
                                    {
                                        MeidcareInfos.GetMeidcareInfo("下载医保结算数据", ss1.ToString(), true, CommonUtil.GetRandomReturnCallWindow(), false, true, "", detail.detlsn.ToString(), 1, 0, 0, 0);
                                        // Counts down from TBWorkTime once per second, checking a
                                        // key made of the current count plus "yibad1failure"; with
                                        // TBWorkTime 25 it checks the keys for 24 down to 20 and
                                        // ends at 20, and with 21 or less it ends after one check.
                                        var wt123 = int.Parse(TBWorkTime);
                                        while (true)
                                        {
                                            await Task.Delay(1000 * 1);
                                            wt123 -= 1;

                                                var isRes = sfMxsDicfenjin5.TryGetValue(wt123.ToString() + "yibad1failure", out var reO);
                                                if (isRes)
                                                {

                                                    sfMxsDicfenjin5.Remove(wt123.ToString() + "yibad1failure");
                                                    break;
                                                }
                                                if (wt123 <= 20)
                                                {
                                                    break;
                                                }
                                    }

                                    }
                                    catch (Exception ex)
                                    {
                                        // A failure while reporting clears both lists and nulls
                                        // source, so the outer pass ends on the empty-list check
                                        // and the row is then marked red.
                                        ss1 = "";
                                        mxydList.Clear();
                                        mxydList2.Clear();
                                        //把所有报错输出到日志
                                        RenneZa.His.YiBao.Util.Logger.LogError("{0}", ex.ToString());
                                        source = null;
                                        list = null;
                                        MeidcareInfos.GetMeidcareInfo("请求异常", ss1.ToString(), false, CommonUtil.GetRandomReturnCallWindow(), false, false, ex.Message, "");
                                        break;
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                // Any other failure on a detail, including a missing dynamic
                                // member, clears that detail's Selected flag and ends the current
                                // pass over the details.
                                detail.Selected = false;
                                break;
                            }

                        }
                        // After exactly 50 mismatched rows in one pass, the command waits on the
                        // "TransMedicalFeeDetailCommit" key and then empties mxydList.
                        if (sumCount == 50 )
                        {
                            var wt9 = int.Parse(TBWorkTime);
                            wt9 = 30;
                            while (true)
                            {
                                Task.Delay(1000 * 1 * 1);
                                wt9 += 1;
                                var isRes85 = sfMxsDicfenjin5.TryGetValue("TransMedicalFeeDetailCommit", out var reO85);
                                if (isRes85)
                                {

                                    sfMxsDicfenjin5.Remove("TransMedicalFeeDetailCommit");
                                    break;
                                }
                                if (wt9 >= 30)
                                {
                                    break;
                                }
                            }
                            // wt9 leaves the loop at 31 because it starts at 30 and is raised
                            // once, so the key written is "31yibad1failure".
                            sfMxsDicfenjin5[wt9.ToString() + "yibad1failure"] = "";
                            mxydList.Clear();
                        }
                        // wt counts passes from zero, so TBWorkTime 5 allows at most five
                        // one-second passes; a pass that leaves mxydList empty also ends the loop.
                        if (wt >= int.Parse(TBWorkTime))
                        {
                            break;
                        }
                        if (mxydList.Count == 0)
                        {
                            break;
                        }
                    }

                }
                catch (Exception ex)
                {
                    // A failure outside the detail walk, such as TBWorkTime not parsing as an
                    // integer, reports the error and stops processing the remaining selected rows.
                    MeidcareInfos.GetMeidcareInfo("请求异常", ss1.ToString(), false, CommonUtil.GetRandomReturnCallWindow(), false, false, ex.Message, "");
                    break;
                }
                // Green and enabled only when the re-queried detail list exists and no rows with
                // detlindent "1" remain.
                if (source != null && source.Cast<object>().Count<object>() == 0)
                {
                    obj1.EnabledQz = true;
                    obj1.ColorQz = Colors.Green;
                    PageVisibleY = Visibility.Collapsed;
                }
                else
                {
                    // All three remaining branches disable the row, color it red and show the
                    // page; the selected-detail count does not change the outcome.
                    if (DataGridDuiZhangsY_QingFen.DetailsSource != null)
                    {
                        source = DataGridDuiZhangsY_QingFen.DetailsSource.Cast<object>().Select(item => item).Where(item => ((dynamic)item).Selected);
                        if (source.Cast<object>().Count<object>() == 0)
                        {
                            obj1.EnabledQz = false;
                            obj1.ColorQz = Colors.Red;
                            PageVisibleY = Visibility.Visible;
                        }
                        else
                        {
                            obj1.EnabledQz = false;
                            obj1.ColorQz = Colors.Red;
                            PageVisibleY = Visibility.Visible;
                        }
                    }
                    else
                    {
                        obj1.EnabledQz = false;
                        obj1.ColorQz = Colors.Red;
                        PageVisibleY = Visibility.Visible;
                    }
                }
                // Per-row state is cleared so that the next selected settlement row starts with
                // empty lists and an empty progress text.
                source = null;
                list = null;
                ss1 = "";
                mxydList.Clear();
                mxydList2.Clear();

            }
            // ss2 receives the running amount total rounded to two places as text, including
            // amounts added by earlier runs.
            ss2 = BribeFen.Math.TMath.Round(NumberUtil.ToDecimal(mxydamountsysum),2).ToString();


        }
        #region new2 下载失败	查询次数

        /// <summary>
        /// 下载失败
        /// </summary>
        /// <param name="obj"></param>
        private async void OnSearchReversalCommand(object obj)
        {
            // LogStart runs once per command, while LogEnd runs once for each selected row handled
            // below.
            corl.LogStart("医保查询记录", "查询记录");

            IEnumerable list = DataGridDuiZhangsY_QingFen.ItemsSource;
            IEnumerable source = list.Cast<object>().Where<object>((Func<object, bool>)(item => ((dynamic)item).Selected));
            mxMxSum = 0;
            mxMxNum = 0;
            ss1 = "";
            PageVisibleY = Visibility.Collapsed;
            foreach (dynamic obj1 in source)
            {
                // source is reassigned here but the foreach keeps iterating the originally
                // selected settlement rows.
                list = DataGridDuiZhangsY_QingFen.DetailsSource;
                source = list.Cast<object>().Where<object>(item => "1".Equals(((dynamic)item).detlindent));
                try
                {
                    //先设置通知名称
                    MyPipeServerNotify.startParam = "下载失败";
               
                    // The countdown is decremented before the zero check, so TBWorkTime 3 gives
                    // two one-second waits before the row is finished.
                    var wt = int.Parse(TBWorkTime);
                      
                    while (true)
                    {
                        wt--;
                        // The shared notify field is refreshed with the unchanged TBWorkTime text
                        // on every pass.
                        MyPipeServerNotify.wt = TBWorkTime;
                        if (wt == 0) { break; }
                        await Task.Delay(1000 * 1 * 1);
                    }

                }
                catch (Exception ex)
                {
                    // On failure, logging is closed before the error is shown and the remaining
                    // selected rows are skipped.
                    corl.LogEnd();
                    MeidcareInfos.GetMeidcareInfo("请求异常", ss1.ToString(), false, CommonUtil.GetRandomReturnCallWindow(), false, false, ex.Message, "");
                    break;
                }
                // Closes the log entry after each selected row's countdown ends normally.
                corl.LogEnd();
            }

        }
        #endregion

            #region new3
            /// <summary>
            /// 导出
            /// </summary>
            public async void OnExportCommand(object obj)
            {
            }        
        #endregion
    }
}
