using System.Collections.Generic;
using System.Linq;
using RenneZa.Common.Util;
using RenneZa.His.MenZhen.ViewModel;
using RenneZa.His.Models.Model;

namespace RenneZa.His.MenZhen.Fragments
{
    public partial class MenZhenYiZhuControlNewViewModel
    {
        /// <summary>
        /// The catalogue pick of the order entry (OpeningYzThingCommand): the chosen row of OpenYiZhuViewDatas (the
        /// outpatient orderable items of the local cache, read by the names the package binding reads them by) becomes
        /// the selected order's item, and its fee row (one per order and item, as the package binding builds it) goes
        /// into the fee cache; then the focus moves on as after a typed item (YzThingsChange).
        /// </summary>
        internal void OnOpeningYzThingCommand(object obj)
        {
            var rec = SelectedYiZhuItem;
            var thing = obj as IDictionary<string, object>;
            if (rec == null || thing == null)
            {
                return;
            }
            object Field(string name) => thing.TryGetValue(name, out object value) ? value : null;

            rec.ItemCode = Field("ItemCode")?.ToString();
            rec.YzThing = Field("ItemName")?.ToString();
            rec.Spec = Field("Spec")?.ToString();
            rec.UnitPrice = NumberUtil.ToDecimal(Field("Price"));
            var cost = new MzYzCostRecViewModel()
            {
                Id = SnowflakeTool.NextId(),
                YzCode = rec.YzCode,
                ItemCode = rec.ItemCode,
                ItemName = rec.YzThing,
                Quantity = rec.TotalNum > 0 ? rec.TotalNum : 1,
                Price = rec.UnitPrice,
                RetailPrice = rec.UnitPrice,
                Spec = rec.Spec,
                JiXing = Field("JiXing")?.ToString(),
                Unit = Field("Unit")?.ToString(),
                MeterFactor = NumberUtil.ToDecimal(Field("MeterFactor"), 1),
                MzMeterFactor = NumberUtil.ToDecimal(Field("MzMeterFactor"), 1),
                PharmacyId = NumberUtil.ToLong(Field("PharmacyId")),
                ReceiveDeptId = NumberUtil.ToLong(Field("DeptId")),
                Source = "NotUploadHis",
                HospitalCode = RenneZa.His.Common.His.his.HospitalCode,
                IsDb = false,
                FlowNo = rec.FlowNo.ToString(),
                IsDispart = string.Equals(Field("IsDispart")?.ToString(), "1"),
            };
            cost.Money = NumberUtil.GetTotalAmount(cost.Price, cost.Quantity);
            cost.OriginalNumber = cost.Quantity;
            // One fee row per order: a new pick replaces the item the order had.
            foreach (var old in YzCostCacheList.Where(c => c.YzCode == rec.YzCode).ToList())
            {
                YzCostCacheList.Remove(old);
            }
            YzCostCacheList.Add(cost);
            ShowFareToView(rec);
            YzThingsChange();
        }
    }
}
