/*
 * Turns a date, given as a DateTime or a parseable string, into a bool telling whether it falls
 * before today shifted by an offset in days, flipped when Inverse is set. The parameter
 * "OffsetDays" selects the static OffsetDays value, which is 60 unless changed. Any integer
 * parameter is used as the offset directly, and anything else means 0.
 */
using System;
using System.Windows.Data;

namespace RenneZa.His.Common.Converter
{
    public class PassedExpiryConverter : IValueConverter
    {
        public bool Inverse { get; set; }

        /// <summary>
        /// 偏移天数
        /// </summary>
        public static int OffsetDays = 60;

        /// <summary>
        /// 模拟当前时间
        /// </summary>
        private DateTime Today { get; set; }

        public PassedExpiryConverter()
            : base()
        {
            // Today is read once, when the converter is built, so a converter that lives past
            // midnight keeps comparing against the old day.
            Today = HisUtils.GetDate();
        }

        public object Convert(object value,
                              Type targetType,
                              object parameter,
                              System.Globalization.CultureInfo culture)
        {
            int offsetDay=0;
            if ("OffsetDays".Equals(parameter != null ? parameter.ToString() : null))
            {
                offsetDay = OffsetDays;
            }
            else
            {
                int i;
                if (int.TryParse(String.Format("{0}", parameter), out i)) 
                    offsetDay = i;

            }

            if (value is DateTime)
            {
                DateTime date = (DateTime)value;
                // XOR with Inverse: with parameter "OffsetDays" and a date 30 days ahead, 30 < 60
                // gives true, and Inverse turns that into false.
                return PassedExpiryDate(date, offsetDay) != Inverse;
            }
            DateTime outDate;
            if (value is string && DateTime.TryParse((string)value, out outDate))
            {
                return PassedExpiryDate(outDate, offsetDay) != Inverse;
            }

            // Null, unparseable or other value types give false whatever Inverse is.
            return false;
        }

        /// <summary>
        /// 是否已经过期
        /// </summary>
        /// <param name="date"></param>
        /// <param name="offsetDay">过期偏移天数</param>
        /// <returns></returns>
        public bool PassedExpiryDate(DateTime date,int offsetDay=0)
        {
            if (offsetDay != 0)
            {
                // A negative offset moves the cutoff into the past, so only dates older than that
                // many days count.
                return date < Today.AddDays(offsetDay);
            }
            return date < Today;
        }

        public object ConvertBack(object value,
                                  Type targetType,
                                  object parameter,
                                  System.Globalization.CultureInfo culture)
        {
            return Binding.DoNothing;
        }
    }
}
