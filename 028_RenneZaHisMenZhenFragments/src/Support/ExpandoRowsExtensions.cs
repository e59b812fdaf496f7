using System;
using System.Collections.Generic;
using System.Dynamic;
using RenneZa.Common.Util;
using RenneZa.His.Models.Model;

namespace RenneZa.His.MenZhen.Fragments
{
    /// <summary>Runs an action on each grid row; the rows are read by field name, so each is handed on as dynamic.</summary>
    public static class ExpandoRowsExtensions
    {
        public static void ForEach(this IEnumerable<ExpandoObject> rows, Action<dynamic> action)
        {
            foreach (var row in rows)
            {
                action(row);
            }
        }

        /// <summary>
        /// A walk-in pricing row (the fields AddRowData's rows carry: ItemCode, ItemName, Specs, ItemUnits,
        /// Amount, Price, Money, SerialNumber, MedicareCode, ItemType) as a cost line of prescription yzNo;
        /// index is the line's place in the prescription. A missing field stays empty (amounts 0).
        /// </summary>
        public static MzSettCostViewModel ToMzSettCost(this ExpandoObject row, long yzNo, long index)
        {
            var fields = (IDictionary<string, object>)row;
            string Field(string name) => fields.TryGetValue(name, out var value) ? value?.ToString() : null;
            return new MzSettCostViewModel
            {
                PrescriptionCode = yzNo.ToString(),
                GroupOrder = (int)index,
                ItemCode = Field("ItemCode"),
                ItemName = Field("ItemName"),
                Specs = Field("Specs"),
                Unit = Field("ItemUnits"),
                Quantity = NumberUtil.ToDecimal(Field("Amount")),
                Num = NumberUtil.ToDecimal(Field("Amount")),
                Price = NumberUtil.ToDecimal(Field("Price")),
                Money = NumberUtil.ToDecimal(Field("Money")),
                ItemSerialNumber = Field("SerialNumber"),
                YbCode = Field("MedicareCode"),
                ItemType = Field("ItemType"),
            };
        }
    }
}
