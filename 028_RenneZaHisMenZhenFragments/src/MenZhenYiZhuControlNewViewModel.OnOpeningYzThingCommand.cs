using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Windows;
using Newtonsoft.Json;
using RenneZa.Admin;
using RenneZa.Api.V2;
using RenneZa.Common;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.DocView;
using RenneZa.His.Common;
using RenneZa.His.Common.HisCache;
using RenneZa.His.Common.Util;
using RenneZa.His.Models.Db;
using RenneZa.His.Models.Model;
using RenneZa.His.MenZhen.Util;
using RenneZa.His.MenZhen.ViewModel;
using RenneZa.ThirdParty.Api;

namespace RenneZa.His.MenZhen.Fragments
{
    /// <summary>
    /// 门诊医生医嘱模块的ViewModel
    /// </summary>
    public partial class MenZhenYiZhuControlNewViewModel : ListViewModel<object>
    {
        internal void OnOpeningYzFareItemCommand(object obj)
        {
        }

#if false // another version's item pick (a Telerik grid cell, a selection dialog): GridViewCellInfo, DataSelectionUtil, LoginUtil, SelectedPatientModel, userConfig, CurrentRecipeList exist nowhere; the program's pick is Support/MenZhenYiZhuControlNewViewModel.YzThing.cs over OpenYiZhuViewDatas
        internal async void OnOpeningYzThingCommand(object obj)
        {
            if (obj == null)
            {
                throw new Exception("操作失败");
            }

            var gridViewCellInfo = obj as GridViewCellInfo;
            var rowData = gridViewCellInfo.Item as MzYzRecViewModel;

            var model = new MzYzCostRecViewModel();

            model.CreatDoctorName = LoginUtil.LoginDoctorName;
            model.CreatTime = DateTime.Now;
            model.GhopId = SelectedPatientModel.GhopId;
            model.HospitalCode = LoginUtil.LocalLoginArea.Code;
            model.IsLockHistory = false;
            model.IsPs = false;
            model.Kdate = DateTime.Now;

            model.NdType = 2;
            model.Status = SelectedPatientModel.Status;
            model.YzCode = rowData.YzCode;

            // When the selection returns nothing, the order list is left untouched.
            var thingInfo = await DataSelectionUtil.SelectItem(ViewType.MenZhen, model);
            if (thingInfo == null)
            {
                return;
            }
            var thingViewModel = new MzYzRecViewModel(thingInfo);
            // The duplicate check uses the code returned by the selection. The row gets a fresh
            // code only further down, so the check must stay before that reassignment.
            var currentRow = YiZhuList.FirstOrDefault(x => x.YzCode == thingViewModel.YzCode);
            if (currentRow != null)
            {
                YiZhuList.Remove(currentRow);
            }
            // Clearing selection and skin-test flags on every row and every recipe entry leaves
            // the new top row as the only selected order.
            foreach (var yzRecModel in YiZhuList)
            {
                yzRecModel.IsPs = "false";
                yzRecModel.IsSelect = false;
            }
            if (CurrentRecipeList != null)
            {
                foreach (var jfCustomModel in CurrentRecipeList)
                {
                    jfCustomModel.IsChecked = false;
                }
            }
            thingViewModel.IsSelect = true;
            thingViewModel.IsError = false;
            YiZhuList.Insert(0, thingViewModel);

            //如果是护理项目或者治疗项目检验项目
            if (thingViewModel.FareType == 1 || thingViewModel.FareType == 2 || thingViewModel.FareType == 3)
            {
                // Only nursing, treatment and lab items get a zero dosage or amount raised to 1.
                // Other fare types keep whatever the selection returned.
                if (thingViewModel.Dosage == 0)
                {
                    thingViewModel.Dosage = 1;
                }

                if (thingViewModel.Amount == 0)
                {
                    thingViewModel.Amount = 1;
                }
            }

            thingViewModel.Kdate = thingViewModel.Kdate ?? DateTime.Now;
            // A missing end date is counted from today with the start day included. For example,
            // Days = 3 gives today + 2 days.
            thingViewModel.Edate = thingViewModel.Edate ?? DateTime.Now.AddDays(thingViewModel.Days - 1);

            // A new order code is issued for every pick, so adding the same item twice gives two
            // distinct orders.
            thingViewModel.YzCode = UuidUtil.GetUuid();
            thingViewModel.Fyf = "0";
            thingViewModel.IsXz = true;
            thingViewModel.Nhour = "00";
            thingViewModel.Nminute = "00";

            //判断是否是处置项目
            if (thingViewModel.FareType == 4)
            {
                // The unit depends on the outpatient setting in the admin configuration.
                thingViewModel.DosageUnitName = userConfig.Admin.OutPatient ? "瓶" : "支";
            }

            CurrentRecipeList?.ForEach(x => x.IsChecked = false);
            IsChangeYz = true;//表示有修改数据
            // Selection moves to the new top row.
            SelectedYiZhuItem = thingViewModel;
        }
#endif

        /// <summary>
        /// 查询体格检查数据
        /// </summary>
        /// <param name="obj"></param>
        private void CheckBodyOpening(object obj)
        {
            var itemViewData = SelectedYiZhuItem;
            //只有检验或者检查项目才有体格检查
            if (itemViewData == null || (itemViewData.YjType != 1 && itemViewData.YjType != 2))
            {
                CheckBodyDatas = new List<object>();
                FocuseMoveNext(ViewElement.YzFareNameText);
                return;
            }
            var jianYanType = 37;
            if (itemViewData.YjType == 1)
            {
                jianYanType = 37;
            }
            else if (itemViewData.YjType == 2)
            {
                jianYanType = 38;
            }
            //获取所有本地配置体检明细
            var filterData = new Dictionary<string, object>();
            filterData.Add(nameof(filterData.Count), jianYanType);

            CheckBodyDatas = HisLocalCacheUtil.LoadTableData("checksitem", filterData);
        }

        /// <summary>
        /// 选择医嘱中判断是否为皮试单选回车事件
        /// </summary>
        /// <param name="obj"></param>
        internal void OnYzPsCheckedCommand(object obj)
        {
            if(SelectedYiZhuItem == null)
            {
                return;
            }
            // The value is kept as the string form of the argument. The skin-test label appears
            // only on an exact, case-sensitive "true".
            SelectedYiZhuItem.IsPs = obj.ToString();

            if (string.Equals(SelectedYiZhuItem.IsPs, "true"))
            {
                SelectedYiZhuItem.DoctorZt = "皮试";
            }
            else
            {
                SelectedYiZhuItem.DoctorZt = "";
            }
        }


        internal void OnYzLPCheckedCommand(object obj)
        {
            try
            {
                // Anything other than the string "true", including null, turns the flag off.
                SelectedYiZhuItem.IsLongPrescription = obj?.ToString() == "true";
                var isLongPrescription = SelectedYiZhuItem.IsLongPrescription;
                if (SelectedYiZhuItem == null || YzCostCacheList == null || YzCostCacheList.Count == 0)
                {
                    return;
                }
                ChangeYZCostLPAndSelfFund(SelectedYiZhuItem);
                //如果是高压氧子项
                var parentYzCode = SelectedYiZhuItem.YzCode;
                // A child item switches the lookup to its parent code, so the flag spreads across
                // the whole group.
                if (IsChildYz(SelectedYiZhuItem))
                {
                    parentYzCode = SelectedYiZhuItem.FyzCode;
                }
                var groupYzList = GetGroupYz(parentYzCode, false);
                // Only real groups (more than one order) are walked. The single selected order was
                // already updated above.
                if (groupYzList?.Count > 1)
                {
                    foreach (var groupYz in groupYzList)
                    {
                        groupYz.IsLongPrescription = SelectedYiZhuItem.IsLongPrescription;
                        ChangeYZCostLPAndSelfFund(groupYz);
                    }
                }
            }
            catch (Exception ex)
            {
                Fragment.ParentFragment?.Messager?.Warning(ex.Message);
            }
        }

        internal void OnYzSelfFundCheckedCommand(object obj)
        {
            if (SelectedYiZhuItem != null)
            {
                SelectedYiZhuItem.IsSelfFunded = obj?.ToString() == "true";
            }
            try
            {
                if (SelectedYiZhuItem == null || YzCostCacheList == null || YzCostCacheList.Count == 0)
                {
                    return;
                }
                ChangeYZCostLPAndSelfFund(SelectedYiZhuItem);
            }
            catch (Exception ex)
            {
                Fragment.ParentFragment?.Messager?.Warning(ex.Message);
            }
        }

        /// <summary>
        /// 医嘱复选框
        /// </summary>
        /// <param name="obj"></param>
        internal void OnYzCheckedCommand(object obj)
        {
            if (SelectedYiZhuItem == null)
            {
                return;
            }
            var sel = obj?.ToString();
            if (string.IsNullOrEmpty(sel))
            {
                return;
            }
            var yzCode = SelectedYiZhuItem.YzCode;
            // Orders above status 10 are grouped through their cost lines' RecipeCode. First()
            // throws unless at least one cost line carries this order's code.
            if (SelectedYiZhuItem.Status > 10)
            {
                var recipeCode = YzCostCacheList.Where(x => x.YzCode == yzCode).First().RecipeCode;
                var groupYzCodeList = YzCostCacheList.Where(x => x.RecipeCode == recipeCode).Select(x => x.YzCode).Distinct().ToList();
                foreach (var item in YiZhuList)
                {
                    if (item.Status > 10 && groupYzCodeList.Contains(item.YzCode))
                    {
                        // Only rows that are also above status 10 follow the checkbox. Rows
                        // sharing the recipe at a lower status keep their selection.
                        item.IsSelect = sel == "true" ? true : false;
                    }
                }
            }
            else
            {
                //如果是子项增加并且是高压氧治疗
                if (IsChildYz(SelectedYiZhuItem))
                {
                    yzCode = SelectedYiZhuItem.FyzCode;
                }
                var groupYzList = GetGroupYz(yzCode);
                // A group of one is the selected row itself, so it is left untouched here.
                if (groupYzList.Count > 1)
                {
                    foreach (var groupYz in groupYzList)
                    {
                        groupYz.IsSelect = sel == "true" ? true : false;
                    }
                }
            }
        }

        internal void OnCommandCalculateTotal(object obj)
        {
            ChangeMTotalAndFare(SelectedYiZhuItem);
        }

        internal void OnCommandFareMxPriceChanged(object obj)
        {
            if (SelYiZhuFeiYongItem == null)
            {
                return;
            }
            // The line total is recomputed from price and quantity after either one is edited.
            SelYiZhuFeiYongItem.Money = NumberUtil.GetTotalAmount(SelYiZhuFeiYongItem.Price, SelYiZhuFeiYongItem.Quantity);
        }

        internal void OnCommandKDate(object obj)
        {
            SynchronizeChildValue(SelectedYiZhuItem, SynchronizeType.KDate);
        }

        internal async void OnCommandMenu(object obj)
        {
            switch ((obj as KeyValueModel).Value.ToString())
            {
                case ConstantConfig.ContextMenuYzType.Copy:
                    var selectedModel = SelectedYiZhuItem;

                    var list = YiZhuList?.Where(x => x.IsSelect == true).ToList();
                    //如果为选中医嘱,则默认复制当前焦点单元格
                    if (list == null || list.Count == 0)
                    {
                        if (selectedModel != null)
                        {
                            list.Add(selectedModel);
                        }
                    }
                    //为了不影响原模型(因为后续有删除某些属性)
                    var serializeObject = JsonConvert.SerializeObject(list);
                    var copyList = JsonConvert.DeserializeObject<List<MzYzRecViewModel>>(serializeObject);
                    // Cost lines are taken only for orders whose code is in the copied list.
                    var costViewList = YzCostCacheList.Where(x => list.Any(y => y.YzCode == x.YzCode));
                    MzCacheUtil.CopyYzList = copyList;
                    MzCacheUtil.CopyYzCostList = JsonConvert.DeserializeObject<List<MzYzCostRecViewModel>>(JsonConvert.SerializeObject(costViewList));
                    break;

                case ConstantConfig.ContextMenuYzType.Paste:
                    PasteYiZhu();
                    break;

                case ConstantConfig.ContextMenuYzType.BachCopy:
                    IsBatch = true;
                    if (SelectedYiZhuItem == null)
                    {
                        return;
                    }
                    var batchCode = UuidUtil.GetUuid();
                    // Picks the first unfinished order (status below 10) in the selected order's
                    // batch. The batch's parent item is skipped, so the copy becomes a plain order
                    // rather than another batch prescription.
                    var itr = YiZhuList.Where(x => x.Status < 10 && x.BatchCode == SelectedYiZhuItem.BatchCode && !(x.IsParent == true && x.BatchCode == SelectedYiZhuItem.BatchCode &&
                                                                                                                x.YzCode == SelectedYiZhuItem.FyzCode) && x.Status < 10)?.FirstOrDefault();//批次医嘱需要剔除主项,否则复制后会还是批次处方
                    if (itr == null)
                    {
                        return;
                    }

                    //复制批次处方的收费
                    var costListOne = YzCostCacheList.Where(x => x.RecipeCode == itr.RecipeCode);
                    var copyListBatch = new List<MzYzCostRecViewModel>();
                    var serializeObjectBatch = JsonConvert.SerializeObject(costListOne);
                    var copyListYz = JsonConvert.DeserializeObject<ObservableCollection<MzYzCostRecViewModel>>(serializeObjectBatch);
                    itr.IsSelect = true;
                    // The clipboard is replaced by this single order and its re-coded cost lines,
                    // so a later paste repeats this batch copy.
                    MzCacheUtil.CopyYzList = new List<MzYzRecViewModel> { itr };
                    MzCacheUtil.CopyYzCostList = new List<MzYzCostRecViewModel>();
                    foreach (var item in copyListYz)
                    {
                        // Every copied cost line gets the one new batchCode as RecipeCode and its
                        // own fresh YzCode. The copy therefore shares no recipe or order codes
                        // with the source batch.
                        item.RecipeCode = batchCode;
                        item.YzCode = UuidUtil.GetUuid();
                        copyListBatch.Add(item);
                        MzCacheUtil.CopyYzCostList.Add(item);
                    }
                    CopyYiZhuToView(new List<MzYzRecViewModel> { itr }, copyListBatch);

                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// 医嘱粘贴
        /// </summary>
        private void PasteYiZhu()
        {
            try
            {
                // Both the order list and the cost list must be non-empty. Otherwise the thrown
                // message is shown as a warning below and nothing is pasted.
                if (MzCacheUtil.CopyYzList == null || MzCacheUtil.CopyYzList.Count == 0 ||
                    MzCacheUtil.CopyYzCostList == null || MzCacheUtil.CopyYzCostList.Count == 0)
                {
                    throw new Exception("无粘贴数据");
                }
                //复制对象也是深拷贝
                var list = JsonConvert.DeserializeObject<List<MzYzRecViewModel>>(JsonConvert.SerializeObject(MzCacheUtil.CopyYzList));
                var costList = JsonConvert.DeserializeObject<List<MzYzCostRecViewModel>>(JsonConvert.SerializeObject(MzCacheUtil.CopyYzCostList));

                // The clipboard is round-tripped again on every paste, so repeated pastes never
                // share instances with each other or with the clipboard.
                CopyYiZhuToView(list, costList);
            }
            catch (Exception ex)
            {
                Fragment.ParentFragment?.Messager?.Warning(ex.Message);
            }
        }

        /// <summary>
        /// 改变医保外自费开关
        /// </summary>
        /// <param name="yzRecModel"></param>
        private void ChangeYZCostLPAndSelfFund(MzYzRecViewModel yzRecModel)
        {
            try
            {
                if (yzRecModel == null || YzCostCacheList == null || YzCostCacheList.Count == 0)
                {
                    return;
                }
                // The integer field mirrors the boolean switch as 1 or 0.
                yzRecModel.SelfFunded = yzRecModel.IsSelfFunded ? 1 : 0;
                // Cost lines are matched by recipe code and recipe type, not by order code. Every
                // order sharing that recipe therefore ends up with the same self-pay value, and
                // the last order processed wins.
                var yzCostRecs = YzCostCacheList.Where(x => x.RecipeCode == yzRecModel.RecipeCode && x.RecipeType == yzRecModel.RecipeType)?.ToList();
                if (yzCostRecs == null || yzCostRecs.Count == 0)
                {
                    return;
                }
                yzCostRecs.ForEach(x => x.SelfFunded = yzRecModel.IsSelfFunded ? 1 : 0);
            }
            catch (Exception ex)
            {
                Fragment.ParentFragment?.Messager?.Warning(ex.Message);
            }
        }
    }

}
