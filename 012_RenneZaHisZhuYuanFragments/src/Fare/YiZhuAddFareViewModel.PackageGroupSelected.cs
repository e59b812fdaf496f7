/*
 * Replaces the selected fare row in FareInfoDatas with new entries built by SetFareInfoData. When
 * the chosen row's sell_mode is "1", the fare and its package sizes are read from the local cache
 * by his_fare_code and hospital code, and one entry is added per package size. Otherwise a single
 * entry is added from the chosen row itself.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Windows;
using System.Windows.Threading;

using RenneZa.His.Common;
using RenneZa.His.Common.HisCache;
using RenneZa.His.Models.View;
using RenneZa.Common.Fragments;
using RenneZa.His.Models.Db;
using RenneZa.Common.Util;
using RenneZa.Common.Controls;
using RenneZa.Controls;

namespace RenneZa.His.ZhuYuan.Fragments.Fare
{
    public partial class YiZhuAddFareViewModel : ListViewModel<ExpandoObject>
    {
        /// <summary>
        /// 选择费用
        /// </summary>
        /// <param name="rowData"></param>
        private void PackageGroupSelected(dynamic rowData)
        {
            dynamic fareInfo = FareInfoRow;
            if (fareInfo == null || rowData == null)
            {
                return;
            }
            // Position of the current row, taken before the list is modified.
            int index = FareInfoDatas.IndexOf(fareInfo);
            // String comparison, so a null sell_mode takes the single-entry branch.
            if ("1".Equals(rowData.sell_mode))
            {
                // One filter serves both cache lookups below.
                Dictionary<string, object> searchModel = new Dictionary<string, object>();
                searchModel["his_fare_code"] = rowData.his_fare_code;//用的his_fare_code，而不是项目的id，所以迁移到专科、专科要改成查发药单位表
                searchModel["hospital_code"] = ((His.Common.His)His.Common.His.his).HospitalCode;
                List<dynamic> items = HisLocalCacheUtil.LoadTableData("md_fare", searchModel);
                dynamic item = items != null && items.Count > 0 ? items[0] : null;
                if (item == null)
                    return;
                List<dynamic> packageSizes = HisLocalCacheUtil.LoadTableData("md_drug_package_size", searchModel);
                if (packageSizes == null || packageSizes.Count == 0)
                    return;
                // The old row is removed only after both lookups return data, so an empty result
                // leaves the list unchanged.
                FareInfoDatas.RemoveAt(index);
                foreach (dynamic fareEntity in packageSizes)
                {
                    if (SetFareInfoData(fareEntity.fare_code, fareEntity.fare_code, "1", item.pack_specifications?.ToString() ?? "", (int)fareEntity.drug_package_size))
                    {
                        // Runs only when SetFareInfoData returns true; the ids then come from the
                        // md_fare record.
                        FareInfoRow.DbId = item.his_fare_code;
                        FareInfoRow.PackName = item.pack_name;
                    }
                }
            }
            else
            {
                FareInfoDatas.RemoveAt(index);
                SetFareInfoData(rowData.his_fare_code, rowData.his_fare_code, "1", rowData.pack_specifications?.ToString() ?? "");
            }
        }
    }
}
