namespace RenneZa.Emr.Main.Fragments.BingLiSystemSettings
{
    /// <summary>
    /// 数据元的标准分类代码（DictDe*.StandardCode），成员名后缀即代码
    /// </summary>
    public static class STANDARD_CODE
    {
        public const string 基础信息_93 = "93";
        public const string 病历质控_94 = "94";
        public const string 事件管理_95 = "95";
    }
}
