/*
 * Multi-binding comparison of the first two bound values: less, greater or equal by the inherited
 * Type, with Inverse flipping the result.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace RenneZa.Common.Converter
{
    public class MultiCompareConverter : CompareConverter, IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            var setOffset = false;
            decimal v_decimal;
            // A numeric parameter stands in for Offset only while Offset is 0. With "5", Offset is
            // 5 for this call, and the finally block resets it to 0.
            if (this.Offset == 0 && decimal.TryParse(string.Format("{0}", parameter), out v_decimal))
            {
                setOffset = true;
                this.Offset = v_decimal;
            }
            try
            {
                // Only values[0] and values[1] are read, so fewer than two values throw
                // IndexOutOfRangeException.
                if (this.Type == CompareType.Less)
                    return this.ObjectLess(values[0], values[1]) != this.Inverse;

                if (this.Type == CompareType.Greater)
                    return this.ObjectGreater(values[0], values[1]) != this.Inverse;

                return this.ObjectEquals(values[0], values[1]) != this.Inverse;
            }
            finally
            {
                if (setOffset)
                    this.Offset = 0;
            }
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
