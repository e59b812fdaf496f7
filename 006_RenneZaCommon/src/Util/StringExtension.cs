namespace RenneZa.Common.Util
{
    /// <summary>
    /// Util: 字符串判空（扩展方法形式，如 value.IsNullOrEmpty()、Validate(value.IsNotEmpty, ...)）
    /// </summary>
    public static class StringExtension
    {
        /// <summary>
        /// null 或 "" 时为 true
        /// </summary>
        public static bool IsNullOrEmpty(this string s)
        {
            return string.IsNullOrEmpty(s);
        }

        /// <summary>
        /// 非 null 且非 "" 时为 true
        /// </summary>
        public static bool IsNotEmpty(this string s)
        {
            return !string.IsNullOrEmpty(s);
        }
    }
}
