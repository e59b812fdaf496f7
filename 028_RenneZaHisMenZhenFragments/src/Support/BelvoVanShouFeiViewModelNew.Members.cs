using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using RenneZa.Common.Fragments;
using RenneZa.His.Common.HisCache;

namespace RenneZa.His.MenZhen.Fragments
{
    /// <summary>
    /// Members of the walk-in pricing page that its pieces call and no piece holds.
    /// </summary>
    public partial class BelvoVanShouFeiViewModelNew : ListViewModel<ExpandoObject>
    {
        /// <summary>Backing field of ClearDataAction.</summary>
        private System.Action dqh;

        /// <summary>
        /// Adds a priced row to the grid, then refreshes the total and clears the entry box, as
        /// AddDaBaoDatas does for package rows.
        /// </summary>
        private void AddRowData(dynamic row)
        {
            YaoPinDgDatas.Add((ExpandoObject)row);
            CalcTotalMoeny();
            AfterAddRowData();
        }

        /// <summary>
        /// Numbers the grid's rows again from the first, each with a new serial number.
        /// </summary>
        private void resetSerialNumber()
        {
            serialNumberIndex = 0;
            foreach (dynamic row in YaoPinDgDatas)
            {
                row.SerialNumber = GetItemSerialNumber();
            }
        }

        /// <summary>
        /// Puts the item's outpatient stock row (the stock cache's row whose key_id is the item
        /// code) on the row as Stock; null when the item has no stock.
        /// </summary>
        private void SetItemStock(dynamic row, object itemCode)
        {
            string code = itemCode?.ToString();
            ((IDictionary<string, object>)row)["Stock"] = HisLocalCacheUtil.KuCunCacheData(true)
                .FirstOrDefault(k => k is IDictionary<string, object> d && d.TryGetValue("key_id", out var id) && id?.ToString() == code);
        }
    }
}
