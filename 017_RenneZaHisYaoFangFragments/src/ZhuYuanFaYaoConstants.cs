namespace RenneZa.His.YaoFang.Fragments
{
    /// <summary>
    /// Field names of the cached lookup rows that the inpatient dispensing page reads (ZhuYuanFaYaoViewModel.YaoFangInit).
    /// The names are the ones the outpatient dispensing page reads from the same cache tables.
    /// </summary>
    internal static class DataConstant
    {
        public const string ID_FIELD_NAME = "JiJiaDanWei";
        public const string NAME_FIELD_NAME = "YaoFang";
        public const string COUNTER_OR_GROUP_FIELD_NAME = "JiJiaDanWei";
        public const string ENTRY_NAME_FIELD_NAME = "YaoFang";
        public const string SERIAL_NUMBER_FILED_NAME = "YaoPinCode";
        public const string YAOPIN_GENERIC_NAME = "MaterialMode";
    }

    /// <summary>
    /// Dictionary groups of the local cache that the inpatient dispensing page loads (the ids the outpatient page loads).
    /// </summary>
    internal static class GroupConstant
    {
        public const string Patient_Type = "Fare_Type";
        public const string GROUP_11 = "TrueFalse";
    }
}
