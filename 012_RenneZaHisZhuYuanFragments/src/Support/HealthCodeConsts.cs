namespace RenneZa.His.ZhuYuan.Fragments
{
    /// <summary>
    /// Operation type sent with a health-code verification (HealthCodeUtil.HealthCodeVerify's optType) by
    /// the ward admission page. The centre's code table is not in the program; the key names the operation.
    /// </summary>
    public static class DoorCodeConst
    {
        public const string ZhuYuanRuChuZhuanKe = "ZhuYuanRuChuZhuanKe";
    }

    /// <summary>
    /// Business type under which a verified health code's case key is looked up
    /// (HealthCodeUtil.FindGzHealthCodeCaseKey's busType); the key names the business.
    /// </summary>
    public static class HealthCodeOpenType
    {
        public const string RUYUANKESHITIXING = "RUYUANKESHITIXING";
    }
}
