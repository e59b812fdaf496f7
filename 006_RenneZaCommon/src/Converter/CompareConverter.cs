/*
 * Turns a binding value into a boolean by comparing it with the converter parameter: less than,
 * greater than, or equal for any other CompareType. Both sides are formatted as text and parsed as
 * the first kind both accept: long, then decimal, then DateTime, then TimeSpan. Equality also
 * tries bool before decimal and finally falls back to a case-insensitive text match. Offset is
 * added to the value first, counted in TimeOffsetType units for dates and times. Inverse flips the
 * final answer. ObjectEquals is public so other converters can reuse the same equality rules.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace RenneZa.Common.Converter
{
	public class CompareConverter : IValueConverter
	{
		/// <summary>
		/// Added to the bound value, never to the parameter, before each comparison.
		/// </summary>
		private decimal offset;

		private bool inverse;

		private CompareType type;

		private TimeOffsetType timeOffsetType;

		public decimal Offset
		{
			get
			{
				return this.offset;
			}
			set
			{
				this.offset = value;
			}
		}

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

		public CompareType Type
		{
			get
			{
				return this.type;
			}
			set
			{
				this.type = value;
			}
		}

		public TimeOffsetType TimeOffsetType
		{
			get
			{
				return this.timeOffsetType;
			}
			set
			{
				this.timeOffsetType = value;
			}
		}

		/// <summary>
		/// Example: Type Less, Offset 0, value 5, parameter "10" gives 5 &lt; 10, which is true.
		/// With Inverse set, the != turns that into false, which works as an XOR.
		/// </summary>
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// A missing ConverterParameter is treated as 0, so a converter with no parameter
			// compares the value against zero.
			parameter = (parameter ?? 0);
			object result;
			if (this.Type == CompareType.Less)
			{
				result = (this.ObjectLess(value, parameter) != this.Inverse);
			}
			else if (this.Type == CompareType.Greater)
			{
				result = (this.ObjectGreater(value, parameter) != this.Inverse);
			}
			else
			{
				result = (this.ObjectEquals(value, parameter) != this.Inverse);
			}
			return result;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return Binding.DoNothing;
		}

		/// <summary>
		/// Both texts must parse as the same kind for a branch to apply. The parses use the
		/// thread's current culture rather than the culture argument, so date and decimal
		/// separators follow that culture.
		/// </summary>
		protected bool ObjectLess(object value, object parameter)
		{
			string valueText = string.Format("{0}", value);
			string parameterText = string.Format("{0}", parameter);
			long valueLong;
			long parameterLong;
			bool result;
			decimal valueDecimal;
			decimal parameterDecimal;
			DateTime valueDate;
			DateTime parameterDate;
			TimeSpan valueTime;
			TimeSpan parameterTime;
			if (long.TryParse(valueText, out valueLong) && long.TryParse(parameterText, out parameterLong))
			{
				// The cast drops the fraction of Offset. An Offset of 1.7 on a value of 3 compares
				// as 4, not 4.7.
				result = (valueLong + (long)this.Offset < parameterLong);
			}
			else if (decimal.TryParse(valueText, out valueDecimal) && decimal.TryParse(parameterText, out parameterDecimal))
			{
				result = (valueDecimal + this.Offset < parameterDecimal);
			}
			else if (DateTime.TryParse(valueText, out valueDate) && DateTime.TryParse(parameterText, out parameterDate))
			{
				result = (this.OffsetDateTime(valueDate) < parameterDate);
			}
			else
			{
				// Last resort. If neither side parses as a TimeSpan, the result is false, so plain
				// text is never "less".
				result = (TimeSpan.TryParse(valueText, out valueTime) && TimeSpan.TryParse(parameterText, out parameterTime) && this.OffsetTimeSpan(valueTime) < parameterTime);
			}
			return result;
		}

		/// <summary>
		/// Mirrors ObjectLess with the comparisons reversed and the same parse order and offset
		/// rules.
		/// </summary>
		protected bool ObjectGreater(object value, object parameter)
		{
			string valueText = string.Format("{0}", value);
			string parameterText = string.Format("{0}", parameter);
			long valueLong;
			long parameterLong;
			bool result;
			decimal valueDecimal;
			decimal parameterDecimal;
			DateTime valueDate;
			DateTime parameterDate;
			TimeSpan valueTime;
			TimeSpan parameterTime;
			if (long.TryParse(valueText, out valueLong) && long.TryParse(parameterText, out parameterLong))
			{
				result = (valueLong + (long)this.Offset > parameterLong);
			}
			else if (decimal.TryParse(valueText, out valueDecimal) && decimal.TryParse(parameterText, out parameterDecimal))
			{
				result = (valueDecimal + this.Offset > parameterDecimal);
			}
			else if (DateTime.TryParse(valueText, out valueDate) && DateTime.TryParse(parameterText, out parameterDate))
			{
				result = (this.OffsetDateTime(valueDate) > parameterDate);
			}
			else
			{
				result = (TimeSpan.TryParse(valueText, out valueTime) && TimeSpan.TryParse(parameterText, out parameterTime) && this.OffsetTimeSpan(valueTime) > parameterTime);
			}
			return result;
		}

		/// <summary>
		/// Identical objects, including two nulls, match at once, before any parsing. Long is tried
		/// before bool, so "1" and "1" compare numerically and only "True"/"false"-style text
		/// reaches the bool branch.
		/// </summary>
		public bool ObjectEquals(object value, object parameter)
		{
			bool result;
			if (object.Equals(value, parameter))
			{
				result = true;
			}
			else
			{
				string valueText = string.Format("{0}", value);
				string parameterText = string.Format("{0}", parameter);
				long valueLong;
				long parameterLong;
				bool valueBool;
				bool parameterBool;
				decimal valueDecimal;
				decimal parameterDecimal;
				DateTime valueDate;
				DateTime parameterDate;
				TimeSpan valueTime;
				TimeSpan parameterTime;
				if (long.TryParse(valueText, out valueLong) && long.TryParse(parameterText, out parameterLong))
				{
					result = (valueLong + (long)this.Offset == parameterLong);
				}
				else if (bool.TryParse(valueText, out valueBool) && bool.TryParse(parameterText, out parameterBool))
				{
					result = (valueBool == parameterBool);
				}
				else if (decimal.TryParse(valueText, out valueDecimal) && decimal.TryParse(parameterText, out parameterDecimal))
				{
					result = (valueDecimal + this.Offset == parameterDecimal);
				}
				else if (DateTime.TryParse(valueText, out valueDate) && DateTime.TryParse(parameterText, out parameterDate))
				{
					result = (this.OffsetDateTime(valueDate) == parameterDate);
				}
				else if (TimeSpan.TryParse(valueText, out valueTime) && TimeSpan.TryParse(parameterText, out parameterTime))
				{
					result = (this.OffsetTimeSpan(valueTime) == parameterTime);
				}
				else
				{
					// Reached only when no typed parse fits both sides. For example, "Open" equals
					// "open" here.
					result = string.Equals(valueText, parameterText, StringComparison.CurrentCultureIgnoreCase);
				}
			}
			return result;
		}

		/// <summary>
		/// A zero Offset, or a TimeOffsetType with no case below, returns the time unchanged.
		/// </summary>
		protected DateTime OffsetDateTime(DateTime time)
		{
			DateTime result;
			if (this.Offset != 0m)
			{
				double value = (double)this.Offset;
				switch (this.TimeOffsetType)
				{
				case TimeOffsetType.Millisecond:
					result = time.AddMilliseconds(value);
					return result;
				case TimeOffsetType.Second:
					result = time.AddSeconds(value);
					return result;
				case TimeOffsetType.Minute:
					result = time.AddMinutes(value);
					return result;
				case TimeOffsetType.Hour:
					result = time.AddHours(value);
					return result;
				case TimeOffsetType.Day:
					result = time.AddDays(value);
					return result;
				case TimeOffsetType.Month:
					// Months and years only take whole numbers, so the fraction is dropped: an
					// Offset of 2.9 adds 2 months.
					result = time.AddMonths((int)value);
					return result;
				case TimeOffsetType.Year:
					result = time.AddYears((int)value);
					return result;
				}
			}
			result = time;
			return result;
		}

		/// <summary>
		/// There are no Month or Year cases, so those units leave a TimeSpan unchanged.
		/// </summary>
		protected TimeSpan OffsetTimeSpan(TimeSpan time)
		{
			TimeSpan result;
			if (this.Offset != 0m)
			{
				double value = (double)this.Offset;
				switch (this.TimeOffsetType)
				{
				case TimeOffsetType.Millisecond:
					result = time + TimeSpan.FromMilliseconds(value);
					return result;
				case TimeOffsetType.Second:
					result = time + TimeSpan.FromSeconds(value);
					return result;
				case TimeOffsetType.Minute:
					result = time + TimeSpan.FromMinutes(value);
					return result;
				case TimeOffsetType.Hour:
					result = time + TimeSpan.FromHours(value);
					return result;
				case TimeOffsetType.Day:
					result = time + TimeSpan.FromDays(value);
					return result;
				}
			}
			result = time;
			return result;
		}
	}
}
