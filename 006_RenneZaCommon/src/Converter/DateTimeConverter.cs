/*
 * Formats a date value as display text. The converter parameter is the format string when given;
 * otherwise a long or short pattern is chosen by Type.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace RenneZa.Common.Converter
{
    public class DateTimeConverter : IValueConverter
    {
        public FormateType Type { get; set; }

        public DateTimeConverter()
        {
            Type = FormateType.FomatLong;
        }
        /// <summary>
        /// 格式化输出
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // temp starts empty, so a null value, a failed parse or an invalid format all produce
            // an empty string, since the catch swallows every exception.
            string temp = string.Empty;
            try
            {
                if (value == null) return temp;
                DateTime? nullableDate = value as DateTime?;
                // A boxed DateTime unboxes directly; anything else goes through ToString and
                // DateTime.Parse with the current culture.
                DateTime dateTime = nullableDate.HasValue ? nullableDate.Value : DateTime.Parse(value.ToString());
                var formate = "yyyy-MM-dd HH:mm";
                if (parameter != null)
                {
                    formate = parameter.ToString();
                }
                else
                {
                    // A Type value other than the two handled ones keeps the long default set
                    // above.
                    switch (Type)
                    {
                        case FormateType.FomatLong:
                            formate = "yyyy-MM-dd HH:mm";
                            break;
                        case FormateType.FomatShort:
                            formate = "yyyy-MM-dd";
                            break;
                    }
                }
                temp = dateTime.ToString(formate);
            }
            catch (Exception)
            {
            }
            return temp;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Binding.DoNothing;
        }

    }
}
