/*
 * Builds a new doctor's order from a template row for the current user and a given order date. The
 * new row is added to YiZhuEditDatas first. Each template fee item is then priced from the
 * matching OpenYiZhuDatas entry, or removed from the template's own list if no entry matches. The
 * remaining items are copied into the new row under its order number, and for examination orders a
 * display text is built from them.
 */
using System;
using System.Collections.ObjectModel;
using System.Dynamic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows;
using RenneZa.Common;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.His.Models;
using RenneZa.His.Models.Db;
using RenneZa.His.Models.View;
using RenneZa.His.YaoFang.Fragments;
using RenneZa.Lis.Agreement;
using RenneZa.Lis.Udp;
using RenneZa.Service.Client;
using static RenneZa.His.Common.His;
#pragma warning disable 1591

namespace RenneZa.His.ZhuYuan.Fragments.DoctorsAdvice
{
    public partial class YiZhuEditViewModel : ListViewModel<ExpandoObject>
    {
        /// <summary>
        /// Returns the new row, which is already in YiZhuEditDatas and holds copies of the template
        /// fee items that survived pricing.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private PatientYiZhuRec YiZhuTemplateAdd(PatientYiZhuRec yiZhuRow, DateTime kdDate)
        {
            var items = yiZhuRow.YzFareDatas;
            var yzNo = SnowflakeTool.NextId();
            var retRow = Renneza.Service.Client.Data.TransExp<PatientYiZhuRec, PatientYiZhuRec>.Trans(yiZhuRow);

            // The fare list is replaced with an empty collection, so the new row's fee items come
            // only from the copy loop below.
            retRow.YzFareDatas = new ObservableCollection<ZyYzCostRecExt>();
            retRow.IsUpdate = false;
            retRow.YzNo = yzNo;

            retRow.Virtue = YiZhuType;
            //临时赋值给新增记录添加送检时间
            retRow.SendDate = kdDate;
            retRow.OperatorName = his.UserName;
            retRow.OperatorId = his.UserId;
            retRow.SendDoctorId = his.DoctorId;
            retRow.SendDoctorName = his.UserName;
            retRow.SendDeptId = his.DepartmentIdInt;
            retRow.IsSelected = false;
            retRow.IsHz = ConsultTypePatient;


            YiZhuEditDatas.Add(retRow);

            var yzTypeCode = yiZhuRow.YzTypeCode;
            // Walks backwards because RemoveAt runs inside the loop, and removing from the end
            // keeps the indexes still to be visited valid. This changes yiZhuRow's own
            // YzFareDatas.
            for (var i = items.Count - 1; i >= 0; i--)
            {
                var item = items[i];
                //长嘱费用是从物品获取，在物品为空的情况下，存在分方不成功的问题，只需要过滤物品为空的危急值即可
                if (string.IsNullOrEmpty(item.ItemCode))
                    continue;

                // The first open order type whose TransTypeCode equals the item's TransType
                // supplies the price, unit and category.
                dynamic transType = OpenYiZhuDatas.FirstOrDefault(
                    it => it.Value("TransTypeCode") == item.TransType);
                if (transType == null)
                {
                    if ("检查".Equals(yzTypeCode))
                    {
                        WdWinUtils.Alert($"项目【{item.ItemName}】未初始化交易类别不允许使用此项目！", "开嘱提示");
                    }
                    else
                    {
                        WdWinUtils.Alert($"费用【{item.ItemName}】未初始化交易类别不允许使用此项目！", "开嘱提示");
                    }

                    // An item with no matching type is dropped after the alert, so it never
                    // reaches the new order.
                    items.RemoveAt(i);
                    continue;
                }

                // If a parse or conversion throws, the fields set before it stay, and the item is
                // still kept and copied.
                try
                {
                    item.Farely = "2";
                    item.Price = decimal.Parse(transType.UseUnitPrice.ToString());
                    item.RetailPrice = item.Price;
                    item.UnitId = long.Parse(transType.UnitId);
                    item.UnitName = transType.UnitName;
                    item.FareTypeName = transType.TransTypeName;
                    item.CostCategoryId = transType.CostCategoryId;
                    item.Spec = transType.Spec;
                    item.Jx = transType.Jx;
                    item.DictMeterFactor = NumberUtil.GetAmount(transType.RetailPrice, 1);
                }
                catch (Exception)
                {
                }
            }

            // Only orders of the "检查" type get ItemNames and YzThing rebuilt from their items.
            var isRecipe = "检查".Equals(yzTypeCode);
            var b = new StringBuilder(100);
            foreach (var c in items)
            {
                var addItem = Renneza.Service.Client.Data.TransExp<ZyYzCostRecExt, ZyYzCostRecExt>.Trans(c);
                retRow.YzFareDatas.Add(addItem);

                addItem.IsUpdate = false;
                addItem.Virtue = YiZhuType;
                addItem.YzNo = yzNo;
                addItem.IsFareRowEdit = false;
                addItem.IsFareDbData = false;
                // All fee items share the order's YzNo, but each gets its own YzFareId.
                addItem.YzFareId = SnowflakeTool.NextId();
                if (isRecipe)
                {
                    var dosage = "";
                    var specialUsage = "";
                    if (ZyYzShowSpecialUse && !string.IsNullOrWhiteSpace(addItem.SpecialUsage))
                    {
                        specialUsage = "(" + addItem.SpecialUsage;
                    }

                    if (ZyYzShowOnceCount)
                    {
                        // With SingleNum 1 and UnitName "次", item "CT" becomes "CT/1/次;". When
                        // ZyYzShowOnceCount is off, only the name and ";" are written.
                        dosage =  $"/{addItem.SingleNum}/{addItem.UnitName}{specialUsage}";
                    }

                    b.Append(addItem.ItemName + dosage + ";");
                }
            }

            if (isRecipe)
            {
                // Drops the trailing ";", so two items give "CT/1/次;B超/1/次". With no items, the
                // text stays empty.
                if (b.Length > 0)
                    b.Length--;
                var str = b.ToString();
                retRow.ItemNames = str;
                retRow.YzThing = str;
            }

            return retRow;
        }
    }
}
