namespace RenneZa.His.YiBao.Plug.HeiLongJiang
{
    /// <summary>
    /// Texts of the special-flag dialog (the first commit names them and gives the texts in its
    /// comments; the resource file itself is not there).
    /// </summary>
    public static class BusinessResource
    {
        public const string SpecialDiseaseType = "特殊病种类型";
        public const string SpecialFlagTypeCannotBeEmpty = "特殊人员类型不能为空";
        public const string SpecialDiseaseFlagCannotBeEmpty = "特殊病种标志不能为空";
        public const string CheckMenoErrorMsg = "备注长度不能大于500";
    }
}
