/*
 * Fills a dynamic fee item with match fields taken from the locally cached match table, looked up
 * by item id and code type. Ten fields are cleared first. Only when IsShowCountryInfo is set does
 * the method wait for the cache to load and read the list, retrying once if it is empty.
 */
using System.Linq;
using System.Threading.Tasks;
using RenneZa.Common.Fragments;
using RenneZa.His.Common.HisCache;
using Renneza.Service.Client.Data;
using System.Collections.Generic;

namespace RenneZa.His.MenZhen.Fragments
{
    public partial class MenZhenShouFeiViewModel : ListViewModel<object>
    {
		/// <summary>
		/// Being async void, callers cannot await this, so itemObj may still be blank when the
		/// caller continues.
		/// </summary>
		private async void DoJboFeeMatch(dynamic itemObj, string itemId, int medCodeType)
        {
            // Blanking first means a disabled setting or a failed lookup leaves empty strings, not
            // the previous item's values.
            itemObj.isChkNameNoFind = "";
            itemObj.isChin = "";
            itemObj.dictLabel = "";
            itemObj.wclOrigCode = "";
            itemObj.mtchSrcPreOrigCode = "";
            itemObj.origCode = "";
            itemObj.matchExtra1 = "";
            itemObj.matchExtra2 = "";
            itemObj.matchExtra3 = "";
            itemObj.matchExtra4 = "";
            if (Common.His.his.IsShowCountryInfo)
            {
                await HisLocalCacheUtil.WaitCacheLoaded(Loading);
                List<dynamic> list_yb_match = HisLocalCacheUtil.YbMatchCacheData();
                if (list_yb_match.Count == 0)
                {
                    // The list is re-read once after 500 ms; if it is still empty, the fields stay
                    // blank.
                    await Task.Delay(500);
                    list_yb_match = HisLocalCacheUtil.YbMatchCacheData();
                }
                // The null-conditional check also covers a null list from the cache.
                if (list_yb_match?.Count > 0)
                {
                    var ybType = medCodeType;
                    // Only the first row where both itemId and ybType match is used; later
                    // duplicates are ignored.
                    var data_yb_rel = list_yb_match.FirstOrDefault(w => w.itemId == itemId && w.ybType == ybType);
                    if (data_yb_rel != null)
                    {
                        itemObj.isChkNameNoFind = DataUtil.GetItemValue(data_yb_rel, "isChkNameNoFind");
                        itemObj.isChin = DataUtil.GetItemValue(data_yb_rel, "isChin");
                        itemObj.dictLabel = DataUtil.GetItemValue(data_yb_rel, "dictLabel");
                        itemObj.wclOrigCode = DataUtil.GetItemValue(data_yb_rel, "wclOrigCode");
                        itemObj.mtchSrcPreOrigCode = DataUtil.GetItemValue(data_yb_rel, "mtchSrcPreOrigCode");
                        itemObj.origCode = DataUtil.GetItemValue(data_yb_rel, "origCode");
                        itemObj.matchExtra1 = DataUtil.GetItemValue(data_yb_rel, "matchExtra1");
                        itemObj.matchExtra2 = DataUtil.GetItemValue(data_yb_rel, "matchExtra2");
                        itemObj.matchExtra3 = DataUtil.GetItemValue(data_yb_rel, "matchExtra3");
                        itemObj.matchExtra4 = DataUtil.GetItemValue(data_yb_rel, "matchExtra4");
                    }
                }
            }
        }
    }
}
