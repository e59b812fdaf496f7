using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Threading.Tasks;
using RenneZa.Common.Fragments;
using RenneZa.His.Common.HisCache;
using RenneZa.His.Models.Db;
using Renneza.Service.Client;

namespace RenneZa.His.WeiHu.Fragments
{
    // Members the package page's pieces call and no piece holds, written from their callers.
    public partial class PortfolioItemsManageViewModel : ListViewModel<ExpandoObject>
    {
        private void WaitingShow(string message)
        {
            Loading?.Show(message);
        }

        private void WaitingHide()
        {
            Loading?.Hide();
        }

        /// <summary>
        /// Key of this page's cached lists: "0" before the name, as the sync's removal of "0套餐"
        /// shows.
        /// </summary>
        private static string GetCacheKey(string name)
        {
            return "0" + name;
        }

        /// <summary>
        /// 套餐: the packages whose name holds the text (all for an empty text), kept in the cache
        /// under "0套餐" until a sync drops it.
        /// </summary>
        private async Task<List<GyDictZtInfo>> SearchItemInfos(string name)
        {
            var packages = await HisLocalCacheUtil.LoadDataCacheAsync(GetCacheKey("套餐"),
                () => ServiceRequestV2.Get("GyPackageDl/PackageList").RequestList<GyDictZtInfo>());
            return (packages ?? new List<GyDictZtInfo>()).FindAll(p => string.IsNullOrEmpty(name) || (p.Name ?? "").Contains(name));
        }

        /// <summary>
        /// The name of the entry chosen in the item-name search (a hospital row) becomes the item name.
        /// </summary>
        private Task FindSelected(object item)
        {
            XiangMuName = Renneza.Service.Client.Data.DataUtil.GetItemValue(item, "HospitalName");
            return Task.CompletedTask;
        }
    }
}
