using System;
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

        /// <summary>
        /// 去掉医保上传不接受的字符: control characters, spaces and ' " \ < > &amp; | are dropped; null stays null.
        /// </summary>
        public static string ReplaceSpecialChar(string text)
        {
            if (text == null) return null;
            var sb = new System.Text.StringBuilder(text.Length);
            foreach (char c in text)
            {
                if (char.IsControl(c) || char.IsWhiteSpace(c) || "'\"\\<>&|".IndexOf(c) >= 0) continue;
                sb.Append(c);
            }
            return sb.ToString();
        }

        /// <summary>
        /// 日期上传文本: a date (or text that reads as one) as "yyyy-MM-dd HH:mm:ss"; null as ""; other text as it stands.
        /// </summary>
        public static string Format(object value)
        {
            if (value == null) return "";
            if (value is DateTime d) return d.ToString("yyyy-MM-dd HH:mm:ss");
            var text = value.ToString();
            return DateTime.TryParse(text, out var parsed) ? parsed.ToString("yyyy-MM-dd HH:mm:ss") : text;
        }
    }
}
