namespace RenneZa.Emr.Main.Fragments.BingLi
{
    /// <summary>
    /// Base-dictionary codes the nursing record pages load with HisLocalCacheUtil.LoadBaseDict. NursingLevel and
    /// SkinStatus and Sex are the codes the newborn record loads; the others are this build's choice.
    /// </summary>
    public static class DictCode
    {
        public const string NursingLevel = "NursingLevel";
        public const string Conscious = "Conscious";
        public const string SkinStatus = "skinno";
        public const string TiWei = "TiWei";
        public const string Sex = "SEX";
    }
}
