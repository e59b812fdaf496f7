namespace RenneZa.His.ZhuYuan.Fragments.Cost
{
    public enum CostQueryType { All, ChuFang, DISCHARGE, FeiYong, PatByAdmCost, PatByAdmSummaryCost, PatByAdmSummaryYF, PatByAdmUpFeeRecord, PatByAdmYFSH, TieKa, YaoFang, YiBao, 分类明细, 开单科室, 患者科室, 手工计费, 接单科室, 操作员明细, 财务明细, 逐日处方, 逐日明细, 逐月处方, 逐月明细, 项目明细 }
}
