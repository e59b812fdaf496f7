/*
 * Posts the current package row's item and material bindings to the service, then adds a matching
 * local row to BindMaterialDatas and shows a success message.
 */
using System;
using System.Dynamic;
using System.Threading.Tasks;
using RenneZa.Common;
using RenneZa.Common.Fragments;
using RenneZa.His.Models;
using Renneza.Service.Client;

namespace RenneZa.His.WeiHu.Fragments
{
    public partial class PortfolioItemsManageViewModel: ListViewModel<ExpandoObject>
    {
        public async Task Save(dynamic data)
        {
            // The same key is sent as root_key and stored as Rkey on the local row.
            var key = PackageItemRow.Rkey;
            await ServiceRequestV2.Post("PackageItemCategory/bindPortfoliolItem")
                .Add("root_key", key)
                .Add("items", data.Items)
                .Add("materials", data.Materials)
                .SendAsync();
            
            // This runs only after SendAsync completes, so an exception skips the local row and
            // the message.
            dynamic row = new ExpandoObject();
            row.Materials = data.Materials;
            row.ItemValue = data.Items;
            row.Rkey = key;
            row.ItemName = data.ItemName;
            row.ItemCategoriesName = data.ItemCategoriesName;
            BindMaterialDatas.Add(row);
            // No message is shown when Messager is null.
            Messager?.Success("绑定成功");
        }
    }
}
