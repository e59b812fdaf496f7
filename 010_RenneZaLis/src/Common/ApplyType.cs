namespace RenneZa.Lis
{
    /// <summary>
    /// Medical-technology request types as the request queries take them: 检验 (lab), 检查 (exam),
    /// 心电 (ECG); "2" asks for all.
    /// </summary>
    public static class ApplyType
    {
        public static readonly string Jy = "0";
        public static readonly string Jc = "1";
        public static readonly string All = "2";
        public static readonly string Xd = "3";
    }
}
