/*
 * Fills each open order with drug details from a companion entry in OpenYiZhuDatas whose type code
 * is the order's code plus "_DTO". It then adds the patient's fees for that order's type to
 * selYzfyList. Orders are changed in place, so an exception partway through leaves earlier orders
 * updated and their fees already added.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RenneZa.Common;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.His.Common.Util;
using RenneZa.His.Models.Model;
using RenneZa.His.MenZhen.ViewModel;

namespace RenneZa.His.MenZhen.Fragments.DoctorWorkstation
{
    public partial class MenZhenLiShiJiuZhenWindowModel : ListViewModel<object>
    {
        #region 业务方法

        /// <summary>
        /// 辅助方法：执行生成处方或生成医嘱
        /// </summary>
        private void GenerationMzYz()
        {
            try
            {
                OpenYiZhuDatas.ForEach(c=>{
                    MzYzRecViewModel opMzYz = c;
                    // For type code "A" the companion is the entry coded "A_DTO"; if there is
                    // none, dto is null and the assignments below fall back.
                    var dto = OpenYiZhuDatas.FirstOrDefault(r=>r.YzTypeCode == c.YzTypeCode + "_DTO");
                    // Appending "" turns a missing dto or a null value into an empty string
                    // instead of null.
                    opMzYz.DrugCode = dto?.RecipeNumber + "";
                    opMzYz.SpiritCode = dto?.Chapter + "";
                    // The split flag is on only when the value's text is exactly "1", so a missing
                    // dto gives false and the drug minimum unit branch.
                    opMzYz.IsDispart = string.Equals(dto?.IsDispart.ToString(), "1");
                    string totalUnitInfo = "";
                    if (string.Equals(c.YzTypeCode, SysConstant.XiYaoCode) || string.Equals(c.YzTypeCode, SysConstant.ZhongChengYaoCode) || string.Equals(c.YzTypeCode, SysConstant.CaiLiaoCode))
                    {
                        // For example, values 10, tablet, 2, box and 5 give "10xtablet/2xbox/5x".
                        // Other types keep an empty string.
                        totalUnitInfo = dto?.DosageMinUnit + "x" + dto?.DosageMinName + "/" + dto?.DrugMinUnit + "x" + dto?.DrugMinName + "/" + dto?.MeterFactor + "x";
                    }
                    opMzYz.TotalUnitInfo = totalUnitInfo;
                    string minPackageUnit = "";
                    string minPackageName = "";
                    if (opMzYz.IsDispart == true)
                    {
                        minPackageUnit = dto?.DosageMinUnit.ToString();
                        minPackageName = dto?.DosageMinName.ToString();
                    }
                    else
                    {
                        minPackageUnit = dto?.DrugMinUnit.ToString();
                        minPackageName = dto?.DrugMinName.ToString();
                    }
                    opMzYz.MinPackageUnit = minPackageUnit;
                    opMzYz.MinPackageName = minPackageName;
                    // 1 is passed as the fallback for a missing factor.
                    opMzYz.MzMeterFactor = NumberUtil.GetInt(dto?.DosageMeterFactor, 1);
                    opMzYz.MeterFactor = NumberUtil.GetInt(dto?.MeterFactor, 1);

                    var selFyList = allPatientFare.Where((MzYzCostRecViewModel fy) => fy.YzTypeCode == c.YzTypeCode);
                    // A type with no fees stops the whole loop with the resource message.
                    if (selFyList == null || selFyList.Count() == 0)
                    {
                        throw new Exception(ResourceCommon.GetResourceString("sjbhzqywyz"));
                    }
                    // Each type's fees are appended once, however many orders share that type.
                    selYzfyList.AddRange(selFyList.Where(fy => !selYzfyList.Contains(fy)).ToList());
                });
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        #endregion 业务方法
    }
}
