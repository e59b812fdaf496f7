/*
 * Builds request text for one cost item by appending fixed text fragments, fetched from a string
 * table by number, around the item's fields into the shared requestBuilder, one line per piece.
 */
using RenneZa.His.YiBao.Interface;

namespace RenneZa.His.YiBao.Plug.GuiZhou
{
    public sealed partial class GzWelriRenYbPlug : YBBase
    {
        private sealed partial class CostLineWriter
        {
            /// <summary>
            /// 写入一条费用明细
            /// </summary>
            internal void AppendCostLine(dynamic cost)
            {
                // Opens the item's block; the matching closing fragment is appended last, so the
                // field lines always sit between the two.
                requestBuilder.Append(StringTable.StringLookup.Lookup(265340)).AppendLine();
                // Each field line puts one property of the dynamic cost between a leading and a
                // trailing fragment; the bill number is joined with an empty string so it is
                // appended as text.
                requestBuilder.Append(StringTable.StringLookup.Lookup(425854)).Append(cost.BillNo + "").Append(StringTable.StringLookup.Lookup(425894)).AppendLine();
                requestBuilder.Append(StringTable.StringLookup.Lookup(425936)).Append(cost.HisCode).Append(StringTable.StringLookup.Lookup(425966)).AppendLine();
                requestBuilder.Append(StringTable.StringLookup.Lookup(425998)).Append(cost.CostName).Append(StringTable.StringLookup.Lookup(426032)).AppendLine();
                requestBuilder.Append(StringTable.StringLookup.Lookup(426068)).Append(cost.Number).Append(StringTable.StringLookup.Lookup(426102)).AppendLine();
                requestBuilder.Append(StringTable.StringLookup.Lookup(426138)).Append(cost.Price).Append(StringTable.StringLookup.Lookup(426176)).AppendLine();
                requestBuilder.Append(StringTable.StringLookup.Lookup(426216)).Append(cost.Amount).Append(StringTable.StringLookup.Lookup(426248)).AppendLine();
                // Closes the block; because each call appends to the end of requestBuilder, items
                // appear in the order this method is called.
                requestBuilder.Append(StringTable.StringLookup.Lookup(265622)).AppendLine();
            }
        }
    }
}
