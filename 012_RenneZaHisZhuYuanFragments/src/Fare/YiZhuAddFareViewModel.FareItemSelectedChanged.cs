/*
 * Fills the selected fee row from a chosen catalogue row, and rejects the choice if it would
 * duplicate another row. FareItemSelectedChanged branches on rowData.存量 to set ItemType, Sign and
 * the stock id. It checks FareInfoDatas for the same stock id at another index. It then copies
 * name, spec, unit, quantity and price, settles the audit department and recomputes the amount
 * through CalcPayMoney. It relies on FareInfoRow already being an element of FareInfoDatas.
 */
using System;
using System.Dynamic;
using System.Linq;
using System.Windows;
using Newtonsoft.Json;
using RenneZa.Common;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.Api.V2;
using RenneZa.ThirdParty.Api;
using RenneZa.His.Models.Db;
using RenneZa.His.Models.View;
using RenneZa.Lis.Udp;
using RenneZa.Service.Client;
using RenneZa.Lis.Agreement;
using RenneZa.His.YaoFang.Service;

namespace RenneZa.His.ZhuYuan.Fragments.Fare
{
    public partial class YiZhuAddFareViewModel : ListViewModel<ExpandoObject>
    {
        /// <summary>
        /// Returns true only when FareInfoRow was filled and priced; on false the caller is
        /// expected to drop the selection. count becomes the row's Quantity.
        /// </summary>
        private bool FareItemSelectedChanged(dynamic rowData, int count = 1)
        {
            if (this.FareInfoRow is null || rowData == null)
            {
                return false;
            }
            // Position of the row being edited, so that a match found on this same row, such as
            // reselecting its current item, is not treated as a duplicate.
            int indexRowdat = this.FareInfoDatas.IndexOf(this.FareInfoRow);
            // Each 存量 code picks a different ItemType, Sign and stock id source. A code matching
            // none of the branches goes straight to the shared copy below with no duplicate check.
            if ("10".Equals(rowData.存量))
            {
                this.FareInfoRow.ItemType = "66";
                this.FareInfoRow.Sign = 0;
                this.FareInfoRow.DrugStockId = (string)rowData.药品编码.ToString();
                this.FareInfoRow.DosageForm = (string)rowData.剂型;
                // FirstOrDefault returns the earliest match, so only that match's position is
                // compared with indexRowdat.
                var find = this.FareInfoDatas.FirstOrDefault(x => x.DrugStockId == (string)rowData.药品编码.ToString());
                if (find is not null)
                {
                    if (this.FareInfoDatas.IndexOf(find) != indexRowdat)
                    {
                        Messager?.Warning(string.Format("费用列表中已存在药品编码为: {0} 的药品,请不要重复添加", rowData.项目名称));
                        return false;
                    }
                }
            }
            else
            {
                if ("20".Equals(rowData.存量))
                {
                    this.FareInfoRow.ItemType = "0";
                    this.FareInfoRow.Sign = 1;
                    // In this branch the stock id comes from 项目编码 rather than 药品编码, and no dosage
                    // form is set.
                    this.FareInfoRow.DrugStockId = (string)rowData.项目编码;
                    var find = this.FareInfoDatas.FirstOrDefault(x => x.DrugStockId == (string)rowData.项目编码);
                    if (find is not null)
                    {
                        if (this.FareInfoDatas.IndexOf(find) != indexRowdat)
                        {
                            Messager?.Warning(string.Format("费用列表中已存在药品编码为: {0} 的药品,请不要重复添加", rowData.项目名称));
                            return false;
                        }
                    }
                }
                else if ("30".Equals(rowData.存量) || "40".Equals(rowData.存量) || "50".Equals(rowData.存量))
                {
                    // When IsCheckYpInfo is on, a drug found in YaoPinDatas with 基药 equal to 0 or
                    // an empty 医保编码 is rejected with an alert. A drug not found there passes.
                    if (IsCheckYpInfo)
                    {
                        dynamic his = this.YaoPinDatas.FirstOrDefault((dynamic x) => rowData.药品编码 == x.药品编码);
                        if (his != null)
                        {
                            int baseDrug = (int)his.基药;
                            var insuranceCode = Convert.ToString(his.医保编码);
                            if (baseDrug == 0 || string.IsNullOrEmpty(insuranceCode))
                            {
                                WdMessageBox.Alert(string.Format("{0}此药品为基药，请不要在自费中操作", rowData.项目名称), "操作提醒");
                                return false;
                            }
                        }
                    }
                    this.FareInfoRow.ItemType = "218";
                    this.FareInfoRow.Sign = 0;
                    this.FareInfoRow.DrugStockId = (string)rowData.药品编码.ToString();
                    this.FareInfoRow.DosageForm = (string)rowData.剂型;
                    // Matches on either code, because rows added by the "20" branch store 项目编码 as
                    // their stock id.
                    var find = this.FareInfoDatas.FirstOrDefault(x => x.DrugStockId == (string)rowData.药品编码.ToString() || x.DrugStockId == (string)rowData.项目编码);
                    if (find is not null)
                    {
                        if (this.FareInfoDatas.IndexOf(find) != indexRowdat)
                        {
                            Messager?.Warning(string.Format("费用列表中已存在药品编码为: {0} 的药品,请不要重复添加", rowData.项目名称));
                            return false;
                        }
                    }
                }
            }
            this.FareInfoRow.CostCategoryId = (string)rowData.费用种类.ToString();
            this.FareInfoRow.ItemCode = (string)rowData.项目编码;
            this.FareInfoRow.ItemName = (string)rowData.项目名称;
            this.FareInfoRow.Specs = (string)rowData.规格;
            this.FareInfoRow.Unit = (string)rowData.单位;
            this.FareInfoRow.UnitName = (string)rowData.包装;
            this.FareInfoRow.Quantity = count;
            // Rounds the price to four decimals through formatting, e.g. 12.34567 becomes
            // "12.3457" and then 12.3457. ExecUnitPrice starts equal to it.
            this.FareInfoRow.Price = (decimal?)decimal.Parse(rowData.医保零售价.ToString("0.0000"));
            this.FareInfoRow.ExecUnitPrice = this.FareInfoRow.Price;
            try
            {
                // A missing department code parses "66". A non-numeric one throws, the exception
                // is swallowed, and the row keeps its previous AuditDeptId.
                this.FareInfoRow.AuditDeptId = (long?)long.Parse(rowData.药品科室编码?.ToString() ?? "66");
            }
            catch (System.Exception)
            {
            }
            // Null or 0 falls back to the current department id.
            if (this.FareInfoRow.AuditDeptId is null or 0)
            {
                this.FareInfoRow.AuditDeptId = His.Common.His.his.DepartmentIdInt;
            }
            // The amount is recomputed only after quantity and price are final.
            this.CalcPayMoney(this.FareInfoRow);
            return true;
        }

    }
}
