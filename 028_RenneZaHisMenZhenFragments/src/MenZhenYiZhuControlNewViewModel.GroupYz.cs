using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Interop;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.His.Common.Util;
using RenneZa.His.Models.Model;
using RenneZa.His.MenZhen.ViewModel;

namespace RenneZa.His.MenZhen.Fragments
{
    /// <summary>
    /// 门诊医嘱处理类
    /// </summary>
    public partial class MenZhenYiZhuControlNewViewModel : ListViewModel<object>
    {

        /// <summary>
        /// 获取医嘱项目类型编码
        /// </summary>
        /// <param name="itemType"></param>
        /// <returns></returns>
#if false // another version's item type: nothing calls it; GlobalMemoryCacheHelper, SysConstant.YzExecuteType/CaiWuCode exist nowhere
        private string GetItemTypeCode(string itemType, string caiWuCode)
        {
            // Items whose type matches none of the known codes fall through as Western medicine
            // (XiYao).
            string codeText = SysConstant.YzExecuteType.XiYao;

            if (string.Equals(itemType, GlobalMemoryCacheHelper.YzTypeCode))
            {
                codeText = SysConstant.YzExecuteType.XiYao;
            }
            else if (string.Equals(itemType, GlobalMemoryCacheHelper.ZcyTypeCode))
            {
                codeText = SysConstant.YzExecuteType.ZhongCaoYao;
            }
            else if (string.Equals(itemType, GlobalMemoryCacheHelper.ZyTypeCode))
            {
                codeText = SysConstant.YzExecuteType.ZhongChengYao;
            }
            else if (string.Equals(itemType, GlobalMemoryCacheHelper.WzTypeCode))
            {
                // Only the WzTypeCode type is split further by financial code; any unlisted
                // financial code becomes JianYan.
                if (string.Equals(caiWuCode, SysConstant.CaiWuCode.HuaYan))
                {
                    codeText = SysConstant.YzExecuteType.HuaYan;
                }
                else if (string.Equals(caiWuCode, SysConstant.CaiWuCode.JingYan))
                {
                    codeText = SysConstant.YzExecuteType.JingYan;
                }
                else if (string.Equals(caiWuCode, SysConstant.CaiWuCode.BingLi))
                {
                    codeText = SysConstant.YzExecuteType.BingLi;
                }
                else if (string.Equals(caiWuCode, SysConstant.CaiWuCode.LczbJy))
                {
                    codeText = SysConstant.YzExecuteType.LczbJy;
                }
                else
                {
                    codeText = SysConstant.YzExecuteType.JianYan;
                }
            }
            else if (string.Equals(itemType, GlobalMemoryCacheHelper.QtTypeCode))
            {
                codeText = SysConstant.YzExecuteType.QiTa;
            }
            return codeText;
        }
#endif

        /// <summary>
        /// 获取医嘱类型
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        private bool GetYzLxName(ref string key, out string typeName)
        {
            typeName = string.Empty;

            // The order of the checks matters: the first keyword array with a match decides the
            // type, and key comes back lowercased with that keyword removed. Returns false, with
            // an empty typeName, when nothing matches.
            if (IsHaveKey(SysConstant.XyKeyArr, ref key))
            {
                typeName = "xy";
            }
            else if (IsHaveKey(SysConstant.ZcyKeyArr, ref key))
            {
                typeName = "zcy";
            }
            else if (IsHaveKey(SysConstant.ZyKeyArr, ref key))
            {
                typeName = "zy";
            }
            else if (IsHaveKey(SysConstant.SsKeyArr, ref key))
            {
                typeName = "ss";
            }
            else if (IsHaveKey(SysConstant.JyKeyArr, ref key))
            {
                typeName = "jy";
            }
            else if (IsHaveKey(SysConstant.JcKeyArr, ref key))
            {
                typeName = "jc";
            }
            else if (IsHaveKey(SysConstant.QtKeyArr, ref key))
            {
                typeName = "qt";
            }
            else if (IsHaveKey(SysConstant.ClKeyArr, ref key))
            {
                typeName = "cl";
            }
            else if (IsHaveKey(SysConstant.ZtKeyArr, ref key))
            {
                typeName = "zt";
            }
            else if (IsHaveKey(SysConstant.ZlKeyArr, ref key))
            {
                typeName = "zl";
            }
            return !string.IsNullOrEmpty(typeName);
        }

        /// <summary>
        /// key是否在字符数组中
        /// </summary>
        /// <param name="strArr"></param>
        /// <param name="key"></param>
        /// <returns></returns>
        private bool IsHaveKey(String[] strArr, ref string key)
        {
            // Only key is lowercased, so an entry matches only if it occurs in the lowercased key
            // as written. The first matching entry wins, and it is stripped from key as a side
            // effect.
            foreach (var item in strArr)
            {
                if (key.ToLower().IndexOf(item) > -1)
                {
                    key = key.ToLower().Replace(item, "");
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 默认值处理，设置单次数量与总量
        /// </summary>
        /// <param name="defValue"></param>
        private void SetDefColumnValue(string defValue)
        {
            if (string.IsNullOrEmpty(defValue)) return;
            if (SelectedYiZhuItem == null) return;

            // Expected format is comma-separated name:value pairs, e.g. "XCOL_单:2,XCOL_共:6" sets
            // SingleNum to 2 and TotalNum to 6. Pairs whose name contains neither marker are
            // ignored.
            string[] arrText = defValue.Split(',');
            if (arrText == null || defValue.Length == 0) return;

            foreach (string defItem in arrText)
            {
                string[] arrVal = defItem.Split(':');
                if (arrVal[0].Contains("XCOL_单"))
                {
                    SelectedYiZhuItem.SingleNum = NumberUtil.ToDecimal(arrVal[1]);
                }
                else if (arrVal[0].Contains("XCOL_共"))
                {
                    SelectedYiZhuItem.TotalNum = NumberUtil.ToDecimal(arrVal[1]);
                }
            }
        }
    
        /// <summary>
        /// 设置列的显示状态
        /// </summary>
        /// <param name="yzModel"></param>
        private void SetJzColumn(MzYzRecViewModel yzModel)
        {
            if (yzModel == null) return;
            // A column is hidden when its key matches an entry configured for this row type. With
            // nothing configured, the current visibility flags are left as they are.
            string backJzLm = CisUtils.GetJzLm( RowTypeName( yzModel ) );
            if (string.IsNullOrEmpty(backJzLm))
            {
                return;
            }
            string[] backJzLmArr = backJzLm.Split(',');

            //药品用法
            var key = "zy_ypyf";
            yzModel.IsDrugWayVis = !this.IsHaveKey(backJzLmArr, ref key);

            key = "XCOL_单";
            yzModel.IsSingleNumVis = !this.IsHaveKey(backJzLmArr,ref key);

            key = "xjljcs";
            yzModel.IsFrequenceVis = !this.IsHaveKey(backJzLmArr,ref key);

            key = "xjyyts";
            yzModel.IsLiaoChengVis = !this.IsHaveKey(backJzLmArr,ref key);

            key = "wybz";
            yzModel.IsFuShuVis = !this.IsHaveKey(backJzLmArr, ref key);

            key = "XCOL_共";
            yzModel.IsTotalNumVis = !this.IsHaveKey(backJzLmArr,ref key);

            key = "xjtb_wz";
            yzModel.IsCheckBodyVis = !this.IsHaveKey(backJzLmArr,ref key);

            key = "xjtspf_zy";
            yzModel.IsSpecialUsageVis = !this.IsHaveKey(backJzLmArr,ref key);

            key = "zy_kspf";
            yzModel.IsPiShiVis = !this.IsHaveKey(backJzLmArr,ref key);

            key = "XCOL_执";
            yzModel.IsRecvDeptVis = !this.IsHaveKey(backJzLmArr,ref key);

            key = "jj_tb";
            yzModel.IsExpeditedVis = !this.IsHaveKey(backJzLmArr,ref key);

            key = "jj_zt";
            yzModel.IsDoctorZTVis = !this.IsHaveKey(backJzLmArr,ref key);

            key = "XCOL_鏂¤嚜璐";
            yzModel.IsSelfFundedVis = !this.IsHaveKey(backJzLmArr,ref key);

            key = "jczq_";
            yzModel.IsLongPrescriptionVis = !this.IsHaveKey(backJzLmArr,ref key);
        }

        /// <summary>
        /// 查找父级医嘱
        /// </summary>
        /// <param name="yzCode"></param>
        /// <returns></returns>
        private MzYzRecViewModel GetParentYz(string yzCode)
        {
            if (YiZhuList == null || YiZhuList.Count == 0) return null;
            return YiZhuList.Where(t => string.Equals(t.YzCode, yzCode)).First();
        }

        /// <summary>
        /// 共享组的医嘱项目设置标记
        /// </summary>
        /// <param name="MzYzRecViewModels"></param>
        private void SetYzGroupFlag(List<MzYzRecViewModel> MzYzRecViewModels, bool isCurrent = false)
        {
            if (MzYzRecViewModels == null || MzYzRecViewModels.Count == 0) return;
            // Each distinct non-empty share-group code is processed once, however many of its
            // members are in the list passed in.
            foreach (string groupNo in MzYzRecViewModels.Where(t => !string.IsNullOrEmpty(t.ShareGroupCode)).Select(t => t.ShareGroupCode).Distinct())
            {
                // isCurrent makes the group lookup use YiZhuListTemp instead of YiZhuList.
                List<MzYzRecViewModel> temp = GetGroupYz(groupNo, isCurrent);

                // A group with a single member gets no group flag.
                if (temp.Count() == 1) continue;

                foreach (var item in temp)
                {
                    // Flags follow GroupOrder, not list position. For a group with orders 1, 2 and
                    // 3, the flags are begin, middle and over.
                    if (item.GroupOrder == 1)
                    {
                        item.GroupFlag = SysConstant.YzGroupBegin; continue;
                    }
                    if (item.GroupOrder == temp.Count())
                    {
                        item.GroupFlag = SysConstant.YzGroupOver; continue;
                    }
                    item.GroupFlag = SysConstant.YzGroupMiddle;
                }
            }
        }
    
        /// <summary>
        /// 判断指定医嘱是否为附属项目
        /// </summary>
        /// <param name="yzCode"></param>
        /// <returns></returns>
        private bool IsFYz(string yzCode)
        {
            if (string.IsNullOrWhiteSpace(yzCode) || YiZhuList == null || YiZhuList.Count == 0) return false;
            // True when at least one order names yzCode as its FyzCode.
            return YiZhuList.Where(t => string.Equals(t.FyzCode, yzCode)).Count() > 0;
        }

        /// <summary>
        /// 查找本组的项目
        /// </summary>
        /// <param name="yzCode"></param>
        /// <returns></returns>
        private List<MzYzRecViewModel> GetGroupYz(string yzCode, bool isCurrent = false)
        {
            // Returns null for a blank code or an empty source list, and an empty list when no
            // order carries the code.
            if (isCurrent)
            {
                if (string.IsNullOrWhiteSpace(yzCode) || YiZhuListTemp == null || YiZhuListTemp.Count == 0) return null;
                var res = YiZhuListTemp.Where(t => string.Equals(t.ShareGroupCode, yzCode)).ToList();
                return res;
            }
            else
            {
                if (string.IsNullOrWhiteSpace(yzCode) || YiZhuList == null || YiZhuList.Count == 0) return null;
                var res = YiZhuList.Where(t => string.Equals(t.ShareGroupCode, yzCode)).ToList();
                return res;
            }
        }

        /// <summary>
        /// 获取指定医嘱的费用
        /// </summary>
        /// <param name="yzCode"></param>
        /// <returns></returns>
        private List<MzYzCostRecViewModel> GetYzFare(string yzCode)
        {
            if (string.IsNullOrWhiteSpace(yzCode) || YiZhuFeiYongList == null || YiZhuFeiYongList.Count == 0) return null;
            var res = YzCostCacheList.Where( t => string.Equals(t.MzYzCode, yzCode) ).ToList();
            return res;
        }

        /// <summary>
        /// 共享组医嘱重新排序
        /// </summary>
        /// <param name="yzCode"></param>
        /// <returns></returns>
        private void GroupYzRefreshOrder(string yzCode)
        {
            if (string.IsNullOrWhiteSpace(yzCode) || YiZhuList == null || YiZhuList.Count == 0) return;
            // After a member is removed, each member whose order no longer equals its position
            // moves down by one. For example, orders 1, 3, 4 become 1, 2, 3.
            var res = YiZhuList.Where(t => string.Equals(t.ShareGroupCode, yzCode)).OrderBy(t => t.GroupOrder).ToList();
            for (int i = 0; i < res.Count(); i++)
            {
                var current = res[i];
                if (current.GroupOrder != i + 1)
                {
                    current.GroupOrder = current.GroupOrder - 1;
                }
            }
        }

        /// <summary>
        /// 判断指定医嘱是否为附属项目
        /// </summary>
        /// <param name="yzModel"></param>
        /// <returns></returns>
        private bool IsChildYz(MzYzRecViewModel yzModel)
        {
            try
            {
                if (yzModel == null || YiZhuList == null || YiZhuList.Count == 0) return false;
                // A FyzCode of "queue" never counts as a parent link.
                if (string.IsNullOrWhiteSpace(yzModel.FyzCode) || string.Equals(yzModel.FyzCode, "queue")) return false;
                // First throws when no parent exists; the catch turns that into false.
                return YiZhuList.First(t => string.Equals(t.YzCode, yzModel.FyzCode)) != null;
            }
            catch
            {
                return false;
            }
        }


        /// <summary>
        /// 删除共享医嘱组
        /// </summary>
        /// <returns></returns>
#if false // another version's group delete: nothing calls it; GlobalMemoryCacheHelper, MzYzControlViewModel, RefreshYzList, ShowCalcView exist nowhere
        private async Task DelGorupYz(string yzCode)
        {
            //查找数据
            var res = GetGroupYz(yzCode);
            var yzCodeList = res.Select(t => t.MzYzCode).ToList();

            foreach (var item in res)
            {
                List<MzYzCostRecViewModel> costRecs = GetYzFare(item.MzYzCode);
                // Fees are dropped from both the fee list and the cost cache so that later lookups
                // and totals no longer include them.
                if (costRecs != null)
                {
                    costRecs.ToList().ForEach(t => { YiZhuFeiYongList.Remove(t); YzCostCacheList.Remove(t); });

                    // Removing a registration fee (IsGhFee "1") puts the current registration
                    // record back to unpaid: flag 2, fee 0.
                    var ghrecs = costRecs.Where(t => t.IsGhFee == "1");

                    if (ghrecs != null && ghrecs.Count() > 0)
                    {
                        GlobalMemoryCacheHelper.CurrentGhRecord.AccounFeeFlag = 2;
                        GlobalMemoryCacheHelper.CurrentGhRecord.AccounFee = 0;
                        GlobalMemoryCacheHelper.CurrentGhRecord.AccounFeeFlagText = "未收费";
                        RefreshGhRec();
                        ghrecs.ToList().ForEach(t => { YiZhuFeiYongList.Remove(t); YzCostCacheList.Remove(t); });
                    }
                    if (DataContext is MzYzControlViewModel)
                    {
                        var dataContext = DataContext as MzYzControlViewModel;
                        // The cost view is recalculated only when real-time calculation is
                        // switched on.
                        if (dataContext.CurrentBaseOptions.CalcRealtime) ShowCalcView(this.YiZhuFeiYongList, "BH");
                    }
                }
            }

            //数据库记录删除
            if (!await DelServerYz(yzCodeList, flowNo))
            {
                NewShowRksErrorMessageBox("删除指定的医嘱失败，请重新删除！", "确认删除");
                return;
            }

            //本地记录删除
            var keeplist = new List<MzYzRecViewModel>();
            var removelist = new List<MzYzRecViewModel>();
            foreach (MzYzRecViewModel zj in YiZhuList)
            {
                if (res.Contains(zj))
                {
                    removelist.Add(zj);
                }
                else
                    keeplist.Add(zj);
            }

            keeplist.ForEach(t => { if (!YiZhuListTemp.Contains(t)) YiZhuListTemp.Add(t); });

            foreach (var item in removelist)
            {
                if (YiZhuListTemp.Contains(item))
                {
                    YiZhuListTemp.Remove(item);
                }
            }
            // YiZhuList is replaced with a new collection sorted by MyrqTime rather than edited in
            // place.
            YiZhuList = new ObservableCollection<MzYzRecViewModel>(YiZhuListTemp.OrderBy(t => t.MyrqTime));
            RefreshYzList();
        }
#endif

        /// <summary>
        /// 后台删除医嘱
        /// </summary>
        /// <param name="yzCodeList"></param>
        /// <returns></returns>
        private async Task<bool> DelServerYz(List<String> yzCodeList, String flowNo)
        {
            var dto = new DeleteMzYzYzDto
            {
                FlowNo = flowNo,
                MzYzCodeList = yzCodeList
            };
            // Counts as success only when the service returns exactly 1.
            return (await _mzYzService.DeleteMzYzYzRecByList(dto)) == 1;
        }

    }
}
