namespace RenneZa.His.MenZhen
{
    /// <summary>
    /// Keys of the settlement parameters the insurance settlement (YiBaoJieSuanViewModel) hands back,
    /// and the yes/no values of the insurance inputs.
    /// </summary>
    public static class KeyConst
    {
        public const string KEY_YIBAO_DJID = "ybDengJiNo";
        public const string KEY_YB_PAYTYPE = "ybPayType";
        public const string KEY_INSURE_TYPE = "ybInsuranceType";
        public const string KEY_YIBAO_JSID = "ybjiesuanid";
        public const string KEY_YB_GRBH = "ybGrbh";
        public const string KEY_YIBAO_AREATYPE = "areaType";
        /// <summary>Insurance context key: the patient is insured outside this area (异地).</summary>
        public const string KEY_YB_FWJG_BDADM = "ybFwjgBdadm";
        public const string VALUE_YES = "1";
        public const string VALUE_NO = "0";
    }
}
