namespace RenneZa.His.MenZhen
{
    /// <summary>
    /// Order codes the outpatient order helpers compare with.
    /// </summary>
    public static class HisConstant
    {
        /// <summary>Examination, as the examination slip asks for it (nameof(YzItemKindTypeEnum.检查)).</summary>
        public const string TypeYiZhuJiaCha = nameof(YzItemKindTypeEnum.检查);

        /// <summary>Medical-technology type of an examination (ApplyType.JianCha).</summary>
        public const string YiJiTypeJianCha = "2";

        /// <summary>Order statuses saved but not yet sent.</summary>
        public const int yizhuStatus10 = 10;
        public const int yizhuStatus11 = 11;

        /// <summary>Order type codes of drugs and herbal drugs (the ones that need route and frequency).</summary>
        public const string YaoPinYzCode = "1";
        public const string ZhongCaoYaoYzCode = "2";
    }

    /// <summary>
    /// Local-setting keys of the outpatient order entry.
    /// </summary>
    public static class ConfigFields
    {
        /// <summary>Default item code of a new first drug order.</summary>
        public const string XYKFCyzdl = nameof(XYKFCyzdl);
    }
}
