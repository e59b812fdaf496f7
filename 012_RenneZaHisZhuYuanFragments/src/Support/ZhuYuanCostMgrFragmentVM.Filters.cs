namespace RenneZa.His.ZhuYuan.Fragments
{
    // The cost manager's list filters and its cost-colour mark (ZhuYuanCostMgrFragmentVM): the
    // patient filter and the special-patient filter are sent to the list query as numbers (this build's choice:
    // the order in which the page's filter switch names them), the colour says how a patient's cost stands against
    // the deposit.

    public enum PatientFilterType
    {
        所有在院病人 = 0,
        未分配床位病人 = 1,
        等待结算 = 2,
        在院病人 = 3,
        全部病人 = 4,
        出院病人 = 5,
    }

    public enum PatientTeShuType
    {
        全部 = 0,
    }

    public enum CostColorType
    {
        超过 = 0,
        等于 = 1,
        不足 = 2,
    }
}
