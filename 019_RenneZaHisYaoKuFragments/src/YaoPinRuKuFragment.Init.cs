/*
 * Loads one stock-in record from the API by the current hospital code and a document id, then
 * copies its header fields, trace-code data and item rows onto Model for display. If the record
 * carries a trace-code stock-in flag of 1, a warning is shown when the declared trace count
 * disagrees with the number of distinct codes returned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using RenneZa.Api.V2.His.Api;
using RenneZa.Common;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Controls;
using RenneZa.His.Common;
using RenneZa.His.Common.HisCache;
using RenneZa.His.YaoKu.Constant;

namespace RenneZa.His.YaoKu.Fragments
{
    /// <summary>
    /// YaoPinRuKuFragment.xaml 的交互逻辑
    /// </summary>
    public partial class YaoPinRuKuFragment : RenneZa.Common.Fragments.FragmentList
    {
        public async Task Init(string documentId) {
            dynamic result = await YkInStockRecApi.GetModel(RenneZa.His.Common.His.his.HospitalCode, documentId);
            var model = result.Model;

            // When the API returns no model, Model is left untouched.
            if (model != null)
            {
                int yaozhiRuku = (int)model.SoldevexRuKu;
                int yaozhiShuliang = (int)model.SoldevexTraceCount;
                List<object> yaozhiList = result.SoldevexTraceCodes;
                // Each trace code must be a string, or Cast throws when ToList enumerates it.
                var yaozhiShuju = yaozhiList.Cast<string>().ToList();

                if (yaozhiRuku == 1) {
                    if (Model.Mode == ViewMode.View) {
                        Model.IsSoldevexRecord = true;
                    }

                    // Duplicates are ignored, so a count of 3 with codes ["a","a","b"] gives 2
                    // distinct codes and triggers the warning.
                    if (yaozhiShuliang != yaozhiShuju.Distinct().Count())
                    {
                        WdMessageBox.Alert(Messager, "药品与入库单中的药品不一致，请进行校准", IconType.Warning, "确定");
                    }
                }

                Model.SoldevexRuKu = yaozhiRuku;
                Model.SoldevexTraceCount = yaozhiShuliang;
                Model.SoldevexTraceCodes = yaozhiShuju;

                string author = model.author ?? "";
                // The lookup uses the full account, before the hospital code is stripped below.
                var user = LocalCachedQuery<CachedUser>.New().Query().Find(p => p.UserAcct == author);

                Model.Remark = model.Remark;

                Model.DocumentNumber = model.DocumentNumber;
                Model.InvoiceNumber = model.InvoiceNumber;
                Model.GoodsNumber = model.GoodsNumber;

                Model.Manufacturer = model.Manufacturer;
                Model.TotalCost = (decimal)model.TotalCost;
                Model.TotalRetail = (decimal)model.TotalRetail;

                Model.CreateDate = model.CreateDate;
                // Every occurrence of the hospital code is removed, so "H01zhang" with code "H01"
                // becomes "zhang".
                Model.Author = author.Replace(RenneZa.His.Common.His.his.HospitalCode, "");
                // Falls back to the stripped account when no cached user matches.
                Model.AuthorName = user?.Name ?? Model.Author;

                // FindIndex yields -1 when no entry's key equals the record's value.
                Model.WayIndex = Model.Waies.ToList().FindIndex(p => p.Key.Equals(model.Way));
                Model.PlaceIndex = Model.Places.ToList().FindIndex(p => p.Key.Equals(model.Place));

                List<object> list = (List<object>)result.Items;

                Model.Items = new System.Collections.ObjectModel.ObservableCollection<object>(
                    list.Select(p => {
                        var item = p;

                        return item;
                    }));
            }
        }
    }
}
