/*
 * Expands a package row into one line per component in the drug list YaoPinDgDatas. Each new line
 * takes its prescription links and Id from the package row, its catalog, price, unit and insurance
 * data from the component, and its drug store from deptInfo. The line is marked as a package
 * component, then added to the list. Totals are recalculated and AfterAddRowData runs once, after
 * the loop ends.
 */
using System.Collections.Generic;
using System.Text;
using System.Windows;
using RenneZa.Calling.Core;
using RenneZa.Common;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.Controls;
using RenneZa.His.Common;
using RenneZa.His.Models;
using RenneZa.His.YiBao;
using RenneZa.Emr.View;
using System.Dynamic;
using Renneza.Service.Client.Data;
using System.Data.OleDb;
using RenneZa.Common.Config;
using Renneza.Service.Client;
using RenneZa.His.Common.Util;
using System.Data;



namespace RenneZa.His.MenZhen.Fragments
{
    /// <summary>
    /// 划价收费
    /// </summary>
    public partial class BelvoVanShouFeiViewModelNew : ListViewModel<ExpandoObject>
    {
        /// <summary>
        /// 将打包项目的明细逐条添加到药品列表
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void AddDaBaoDatas(dynamic rowItem, List<object> daBaoDatas, dynamic deptInfo)
        {
            // A null list counts as empty, so no rows are added, but the totals and the after-add
            // step below still run.
            foreach (dynamic daBaoData in daBaoDatas ?? new List<object>())
            {
                dynamic item = new ExpandoObject();
                item.PrescriptionId = rowItem.PrescriptionId;
                item.PrescriptionDetailId = rowItem.DetailId;
                // Every component line gets the package row's Id, so lines from one package share
                // an Id and differ by SerialNumber.
                item.Id = rowItem.Id;
                item.IsChecked = false;
                item.ItemType = "";
                item.ChargeFlag = "";
                item.MedicalCatalogId = daBaoData.CatalogId;
                item.MedicalCatalogName = daBaoData.Name;
                item.MedicalCatalogStandard = daBaoData.Specification;
                // The quantity is converted once and used for both Quantity and TotalMoney, so the
                // two stay consistent.
                var quantity = NumberUtil.ToDecimal(daBaoData.SumCount, 1);
                item.Quantity = quantity;
                item.UnitPrice = daBaoData.Price;
                item.RetailPrice = daBaoData.Price;
                item.Price = daBaoData.Price;
                item.TotalMoney = NumberUtil.GetTotalAmount(daBaoData.Price?.ToString(), quantity.ToString());
                item.Remark = "";
                item.Unit = daBaoData.UnitName.ToString();
                item.ChargeTypeName = DataUtil.GetItemValue(daBaoData, "");
                item.InsuranceCode = daBaoData.InsuranceCode?.ToString() ?? "";
                item.InsuranceLevel = daBaoData.InsuranceLevel?.ToString() ?? "";
                item.Manufacturer = daBaoData.Manufacturer?.ToString() ?? "";
                item.BatchNo = "";
                item.Discount = 0;
                item.FreeQuantity = 0;
                // Hospital code and user account are joined with no separator.
                item.OperatorCode = RenneZa.His.Common.His.his.HospitalCode + RenneZa.His.Common.His.his.UserAccount;
                item.DoctorId = "";
                item.DoctorName = "";
                item.DeptId = "";
                item.DeptName = "";
                item.Status = "";
                item.IsFree = false;
                item.Usage = "";
                item.Frequency = "";
                item.Dosage = "";
                item.Days = "";
                // The store's Id fills both DrugStoreId and DrugStoreCode.
                item.DrugStoreId = deptInfo.Id.ToString();
                item.DrugStoreName = deptInfo.Name;
                item.DrugStoreCode = deptInfo.Id.ToString();
                item.ParentName = rowItem.Name;
                item.ParentId = rowItem.Id;
                // GroupIndex -1 together with IsDaBao and ParentId marks the line as a package
                // component, not an ordinary prescribed row.
                item.GroupIndex = -1;
                item.IsDaBao = true;
                // GetItemSerialNumber is called once per component, so each line gets its own
                // serial number.
                item.SerialNumber = GetItemSerialNumber();
                item.ReturnQuantity = 0;
                // The item's insurance extras are set from the package row's Id, not a component's own key.
                SetYbParam(item, item.Id);
                YaoPinDgDatas.Add(item);
            }
            // Totals are recomputed once for the whole batch, not after each added line.
            CalcTotalMoeny();
            AfterAddRowData();
        }
    }
}
