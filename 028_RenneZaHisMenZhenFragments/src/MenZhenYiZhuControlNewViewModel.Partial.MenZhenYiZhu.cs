using System;
using System.Collections.Generic;
using System.Linq;
using RenneZa.His.Models.Db;
using RenneZa.His.Common;
using RenneZa.His.Common.HisCache;
using RenneZa.His.Common.Util;
using System.Runtime.CompilerServices;
using RenneZa.His.Models.Model;
using RenneZa.His.Models;
using System.Windows.Interop;
using RenneZa.Common.Util;
using RenneZa.His.MenZhen.ViewModel;

namespace RenneZa.His.MenZhen.Fragments {
    public partial class MenZhenYiZhuControlNewViewModel {
#if false // another version's rule pricing (per-bed fees): nothing calls it; YzFareTypeEnum, HisLocalConf, TableCons and ZdMzCwsy exist nowhere
        /// <summary>
        /// 加载规则计价的费用（操作YzCostCacheList缓存列表）
        /// </summary>
        /// <param name="yzRecModel"></param>
        /// <returns></returns>
        bool AutoAddYzFare(MzYzRecViewModel yzRecModel,dynamic rowData=null)
        {
            if (yzRecModel == null) return false;
            if (!string.IsNullOrEmpty(yzRecModel.YzCode))
            {
                // Clear this order's cached fees first, so re-adding the same order replaces its
                // fee lines instead of duplicating them. An empty YzCode clears nothing.
                DelYzFareCache(yzRecModel.YzCode);
            }
            var fareCostType = yzRecModel.FareType;

            // Per-bed pricing applies only when the item is the configured default bed. Every
            // other order gets exactly one fee line.
            if (fareCostType == (int)YzFareTypeEnum.特殊计价 && string.Equals(yzRecModel.ItemCode, HisLocalConf.Instance.FareDefaultBed))
            {
                var zdsybedMd = HisLocalCacheUtil.LoadTableData(TableCons.ZdMzCwsyModel, new Dictionary<string, object>() { { "DbId", yzRecModel.DbId } });
                if (zdsybedMd == null || zdsybedMd.Count == 0)
                {
                    // Callers must handle this exception, since there is no bed data for this
                    // DbId.
                    throw new Exception("特殊计价初始化时床位数据不存在(HIS本地)");
                }
                foreach (dynamic item in zdsybedMd)
                {
                    // Only beds whose BedNo also appears in OpenYiZhuDatas get a fee line; that
                    // match is passed on as the row data.
                    dynamic ownerDept= OpenYiZhuDatas.FirstOrDefault(fil => fil is ZdMzCwsy && ((ZdMzCwsy)fil).BedNo == ((ZdMzCwsy)item).BedNo);
                    if (ownerDept == null) continue;
                    MzYzCostRecViewModel yzRecModel2 = GetSelYzDataToCostRec(fareCostType, yzRecModel, ownerDept, NumberUtil.ToInt(item.BedNo));
                    YzCostCacheList.Add(yzRecModel2);
                }
            }
            else
            {
                MzYzCostRecViewModel yzRecModel1 = GetSelYzDataToCostRec(fareCostType, yzRecModel, rowData, NumberUtil.ToDecimal(yzRecModel.MinPackageNum));
                YzCostCacheList.Add(yzRecModel1);
            }
            ShowFareToView(yzRecModel);
            // This returns true even when no bed matched and no line was added.
            return true;
        }
#endif
    }
}
