/*
 * Loads the editable order list for the current patient and prepares the fare search pane.
 * YiZhuEditInit can reload orders and fares first. It keeps the open orders and fills in their
 * fare names and product tooltips from the OpenYiZhuDatas catalogue. It then fills YiZhuEditDatas
 * with either the rows not under edit or all open rows, and for YiZhuType 3 with nothing to edit
 * it seeds one new row. OpeningSearchPane waits for the local cache refresh, narrows
 * OpenYiZhuDatas into OpenFareViewDatas by the fare row's Flag, styles the search columns and lets
 * the pane open.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Dynamic;
using System.Linq;

using Prism.Commands;

using RenneZa.Common;
using RenneZa.Common.Fragments;
using RenneZa.Controls.Component;


using RenneZa.His.Common;
using RenneZa.His.Common.HisCache;
using RenneZa.His.Common.Util;
using RenneZa.His.Models.View;
using RenneZa.His.Models.Db;
using System.Windows.Controls;
using Newtonsoft.Json;
using System.Windows.Documents;
using System.Windows;
using log4net;

namespace RenneZa.His.ZhuYuan.Fragments.DoctorsAdvice
{
    public partial class YiZhuEditViewModel : ListViewModel<ExpandoObject>
    {
        /// <summary>
        /// Declared async void, so callers cannot await it; completion shows only through
        /// YiZhuEditDatas and the loading indicator.
        /// </summary>
        public async void YiZhuEditInit(bool isRefresh)
        {
            // Nothing is loaded or cleared when YiZhuType is 0 or the patient has no RegisterId.
            if (YiZhuType == 0 
                || (string.IsNullOrEmpty(PatientInfo?.RegisterId)))
            {
                return;
            }

            Loading?.Show();
            //场景：若在本次就诊中修改过数据，则取消操作涉及的删除的yzcodes和fareIds全部清空重新组织，避免已经还原的数据再次被删除
            deleteYzCodes.Clear();
            deleteFareIds.Clear();

            // Set when a seed row is created for type 3, so that IsRowEdit can be set on
            // YiZhuEditRow only after YiZhuDatasProcess has run.
            var fzTemp = false;
            try
            {
                if (isRefresh)
                {
                    await InitYzAndFareDatas(PatientInfo.RegisterId);
                }
                // Keeps rows whose Virtue and YzStatus are non-negative; a row with IsZt true is
                // dropped only when IsLocalSave is 2. For example, IsZt true with IsLocalSave 1 is
                // kept.
                var openYiZhuDatas = YiZhuDatas.FindAll((yzRow) =>
                {
                    return (yzRow.Virtue >= 0) && (yzRow.YzStatus >= 0) && ((yzRow.IsZt  == false) || ((yzRow.IsZt == true) && (yzRow.IsLocalSave != 2)));
                });
                foreach (var yzRow in openYiZhuDatas)
                {
                    // OpenYiZhuDatas is the lookup catalogue; when it is empty, no fare names or
                    // tooltips are filled for any row.
                    var foundList = OpenYiZhuDatas;
                    if (foundList.Count > 0)
                    {
                        foreach (var fareRow in yzRow.YzFareDatas)
                        {
                            // Matches on CostId, then copies FareTypeName, and CostTypeName into
                            // CaiWuType; fare rows with no match keep their current values.
                            dynamic costInfo = foundList.FirstOrDefault((oryzCost) => { return (oryzCost as dynamic).CostId == fareRow.CostId; });
                            if (costInfo != null)
                            {
                                fareRow.FareTypeName = costInfo.FareTypeName;
                                fareRow.CaiWuType = costInfo.CostTypeName;
                            }
                        }
                        // The first catalogue entry with the row's ProductCode supplies the
                        // tooltip; an empty tooltip leaves the row's existing one unchanged.
                        dynamic yzProductInfo = foundList.FirstOrDefault((oryzCost) => { return (oryzCost as dynamic).ProductCode == yzRow.ProductCode; });
                        var toolTipInfo = YaoPingToolTip(yzProductInfo);
                        if (!string.IsNullOrEmpty(toolTipInfo))
                        {
                            yzRow.YaoPinToolTipInfo = toolTipInfo;
                        }
                    }
                }
                if (IsAddOrEdit)
                {
                    // In add/edit mode only rows with IsRowEdit false are put in the grid.
                    var editData = openYiZhuDatas.FindAll(temp => !temp.IsRowEdit);
                    if (editData.Count > 0)
                    {
                        YiZhuEditDatas = new ObservableCollection<PatientYiZhuRec>(editData);
                    }
                    else
                    {
                        YiZhuEditDatas = new ObservableCollection<PatientYiZhuRec>();
                    }
                    if (YiZhuType == 3 && editData.Count == 0)
                    {
                        fzTemp = true;
                        try
                        {
                            // IsAddOrEdit is turned off around AddYiZhuRow and then restored; the
                            // lines below take the new row from YiZhuEditRow.
                            IsAddOrEdit = false;
                            AddYiZhuRow(false);
                            IsAddOrEdit = true;
                            var newSaveYizhu = YiZhuEditRow;
                            // int.Parse throws if the constant is not numeric. That error, like
                            // any other in this block, is shown in an alert, and initialization
                            // goes on.
                            newSaveYizhu.Virtue = int.Parse(SysConstant.TheTypeOfOutHospital);
                            string rowTypeName = RowTypeName(newSaveYizhu);
                            rowTypeName = "长期/出院带药/" + rowTypeName;
                            newSaveYizhu.RecvDeptDict = HisLocalCacheUtil.HospitalDeptsByYzType(rowTypeName);
                            newSaveYizhu.IsExecuteDeptEdit = true;
                            newSaveYizhu.IsZt = true;
                            this.ZhuTuoChecked("");
                            // Blank entries between '|' separators are skipped, and the first
                            // remaining condition becomes the default YzThing.
                            string[] yzThingArr = SysConstant.YZLongStopConditions.Split('|');
                            var yzThingDatas = new List<dynamic>();
                            foreach (var yzThing in yzThingArr)
                            {
                                if (!string.IsNullOrWhiteSpace(yzThing))
                                {
                                    dynamic yzThingTemp = new ExpandoObject();
                                    yzThingTemp.ValueMember = yzThing;
                                    yzThingDatas.Add(yzThingTemp);
                                }
                            }
                            newSaveYizhu.YzThingDatas = yzThingDatas;
                            newSaveYizhu.YzThing = yzThingDatas[0].ValueMember;
                            TemploadRowEdit(newSaveYizhu);
                        }
                        catch (Exception ex)
                        {
                            WdWinUtils.Alert(ex.Message, "提示");
                        }
                    }
                }
                else if(openYiZhuDatas?.Count > 0)
                {
                    // Outside edit mode every open row is shown.
                    YiZhuEditDatas = new ObservableCollection<PatientYiZhuRec>(openYiZhuDatas);
                }
                else 
                {
                    YiZhuEditDatas = new ObservableCollection<PatientYiZhuRec>(); 
                }
                // Runs in both modes, after YiZhuEditDatas has been replaced.
                YiZhuDatasProcess();
            }
            catch (Exception err)
            {
                // Errors from loading or processing are reported here, so the code below still
                // runs and the loading indicator is hidden.
                Messager?.Error(err.Message);
            }
            if (fzTemp)
            {
                YiZhuEditRow.IsRowEdit = true;
            }
            Loading?.Hide();
        }

        public async void OpeningSearchPane(object obj)
        {
            // With no selected fare row the method returns before ContinueOpen, so this call does
            // not let the pane open.
            var fareInfoRow = FareInfoRow;
            if (fareInfoRow == null)
            {
                return;
            }
            try
            {
                try
                {
                    Loading?.Show();
                    // Errors while waiting for the cache refresh are ignored, and the filter below
                    // uses whatever OpenYiZhuDatas currently holds.
                    await HisLocalCacheUtil.WaitRefreshed();
                }
                catch (Exception)
                {

                }               
            }
            finally
            {
                Loading?.Hide();
            }
            string filterType = "";
            //场景：敷料可用性过滤
            if (fareInfoRow.Flag == 0)
            {
                // Flag 0 keeps entries with IsStockOut false, and Flag 1 keeps entries with
                // CostisZfee false. Any other Flag leaves OpenFareViewDatas unchanged and passes
                // an empty filterType.
                OpenFareViewDatas = OpenYiZhuDatas.FindAll((costInfo) => { return (costInfo as dynamic).IsStockOut == false; });
                filterType = "敷料";
            }
            //场景：项目可用性过滤
            else if (fareInfoRow.Flag == 1)
            {
                OpenFareViewDatas = OpenYiZhuDatas.FindAll((costInfo) => { return (costInfo as dynamic).CostisZfee == false; });
                filterType = "项目";
            }

            // ContinueOpen is called only when obj is a PanelOpeningEventArgs.
            SearchBoxColumnStyleUtils.YzNameItemStyle(fareInfoRow, filterType, IsShowCountryYbInfo, this.ModuleId);
            (obj as PanelOpeningEventArgs)?.ContinueOpen();
        }
    }
}
