/*
 * Turns a row picked from the item search into one or more billing rows, choosing the path by the
 * row's pdsign flag and its dbkind category. Before anything else, an existing row with ButtonType
 * 1 and DuoQiFaYaoType 8 or 13 blocks every addition. Package items and dbkind 5, 9 and 42 first
 * push a department picker onto the fragment stack, and their rows are only built and handed to
 * AddRowData when the user submits it. Categories 1, 2, 4, 41 and 12 get a fully filled row at
 * once, with stock set before it is added. Any other category adds nothing.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Windows;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.His.Common.Fragments;
using RenneZa.His.Common.HisCache;
using RenneZa.His.YiBao;

namespace RenneZa.His.MenZhen.Fragments
{
    public partial class BelvoVanShouFeiViewModelNew : ListViewModel<ExpandoObject>
    {
        #region

        /// <summary>
        /// 添加已选择行
        /// </summary>
        /// <param name="rowItem">行对象</param>
        private void AddSelectedRow(dynamic rowItem)
        {
            // The check looks at rows already in YaoPinDgDatas, not at the incoming item, so one
            // such row stops every later addition. AfterAddRowData still runs after the alert,
            // even though no row was added.
            if (YaoPinDgDatas.ToList<dynamic>().FindAll(p => p.ButtonType == 1 && (p.DuoQiFaYaoType == 8 || p.DuoQiFaYaoType == 13))?.Count > 0)
            {
                WdWinUtils.Alert(string.Format("  {0} 已发30天药，且当前医保卡能发药，当前药品需单独开方并提起预约（预约提前1-2天），情成功后再取药！", rowItem.Val), "提示");
                AfterAddRowData();
                return;
            }

            string feiLeiCode = rowItem.dbkind;
            // pdsign is compared as a string, so a flag stored as either the number 1 or the text
            // "1" takes the package path. This check comes before the dbkind checks, so it wins
            // over them.
            if ("1".Equals(rowItem.pdsign.ToString()))
            {
                // Expands the package code into its member items for the current patient type. An
                // empty or null result returns silently, with no alert and no AfterAddRowData
                // call.
                List<dynamic> daBaoDatas = HisLocalCacheUtil.GroupPackageDatas(rowItem.itemCode, BingRenTypeItem.Key);
                if ((daBaoDatas?.Count ?? 0) == 0)
                {
                    return;
                }

                string title = "请选择接诊科室：";
                string msg = string.Format("请为 {0} 选择接诊科室：", rowItem.Val);

                // Preselects the department whose Code equals the configured "Dept" value. If none
                // matches, the picker opens with no department selected.
                var defItem = JieDanKeShiDatas.FirstOrDefault(p => p.Code == RenneZa.His.Common.Util.HisConfiguration.GetConfig("Dept", ""));

                ComboBoxPanelFragment comboBox = new ComboBoxPanelFragment(title, msg)
                {
                    DisplayPath = "Val",
                    SelectedItem = defItem,
                    Items = JieDanKeShiDatas,
                    IsSubmitFocus = true,
                    ActionSubmited = (m) =>
                    {
                        // Runs only when the picker is submitted. Every package member gets the
                        // same chosen department Code and is added one by one, in the order
                        // GroupPackageDatas returned them.
                        foreach (var item in daBaoDatas)
                        {
                            item.OrderDeptCode = ((dynamic)m).Code;
                            AddRowData(item);
                        }
                    }
                };

                // The method returns as soon as the picker is shown. Rows are added later, in the
                // submit callback, and cancelling the picker adds none.
                Fragment.FragmentStackPush(new FragmentHolder(comboBox));
                return;
            }

            // These categories skip the department picker, and the row takes its department from
            // the item's own deptCode.
            if ("1".Equals(feiLeiCode) || "2".Equals(feiLeiCode) || "4".Equals(feiLeiCode) || "41".Equals(feiLeiCode) || "12".Equals(feiLeiCode))
            {
                dynamic param = new ExpandoObject();

                param.dbkind = rowItem.dbkind;
                param.CommonName = rowItem.commonName;
                param.itemCode = rowItem.itemCode;
                param.IsTransfer = false;
                param.TaLiangCode = rowItem.taliangCode.ToString();
                param.CanEdit = "0";
                param.ItemCode = rowItem.itemCode;
                param.ItemName = rowItem.Val;
                param.MedicareCode = rowItem.medicareCode;
                param.YbItemCode = rowItem.medicareCode;
                param.Specs = rowItem.specs;
                param.Amount = 1;
                param.Price = rowItem.prices;
                param.Prices = rowItem.prices;
                param.UnitPrice = rowItem.prices;
                // Money is worked out from the item price and an amount of "1", matching Amount =
                // 1 above.
                param.Money = NumberUtil.GetTotalAmount(rowItem.prices?.ToString(), "1");
                param.ItemUnits = rowItem.itemUnits;
                param.ItemType = rowItem.itemType.ToString();
                param.Speciescode = rowItem.speciescode.ToString();
                param.MedicareGuidelines = rowItem.medicareGuidelines?.ToString() ?? "";
                param.Precautions = rowItem.precautions?.ToString() ?? "";
                param.Remark = rowItem.remark?.ToString() ?? "";
                param.DrugCompany = rowItem.drugCompany;
                param.ButtonType = 0;
                param.ItemStatus = 0;
                param.Doctor = Common.His.his.HospitalCode + Common.His.his.UserAccount;
                param.DoseOnce = "";
                param.DosageUnits = "";
                param.Frequency = "";
                param.Usage = "";
                // Only dbkind "4" gets CanChange "1" and an empty InputText. Every other category
                // in this branch gets CanChange "0" and no InputText member at all.
                if ("4".Equals(rowItem.dbkind))
                {
                    param.CanInput = "1";
                    param.InputText = "";
                    param.CanChange = "1";
                }
                else
                {
                    param.CanInput = "1";
                    param.CanChange = "0";
                }
                param.Storey = rowItem.storey;
                param.StoreyName = rowItem.storey;
                param.SonDosage = rowItem.sonDosage;
                param.Lmts = rowItem.lmts;
                param.Tagg = rowItem.tagg.ToString();
                param.PackageUnits = rowItem.packageUnits;
                param.MedicamtUnits = rowItem.medicamtUnits.ToString();
                param.FrequencyCode = "";
                param.UsageCode = "";
                param.OrderDeptCode = rowItem.deptCode;
                param.IsAutoPd = true;
                // Each new row takes a fresh serial number from GetItemSerialNumber.
                param.SerialNumber = GetItemSerialNumber();
                param.typeID = rowItem.typeID.ToString();
                param.medicareCode = rowItem.medicareCode.ToString();
                param.TaLiangId = rowItem.taliangCode;
                // Stock is looked up by itemCode and written onto the row before AddRowData, so
                // the row already carries it when it is added.
                SetItemStock(param, param.itemCode);
                AddRowData(param);
                return;
            }

            // Unlike the package path, only a single row is built, and it carries far fewer fields
            // than the direct path above.
            if ("5".Equals(feiLeiCode) || "9".Equals(feiLeiCode) || "42".Equals(feiLeiCode))
            {
                string title = "请选择接诊科室：";
                string msg = string.Format("请为 {0} 选择接诊科室：", rowItem.Val);

                var defItem = JieDanKeShiDatas.FirstOrDefault(p => p.Code == RenneZa.His.Common.Util.HisConfiguration.GetConfig("Dept", ""));

                ComboBoxPanelFragment comboBox = new ComboBoxPanelFragment(title, msg)
                {
                    DisplayPath = "Val",
                    SelectedItem = defItem,
                    Items = JieDanKeShiDatas,
                    IsSubmitFocus = true,
                    ActionSubmited = (m) =>
                    {
                        // The row is created inside the callback, so nothing is built or added
                        // unless the picker is submitted.
                        dynamic param = new ExpandoObject();

                        param.ItemCode = rowItem.itemCode;
                        param.TaLiangCode = rowItem.taliangCode;

                        param.MedicareCode = rowItem.medicareCode;
                        param.MedicareName = rowItem.medicareName;

                        param.Amount = 1;
                        param.ButtonType = 0;
                        // The grid, the total, the amount change, the delete and the save read the item's
                        // name, price and money, as the rows above carry them.
                        param.ItemName = rowItem.Val;
                        param.Price = rowItem.prices;
                        param.Money = NumberUtil.GetTotalAmount(rowItem.prices?.ToString(), "1");

                        // The department comes only from the picker's submitted item, never from
                        // the item's own deptCode.
                        param.OrderDeptCode = ((dynamic)m).Code;

                        AddRowData(param);
                    }
                };

                Fragment.FragmentStackPush(new FragmentHolder(comboBox));
            }
        }

        #endregion
    }
}
