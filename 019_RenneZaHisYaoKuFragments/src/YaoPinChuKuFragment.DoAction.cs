using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Dynamic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Threading.Tasks;
using System.Windows;
using RenneZa.His.Common;
using RenneZa.His.Common.HisCache;
using RenneZa.His.Models;
using Microsoft.CSharp.RuntimeBinder;
using Newtonsoft.Json;
using RenneZa.Api.V2.His.Api;

namespace RenneZa.His.YaoKu.Fragments
{
    /// <summary>
    /// YaoPinChuKuFragment 的交互逻辑
    /// </summary>
    public partial class YaoPinChuKuFragment
    {
        /// <summary>
        /// Loads the stock-out record by hospital code and id; when no record comes back, the form
        /// keeps its current values.
        /// </summary>
        private async Task DoAction(string documentId)
        {
            dynamic model = await YkOutStockRecApi.GetModel(His.Common.His.his.HospitalCode, documentId);
            if (model != null)
            {
                dynamic dModel = model.YkOutStockRec;
                // Defaults to an empty string so the Replace below never runs on null.
                string createBy = dModel.CreateBy ?? "";
                var user = LocalCachedQuery<CachedUser>.New().Query()
                    ?.Find(q => q.UserAcct == dModel.CreateBy);

                Model.Remark = dModel.Remark;
                Model.TotalCost = (decimal)dModel.CostPrices;
                Model.TotalRetail = (decimal)dModel.ReatilPrices;
                Model.DocumentNumber = dModel.No;
                Model.DepartmentValue = dModel.DeptCode + "";
                Model.ManufacturerId = dModel.IsInBoundCode;
                Model.ManufacturerName = dModel.IsInBoundCode;
                Model.CreateDate = dModel.CreateDate;
                // Removes the hospital code wherever it occurs in the creator number.
                Model.Author = createBy.Replace(His.Common.His.his.HospitalCode, "");
                // Falls back to the bare number when the cache has no matching user.
                Model.AuthorName = user?.Name ?? Model.Author;
                // FindIndex gives -1 when no option matches.
                Model.WayIndex = Model.Waies.ToList().FindIndex(q => q.Value == dModel.Way);
                Model.PlaceIndex = Model.Places.ToList().FindIndex(q => q.Value == dModel.StockCode);
                Model.DepartmentIndex = Model.Departments.Keys.ToList().FindIndex(q => dModel.DeptCode + "" == q + "");

                List<object> items = model.YkOutStockMx;
                Model.Items = new ObservableCollection<object>(items.Select(item =>
                {
                    return item;
                }));

                // Once the document has items, the place can no longer be changed.
                Model.IsEnablePlace = Model.Items.Count == 0;
            }
        }

        #region 界面事件响应函数

#if false // repeat: the document loads from the constructor (InitializeData -> LoadData -> DoAction); this handler reads navigation Args that no part has, and nothing subscribes it
        private async void OnLoaded(object sender, RoutedEventArgs e)
        {
            // A missing or empty id leaves the form unloaded.
            var documentId = Args["DocumentId"]?.ToString();
            if (string.IsNullOrEmpty(documentId) == false) await DoAction(documentId);
        }
#endif

        #endregion
    }
}
