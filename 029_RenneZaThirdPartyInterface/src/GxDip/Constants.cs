namespace RenneZa.ThirdParty.Interface.GxDip
{
    /// <summary>
    /// The names MedicalCaseWorker reads and writes: the work context's entries, the medical-case
    /// form's keys and the columns of its saved items. Each name is its own text, so the engine's
    /// scripts name the same entries; the item flags YZBJ_EXAMINE and YZBJ_REVIEW are the two flag
    /// values beside "3" (important) and "4" (critical).
    /// </summary>
    internal static class Constants
    {
        internal static class ContextKeys
        {
            /// <summary>The form the pushers send (the same entry GxUploadPusher reads).</summary>
            public const string Input = "MAIN_VALUES";
            public const string SaveData = "SAVE_DATA";
        }

        internal static class SpecialForm
        {
            public const string YZBJ = "YZBJ";
            public const string YZBJ_EXAMINE = "1";
            public const string YZBJ_REVIEW = "2";
            public const string ZDMC = "ZDMC";
            public const string OPERATER = "OPERATER";
            public const string ITEM_VALUE = "ITEM_VALUE";
            public const string ITEM_NAME = "ITEM_NAME";
            public const string ITEM_CODE = "ITEM_CODE";
            public const string EXAMINE_ITEM_ZDMC = "EXAMINE_ITEM_ZDMC";
            public const string EXAMINE_ITEM_NAME = "EXAMINE_ITEM_NAME";
            public const string EXAMINE_ITEM_CODE = "EXAMINE_ITEM_CODE";
            public const string EXAMINE_ITEM_OPERATOR = "EXAMINE_ITEM_OPERATOR";
            public const string EXAMINE_ITEM_REVIEWER = "EXAMINE_ITEM_REVIEWER";
            public const string EXAMINE_ITEM_CHECKER = "EXAMINE_ITEM_CHECKER";
            public const string EXAMINE_OPERATOR_DEFAULT = "1";
            public const string ITEM_NAME_KEY = "ITEM_NAME_";
            public const string ITEM_CODE_KEY = "ITEM_CODE_";
            public const string MAIN_ITEM_NAME = "MAIN_ITEM_NAME";
            public const string WEI_ITEM_NAME = "WEI_ITEM_NAME_";
            public const string WEI_ITEM_CODE = "WEI_ITEM_CODE_";
            public const string HIS_OPERATE_DOCTOR_ID = "HIS_OPERATE_DOCTOR_ID";
            public const string HIS_OPERATE_DOCTOR_NAME = "HIS_OPERATE_DOCTOR_NAME";
            public const string HIS_HOS_RESPONSIBLE_DOCTOR_ID = "HIS_HOS_RESPONSIBLE_DOCTOR_ID";
            public const string HIS_HOS_RESPONSIBLE_DOCTOR_NAME = "HIS_HOS_RESPONSIBLE_DOCTOR_NAME";
        }
    }
}
