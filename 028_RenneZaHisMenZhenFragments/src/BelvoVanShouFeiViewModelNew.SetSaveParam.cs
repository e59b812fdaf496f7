/*
 * Fills the yb match fields on an item object before it is saved. It first blanks them, then waits
 * for the local cache to load, then copies them from the first cached match record whose ybHisId
 * equals the item id and whose ybType equals the selected BingRenTypeItem id.
 */
using System;
using System.Dynamic;
using System.Threading.Tasks;
using RenneZa.Common.Fragments;
using System.Linq;
using RenneZa.His.Common.HisCache;
using Renneza.Service.Client.Data;

namespace RenneZa.His.MenZhen.Fragments;

public partial class BelvoVanShouFeiViewModelNew : ListViewModel<ExpandoObject>
{
    public async void SetSaveParam(dynamic itemObj, int itemId)
    {
        // The fields are blanked before the first await, so a caller reading them before matching
        // finishes sees empty strings.
        itemObj.ybHisId = "";
        itemObj.ybType = "";
        itemObj.ybXzType = "";
        itemObj.tzflag = "";
        itemObj.tzflag2 = "";
        itemObj.ybExt1 = "";
        itemObj.ybExt2 = "";
        itemObj.ybExt3 = "";
        itemObj.ybExt4 = "";
        itemObj.ybExt5 = "";
        itemObj.ybExt6 = "";

        await HisLocalCacheUtil.WaitCacheLoaded(Loading); //加载本地缓存完成后再匹配

        var ybMatchCacheData = HisLocalCacheUtil.YbMatchCacheData();
        if (ybMatchCacheData.Count == 0)
        {
            // The cache can still be empty after loading, so this retries once after 500 ms; if it
            // is still empty, the fields stay blank.
            await Task.Delay(500);
            ybMatchCacheData = HisLocalCacheUtil.YbMatchCacheData();
        }

        if (ybMatchCacheData?.Count > 0)
        {
            string ybType = BingRenTypeItem.id;
            dynamic item = ybMatchCacheData.FirstOrDefault(c =>
            {
                // Both sides are compared as strings, so itemId 12 matches a cached "12".
                return Convert.ToString(DataUtil.GetItemValue(c, "ybHisId")) == itemId.ToString() &&
                       Convert.ToString(DataUtil.GetItemValue(c, "ybType")) == ybType;
            });
            if (item != null)
            {
                itemObj.ybHisId = DataUtil.GetItemValue(item, "ybHisId");
                itemObj.ybType = DataUtil.GetItemValue(item, "ybType");
                itemObj.ybXzType = DataUtil.GetItemValue(item, "ybXzType");
                itemObj.tzflag = DataUtil.GetItemValue(item, "tzflag");
                itemObj.tzflag2 = DataUtil.GetItemValue(item, "tzflag2");
                itemObj.ybExt1 = DataUtil.GetItemValue(item, "ybExt1");
                itemObj.ybExt2 = DataUtil.GetItemValue(item, "ybExt2");
                itemObj.ybExt3 = DataUtil.GetItemValue(item, "ybExt3");
                itemObj.ybExt4 = DataUtil.GetItemValue(item, "ybExt4");
                itemObj.ybExt5 = DataUtil.GetItemValue(item, "ybExt5");
                // ybExt6 is filled from the record's ybExtValue key.
                itemObj.ybExt6 = DataUtil.GetItemValue(item, "ybExtValue");
            }
        }
    }
}
