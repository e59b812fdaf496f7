namespace RenneZa.His.ZhuYuan.Fragments.Cost
{
    /// <summary>
    /// The settlement-status label the cost page shows for the unsettled states "0" and "2" (written from its
    /// caller, PatientCostQueryFgmVM.DoLoaded). The status code table is not in the program, so the constant holds
    /// its own key name (chosen value).
    /// </summary>
    public static class DataDictionary
    {
        public static class HzxxSettleType
        {
            public const string Fy = "Fy";
        }
    }
}
