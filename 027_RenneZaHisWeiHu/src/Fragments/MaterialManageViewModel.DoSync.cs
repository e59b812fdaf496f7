/*
 * Sends one row's stock code to the URL in YbSetting.YibaoInterfaceUrl, then reloads the material
 * list.
 */
using System;
using System.Dynamic;
using System.Threading.Tasks;
using System.Windows.Controls;
using System.Windows;
using RenneZa.Common.Fragments;
using RenneZa.Controls;
using RenneZa.His.Models.Db;
using Renneza.Service.Client;
using RenneZa.His.Common;
using RenneZa.His.Models;
using RenneZa.Common;

namespace RenneZa.His.WeiHu.Fragments
{
    public partial class MaterialManageViewModel : ListViewModel<ExpandoObject>
    {
        /// <summary>
        /// rowData is dynamic, so a missing StockCode member fails only at run time.
        /// </summary>
        private async Task DoSync(dynamic rowData)
        {
            // The response is awaited but never read.
            await ServiceRequestV2.Post(DaoCollections.YbSetting.YibaoInterfaceUrl)
                .Add("code", (string)rowData.StockCode, false)
                .Add("key", "stockcode", false)
                .RequestAsync();

            // This runs only after the request finishes, and is skipped if it throws.
            LoadMaterialDatas(null);
        }
    }
}
