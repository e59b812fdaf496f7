/*
 * Rebuilds the fee rows tied to a drug order's administration route. When system parameter
 * SYS_PA_100065 is "1" and the route-binding cache has entries, it first drops every cached fee
 * whose Source is "给药途径". Then, for a CF or GP order in status 10 with a route code, it takes the
 * binding items whose BindCode and InDeptId match the order. Each no-charge or child-charge
 * binding adds a fee to YzCostCacheList, built from the first open order with the bound item code,
 * and the order is then passed to ShowFareToView.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using RenneZa.His.MenZhen.ViewModel;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.Common;
using System.Windows;
using System.Windows.Controls;
using RenneZa.Common.Controls;
using RenneZa.His.Models.Db;
using RenneZa.His.Models.Model;
using RenneZa.His.Common;
using RenneZa.His.Common.Views;
using System.Windows.Threading;
using RenneZa.Admin;
using RenneZa.Api.V2;
using Newtonsoft.Json.Linq;
using System.Windows.Forms;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json;
using RenneZa.Emr.View;
using RenneZa.Calling;

namespace RenneZa.His.MenZhen.Fragments
{
    public partial class MenZhenYiZhuControlNewViewModel : ListViewModel<object>
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void GytjBindFare(MzYzRecViewModel yzModel)
        {
            // A null order returns without an alert or any change to the fee cache.
            if (yzModel == null) return;

            long? inDept = yzModel.ReceiveDeptId;
            if (!inDept.HasValue)
            {
                // This alert comes before the parameter check, so it appears even when route-bound
                // fees are switched off.
                WdWinUtils.Alert("接受科室为空，无法匹配药品给药途径与医嘱费用关联！", "通知");
                return;
            }
            if (!string.Equals(HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_100065, "", false), "1")) return;
            if (CacheConstant.DrugWayBindItems == null || CacheConstant.DrugWayBindItems.Count == 0) return;
            {
                // The matches are copied into a list before removal, so removing from
                // YzCostCacheList does not change the sequence being iterated.
                var binds = YzCostCacheList.Where(x => x.Source == "给药途径").ToList();
                if (binds != null && binds.Count() > 0)
                {
                    foreach (var staleFee in binds)
                    {
                        YzCostCacheList.Remove(staleFee);
                    }
                }
            }

            // Old route fees are already removed here, so an order that fails this or the next
            // checks keeps no route fees and never reaches ShowFareToView.
            if (string.IsNullOrWhiteSpace(yzModel.DrugWayCode)) return;
            if (!string.Equals(yzModel.YzTypeCode, MenZhenYiZhuType.CF) && !string.Equals(yzModel.YzTypeCode, MenZhenYiZhuType.GP))
            {
                return;
            }
            if (yzModel.Status != 10)//非开立状态的，不重算
            {
                return;
            }
            // This query is lazy, so each Count and Where below runs it again over the cache.
            var bindItemsEs = CacheConstant.DrugWayBindItems.Where(x => string.Equals(yzModel.DrugWayCode, x.BindCode) && x.InDeptId == yzModel.ReceiveDeptId);
            if (bindItemsEs == null || bindItemsEs.Count() == 0) return;
            // Binding items with any charge way other than NO_CHARGE or CHARGE_CHILD add no fee.
            var bindItemsNoCharge = bindItemsEs.Where(x => string.Equals(x.ChargeWayCode, DrugWayBindChargeType.NO_CHARGE));
            if (bindItemsNoCharge != null && bindItemsNoCharge.Count() > 0)//不收费
            {
                foreach (var bindItem in bindItemsNoCharge)
                {
                    // Only the first open order with the bind item's item code is used, and the
                    // bind item is skipped when no order has it.
                    dynamic openYz = OpenYiZhuDatas.FirstOrDefault(x => ((dynamic)x).ItemCode == bindItem.ItemCode);
                    if (openYz != null)
                    {
                        // The two loops differ only in the first argument passed to
                        // GetSelYzDataToCostRec, 5 here and 4 in the child-charge loop.
                        MzYzCostRecViewModel costRec = GetSelYzDataToCostRec(5, yzModel, openYz);
                        costRec.Source = "给药途径";
                        // For a nullable value with no value, ToString gives an empty string, so
                        // the fee keeps the department set by GetSelYzDataToCostRec when the matched
                        // order has none.
                        if (!string.IsNullOrEmpty(openYz.ReceiveDeptId.ToString()))
                        {
                            costRec.ReceiveDeptId = NumberUtil.ToLong(openYz.ReceiveDeptId.ToString());
                        }
                        YzCostCacheList.Add(costRec);
                    }
                }
            }
            // A route bound to both charge ways gets fees from both loops, with no-charge fees
            // added first.
            var bindItemsChild = bindItemsEs.Where(x => string.Equals(x.ChargeWayCode, DrugWayBindChargeType.CHARGE_CHILD));
            if (bindItemsChild != null && bindItemsChild.Count() > 0)//儿科计费
            {
                foreach (var bindItem in bindItemsChild)
                {
                    dynamic openYz = OpenYiZhuDatas.FirstOrDefault(x => ((dynamic)x).ItemCode == bindItem.ItemCode);
                    if (openYz != null)
                    {
                        MzYzCostRecViewModel costRec = GetSelYzDataToCostRec(4, yzModel, openYz);
                        costRec.Source = "给药途径";
                        if (!string.IsNullOrEmpty(openYz.ReceiveDeptId.ToString()))
                        {
                            costRec.ReceiveDeptId = NumberUtil.ToLong(openYz.ReceiveDeptId.ToString());
                        }
                        YzCostCacheList.Add(costRec);
                    }
                }
            }
            // This runs once every check has passed, even when no open order matched and no fee
            // was added.
            ShowFareToView(yzModel);
        }
    }
}
