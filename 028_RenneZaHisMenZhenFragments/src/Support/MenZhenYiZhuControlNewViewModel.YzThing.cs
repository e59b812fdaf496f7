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
        /// outpatient orderable items of the local cache) becomes the selected order's item, with the row's fee type,
        /// and its fee row is built from the row by GetSelYzDataToCostRec (category, fee type, units, pharmacy) and goes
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
            rec.FareType = NumberUtil.ToInt(Field("FareType"));
            var cost = GetSelYzDataToCostRec(rec.FareType, rec, thing, rec.TotalNum > 0 ? rec.TotalNum : 1);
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
