using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using RenneZa.His.Models.View;
using RenneZa.Common;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.His.Models.Db;
using System.Dynamic;
using System.Windows;
using RenneZa.Controls;
using Xceed.Wpf.Toolkit;

namespace RenneZa.His.ZhuYuan.Fragments.DoctorsAdvice
{
    public partial class YiZhuEditViewModel : ListViewModel<ExpandoObject>
    {
        /// <summary>
        /// 查询组套子项医嘱。
        /// </summary>
        private List<PatientYiZhuRec> QuerySubYiZhuInfo(long parentYzno)
        {
            // Returns null when YiZhuEditDatas is null, and an empty list when no row has this
            // group number. ToList copies the rows first, so changes to the returned list leave
            // the source alone.
            return YiZhuEditDatas?.ToList()?.FindAll(eit =>
            {
                return eit.FyzNo == parentYzno;
            });
        }

        /// <summary>
        /// 新增医嘱项目。
        /// </summary>
        /// <param name="obj"></param>
        private void AddFareDataRow(object obj)
        {
            try
            {
                var yzRow = YiZhuEditRow;
                // A fee row must belong to an order row, so nothing is added until one is
                // selected.
                if (yzRow == null)
                {
                    ShowErrorMsg("请先选择要编辑的医嘱录入行。", IconType.Error);
                    return;
                }
                var fareRow = new ZyYzCostRecExt();
                // IsFareRowEdit marks the row as added on this screen, which lets RemoveFareRow
                // drop it from the list without the group-item check.
                fareRow.IsFareRowEdit = true;
                // The row gets a fresh id straight away. If its order is an update, DeleteFareRow
                // can queue this id, even though the row was never saved.
                fareRow.YzFareId = SnowflakeTool.NextId();
                fareRow.IsFareQuantEdit = true;
                fareRow.IsPriceEdit = false;
               
                fareRow.ItemName = "";
                fareRow.ItemCode = "";
                fareRow.Quantity = 1;
               
                fareRow.Farely = "0";
              
                fareRow.CaiWuType = "";
                fareRow.Flag = 0;
                // The department choices come from the order row. ReceiveDeptId is copied only
                // when it is positive; otherwise the row keeps its default.
                fareRow.RecvDeptMap = yzRow.RecvDeptDict;
                var receiveDeptId = yzRow.ReceiveDeptId;
                if (receiveDeptId > 0)
                {
                    fareRow.ReceiveDeptId = receiveDeptId;
                }
                // Adding a row turns the flag off, so the next item-type change does not wipe the
                // name. ItemTypeSelectChanged clears the name only while needCleanRow is true.
                needCleanRow = false;
                // The row is added first and then selected, so the selection always points at a
                // row that is in the list.
                FareInfoDatas.Add(fareRow);
                FareInfoRow = fareRow;
            }
            catch (Exception ex)
            {
                ShowErrorMsg("新增医嘱项目失败！", IconType.Error);
            }
        }

        /// <summary>
        /// 移除费用行。
        /// </summary>
        private void RemoveNewFareRow(object obj)
        {
            RemoveFareRow(FareInfoRow);
            // After removal, the selection moves to the first remaining row, or to null when the
            // list is empty.
            FareInfoRow = (FareInfoDatas != null && FareInfoDatas.Count > 0) ? FareInfoDatas[0] : null;
        }
        /// <summary>
        /// 移除费用行。
        /// </summary>
        /// <param name="fareRow"></param>
        private void RemoveFareRow(ZyYzCostRecExt fareRow)
        {
            // A saved row's id is recorded for deletion only when the row itself leaves the list.
            if (fareRow != null)
            {
                // New rows and IsTuJingData rows are always taken out of the list. Any other row
                // is removed only when IsDelGroupItem is on and it is a group item.
                if (fareRow.IsFareRowEdit || fareRow.IsTuJingData)
                {
                    DeleteFareRow(fareRow);
                    FareInfoDatas.Remove(fareRow);
                    return;
                }
            }
            if (IsDelGroupItem && IsGroupItem(fareRow))
            {
                DeleteFareRow(fareRow);
                FareInfoDatas.Remove(fareRow);
            }
        }
        /// <summary>
        /// 删除费用行。
        /// </summary>
        /// <param name="fareRow"></param>
        private void DeleteFareRow(ZyYzCostRecExt fareRow)
        {
            try
            {
                // Nothing is queued unless the order being edited is itself an update. Within
                // that, only fee rows flagged IsUpdate go into deleteFareIds. Any exception here
                // is swallowed, so RemoveFareRow still goes on to the list removal.
                if (!YiZhuEditRow.IsUpdate)
                {
                    return;
                }
                if (fareRow.IsUpdate)
                {
                    deleteFareIds.Add(fareRow.YzFareId);
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// 费用项目类型值发生改变。
        /// </summary>
        /// <param name="obj"></param>
        private void ItemTypeSelectChanged(object obj)
        {
            var fareRow = FareInfoRow;
            if (fareRow == null)
            {
                return;
            }
            // The name is cleared at most once per time needCleanRow is set, because the flag is
            // reset below whatever happens.
            if (needCleanRow)
            { 
                    fareRow.ItemName = "";
            }
            needCleanRow = false;
        }

#if false // another version's fee picker (PopupQueryWindow, GetYzPopupQueryWindow, RenneZaMessageBox); CommandOpeningFareItem runs .23's OpeningSearchPane
        /// <summary>
        /// 打开费用名称查询。
        /// </summary>
        private async void OpeningFareName(object obj)
        {
            // The row and its type are captured when the popup opens. The callback writes into
            // this row even if FareInfoRow changes while the popup is open.
            var fareRow = FareInfoRow;
            var fareType = fareRow.ItemType;
           var feeCode="";
            object parameter = new
            {
           };
           PopupQueryWindow queryWindow = GetYzPopupQueryWindow(fareType,obj, parameter);
           queryWindow.SetCallBack((selected) => {
                var selectRow = selected;
               // A null pick returns without closing, so the popup stays open.
               if (selectRow == null)
               {
                   return;
               }
                   // The pick is cast to every lookup type, and only the cast that matches the
                   // fareType branch is read. A mismatched type yields null, so each field set
                   // through ?. becomes null.
                   var selectDict = selectRow as dynamic;
                   var inventoryRec = selected as PhIoStockDictExt;
                   var materialDict = selected as MatAgentDict;
                   var scrapData = selected as ManualScrapData;
                   var decoctionDict = selected as DecoctionOutExt;
                   var assayDict = selected as LabDiseaseAssayGroupDict;
                   var checkDict = selected as PaDiseaseCheckDict;
                   // This has the same type as assayDict, so the temp-medication-test branch reads
                   // the pick as an assay group row.
                   var tsDict = selected as LabDiseaseAssayGroupDict;
                   var ttsDict = selected as ZyTemplateData;
                   // The branches are tested in this order and the first set that contains
                   // fareType wins, so a type listed in more than one set always takes the earlier
                   // branch. Reordering the checks changes which fields a pick fills in.
                   if (MedicineRulesUtil.TempMedicationTest.Contains(fareType))
                   {
                       // Each branch sets exactly one of the source-record references and nulls
                       // the rest, so at most one of InventoryRec, MaterialDict, ScrapData,
                       // DecoctionData, AssayData, CheckData and TemplateData holds the picked
                       // record. RecipeNumber and RecipeItemNo always go back to 1.
                       fareRow.ItemCode = tsDict?.ItemId.ToString();
                       fareRow.ItemName = tsDict?.ItemName;
                       fareRow.Unit = tsDict?.ExecUnit;
                       fareRow.Farely = tsDict?.Farely;
                       fareRow.InventoryRec = null;
                       fareRow.MaterialDict = null;
                       fareRow.ScrapData = null;
                       fareRow.DecoctionData = null;
                       fareRow.AssayData =tsDict;
                       fareRow.CheckData = null;
                       fareRow.Specfmodel = tsDict?.Specfmodel;
                       fareRow.Manufacturer = null; ;
                       fareRow.ExecuteDeptCode = tsDict?.ExecuteDept;
                       fareRow.RecipeNumber = 1;
                       fareRow.RecipeItemNo = 1;
                       fareRow.CheckTiaoMa = tsDict?.CheckTiaoMa;
                       fareRow.FeeCode = tsDict?.FeeCode;
                       fareRow.TemplateData=null;
                   }
                   else if (MedicineRulesUtil.Material.Contains(fareType))
                   {
                       fareRow.ItemCode = materialDict?.DictId.ToString();
                       fareRow.ItemName = materialDict?.CommonName;
                       fareRow.Unit = materialDict?.MaterialUnit;
                       fareRow.Farely = materialDict?.MaterialPrie;
                       fareRow.InventoryRec = null;
                       fareRow.MaterialDict = materialDict;
                       fareRow.ScrapData = null;
                       fareRow.DecoctionData = null;
                       fareRow.AssayData = null;
                       fareRow.CheckData = null;
                       fareRow.Specfmodel = materialDict?.Specfmodel;
                       fareRow.Manufacturer = materialDict?.ProducerName;
                       fareRow.ExecuteDeptCode = null;
                       fareRow.RecipeNumber = 1;
                       fareRow.RecipeItemNo = 1;
                       fareRow.CheckTiaoMa = null;
                       fareRow.FeeCode = materialDict?.FeeCode;
                       fareRow.TemplateData = null;
                    } 
                   else if (MedicineRulesUtil.Decoction.Contains(fareType))
                   {
                       fareRow.ItemCode = decoctionDict?.BrandId.ToString();
                       fareRow.ItemName = decoctionDict?.BrandName;
                       fareRow.Unit = decoctionDict?.Unit;
                       fareRow.Farely = decoctionDict?.Retprice;
                       fareRow.InventoryRec = null;
                       fareRow.MaterialDict = null;
                       fareRow.ScrapData = null;
                       fareRow.DecoctionData = decoctionDict;
                       fareRow.AssayData = null;
                       fareRow.CheckData = null;
                       fareRow.Specfmodel = null;
                       fareRow.Manufacturer = null;
                       fareRow.ExecuteDeptCode = decoctionDict?.PharmacyDeptCode;
                       fareRow.RecipeNumber = 1;
                       fareRow.RecipeItemNo = 1;
                       fareRow.CheckTiaoMa = null;
                       fareRow.FeeCode = decoctionDict?.FeeCode;
                       fareRow.TemplateData = null;
                   } else if (MedicineRulesUtil.Assay.Contains(fareType))
                   {
                       fareRow.ItemCode = assayDict?.ItemId.ToString();
                       fareRow.ItemName = assayDict?.ItemName;
                       fareRow.Unit = assayDict?.ExecUnit;
                       fareRow.Farely = assayDict?.Farely;
                       fareRow.InventoryRec = null;
                       fareRow.MaterialDict = null;
                       fareRow.ScrapData = null;
                       fareRow.DecoctionData = null;
                       fareRow.AssayData = assayDict;
                       fareRow.CheckData = null;
                       fareRow.Specfmodel = assayDict?.Specfmodel;
                       fareRow.Manufacturer = null; ;
                       fareRow.ExecuteDeptCode = assayDict?.ExecuteDept;
                       fareRow.RecipeNumber = 1;
                       fareRow.RecipeItemNo = 1;
                       fareRow.CheckTiaoMa = assayDict?.CheckTiaoMa;
                       fareRow.FeeCode = assayDict?.FeeCode;
                       fareRow.TemplateData = null;
                   }
                   else if (MedicineRulesUtil.PhCMediVarietyCodes.Contains(fareType))
                   {
                       // For drug stock rows, FeeCode comes from CostCode and the price from
                       // RetPrice.
                       fareRow.ItemCode = inventoryRec?.ElementID.ToString();
                       fareRow.ItemName = inventoryRec?.CommonName;
                       fareRow.Unit = inventoryRec?.Unit;
                       fareRow.Farely = inventoryRec?.RetPrice;
                       fareRow.InventoryRec = inventoryRec;
                       fareRow.MaterialDict = null;
                       fareRow.ScrapData = null;
                       fareRow.DecoctionData = null;
                       fareRow.AssayData = null;
                       fareRow.CheckData = null;
                       fareRow.Specfmodel = inventoryRec?.Specfmodel;
                       fareRow.Manufacturer = inventoryRec?.Manufacturer;
                       fareRow.ExecuteDeptCode = inventoryRec?.PharmacyDeptCode;
                       fareRow.RecipeNumber = 1;
                       fareRow.RecipeItemNo = 1;
                       fareRow.CheckTiaoMa = null;
                       fareRow.FeeCode = inventoryRec?.CostCode;
                       fareRow.TemplateData = null;
                    }
                   else if (MedicineRulesUtil.ManualScrap.Contains(fareType))
                   {
                       fareRow.ItemCode = scrapData?.BrandId.ToString();
                       fareRow.ItemName = scrapData?.BrandName;
                       fareRow.Unit = scrapData?.Unit;
                       fareRow.Farely = scrapData?.Retprice;
                       fareRow.InventoryRec = null;
                       fareRow.MaterialDict = null;
                       fareRow.ScrapData = scrapData;
                       fareRow.DecoctionData = null;
                       fareRow.AssayData = null;
                       fareRow.CheckData = null;
                       fareRow.Specfmodel = scrapData?.Specfmodel;
                       fareRow.Manufacturer = scrapData?.Manufacturer;
                       fareRow.ExecuteDeptCode = scrapData?.PharmacyDeptCode;
                       fareRow.RecipeNumber = 1;
                       fareRow.RecipeItemNo = 1;
                       fareRow.CheckTiaoMa = null;
                       fareRow.FeeCode = scrapData?.FeeCode;
                       fareRow.TemplateData = null;
                   }
                     else if (QueryCheckVarietyCodes.Contains(fareType))
                   {
                       fareRow.ItemCode = checkDict?.ItemId.ToString();
                       fareRow.ItemName = checkDict?.ItemName;
                       fareRow.Unit = checkDict?.ExecUnit;
                       fareRow.Farely = checkDict?.Farely;
                       fareRow.InventoryRec = null;
                       fareRow.MaterialDict = null;
                       fareRow.ScrapData = null;
                       fareRow.DecoctionData = null;
                       fareRow.AssayData = null;
                       fareRow.CheckData = checkDict;
                       fareRow.Specfmodel = checkDict?.Specfmodel;
                       fareRow.Manufacturer = null; ;
                       fareRow.ExecuteDeptCode = checkDict?.ExecuteDept;
                       fareRow.RecipeNumber = 1;
                       fareRow.RecipeItemNo = 1;
                       fareRow.CheckTiaoMa = checkDict?.CheckTiaoMa;
                       fareRow.FeeCode = checkDict?.FeeCode;
                       fareRow.TemplateData = null;
                   }
                   else if (YiZhuType.Template.GetIntValue().Equals(fareType))
                   {
                       // A template carries only a code and a title. Unit, price and fee code are
                       // left null.
                       fareRow.ItemCode = ttsDict?.Bcode;
                       fareRow.ItemName = ttsDict?.Title;
                       fareRow.Unit = null;
                       fareRow.Farely = null;
                       fareRow.InventoryRec = null;
                       fareRow.MaterialDict = null;
                       fareRow.ScrapData = null;
                       fareRow.DecoctionData = null;
                       fareRow.AssayData = null;
                       fareRow.CheckData = null;
                       fareRow.Specfmodel = null;
                       fareRow.Manufacturer = null; ;
                       fareRow.ExecuteDeptCode = null;
                       fareRow.RecipeNumber = 1;
                       fareRow.RecipeItemNo = 1;
                       fareRow.CheckTiaoMa = null;
                       fareRow.FeeCode = null;
                       fareRow.TemplateData = ttsDict;
                   }
                   else
                   {
                       if (selectDict != null)
                       {
                           // fareRow is passed by ref. The closing lines below act on whatever row
                           // this call leaves in the variable.
                           SetSelectFeeItem
                        (
                             ref fareRow
                             , selectDict
                             , fareType
                           );
                       }
                       else {
                           BaseY_NoItem_Vo  vo = selected as BaseY_NoItem_Vo;
                           fareRow.ItemCode = vo?.Value;
                           fareRow.ItemName = vo?.Key;
                           fareRow.Unit = null;
                           fareRow.Farely = null;
                           fareRow.InventoryRec = null;
                           fareRow.MaterialDict = null;
                           fareRow.ScrapData = null;
                           fareRow.DecoctionData = null;
                           fareRow.AssayData = null;
                           fareRow.CheckData = null;
                           fareRow.Specfmodel = null;
                           fareRow.Manufacturer = null; ;
                           fareRow.ExecuteDeptCode = null;
                           fareRow.RecipeNumber = 1;
                           fareRow.RecipeItemNo = 1;
                           fareRow.CheckTiaoMa = null;
                           fareRow.FeeCode = feeCode;
                           fareRow.TemplateData = null;
                       }
                   }
                  
                    // After any successful pick the price is locked again, matching how new rows
                    // start out.
                    fareRow.IsPriceEdit = false;
                    queryWindow.Close();
                });
           // The popup is owned by this view's window, so it stays above that window.
           queryWindow.Owner = GetWindow(this);
            RenneZaMessageBox.Show(queryWindow, RenneZaMessageBox.Boxlayer);

        }
#endif

    }
  




} 
