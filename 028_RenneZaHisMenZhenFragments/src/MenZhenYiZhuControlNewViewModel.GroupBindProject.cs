using System;
using System.Collections.Generic;
using System.Linq;
using RenneZa.Api.V2;
using RenneZa.His.Models;
using RenneZa.Common;
using System.Dynamic;
using RenneZa.His.Common;
using System.Windows;
using RenneZa.Common.Util;
using RenneZa.Common.Fragments;
using RenneZa.His.Models.Db;
using RenneZa.His.Models.Model;
using RenneZa.His.Common.HisCache;
using RenneZa.His.MenZhen.ViewModel;
using System.Windows.Controls;
using System.Net.Http;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using RenneZa.Admin;
using RenneZa.ThirdParty.Api;



namespace RenneZa.His.MenZhen.Fragments
{
    public partial class MenZhenYiZhuControlNewViewModel :ListViewModel<Object>
    {
        

        /// <summary>
        /// Binds the selected order's medicine-project items as fee records. It only runs when both
        /// the caller's package and the system parameter equal GroupPackage.
        /// </summary>
#if false // another version's package binding: nothing calls it; GroupPackage, NumberUtil.ConvertToDecimal/ConvertToLong exist nowhere
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void GroupBindProject(string package)
        {
            var rec = SelectedYiZhuItem;
            if (rec == null)
            {
                return;
            }

            if (!GroupPackage.Equals(package))
            {
                return;
            }


            // An unset parameter comes back as "", which never equals GroupPackage, so no binding
            // happens.
            var type = HisModule.HisParam(
                      ModuleId,
                      HisSysParam.SYS_PA_100164
                      , "");


            var isAutoBindProject = false;
            if (GroupPackage.Equals(type))
            {
                var p = new Dictionary<string,object>()
                               {
                                   { "YzCode", string.Equals(rec.ItemCode,"08")?rec.DbId.ToString():rec.ItemCode }
                               };


                // A null cache result becomes an empty list, so the loop does nothing and the view
                // is left as it is.
                var tordaVioictList = (List<object>)HisLocalCacheUtil.LoadTableData("medicine_projects", p) ?? new List<object>();
                foreach (dynamic item in tordaVioictList)
                {
                    MzYzCostRecViewModel mzYzCostRec = null;
                    // Project items with no matching entry in OpenYiZhuDatas are skipped silently,
                    // and nothing is bound for them.
                    dynamic yiZhuData = OpenYiZhuDatas.FirstOrDefault(t => ((dynamic)t).ItemCode == item.ItemCode);
                    if (yiZhuData != null)
                    {
                        var isDispart = string.Equals(yiZhuData.IsDispart.ToString(), GroupPackage);
                        string minPackageUnit = "";
                        minPackageUnit = yiZhuData.Unit.ToString();

                        mzYzCostRec = new MzYzCostRecViewModel()
                        {
                            Id = SnowflakeTool.NextId(),
                            YzCode = rec.YzCode,
                            FareType = (int)FareType.MedicineProject,
                            ItemCode = yiZhuData.ItemCode,
                            ItemName = yiZhuData.ItemName,
                            CostCategoryId = 56,
                            Quantity = item.Quantity,
                            Price = NumberUtil.ConvertToDecimal(yiZhuData.Price),
                            RetailPrice = NumberUtil.ConvertToDecimal(yiZhuData.Price),
                            Spec = yiZhuData.Spec,
                            JiXing = yiZhuData.JiXing,
                            Unit = yiZhuData.Unit,
                            MeterFactor = NumberUtil.ConvertToDecimal(yiZhuData.MeterFactor, 1),
                            MzMeterFactor = NumberUtil.ConvertToDecimal(yiZhuData.MzMeterFactor, 1),
                            PharmacyId = NumberUtil.ConvertToLong(yiZhuData.PharmacyId.ToString()),
                            ReceiveDeptId = NumberUtil.ConvertToLong(yiZhuData.DeptId.ToString()),
                            Source = "NotUploadHis",
                            HospitalCode = ((RenneZa.His.Common.His)RenneZa.His.Common.His.his).HospitalCode,
                            IsDb = false,
                            FlowNo = rec.FlowNo.ToString(),
                        };
                        mzYzCostRec.Money = NumberUtil.GetTotalAmount(mzYzCostRec.Price, mzYzCostRec.Quantity);
                        // OriginalNumber keeps the quantity the record was created with.
                        mzYzCostRec.OriginalNumber = mzYzCostRec.Quantity;
                        mzYzCostRec.IsDispart = isDispart;

                        mzYzCostRec.MinPackageNum = item.Quantity;
                        mzYzCostRec.MinPackageUnit = minPackageUnit;


                        // Keeps at most one fee record per ItemCode and YzCode. A re-bind replaces
                        // the earlier record, which gets a new snowflake Id, instead of adding a
                        // second row.
                        var oldYzCost = YzCostCacheList.FirstOrDefault(mRec => mRec.ItemCode == mzYzCostRec.ItemCode
                        && mRec.YzCode == mzYzCostRec.YzCode);
                        if (oldYzCost != null)
                        {
                            YzCostCacheList.Remove(oldYzCost);
                        }
                        YzCostCacheList.Add(mzYzCostRec);
                        isAutoBindProject = true;
                    }
                }
            }
            // The fee view is refreshed only when at least one record was added or replaced.
            if (isAutoBindProject)
            {
                ShowFareToView(rec);
            }
        }
#endif
    }
}
