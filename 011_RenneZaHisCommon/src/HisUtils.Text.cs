namespace RenneZa.His.Common
{
    public partial class HisUtils
    {
        /// <summary>
        /// 上传字段文本: the text trimmed, "" for a blank or null value (the insurance upload's free-text fields).
        /// </summary>
        public static string Fmt(string value)
        {
            return string.IsNullOrWhiteSpace(value) ? "" : value.Trim();
        }
    }
}
