/*
 * Maps a bound value to Visible or to Mode (Collapsed by default). The test used depends on the
 * parameter: an inclusive numeric range, an equality check through CompareConverter, or, with no
 * parameter, a boolean conversion. Inverse flips whichever test is used.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Data;

namespace RenneZa.Common.Converter
{
	public class VisibilityConverter : IValueConverter
	{
		private readonly CompareConverter equalsConverter = new CompareConverter();

		private readonly BooleanConverter booleanConverter = new BooleanConverter();

		private bool inverse;

		private Visibility mode = Visibility.Collapsed;

		public bool Inverse
		{
			get
			{
				return this.inverse;
			}
			set
			{
				this.inverse = value;
			}
		}

		public Visibility Mode
		{
			get
			{
				return this.mode;
			}
			set
			{
				this.mode = value;
			}
		}

		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			object result;
			if (parameter != null)
			{
				string text = parameter as string;
				if (text != null)
				{
					// The parameter is two digit runs joined by an em dash. For example, "1—5"
					// with a value of 3 gives Visible and a value of 7 gives Mode. With Inverse
					// set, the outcomes swap.
					Match match = Regex.Match(text, "^(?'start'[0-9]+)—(?'end'[0-9]+)$");
					if (match != null && match.Success)
					{
						long num;
						if (long.TryParse(string.Format("{0}", value), out num))
						{
							// The two halves amount to "inside the range XOR Inverse".
							result = ((((num < long.Parse(match.Result("${start}")) || num > long.Parse(match.Result("${end}"))) && this.Inverse) || (num >= long.Parse(match.Result("${start}")) && num <= long.Parse(match.Result("${end}")) && !this.Inverse)) ? Visibility.Visible : this.Mode);
							return result;
						}
					}
				}
				// Reached when the parameter is not a range or the value is not a long. The result
				// is Visible when ObjectEquals XOR Inverse holds.
				result = (((this.equalsConverter.ObjectEquals(value, parameter) || this.Inverse) && (!this.equalsConverter.ObjectEquals(value, parameter) || !this.Inverse)) ? Visibility.Visible : this.Mode);
			}
			else
			{
				result = (((this.booleanConverter.ConvertToBoolean(value) || this.Inverse) && (!this.booleanConverter.ConvertToBoolean(value) || !this.Inverse)) ? Visibility.Visible : this.Mode);
			}
			return result;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return Binding.DoNothing;
		}
	}
}
