using Microsoft.CSharp.RuntimeBinder;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using RenneZa.Common.Config;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.Emr.View;
using RenneZa.His.Common;
using RenneZa.His.MenZhen.ViewModel;
using RenneZa.His.Models;
using RenneZa.His.Models.Db;
using RenneZa.His.Models.Model;

namespace RenneZa.His.MenZhen.Fragments
{
    public partial class MenZhenYiZhuControlNewViewModel : ListViewModel<object>
    {
        /// <summary>
        /// 已经确认数据
        /// </summary>
#if false // another version's loader on lists no piece declares (yzRecYiQueViewModels, _godobject, MzYzSunHelper, MzYzRecRefStatus): nothing calls it
        void LoadYzRecYiQue( List<MzYzCostRec> AdditionCostRecList= null)
        {
            // When parameter SYS_PA_100132 is "是", orders with Status 10 are taken out before
            // display. Otherwise they are added first and then deleted below.
            if (HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_100132, "", false) == "是")
            {
                // Codes are collected first and removed afterwards, because removing from
                // mzYzRecList while enumerating it would throw.
                List<string> delCodeList = new List<string>();
                var mzYzRecList = MzYzSunHelper.LoadByYzAll(_godobject, MzYzRecRefStatus.REC_YIQUE);
                foreach (var c in mzYzRecList)
                {
                    if (c.Status == 10)
                    {
                        delCodeList.Add(c.YzCode);
                    }
                }

                foreach (var c in delCodeList)
                {
                    // Each collected code removes one entry: the first record with that code.
                    var temp = mzYzRecList.FirstOrDefault(a => a.YzCode.Equals(c));
                    if (temp != null)
                    {
                        mzYzRecList.Remove(temp);
                    }
                }
                if (AdditionCostRecList != null)
                {
                    foreach (var addCostRec in AdditionCostRecList)
                    {
                        // Parent codes match case-insensitively. Extra cost items with no matching
                        // order are ignored.
                        var rec = mzYzRecList.FirstOrDefault(p => p.YzCode.Equals(addCostRec.FyzCode, StringComparison.OrdinalIgnoreCase));
                        if (rec != null)
                        {
                            // A clone marked RelyRefData = false is attached rather than the
                            // passed item itself.
                            var disRec = Clone(addCostRec);
                            disRec.RelyRefData = false;
                            rec.YzCostRecFeiYongAllAddList.Add(disRec);
                        }
                    }
                }

                try
                {

                    foreach (var c in mzYzRecList)
                    {
                        if (c.Status == 10)
                        {
                            DeleteYzMoedl(c);
                        }
                    }
                }
                catch (Exception exp)
                {
                    ExceptionLog.ExceptionWrite(exp);
                    // If a deletion throws, the error is only logged and the method returns before
                    // any record is added or the view refreshed.
                    return;
                }
                foreach (var c in mzYzRecList)
                {
                    yzRecYiQueViewModels.Add(c);
                }

                yzRecYiQueViewModels.Refresh();
                return;
            }
            var recList = MzYzSunHelper.LoadByYzAll(_godobject, MzYzRecRefStatus.REC_YIQUE);
            if (AdditionCostRecList != null)
            {
                foreach (var addCostRec in AdditionCostRecList)
                {
                    var rec = recList.FirstOrDefault(p => p.YzCode.Equals(addCostRec.FyzCode, StringComparison.OrdinalIgnoreCase));
                    if (rec != null)
                    {
                        var disRec = Clone(addCostRec);
                        disRec.RelyRefData = false;
                        rec.YzCostRecFeiYongAllAddList.Add(disRec);
                    }
                }
            }
            // All records must be added before the deletion loop runs, because DeleteYzMoedl
            // removes them from yzRecYiQueViewModels again.
            foreach (var c in recList)
            {
                yzRecYiQueViewModels.Add(c);
            }
            try
            {


                foreach (var c in recList)
                {
                    if (c.Status == 10)
                    {
                        DeleteYzMoedl(c);
                    }
                }
            }
            catch(Exception exp)
            {
                ExceptionLog.ExceptionWrite(exp);
                // If a deletion throws, the error is only logged and Refresh is skipped, but the
                // records added above stay in the list.
                return;
            }


            yzRecYiQueViewModels.Refresh();
        }
#endif
        /// <summary>
        /// Removes everything tied to one order code: its cost lines, cached copies, and sub-orders
        /// whose FyzCode is this code. Each list is copied with ToList first, so removing does not
        /// change the list being searched.
        /// </summary>
#if false // repeats DeleteYzMoedl of .3 (built) on another version's lists that no piece declares
        void DeleteYzMoedl(MzYzRecViewModel yzRecModel)
        {


            var list2 = yzCostRecFeiYongAllViewModels.ToList().FindAll(t => ((MzYzCostRec)t).YzCode == yzRecModel.YzCode);
            list2.ForEach(delegate (MzYzCostRecViewModel c)
            {
                yzCostRecFeiYongAllViewModels.Remove(c);
            });

            var list4 = YzCostCacheList.ToList().FindAll(t => string.Equals(t.YzCode, yzRecModel.YzCode));
            list4.ForEach(delegate (MzYzCostRecViewModel c)
            {
                YzCostCacheList.Remove(c);
            });

            var list7 = yzRecViewModels.ToList().FindAll(t => t.FyzCode == yzRecModel.YzCode);
            list7.ForEach(delegate (MzYzRecViewModel c)
            {
                yzRecViewModels.Remove(c);
            });

            var retList = yzRecYiQueViewModels.ToList().FindAll(t => t.YzCode == yzRecModel.YzCode);
            retList.ForEach(delegate (MzYzRecViewModel c)
            {
                yzRecYiQueViewModels.Remove(c);
            });

            // Only direct children are removed here; sub-orders of children stay.
            var sublist = yzRecYiQueViewModels.ToList().FindAll(t => t.FyzCode == yzRecModel.YzCode);
            sublist.ForEach(delegate (MzYzRecViewModel c)
            {
                yzRecYiQueViewModels.Remove(c);
            });

            var cachelist = yzRecCacheList.ToList().FindAll(t => string.Equals(t.YzCode, yzRecModel.YzCode));
            cachelist.ForEach(delegate (MzYzRecViewModel c)
            {
                yzRecCacheList.Remove(c);
            });

            var cachelist2 = yzRecCacheYiQueList.ToList().FindAll(t => string.Equals(t.YzCode, yzRecModel.YzCode));
            cachelist2.ForEach(delegate (MzYzRecViewModel c)
            {
                yzRecCacheYiQueList.Remove(c);
            });

            var cachelist3 = yzRecYiQueViewModels.ToList().FindAll(t => t.IsSelfMed == "父嘱" && t.FyzCode == yzRecModel.YzCode);
            cachelist3.ForEach(delegate (MzYzRecViewModel c)
            {
                yzRecYiQueViewModels.Remove(c);
            });
        }
#endif
    }
}
