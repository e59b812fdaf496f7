using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using Newtonsoft.Json;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.Common.Util;
using RenneZa.His.MenZhen.Fragments.Model;
using RenneZa.His.MenZhen.Util;
using RenneZa.His.Models.Db;
using RenneZa.His.Models.Model;
using RenneZa.Api.V2;
using RenneZa.Common.Util;
using RenneZa.His.MenZhen.ViewModel;
using RenneZa.ThirdParty.Interface.MedicalCommunity.Fragments;

namespace RenneZa.His.MenZhen.Fragments
{
    public partial class MenZhenYiZhuControlNewViewModel : ListViewModel<Object>
    {
        internal void OnCommandPrint(object obj)
        {
            if (YiZhuList == null || YiZhuList.Count == 0)
            {
                return;
            }

            Fragment.Print?.Invoke(YiZhuList.ToList(), 0);
        }

        internal void OnCommandAIAuditLog(object obj)
        {
            var navFgm = new AIAuditLogFgm(SelectJiuZhenPatient);
            Fragment.FragmentStackPush(new FragmentHolder(navFgm, true));
        }

        internal void OnCommandMTotalNumChanged(object obj)
        {
            if (SelectedYiZhuItem == null)
                return;
            if (YzCostCacheList == null || YzCostCacheList.Count == 0)
                return;
            // Charges are matched by project id and project code here. The package handler matches
            // by order id and project id instead.
            List<MzYzCostRecViewModel> costs =
                YzCostCacheList.Where(
                    x => x.YzRecTordaViobId == SelectedYiZhuItem.TordaViobId && x.ProjectCode == SelectedYiZhuItem.ProjectCode)
                    .ToList();
            if (costs == null || costs.Count() == 0)
            {
                return;
            }

            // Surgery orders keep a fractional total. All other types round up, so 2.1 becomes 3.
            if (SelectedYiZhuItem.YzTypeCode == SysConstant.ShouShuCode)
            {
                SelectedYiZhuItem.TotalNum = SelectedYiZhuItem.TotalNum;
            }
            else
            {
                SelectedYiZhuItem.TotalNum = Math.Ceiling(SelectedYiZhuItem.TotalNum);
            }

            SelectedYiZhuItem.MinPackageNum =
                GetMinPackageNum(SelectedYiZhuItem);
            //兼容原有逻辑

            costs.ForEach(item => item.Number = SelectedYiZhuItem.ProjectNum);
            // Only orders already saved (DbId set and not -1) have their charge quantities
            // rescaled. If a saved order has no charges with its DbId, the method returns here, so
            // SetMzYzCostRecValidValue is not run for the matched charges.
            if (SelectedYiZhuItem.DbId != null && SelectedYiZhuItem.DbId != -1)
            {
                List<MzYzCostRecViewModel> dbcosts = costs.FindAll(x => x.YzRecDbId == SelectedYiZhuItem.DbId);
                if (dbcosts == null || dbcosts.Count == 0)
                {
                    return;
                }

                foreach (var cost in dbcosts)
                {
                    // Each charge quantity is the order total times the charge's per-unit amount.
                    // For example, a total of 3 with OriginalNumber 2 gives 6.
                    cost.Quantity = SelectedYiZhuItem.TotalNum * cost.OriginalNumber;
                }
            }

            costs.ForEach(item => MenZhenYiZhuNewUtil.SetMzYzCostRecValidValue(item));
        }

        internal void OnCommandMinPackageNumChanged(object obj)
        {
            if (SelectedYiZhuItem == null)
                return;
            if (YzCostCacheList == null || YzCostCacheList.Count == 0)
                return;
            List<MzYzCostRecViewModel> costs =
                YzCostCacheList.Where(
                    x => x.YzRecDbId == SelectedYiZhuItem.DbId && x.TordaViobId == SelectedYiZhuItem.TordaViobId)
                    .ToList();
            if (costs == null || costs.Count() == 0)
            {
                return;
            }

            // A split order's total equals the package count. Otherwise the total is count times
            // MeterFactor, so 2 packages with a factor of 10 give 20.
            if (SelectedYiZhuItem.IsDispart == true)
            {
                SelectedYiZhuItem.TotalNum = NumberUtil.ToDecimal(SelectedYiZhuItem.MinPackageNum);
            }
            else
            {
                SelectedYiZhuItem.TotalNum = NumberUtil.ToDecimal(SelectedYiZhuItem.MinPackageNum, 0) * SelectedYiZhuItem.MeterFactor;
            }

            costs.ForEach(item => item.Number = SelectedYiZhuItem.ProjectNum);
            // Same rule as the total handler: saved orders are rescaled, and saved orders without
            // charges of their own return before validation.
            if (SelectedYiZhuItem.DbId != null && SelectedYiZhuItem.DbId != -1)
            {
                List<MzYzCostRecViewModel> dbcosts = costs.FindAll(x => x.YzRecDbId == SelectedYiZhuItem.DbId);
                if (dbcosts == null || dbcosts.Count == 0)
                {
                    return;
                }

                foreach (var cost in dbcosts)
                {
                    cost.Quantity = SelectedYiZhuItem.TotalNum * cost.OriginalNumber;
                }
            }

            costs.ForEach(item => MenZhenYiZhuNewUtil.SetMzYzCostRecValidValue(item));
        }

        internal bool CanEdit()
        {
            try
            {
                // With no visit selected, editing is allowed.
                if (SelectJiuZhenPatient == null)
                {
                    return true;
                }
                // Only the doctor on the visit may edit. Any other doctor gets an alert and is
                // refused.
                if (SelectJiuZhenPatient.DoctorId != RenneZa.His.Common.His.his.DoctorId)
                {
                    WdWinUtils.Alert(WdFrameLanguageHelper.ResString(FrameStrings.String_WarmPrompt), WdFrameLanguageHelper.ResString(FrameStrings.String_Alert));
                    return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                WdWinUtils.Alert(WdFrameLanguageHelper.ResString(FrameStrings.String_ErrorParameter) + ex.Message,
                    WdFrameLanguageHelper.ResString(FrameStrings.String_Alert));

            }

            return false;
        }

        /// <summary>
        /// 初始化列表列显示属性、
        /// </summary>
        internal void SettingColumnVisibility()
        {
            SettintModel = new MzYzColumnSettingModel(HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_100168, "", false));
            // Saved per-column values apply only once the settings flag is stored. Each column's
            // key is the type name plus the property name, and a missing key reads as false.
            if (HisConfiguration.GetBoolConfig(SettintModel.HaveSettingKey, false))
            {
                var props = SettintModel.GetPropertyInfos();
                foreach (var prop in props)
                {
                    var key = prop.ReflectedType.Name + prop.Name;
                    prop.SetValue(SettintModel, HisConfiguration.GetBoolConfig(key, false), null);
                }
            }
        }

        /// <summary>
        /// 初始化数据
        /// </summary>
#if false // another version's order loader (YiZhuService.FindYzRecs/FindYzCosts by SerialNumber and RegisterTime, PropIntVal, EqualityComparison, ResetYzCostList, OnLoad exist nowhere); the control starts the program's Init (.26), and a visit's orders load through LoadYz
        public async void InitData()
        {
            // Orders and charges are both looked up by the visit's SerialNumber and RegisterTime,
            // which are read from the patient by property name.
            List<MzYzRec> list =
                      await
                          YiZhuService.FindYzRecs(((object)SelectJiuZhenPatient).PropIntVal("SerialNumber"),
                              ((object)SelectJiuZhenPatient).PropStrVal("RegisterTime"));
            YiZhuList = new ObservableCollection<MzYzRecViewModel>();
            List<MzYzCostRec> costlist =
                       await
                           YiZhuService.FindYzCosts(((object)SelectJiuZhenPatient).PropIntVal("SerialNumber"),
                               ((object)SelectJiuZhenPatient).PropStrVal("RegisterTime"));
            YzCostCacheList = new ObservableCollection<MzYzCostRecViewModel>();
            YzCostCacheList.AddRange(costlist.Select(x => new MzYzCostRecViewModel(x)));
            foreach (var yzRec in list)
            {
                MzYzRecViewModel mzYzRecViewModel = new MzYzRecViewModel();
                mzYzRecViewModel.RowData = yzRec;
                await FillModelWithYzThing(mzYzRecViewModel);

                List<MzYzCostRecViewModel> costRecDataCache;
                lock (SysConstant.DIC_LOCK_KEY)
                {
                    // Each order takes only charges tied to its own DbId and project, with
                    // duplicate CostDbId rows dropped.
                    costRecDataCache =
                        YzCostCacheList.Where(
                            x =>
                                x.YzRecDbId != null && x.YzRecDbId == yzRec.DbId &&
                                x.YzRecTordaViobId == mzYzRecViewModel.TordaViobId).Distinct(new EqualityComparison<MzYzCostRecViewModel>((x, y) =>
                                    x.CostDbId == y.CostDbId,obj => obj.CostDbId.GetHashCode())).ToList();
                }

                mzYzRecViewModel.ResetYzCostList(costRecDataCache);

                YiZhuList.Add(mzYzRecViewModel);
            }
            // OnLoad runs only after every order and its charges have been added.
            OnLoad();
        }
#endif
        #region 私有函数

#if false // helper of that loader only; the order has no RowData/SourceRowData
        private async Task FillModelWithYzThing(object rowData)
        {
            MzYzRecViewModel newData = rowData as MzYzRecViewModel;
            if (newData == null)
            {
                return;
            }
            newData.SourceRowData = newData.RowData.CloneDynamicToModel<MzYzRec>();
        }
#endif
        #endregion
    }
}
