namespace RenneZa.Emr.Main.Constant
{
    /// <summary>
    /// Group ids of the nursing base dictionaries (HisLocalCacheUtil.LoadBaseDict). Base dictionaries are grouped under
    /// their Chinese names, as the front page loads them ("性别", "民族", ...); these are the names the nursing pages
    /// label them with (this build's choice).
    /// </summary>
    public static class EmrCacheKey
    {
        public const string EMR_HULI_LEVEL = "护理级别";
        public const string EMR_HULI_SENSES = "神志";
        public const string EMR_NURSING_LEADING = "导管护理";
    }

    /// <summary>Group ids of the HIS base dictionaries read by the record pages.</summary>
    public static class HisCacheKey
    {
        public const string SEX = "性别";
    }
}
