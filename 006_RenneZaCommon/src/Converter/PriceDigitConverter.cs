/*
 * Number converter that also serves multi-bindings, taking the number from the first value and an
 * optional digit count from the second. Formatting itself is inherited from NumberTypeConverter.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace RenneZa.Common.Converter
{
	public class PriceDigitConverter : NumberTypeConverter, IValueConverter, IMultiValueConverter
	{
		/// <summary>
		/// Resets the shared Digit field to -1 before delegating, so the base uses its
		/// trailing-zero trimming branch.
		/// </summary>
		protected override object ConvertType(decimal digit)
		{
			base.Digit = -1;
			return base.ConvertType(digit);
		}

		public object Convert(object[] values, Type targetType, object parameter
                              , CultureInfo culture)
		{
			if (values.Length == 0)
			{
				return null;
			}
			if (values.Length == 1)
			{
				return base.Convert(values[0], targetType, parameter, culture);
			}
			int digit;
			// When values[1] parses as an int, it is stored in Digit before the conversion.
			if (int.TryParse(string.Format("{0}", values[1]), out digit))
			{
				base.Digit = digit;
				return base.Convert(values[0], targetType, parameter, culture);
			}
			return base.Convert(values[0], targetType, parameter, culture);
		}

		public object[] ConvertBack(object value, Type[] targetTypes, object parameter
                                    , CultureInfo culture)
		{
			// Multi-binding conversion only works one way.
			throw new NotSupportedException();
		}
	}
}
