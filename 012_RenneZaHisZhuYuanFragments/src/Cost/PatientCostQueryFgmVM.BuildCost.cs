using System;
using System.Collections.Generic;
using System.Linq;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using System.Windows;
using RenneZa.Controls;
using RenneZa.His.Models.Model;
using log4net;
using log4net.Config;


namespace RenneZa.His.ZhuYuan.Fragments.Cost
{
    public partial class PatientCostQueryFgmVM : ModalViewModel
    {
        /// <summary>
        /// 合同单位结算statusMap
        /// </summary>
        public Dictionary<dynamic, dynamic> SettlementStatusMap { get => (Dictionary<dynamic, dynamic>)GetValue(); set => SetValue(value); }

        /// <summary>
        /// 是否药品
        /// </summary>
        public bool IsYaoPin { get => GetBool(); set { SetValue(value); FilterCostDatas(); } }
        /// <summary>
        /// 是否材料
        /// </summary>
        public bool IsCaiLiao { get => GetBool(); set { SetValue(value); FilterCostDatas(); } }
        /// <summary>
        /// 是否诊疗
        /// </summary>
        public bool IsZhenLiao { get => GetBool(); set { SetValue(value); FilterCostDatas(); } }
        /// <summary>
        /// 是否隐藏创建时间列
        /// </summary>
        public bool IsHiddenCreateDate { get => GetBool(); set => SetValue(value); }
        /// <summary>
        /// 患者诊断
        /// </summary>
        public string PatientDiagNames { get => GetString(); set => SetValue(value); }


        /// <summary>
        /// 是否显示自拟条码
        /// </summary>
        public bool UseTracingCode { get => GetBool(); set => SetValue(value); }

        /// <summary>
        /// 追溯码对象
        /// </summary>
        public List<YfTracingCode> YfTracingCodeDatas { get => (List<YfTracingCode>)GetValue(); set => SetValue(value); }


        /// <summary>
        /// 追溯码
        /// </summary>
        public string TracingCode { get => GetString(); set => SetValue(value); }

        /// <summary>
        /// 物料模式
        /// </summary>
        public Dictionary<dynamic, dynamic> MaterialModes { get => (Dictionary<dynamic, dynamic>)GetValue(); set => SetValue(value); }

        /// <summary>
        /// 处方
        /// </summary>
        public List<dynamic> Prescriptions { get => ilq; set => ilq = value; }
        private List<dynamic> ilq;


        public async void Init()
        {
            // Its callers set ZhuYuanNo and call Init: the patient, the dictionaries and the current view kind are
            // loaded by DoLoaded (the PatByAdm… kinds are another version's, whose loader stands under #if false).
            DoLoaded();
        }

#if false // repeat: LoadData of another version (the PatByAdm… kinds from SpecialStream, PatientHelper, MsgHelper); the copy built is .10's LoadData(CostQueryType)
        private async void LoadData(CostQueryType queryType)
        {
            // With no SpecialStream the screen stays as it is and shows no message.
            if (SpecialStream == null)
            {
                return;
            }
            List<dynamic> data = null;
            switch (queryType)
            {
                case CostQueryType.PatByAdmSummaryCost:
                    data = BuildCost(RenneZa.Helper.SerializeHelper.ToCamelCaseList(SpecialStream.ByAdm_Summary),
                       "PatCostByAdm_Type", "PatCostByAdm_TypeDesc", "PatCostByAdm_TypeSumFee");
                    break;

                case CostQueryType.PatByAdmCost:
                    data = BuildCost(RenneZa.Helper.SerializeHelper.ToCamelCaseList(SpecialStream.ByAdm),
                        "PatCostByAdm_Title", "PatCostByAdm_TypeDesc", "PatCostByAdm_TypeSumFee");
                    break;

                case CostQueryType.PatByAdmSummaryYF:
                    data = BuildCost(RenneZa.Helper.SerializeHelper.ToCamelCaseList(SpecialStream.ByAdmYF_Summary),
                       "PatCostByAdmYF_Type", "PatCostByAdmYF_TypeItem", "PatCostByAdmYF_TypeSumFee", false);
                    break;

                case CostQueryType.PatByAdmYFSH:
                    data = BuildCost(RenneZa.Helper.SerializeHelper.ToCamelCaseList(SpecialStream.PatByAdmYFSH),
                        "Pat_RegNo", "Pat_Name", "Out_SumFee");
                    break;

                case CostQueryType.PatByAdmUpFeeRecord:
                    data = RenneZa.Helper.SerializeHelper.ToCamelCaseList(SpecialStream.ByAdm_Upfee);
                    BuildCost(data, "CostType", "CostDesc");
                    if (data?.Count == 0)
                    {
                        data = null;
                    }
                    break;
            }
            if (data == null)
            {
                MsgHelper.DefaultHelper.Info("未查询到相关费用数据");
                return;
            }
            data.ForEach(item =>
            {
                // Every row gets the admission info of the same ModalData admission.
                item.AdmInfo = PatientHelper.DefaultHepler.GetAdmInfo(ModalData as string).AdmInfo;
            });

            // CostList is set before the flags because each flag setter reruns FilterCostDatas, so
            // the reset filter runs against the new rows.
            CostList = data;
            IsCaiLiao = false;
            IsZhenLiao = false;
            IsYaoPin = false;

            // data holds at least one row here, because every BuildCost path returns null for an
            // empty list.
            PatientDiagNames = PatientHelper.DefaultHepler.PatientDiagNames(data[0].AdmInfo);
            this.Title = CostList[0].AdmInfo.PatName + "费用明细(" + CostList[0].AdmInfo.RegNo + ")";
        }

#endif
        /// <summary>
        ///构建费用明细
        /// </summary>
        /// <param name="list"> 费用明细</param>
        /// <param name="typeField">类型字段</param>
        /// <param name="nameField">类型名称</param>
        /// <param name="feeField">费用字段</param>
        /// <returns></returns>
        private List<dynamic> BuildCost(List<dynamic> list, string typeField, string nameField, string feeField, bool flag)
        {
            // This form shows one type column and adds no subtotal rows.
            IsShowTypeEx = false;
            TypeColumnHeader = nameField;
            if (list == null || list.Count == 0)
            {
                return null;
            }

            list.ForEach(item =>
            {
                // Copies the fields named by typeField to feeField into the shared type, desc and sumFee
                // members read by the grid.
                item.type = DynamicUtil.TryGetDynamicData(item, typeField, null);
                item.desc = DynamicUtil.TryGetDynamicData(item, nameField, null);
                item.sumFee = DynamicUtil.TryGetDynamicData(item, feeField, null);
            });
            return list;
        }
        /// <summary>
        ///构建费用明细
        /// </summary>
        /// <param name="list"> 费用明细</param>
        /// <param name="typeField">类型字段</param>
        /// <param name="nameField">类型名称</param>
        /// <param name="feeField">费用字段</param>
        /// <returns></returns>
        private List<dynamic> BuildCost(List<dynamic> list, string typeField, string nameField, string feeField)
        {
            // This form shows both the type column and the extra name column.
            IsShowTypeEx = true;
            TypeColumnHeader = typeField;
            TypeColumnHeaderEx = nameField;
            if (list == null || list.Count == 0)
            {
                return null;
            }

            var typeSet = new HashSet<dynamic>();
            var result = new List<dynamic>();
            dynamic lastCost = null;
            list.ForEach(item =>
            {
                item.type = DynamicUtil.TryGetDynamicData(item, typeField, null);
                item.desc = DynamicUtil.TryGetDynamicData(item, nameField, null);
                item.sumFee = DynamicUtil.TryGetDynamicData(item, feeField, null);

                // Rows must arrive sorted by type. When the type changes, the previous row is the
                // last of its group, so its fee becomes the subtotal text. For types A, A, B with
                // fee 30 on the second A, that row shows "共计:30元". A type that appears in two
                // separate runs gets two subtotal rows.
                if (lastCost != null && lastCost.type != item.type)
                {
                    lastCost.sumFee = $"共计:{ lastCost.sumFee }元";
                }
                result.Add(item);
                lastCost = item;
            });
            // The final row never gets the subtotal text. It is marked "合计" unless its own type is
            // already "合计".
            if (lastCost != null && !"合计".Equals(lastCost.type))
            {
                lastCost.remark = "合计";
            }
            return result;
        }

        /// <summary>
        ///构建处方明细
        /// </summary>
        /// <param name="list"> 费用明细</param>
        /// <param name="typeField">类型字段</param>
        /// <param name="nameField">类型名称</param>
        private void BuildCost(List<dynamic> list, string typeField, string nameField)
        {
            // An empty list clears the grid and leaves the headers unchanged.
            if (list == null || list.Count == 0)
            {
                CostList = null;
                return;
            }

            IsShowTypeEx = false;
            TypeColumnHeader = typeField;

            list.ForEach(item =>
            {
                item.type = DynamicUtil.TryGetDynamicData(item, typeField, null);
                item.desc = DynamicUtil.TryGetDynamicData(item, nameField, null);
            });
        }

#if false // another version: the PatByAdm… kinds' detail load from SpecialStream (RenneZa.Helper.SerializeHelper), which no part has; called by nothing
        private async void LoadDetail(dynamic type)
        {
            // This switches on the CostQueryType property, not a parameter. Other query types
            // leave CostList as it is.
            switch (CostQueryType)
            {
                case CostQueryType.PatByAdmSummaryCost:
                    CostList = BuildCost(RenneZa.Helper.SerializeHelper.ToCamelCaseList(SpecialStream.ByAdm_Detail)
                       , "chrgItmLv", "chrgItmLvDesc", "fee");
                    break;

                case CostQueryType.PatByAdmCost:
                    CostList = BuildCost(RenneZa.Helper.SerializeHelper.ToCamelCaseList(SpecialStream.ByAdm_Detail)
                       , "TypeCode", "TypeDesc", "SumCharges");
                    break;
                case CostQueryType.PatByAdmSummaryYF:
                    CostList = BuildCost(RenneZa.Helper.SerializeHelper.ToCamelCaseList(SpecialStream.ByAdmYF_Detail)
                      , "chrgItmLv", "chrgItmLvDesc", "fee");
                    break;
            }

            var list = RenneZa.Helper.SerializeHelper.ToCamelCaseList(SpecialStream.OEOrderDetail);
            list.ForEach(item =>
            {
                // Every line without PrescNo falls into the single "无处方" group.
                item.prcDesc = item.PrescNo == null ? "无处方" : $"处方号:{item.PrescNo},处方发药表:{item.OutRefId}";
            });

            // Groups the drug lines by prescription text and sums TotFee per group, with the
            // largest total first. Lines with TotFee "12.5" and "7.5" in one prescription give
            // sumFee 20. A TotFee that is not a number makes Double.Parse throw.
            Prescriptions = list.GroupBy(item => item.prcDesc).Select(item => new { desc = item.Key, subItems = item.ToList(), type = 0, sumFee = item.ToList().Sum(sub => Double.Parse((string)sub.TotFee)) }).OrderByDescending(item => item.sumFee).ToList<dynamic>();

            // Setting this flag also reruns FilterCostDatas over the new CostList.
            IsYaoPin = true;


        }
#endif
    }
}
