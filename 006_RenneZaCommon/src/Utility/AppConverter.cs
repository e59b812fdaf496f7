using System;
using System.Globalization;
using System.Windows.Data;

namespace RenneZa.Common.Utility
{
    /// <summary>
    /// 应用通用转换器 (static instances for {x:Static} in XAML)
    /// </summary>
    public static class AppConverter
    {
        /// <summary>
        /// 接口返回的 UTC 时间文本 (ISO 8601 with Z/offset, or RFC 1123) -> 本地 DateTime, so the binding's StringFormat applies
        /// </summary>
        public static IValueConverter HttpUtcDateStringToDateTimeStringConverter { get; } = new HttpUtcDateStringConverter();

        private sealed class HttpUtcDateStringConverter : IValueConverter
        {
            public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
            {
                if (value is DateTime dateTime)
                {
                    return dateTime.Kind == DateTimeKind.Utc ? dateTime.ToLocalTime() : dateTime;
                }
                // Text without a zone is taken as UTC, as the API sends it; null, empty or unparsable text stays as it is.
                if (value is string text && DateTime.TryParse(text, CultureInfo.InvariantCulture,
                    DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal, out DateTime utc))
                {
                    return utc.ToLocalTime();
                }
                return value;
            }

            public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
            {
                return Binding.DoNothing;
            }
        }
    }
}
