/*
 * Parses a bound value as a decimal and hands it back as the ResultType: a numeric type, a
 * GridLength, or, for any other type, formatted text. Text is either fixed to Digit decimals or
 * trimmed of trailing zeros, with long runs of 9s rounded up. Values that do not parse pass
 * through untouched, and ConvertBack returns its input as is. ProvideValue returns the instance,
 * so the converter can be written inline as a XAML markup extension.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;

namespace RenneZa.Common.Converter
{
	public class NumberTypeConverter : MarkupExtension, IValueConverter
	{
		/// <summary>
		/// Matches an integer part followed by at least eight 9s after the point, such as
		/// "2.999999999", which ConvertType rounds away from zero.
		/// </summary>
		private static readonly Regex regex999 = new Regex(@"^(-?\d+)\.9{8,}\d*$");

		/// <summary>
		/// regexDot matches text ending in a bare point, such as "12."; regexZer matches text with
		/// a point that ends in 0, such as "1.50".
		/// </summary>
		private static readonly Regex regexDot = new Regex(@"^-?\d*\.$");

		private static readonly Regex regexZer = new Regex(@"^-?\d*\.\d*0$");

		private int digit = -1;

		private Type resultType = typeof(string);

		public int Digit
		{
			get
			{
				return this.digit;
			}
			set
			{
				this.digit = value;
			}
		}

		public Type ResultType
		{
			get
			{
				return this.resultType;
			}
			set
			{
				this.resultType = value;
			}
		}

		public virtual object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			string text = string.Format("{0}", value);
			object result;
			// Such text is returned as given instead of being reformatted to "12" or "1.5".
			if (this.ResultType == typeof(string) && (NumberTypeConverter.regexDot.IsMatch(text) || NumberTypeConverter.regexZer.IsMatch(text)))
			{
				result = value;
			}
			else
			{
				decimal digit;
				result = ((!decimal.TryParse(text, out digit)) ? value : this.ConvertType(digit));
			}
			return result;
		}

		/// <summary>
		/// ResultType string, and any type not listed, falls through to the formatting branches.
		/// </summary>
		protected virtual object ConvertType(decimal digit)
		{
			object result;
			if (this.ResultType == typeof(decimal))
			{
				result = digit;
			}
			else if (this.ResultType == typeof(double))
			{
				result = (double)digit;
			}
			else if (this.ResultType == typeof(float))
			{
				result = (float)digit;
			}
			else if (this.ResultType == typeof(int))
			{
				// Casting a decimal to an integral type truncates toward zero and throws
				// OverflowException when the value is out of range.
				result = (int)digit;
			}
			else if (this.ResultType == typeof(long))
			{
				result = (long)digit;
			}
			else if (this.ResultType == typeof(short))
			{
				result = (short)digit;
			}
			else if (this.ResultType == typeof(GridLength))
			{
				result = new GridLength((double)digit);
			}
			else if (this.Digit >= 0)
			{
				// For example, a Digit of 2 turns 3.14159 into "3.14".
				result = digit.ToString(string.Format("F{0}", this.Digit));
			}
			else
			{
				// The pattern drops trailing zeros. With the 9s rule, "2.999999999" becomes "3"
				// and "-2.99999999" becomes "-3".
				string input = digit.ToString("0.################################################");
				Match match = NumberTypeConverter.regex999.Match(input);
				if (match.Success)
				{
					long value = long.Parse(match.Groups[1].Value);
					result = string.Format("{0}", input.StartsWith("-") ? value - 1L : value + 1L);
				}
				else
				{
					result = input;
				}
			}
			return result;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return value;
		}

		public override object ProvideValue(IServiceProvider serviceProvider)
		{
			return this;
		}
	}
}
