using System;
using System.Globalization;

namespace RenneZa.His.YiBao.Plug.GuiZhou
{
    public partial class GzOrgYbPlug
    {
        /// <summary>
        /// The case fields hold times as text (or as times); the 4101 case builder (.15) rewrites them in the
        /// plug-in's formats. A blank value gives ""; a value that reads as no time is kept as it is.
        /// </summary>
        private static string FormatDateTime(object value)
        {
            return FormatCaseTime(value, DateTimeFormat);
        }

        private static string FormatDate(object value)
        {
            return FormatCaseTime(value, DateFormat);
        }

        private static readonly string[] CaseTimeFormats = { "yyyyMMddHHmmss", "yyyyMMdd HH:mm:ss", "yyyyMMdd" };

        private static string FormatCaseTime(object value, string format)
        {
            if (value == null)
            {
                return "";
            }
            if (value is DateTime time)
            {
                return time.ToString(format);
            }
            string text = value.ToString().Trim();
            if (text.Length == 0)
            {
                return "";
            }
            if (DateTime.TryParseExact(text, CaseTimeFormats, CultureInfo.InvariantCulture, DateTimeStyles.None, out time)
                || DateTime.TryParse(text, out time))
            {
                return time.ToString(format);
            }
            return text;
        }
    }
}
