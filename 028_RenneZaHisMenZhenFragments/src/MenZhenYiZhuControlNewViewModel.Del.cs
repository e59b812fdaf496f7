using System;
using System.Collections.Generic;
using System.Linq;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.His.MenZhen.ViewModel;
using RenneZa.His.Models.Model;

namespace RenneZa.His.MenZhen.Fragments
{
    public partial class MenZhenYiZhuControlNewViewModel : ListViewModel<object>
    {
        #region 删除逻辑
        /// <summary>
        /// 删除这一类的医嘱数据
        /// </summary>
        public async void Del(List<MzYzRecViewModel> yzLst, List<MzYzCostRecViewModel> yzFyLst)
        {
            if (zyYzSelLst != null && zyYzSelLst.Count > 0)
            {
                var delCodeList = new List<string>();
                zyYzSelLst.ForEach(c =>
                {
                    // Only orders with status 10 are sent to the server for deletion; the other
                    // selected orders are only removed from the local lists.
                    if (c.Status == 10)
                    {
                        delCodeList.Add(c.YzCode);
                    }
                });

                try
                {
                    Loading?.Show("正在删除医嘱~");
                    // The flow number comes from the first selected order, so all selected orders
                    // are expected to share it. If the server refuses, the local lists stay
                    // unchanged.
                    if (!await DelServerYz(delCodeList, zyYzSelLst[0].FlowNo.ToString()))
                    {
                        return;
                    }
                }
                catch (Exception e)
                {
                    WdWinUtils.Alert($"{e.Message}");
                    return;
                }
                finally
                {
                    // Runs on success, refusal and error, so the loading indicator never stays
                    // open.
                    Loading?.Hide();
                }

                foreach (var item in zyYzSelLst)
                {
                    var findYz = YiZhuList.FirstOrDefault(t => t.YzCode == item.YzCode);
                    if (findYz != null) YiZhuList.Remove(findYz);

                    //先删除处方下面的医嘱费用
                    foreach (var cost in YzCostCacheList.ToList().FindAll(t =>
                        string.Equals(t.YzCode, item.YzCode)))
                    {
                        // Removing here does not disturb the loop, which iterates a ToList copy.
                        YzCostCacheList.Remove(cost);
                    }
                }
            }

            yzLst?.ForEach(item =>
            {
                YiZhuList.Remove(item);
            });

            yzFyLst?.ForEach(item =>
            {
                YzCostCacheList.Remove(item);
            });
        }

        /// <summary>
        /// 删除服务端数据
        /// </summary>
        public List<MzYzRecViewModel> zyYzSelLst = null;
        public List<MzYzCostRecViewModel> yzFySelLst = null;
        public void Del()
        {
            if (zyYzSelLst != null && zyYzSelLst.Count >0)
            {
                zyYzSelLst.ForEach(c =>
                {
                    List<MzYzCostRecViewModel> yzItem = GetYzFare(c.YzCode);
                    if (yzItem != null && yzItem.Count >0)
                    {
                        // Gathers each selected order's cost items so they are removed together
                        // with it.
                        yzFySelLst.AddRange(yzItem);
                    }
                });
                Del(zyYzSelLst, yzFySelLst);
            }
        }
        #endregion
        #region 医嘱模板相关
        /// <summary>
        /// 修改医嘱数量逻辑 增加了长期处方按最小包装修改数量逻辑
        /// </summary>
#if false // another version's long-prescription quantity: nothing calls it; FareTypeEnum exists nowhere
        public void ChangeLongPrescriptionQty(MzYzRecViewModel c)
        {
            // Orders with status 20 or higher keep their cost items unchanged.
            if (c.Status >= 20)
            {
                return;
            }
            
            //先查找医嘱原来是否使用了最小包装修改
            //如果在原来的基础上修改为了按最小包装修改  那么走按最小包装修改的逻辑
            
            List<MzYzCostRecViewModel> costs = YzCostCacheList.ToList().FindAll(cost => string.Equals(c.YzCode, cost.YzCode));
            if (c.FareType == (int)FareTypeEnum.PrecFare)
            {
                return;
            }
            // Only the cost item with the same fee type as the order is recalculated.
            MzYzCostRecViewModel cost1 = costs.Find(t => object.Equals(c.FareType, t.FareType));
            if (cost1 != null)
            {
                //如果医嘱费用对象上面的剂量和医嘱的剂量相同 直接跳过 不处理医嘱费用
                //反之继续处理医嘱费用
                if (cost1.Quantity == c.TotalNum && cost1.MinPackageNum == c.MinPackageNum)
                {
                    // Quantity and minimum package already match, so there is nothing to update.
                    return;
                }
                
                //当下方按医嘱类型修改费用的时候 其实状态可能已经改为了按照剂量修改医嘱了
                //这个时候判断下当前的类型 是否在允许修改的类型列表中 反之return
                if (cost1.FareType != (int) FareTypeEnum.MeterFare
                    && cost1.FareType != (int) FareTypeEnum.DrugFare
                    && cost1.FareType != (int) FareTypeEnum.MaterialFare
                    && cost1.FareType != (int) FareTypeEnum.SkinTestFare)
                {
                    return;
                }
                
                //如果是自动生成的费用
                if (string.Equals(cost1.Source, "generate"))
                {
                    //将最小包装相关属性设置到费用对象上面
                    cost1.MinPackageNum = NumberUtil.ToDecimal(c.MinPackageNum);
                    // Split items take the minimum package count as quantity. Otherwise it is
                    // minimum package times MeterFactor, e.g. 2 × 3 gives 6.
                    if (cost1.IsDispart)
                    {
                        cost1.Quantity = NumberUtil.ToDecimal(c.MinPackageNum);
                    }
                    else
                    {
                        cost1.Quantity = NumberUtil.ToDecimal(cost1.MinPackageNum)*c.MeterFactor;
                    }
                }
            }
        }
#endif
        #endregion
    }
}
