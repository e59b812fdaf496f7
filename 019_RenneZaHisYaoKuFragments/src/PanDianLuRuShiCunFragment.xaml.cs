/*
 * Modal dialog for entering the counted stock of one drug stock row during an inventory check. The
 * constructor fills the view model from a dynamic stock item, the inventory record and two lookup
 * dictionaries, and splits the recorded quantity into box and pill counts. On submit it validates,
 * joins the counts back into small units and saves a detail record holding the difference from
 * current inventory. It then invokes SuccessAction and closes, or shows the error on the model.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using RenneZa.Api.V2.His.Api;
using RenneZa.Common.Constant;
using RenneZa.Common.Extension;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.Common.Converter;
using RenneZa.His.Models.Db;

namespace RenneZa.His.YaoKu.Fragments
{
    /// <summary>
    /// 盘点录入实存的碎片
    /// </summary>
    public partial class PanDianLuRuShiCunFragment : FragmentModal
    {
        /// <summary>
        /// 成功回调
        /// </summary>
        public Action<bool> SuccessAction { get; set; }

        public PanDianLuRuShiCunFragment(dynamic item, YkInventoryRec model, Dictionary<object, object> placies,
            Dictionary<object, object> units)
        {
            InitializeComponent();
            InitializeData(item, model, placies, units);
        }

        /// <summary>
        /// 初始化数据
        /// </summary>
        /// <param name="item"></param>
        /// <param name="model"></param>
        private void InitializeData(dynamic item, YkInventoryRec model, Dictionary<object, object> placies,
            Dictionary<object, object> units)
        {
            Model.Item = item;
            Model.Model = model;
            // Unit names are looked up by unit code; with no match, FirstOrDefault yields a
            // default pair, so the name becomes null.
            var unitBox = units.ToList().FirstOrDefault(u => string.Equals(u.Key, item.BigProperty)).Value as string;
            var unitPill = units.ToList().FirstOrDefault(u => string.Equals(u.Key, item.SmallProperty)).Value as string;
            // The place lookup runs in reverse: it finds the key whose value equals the record's
            // HeBingBatchNo.
            var place = placies.ToList().FirstOrDefault(p => Equals(p.Value, model.HeBingBatchNo)).Key as string;
            item.InventoryShow = new UnitShowConverter {Units = units}.Convert(new object[]
            {
                item.Inventory, item.BigProperty, item.SmallProperty,
                item.SpecificationX
            }, null, null, null);
            item.SpecificationY = new UnitShipConverter {Units = units, HasNoSip = "", StringFormat = "{0}x1{1}x{2}"}.Convert(new object[]
            {
                item.BigProperty, item.SpecificationX,
                item.SmallProperty
            }, null, null, null);
            Model.Place = place;
            Model.UnitBox = unitBox;
            Model.UnitPill = unitPill;
            Model.Name = item.DrugName;
            Model.Remark = item.Remark;
            Model.Number = $"{item.InventoryShow}({item.SpecificationY})";
            // Qty's text must be an integer once ".00" is removed, e.g. "25.00" gives 25; any
            // other decimal makes int.Parse throw.
            var qty = int.Parse($"{item.Qty.ToString().Replace(".00", "")}");
            // When the big and small units are the same, there is no sub-unit, so the whole
            // quantity counts as boxes.
            if (item.BigProperty == item.SmallProperty)
            {
                Model.NumPill = 0;
                Model.IsUseSubUnit = false;
                Model.NumBox = qty;
            }
            else
            {
                // SpecificationX is small units per box: qty 25 with SpecificationX 10 gives
                // NumBox 2 and NumPill 5.
                Model.NumBox = (int)Math.Floor((double) qty / int.Parse($"{item.SpecificationX}"));
                Model.NumPill = qty % int.Parse($"{item.SpecificationX}");
            }
        }

        /// <summary>
        /// 重写提交
        /// </summary>
        /// <param name="obj"></param>
        protected override async void OnCommandSubmit(object obj)
        {
            if (Model.ValidateWithMessage())
            {
                try
                {
                    var item = Model.Item;
                    // This reverses the split: 2 boxes × 10 + 5 pills = 25 small units, and the
                    // factor is 1 when there is no sub-unit.
                    var value = (item.BigProperty == item.SmallProperty ? 1 : int.Parse($"{item.SpecificationX}")) * Model.NumBox + Model.NumPill;
                    // YingKuiQuantity is the counted total minus current Inventory, e.g. 25
                    // counted against 30 held gives -5.
                    var cell = new YkInventoryDetail
                    {
                        ProduceBatchNo = Model.Item.ProduceBatchNo,
                        DrugCode = Model.Item.DrugCode,
                        DrugStockId = Model.Item.Id,
                        StoreId = Model.Model.HeBingBatchNo?.ToString(),
                        InventoryId = Model.Model.Id,
                        Remark = Model.Remark,
                        HospitalCode = His.Common.His.his.HospitalCode,
                        YingKuiQuantity = (value - int.Parse($"{Model.Item.Inventory}"))
                    };
                    await YkInventoryDetailApi.Save(cell);
                    // The callback and Close run only after the save succeeds; an exception skips
                    // both and keeps the dialog open.
                    SuccessAction?.Invoke(true);
                    Close();
                }
                catch (Exception e)
                {
                    Model.Message = e.GetMessage();
                    Model.MessageLevel = IconType.Error;
                }
            }
        }
    }
}
