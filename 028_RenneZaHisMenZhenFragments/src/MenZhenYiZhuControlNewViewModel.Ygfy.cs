/*
 * Turns saved template entries into editable rows on this view model: Ygfy maps an order detail to
 * an order row and appends it to YiZhuListTemp, and Yffy maps a cost detail to a cost row and
 * appends it to YzFareDatas. Both look up OpenYiZhuDatas by item code through dynamic access. Yffy
 * matches on the item code of the order row that Ygfy built most recently, not on its own cost
 * item. Ygfy must therefore run before Yffy, and each cost row is paired with the last order row
 * built.
 */
using RenneZa.Api;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.Controls;
using RenneZa.His.Common;
using RenneZa.His.Common.HisCache;
using RenneZa.His.Models;
using RenneZa.His.Models.Db;
using RenneZa.His.Models.Model;
using RenneZa.His.MenZhen.ViewModel;
using RenneZa.His.YiBao;
using Microsoft.Win32;
using Newtonsoft.Json;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using TaskEx = System.Threading.Tasks.Task;
using static RenneZa.His.Common.His;

namespace RenneZa.His.MenZhen.Fragments
{
    public partial class MenZhenYiZhuControlNewViewModel : ListViewModel<object>
    {
        /// <summary>
        /// Last order row built by Ygfy; each call replaces it, and Yffy reads its ItemCode.
        /// </summary>
        private MzYzRecViewModel yzRecViewModel;

        /// <summary>
        /// Last cost row built by Yffy; each call replaces it.
        /// </summary>
        private MzYzCostRecViewModel costRecModel;

        public void Ygfy(MzDictYzTemplateDetail c)
        {
            yzRecViewModel = new MzYzRecViewModel();
            yzRecViewModel.IsSelect = false;

            yzRecViewModel.IsSelect = false;
            yzRecViewModel.YzCode = c.YzCode;
            yzRecViewModel.FyzCode = c.FyzCode;
            yzRecViewModel.FlowNo = c.FlowNo;
            yzRecViewModel.YzTypeCode = c.YzTypeCode;
            yzRecViewModel.ItemCode = c.ItemCode;
            yzRecViewModel.YzThing = c.YzThing;
            yzRecViewModel.FareType = (int)(c.FareType);
            HisUtils.GetYbMatchItemByCode(yzRecViewModel.ItemCode, yzRecViewModel);
            yzRecViewModel.DbId = NumberUtil.ToLong(c.DbId);
            yzRecViewModel.DbNames = c.DbNames;
            yzRecViewModel.TotalNum = NumberUtil.ToDecimal(c.TotalNum);
            yzRecViewModel.TotalUnit = c.TotalUnit;
            yzRecViewModel.FuShu = (int)(c.FuShu);
            yzRecViewModel.DrugWayCode = c.DrugWayCode;
            yzRecViewModel.FrequenceCode = c.FrequencyCode;
            yzRecViewModel.FrequenceName = c.FrequencyName;
            yzRecViewModel.SendDeptId = c.SendDeptId;
            // Sender, operator and hospital come from the current session in his, not from the
            // template.
            yzRecViewModel.SendDoctorId = his.DoctorId;
            yzRecViewModel.SendDoctorName = his.UserName;
            // A receive department other than null or -1 shows the department picker, filled from
            // ZxksDict; otherwise the list comes from the cache by the row's type name.
            // ReceiveDeptId is copied unchanged in both cases, including -1.
            if (c.ReceiveDeptId != null && c.ReceiveDeptId != -1)
            {
                yzRecViewModel.IsRecvDeptVis = true;
                yzRecViewModel.RecvDeptDict = ZxksDict;
            }
            else
            {
                var dictTypCode = RowTypeName(yzRecViewModel);
                yzRecViewModel.RecvDeptDict = HisLocalCacheUtil.HospitalDeptsByYzType(dictTypCode);
            }
            yzRecViewModel.ReceiveDeptId = c.ReceiveDeptId;
            yzRecViewModel.HospitalCode = his.HospitalCode;
            // The send time is the moment the template is applied, not a stored value.
            yzRecViewModel.SendDate = DateTime.Now;
            yzRecViewModel.PriceTang = c.PriceTang;
            yzRecViewModel.DoctorZt = c.DoctorZt;
            yzRecViewModel.OperatorId = his.UserId;
            yzRecViewModel.OperatorName = his.UserName;
            yzRecViewModel.IsExpedited = c.IsExpedited;
            // Only a SelfFunded value of 1 marks the row self-funded; null becomes 0 and counts as
            // not self-funded.
            yzRecViewModel.IsSelfFunded = c.SelfFunded.GetValueOrDefault() == 1;
            yzRecViewModel.IsDispart = c.IsDispart;
            yzRecViewModel.SingleNum = NumberUtil.ToDecimal(c.SingleNum);
            yzRecViewModel.MeasureUnit = c.MeasureUnit;
            yzRecViewModel.MeterFactor = NumberUtil.ToDecimal(c.MeterFactor);
            yzRecViewModel.MzMeterFactor = NumberUtil.ToDecimal(c.MzMeterFactor);
            yzRecViewModel.SpecialUsage = c.SpecialUsage;
            yzRecViewModel.LiaoCheng = NumberUtil.ToInt(c.LiaoCheng, 1);
            yzRecViewModel.UnitPrice = NumberUtil.ToDecimal(c.UnitPrice);
            yzRecViewModel.PharmacyId = c.PharmacyId;
            yzRecViewModel.IsMrks = c.IsMrks;
            yzRecViewModel.CheckEq = c.CheckEq;
            yzRecViewModel.YjType = NumberUtil.ToInt(c.YjType, 0);
            // Rows built from a template always start with status 0.
            yzRecViewModel.Status = 0;
            yzRecViewModel.IsPs = c.IsPs;
            yzRecViewModel.CheckBody = c.CheckBody;
            yzRecViewModel.GroupOrder = c.GroupOrder;
            yzRecViewModel.AssistexecDeptId = c.AssistexecDeptId;
            // The body-part field is shown only for YjType 1 or 2.
            yzRecViewModel.IsCheckBodyVis = yzRecViewModel.YjType == 1 || yzRecViewModel.YjType == 2;
            // When the minimum package quantity converts to zero, the total quantity is used
            // instead; for example, an empty MinPackageNum with TotalNum 10 gives 10.
            var minPackageNum = NumberUtil.ToDecimal(c.MinPackageNum);
            if (minPackageNum == decimal.Zero)
            {
                minPackageNum = NumberUtil.ToDecimal(c.TotalNum);
            }
            var minPackageName = c.MinPackageName;
            // A blank or whitespace-only package name falls back to the total unit.
            if (string.IsNullOrWhiteSpace(minPackageName))
            {
                minPackageName = c.TotalUnit;
            }
            yzRecViewModel.MinPackageNum = minPackageNum;
            yzRecViewModel.MinPackageName = minPackageName;

            // Takes the first open entry whose ItemCode matches. With no match the result is null,
            // and null + "" yields an empty string, so DrugCode and SpiritCode are never null.
            dynamic openYizhuModel = OpenYiZhuDatas.FirstOrDefault(t => ((dynamic)t).ItemCode == yzRecViewModel.ItemCode);
            yzRecViewModel.DrugCode = openYizhuModel?.DrugCode + "";
            yzRecViewModel.SpiritCode = openYizhuModel?.SpiritCode + "";

            // The row is appended without a check for duplicates, so applying the same template
            // twice adds it twice.
            YiZhuListTemp.Add(yzRecViewModel);
        }

        public void Yffy(MzDictYzTemplateDetCost c)
        {
            costRecModel = new MzYzCostRecViewModel();

            // Each cost row gets a fresh snowflake id, so repeated template costs stay distinct.
            costRecModel.Id = SnowflakeTool.NextId();
            costRecModel.YzCode = c.YzCode;
            costRecModel.HospitalCode = c.HospitalCode;
            costRecModel.FareType = c.FareType;
            costRecModel.ItemCode = c.ItemCode;
            costRecModel.ItemName = c.ItemName;
            costRecModel.CostCategoryId = c.CostCategoryId;
            costRecModel.Quantity = c.Quantity;
            // OriginalNumber keeps the template quantity so that later edits to Quantity can be
            // compared against it.
            costRecModel.OriginalNumber = c.Quantity;
            costRecModel.IsDb = c.IsDb;
            costRecModel.DbNames = c.DbNames;
            costRecModel.Price = c.Price;
            costRecModel.Spec = c.Spec;
            costRecModel.JiXing = c.JiXing;
            costRecModel.Unit = c.Unit;
            costRecModel.MeterFactor = c.MeterFactor;
            costRecModel.MzMeterFactor = c.MzMeterFactor;
            costRecModel.PharmacyId = c.PharmacyId;
            costRecModel.RetailPrice = c.RetailPrice;
            costRecModel.ReceiveDeptId = c.ReceiveDeptId;
            costRecModel.Source = c.Source;
            // Money is computed from the price and quantity already copied onto the row, with 2
            // passed as the final argument.
            costRecModel.Money = NumberUtil.GetTotalAmount(costRecModel.Price, costRecModel.Quantity, 2);
            costRecModel.MinPackageNum = c.MinPackageNum;
            costRecModel.MinPackageUnit = c.MinPackageUnit;
            bool isDispart = false;
            // Rows with FareType 4 skip the lookup and stay not dispart. Other rows are dispart
            // only when the open entry matching the last order row's item code has the Yaofei fare
            // type.
            if (costRecModel.FareType != 4)
            {
                dynamic yaocaiModel = OpenYiZhuDatas.FirstOrDefault(t => ((dynamic)t).ItemCode == yzRecViewModel.ItemCode);
                isDispart = NumberUtil.ToInt(yaocaiModel?.FareType) == (int)FareType.Yaofei;
            }
            costRecModel.IsDispart = isDispart;
            YzFareDatas.Add(costRecModel);
        }
    }
}
