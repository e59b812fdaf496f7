using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using System.Linq;
using System.Timers;
using System.Windows;
using RenneZa.Calling.Core;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.Controls;
using RenneZa.His.Common;
using RenneZa.His.MenZhen.Util;
using RenneZa.His.MenZhen.ViewModel;
using RenneZa.His.Models;
using RenneZa.His.Models.Model;

namespace RenneZa.His.MenZhen.Fragments
{
    public partial class MenZhenYiZhuControlNewViewModel : ListViewModel<object>
    {
#if false // another version's copy: nothing calls it; YzId, IsSelected and NumberUtil.sDecimalEx exist nowhere
        private void CopyYiZhu()
        {
            try
            {
                if (YiZhuList == null || YiZhuList.Count == 0)
                {
                    throw new Exception("当前无患者医嘱可以复制！");
                }
                List<MzYzRecViewModel> selYZList = YiZhuList.ToList().FindAll(p => p.IsSelected.Value == true);
                if (selYZList == null || selYZList.Count == 0)
                {
                    throw new Exception("请先在表格中选择医嘱");
                }
                if (MzCacheUtil.CopyYzList == null)
                {
                    MzCacheUtil.CopyYzList = new List<MzYzRecViewModel>();
                }
                if (MzCacheUtil.CopyYzCostList == null)
                {
                    MzCacheUtil.CopyYzCostList = new List<MzYzCostRecViewModel>();
                }
                // Both cache lists are emptied first so they hold only this selection; any failure
                // below empties them again, so a partial copy never stays behind.
                MzCacheUtil.CopyYzList.Clear();
                MzCacheUtil.CopyYzCostList.Clear();
                for (int i = 0; i < selYZList.Count; i++)
                {
                    MzYzRecViewModel itemYZ = selYZList[i];
                    // A JSON round trip gives a separate object, so setting TotalUnitInfo and the
                    // factors never changes the row in YiZhuList. Only members that JSON
                    // serializes are carried over.
                    string jsonStr = JsonConvert.SerializeObject(itemYZ);
                    MzYzRecViewModel copyYzModel = JsonConvert.DeserializeObject<MzYzRecViewModel>(jsonStr);
                    // Orders with no match in OpenYiZhuDatas are skipped without a warning.
                    var obj = OpenYiZhuDatas.FirstOrDefault(n => n.YzId == copyYzModel.YzId);
                    if (!(obj == null))
                    {
                        string totalUnitInfoStr = "";
                        // Only these three order types get a price summary; all others get an
                        // empty string.
                        if (copyYzModel.YzTypeCode == SysConstant.XiYaoCode || copyYzModel.YzTypeCode == SysConstant.ZhongChengYaoCode || copyYzModel.YzTypeCode == SysConstant.CaiLiaoCode)
                        {
                            totalUnitInfoStr = (obj.UnitPrice + "元/" + obj.UnitInfo) + " * " + obj.Jiliang + "元/" + obj.DosageDays + " * " + obj.MeterFactor + "元/";
                        }
                        copyYzModel.TotalUnitInfo = totalUnitInfoStr;
                        copyYzModel.MzMeterFactor = NumberUtil.sDecimalEx(obj.UnitsPerPackage);
                        copyYzModel.MeterFactor = NumberUtil.sDecimalEx(obj.MeterFactor);
                        MzCacheUtil.CopyYzList.Add(copyYzModel);

                        List<MzYzCostRecViewModel> yzCosts = YzCostCacheList.ToList().FindAll(n => n.YzId == copyYzModel.YzId);
                        // One order without cost lines abandons the whole copy, and its text is
                        // shown as the warning.
                        if (yzCosts == null || yzCosts.Count == 0)
                        {
                            throw new Exception("医嘱" + itemYZ.YzThing + "获取费用数据为null");
                        }
                        // Each cost line is copied by a JSON round trip, so the reset applies only
                        // to the copies and not to the objects held in YzCostCacheList.
                        yzCosts.ForEach(n =>
                        {
                            string costJson = JsonConvert.SerializeObject(n, new JsonSerializerSettings { ReferenceLoopHandling = ReferenceLoopHandling.Ignore });
                            MzYzCostRecViewModel copyCost = JsonConvert.DeserializeObject<MzYzCostRecViewModel>(costJson);
                            copyCost.YzCostId = "";//复制的时候，置为null
                            copyCost.MzYzRecViewModel = null;
                            MzCacheUtil.CopyYzCostList.Add(copyCost);
                        });
                    }
                };
            }
            catch (Exception ex)
            {
                // The lists may still be null if the failure came before they were created.
                MzCacheUtil.CopyYzList?.Clear();
                MzCacheUtil.CopyYzCostList?.Clear();
                ((Fragment)Fragment).ParentFragment?.Messager?.Warning(ex.Message);
            }
        }
#endif
    }
}
