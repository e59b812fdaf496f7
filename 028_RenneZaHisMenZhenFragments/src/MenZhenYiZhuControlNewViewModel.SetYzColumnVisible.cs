using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.His.Common.HisCache;
using RenneZa.His.Models.Db;
using RenneZa.His.Models.Model;
using RenneZa.His.MenZhen.Fragments.DoctorWorkstation;
using RenneZa.His.YiBao.Api;
using RenneZa.His.MenZhen.ViewModel;

using Newtonsoft.Json;
using RenneZa.Controls;
using System.Net.Http;

namespace RenneZa.His.MenZhen.Fragments
{
    // 门诊医嘱弹出框
    public partial class MenZhenYiZhuControlNewViewModel : ListViewModel<Object>
    {

        // 新建医嘱
        private void NewYjRow(Object obj)
        {
            var sectionCode = "01301";
            var kindId = HisConstants.Yz2YzKind.MenZhenCheck;
            // "1" opens a lab request. Any other value opens an exam request.
            if ("1" == obj.ToString())
            {
                sectionCode = "01302";
                kindId = HisConstants.Yz2YzKind.MenZhenLab;
            }

            // 获取收费医技单列表
            var deptList = HisLocalCacheUtil.HospitalDeptsByYzType(sectionCode);
            // With no receiving dept set up for this request type, the form is not opened.
            if (deptList == null || deptList.Count == 0)
            {
                Fragment.ParentFragment?.Messager?.Warning("该科室未设置收费医技单接受科室，请联系后台人员");
                return;
            }

            // 显示门诊医技单申请单
            // The cache's rows are plain dictionary rows (no MzYzRecViewModel): their SectionCode is read off the row,
            // and the rows go to the form as they are, since its list reads and copies them as dictionaries.
            var yiJiApplyFragment = new YiJiApplyFragment(OpenYiZhuDatas?.FindAll(x => Renneza.Service.Client.Data.DataUtil.GetItemValue(x, "SectionCode") == kindId), deptList);
            yiJiApplyFragment.HaveSubmitYiJiAction = (ShenQingList) =>
            {
                // Each chosen request item becomes a new order carrying that item and its fee.
                foreach (var item in ShenQingList)
                {
                    var last = SelectedYiZhuItem;
                    OnCommandYzAdd(null);
                    // A refused add leaves the last order selected, which must keep its own item.
                    if (SelectedYiZhuItem == last) break;
                    OnOpeningYzThingCommand(item);
                }
            };

            Fragment.FragmentStackPush(new FragmentHolder(yiJiApplyFragment));
        }

        // 医事通上传
        private void YiShiTongUpload(Object obj)
        {
            RenneZa.ThirdParty.Interface.YST.AreaCommanUtil.UploadMzToService(flowNo, true);
        }

        // 获取列表行类型名称
        private string RowTypeName(MzYzRecViewModel rowData)
        {
            var str = "";
            try
            {
                // If the type code cannot be looked up, the name is empty instead of an error.
                str = this.YzlxDict[rowData.YzTypeCode].ToString();
                // For "x-y" the part after the first dash is shown, e.g. "a-b-c" gives "b". A name
                // without a dash is shown whole.
                var strArray = str.Split('-');
                if (strArray.Length > 1)
                    str = strArray[1];
            }
            catch (Exception e)
            {
            }


            return str;
        }


        public MenZhenYiZhuControlNewViewModel() : base()
        {
            this.YiZhuListTemp = new List<MzYzRecViewModel>();
            this.YzFareDatas = new List<MzYzCostRecViewModel>();
            // A row is hidden only when the filter value is an order with status above 4, and then
            // only the row with the same YzCode, or an exam/lab category row with a child of that
            // code. Any other filter value keeps every row visible.
#if false // another version's row filter: SetItemFilter, YiJiCategory and YiJiViewModelChild exist nowhere, and nothing sets a filter value
            this.SetItemFilter((rowData, filterValue) =>
            {

                if (filterValue is MzYzRecViewModel viView)
                {
                    if (viView.Status > 4)
                    {
                        if ((filterValue as MzYzRecViewModel).YzCode == (rowData as MzYzRecViewModel).YzCode)
                        {
                            return false;
                        }
                        if (rowData is YiJiCategory yiJiCategory && yiJiCategory.YiJiChildren != null)
                        {
                            if (yiJiCategory.YiJiChildren.Find(e => (e as YiJiViewModelChild).YzCode == viView.YzCode) != null)
                            {
                                return false;
                            }
                        }
                    }
                }
                return true;
            });
#endif
        }

        // 将当前医嘱导入模板
        private void ImportToTemplate(Object param)
        {
            string warnMsg;

            // Import into a template stops with a notice when an order has no fee.
            if (!YzIsHaveFare(out warnMsg))
            {
                WdWinUtils.Alert(warnMsg, "提示");
                return;
            }
            Fragment.ImportTemplate?.Invoke(YiZhuList.ToList(), YzCostCacheList.ToList());
        }

        // 确定接收科室
        private void SelectReceiveDept(Object param)
        {
            if (SelectedYiZhuItem == null)
            {
                return;
            }
            // The pharmacy is set only for orders that are not HosStream, by matching the
            // receiving dept to a pharmacy's DeptCode. With no match, the old PharmacyId stays.
            if (!Equals(SelectedYiZhuItem.FareType, "HosStream"))
            {

                dynamic model = YaoFangDatas?.FirstOrDefault(e => ((dynamic)e).DeptCode == SelectedYiZhuItem.ReceiveDeptId);
                if (model != null)
                {

                    SelectedYiZhuItem.PharmacyId = model.DeptId;

                }

            }
            // Child rows take the new receiving dept before the fee rows are moved to it. Focus
            // then moves to field 9.
            SynchronizeChildValue(SelectedYiZhuItem, SynchronizeType.RecDept);

            ChangeFareDept(SelectedYiZhuItem);

            FocuseMoveNext(9);
        }

        // 焦点移动到指定位置
        private void FocusMoveTo(Object param)
        {
            // The parameter must be an integer text, or int.Parse throws.
            FocuseMoveNext(int.Parse(param.ToString()));
        }

        // 门诊处方医嘱控件 医嘱Grid 行删除
        private void DeleteYiZhu(MzYzRecViewModel c)
        {
            DeleteYzMoedl(c);
        }

        // 门诊处方医嘱控件 医嘱Grid 行删除
        private void RemoveYiZhu(MzYzRecViewModel c)
        {

            DeleteYzMoedl(c);

        }

        // 门诊处方医嘱控件 医嘱Grid 新增
        private void AddYiZhu(MzYzRecViewModel c)
        {
            // The insurance match is looked up before the row enters the list.
            HisUtils.GetYbMatchItemByCode(c.ItemCode, c, false);
            YiZhuList.Add(c);
        }

        // 门诊处方医嘱控件 医嘱费用Grid 新增
        private void AddYzCost(MzYzCostRecViewModel c)
        {


            YzCostCacheList.Add(c);

        }

        // 门诊处方医嘱控件 医嘱费用Grid 新增
        private void AddYzCostWithPrice(MzYzCostRecViewModel c)
        {

            c.IsPriceVis = false;
            // Prices show only when system parameter SYS_PA_100142 is "1", and even then not for
            // fee types 1, 2, 3 and 8. In every other case they stay hidden.
            if (string.Equals(HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_100142, ""), "1"))
            {
                c.IsPriceVis = !(
                    c.FareType == 1 || c.FareType == 2
                                    || c.FareType == 3 ||
                                    c.FareType == 8);
            }
            YzCostCacheList.Add(c);

        }

        // 门诊处方医嘱控件 医嘱修改后重算费用
        private void ChangeYzFare(MzYzRecViewModel c)
        {
            ChangeFare(c);
        }

        // 门诊处方医嘱控件 医嘱费用Grid 是否属于当前医嘱
        private bool IsCostOfSelectedYz(MzYzCostRecViewModel t)
        {
            // This matches fee rows by order code. The row checks below match them by DbId. Both
            // need a selected order.
            return t.YzCode == SelectedYiZhuItem.YzCode;
        }

        // 门诊处方医嘱控件 医嘱费用Grid编辑前  数量修改
        private void UpdateCostQuantityBeforeEdit(MzYzCostRecViewModel c)
        {

            // Only HosStock fee rows are recounted. A split row takes the order's min package
            // number as its quantity. Otherwise it is that number times MeterFactor, e.g. 10 × 2 =
            // 20.
            if (string.Equals(c.Source, "HosStock"))
            {
                // A min package number that cannot be converted counts as 0 here.
                c.MinPackageNum = NumberUtil.ToDecimal(SelectedYiZhuItem.MinPackageNum, 0);
                if (c.IsDispart)
                {
                    c.Quantity = NumberUtil.ToDecimal(SelectedYiZhuItem.MinPackageNum, 0);
                }
                else
                {
                    c.Quantity = NumberUtil.ToDecimal(c.MinPackageNum, 0) * SelectedYiZhuItem.MeterFactor;
                }
            }

        }



        // 门诊处方医嘱控件 医嘱费用Grid 是否属于当前医嘱行
        private bool IsCostOfSelectedRow(MzYzCostRecViewModel t)
        {
            return t.DbId == SelectedYiZhuItem.DbId;
        }

        // 门诊处方医嘱控件 医嘱费用Grid 删除时是否属于当前医嘱
        private bool IsCostOfSelectedYzForDelete(MzYzCostRecViewModel t)
        {
            return t.YzCode == SelectedYiZhuItem.YzCode;
        }

        // 门诊处方医嘱控件 医嘱费用Grid 行编辑  数量修改
        private void UpdateCostQuantity(MzYzCostRecViewModel c)
        {
            // Same recount as before edit, but without the explicit 0 fallback on conversion.
            if (string.Equals(c.Source, "HosStock"))
            {
                c.MinPackageNum = NumberUtil.ToDecimal(SelectedYiZhuItem.MinPackageNum);
                if (c.IsDispart)
                {
                    c.Quantity = NumberUtil.ToDecimal(SelectedYiZhuItem.MinPackageNum);
                }
                else
                {
                    c.Quantity = NumberUtil.ToDecimal(c.MinPackageNum) * SelectedYiZhuItem.MeterFactor;
                }
            }
        }

        // 门诊处方医嘱控件 医嘱费用Grid 编辑时是否属于当前医嘱行
        private bool IsCostOfSelectedRowForEdit(MzYzCostRecViewModel t)
        {
            return t.DbId == SelectedYiZhuItem.DbId;
        }

        // 医嘱列表变化时刷新费用统计
        private void OnYiZhuListChanged(object o, NotifyCollectionChangedEventArgs e)
        {
            Decimal totalAumont = 0;

            if (YiZhuList.Count > 0)
            {
                YiZhuList.ToList().ForEach(oo =>
                {
                    totalAumont += NumberUtil.GetTotalAmount(oo.UnitPrice, oo.TotalNum);
                });
            }
            // The fee summary text is rebuilt on every change to the order list.
            YzFyTjStr = ShowYzFyStr(null);

        }


        // 使锚点失去焦点
        private void LoseAnchorFocus(Object p)
        {
            if (SelectedYiZhuItem != null)
                SelectedYiZhuItem.DocZhuTuoFocuseOpen = false;

        }


        // 医嘱行列显示 基础方法
        private void SetYzColumnVisible(MzYzRecViewModel yzModel)
        {
            // Orders with status above 10 get every edit column hidden. Otherwise SetJzColumn runs
            // first, and the HosStock checks below come after it, so their hiding of columns wins
            // over anything it set.
            if (yzModel.Status > 10)
            {
                yzModel.IsYzTypeCodeVis = false;
                yzModel.IsSingleNumVis = false;
                yzModel.IsYZThingVis = false;
                yzModel.IsPiShiVis = false;
                yzModel.IsExpeditedVis = false;
                yzModel.IsSendDateVis = false;
                yzModel.IsLiaoChengVis = false;
                yzModel.IsFuShuVis = false;
                yzModel.IsFrequenceVis = false;
                yzModel.IsDrugWayVis = false;
                yzModel.IsRecvDeptVis = false;
                yzModel.IsSelfFundedVis = false;
                yzModel.IsLongPrescriptionVis = false;
            }
            else
            {
                yzModel.IsYZThingVis = true;
                yzModel.IsFuShuVis = true;
                yzModel.IsExpeditedVis = true;
                yzModel.IsDoctorZTVis = true;
                yzModel.IsSendDateVis = true;
                yzModel.IsSelfFundedVis = true;
                SetJzColumn(yzModel);
                // Type 1005 orders that are not HosStock also lose the order-item column, which
                // the block below leaves unchanged.
                if (string.Equals(yzModel.YzTypeCode, "1005") && !string.Equals(yzModel.FyzCode, "HosStock"))
                {
                    yzModel.IsYZThingVis = false;
                }
                if (!string.Equals(yzModel.FyzCode, "HosStock"))
                {
                    yzModel.IsExpeditedVis = false;
                    yzModel.IsSendDateVis = false;
                    yzModel.IsLiaoChengVis = false;
                    yzModel.IsFuShuVis = false;
                    yzModel.IsFrequenceVis = false;
                    yzModel.IsDrugWayVis = false;
                    yzModel.IsRecvDeptVis = false;
                    yzModel.IsSelfFundedVis = false;
                }
            }



        }
    }
}
