namespace RenneZa.Common.Constant
{
    /// <summary>
    /// 字符串常量
    /// </summary>
    public static class StringConstant
    {
        /// <summary>
        /// 空字符串
        /// </summary>
        public const string EmptyString = "";
    }
}
