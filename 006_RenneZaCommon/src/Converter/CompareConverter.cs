using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace RenneZa.Common.Converter
{
	/// <summary>
	/// Turns a value into true or false by comparing it with the binding parameter. The result is
	/// then flipped when Inverse is set.
	/// </summary>
	public class CompareConverter : IValueConverter
	{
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

		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// A missing parameter means the value is compared with 0. A null value formats as an
			// empty string and parses as nothing, so it gives false before Inverse is applied.
			parameter = (parameter ?? 0);
			object result;
			if (this.Type == CompareType.Less)
			{
				// != works as exclusive or here: with Inverse set, true becomes false and false
				// becomes true.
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

		protected bool ObjectLess(object value, object parameter)
		{
			string text = string.Format("{0}", value);
			string text2 = string.Format("{0}", parameter);
			long num;
			long num2;
			bool result;
			decimal num3;
			decimal num4;
			DateTime dateTime;
			DateTime dateTime2;
			TimeSpan timeSpan;
			TimeSpan timeSpan2;
			// Both sides must parse as the same kind, using the current culture. Long is tried
			// first so whole numbers compare exactly, then decimal, DateTime and TimeSpan. If no
			// kind fits both sides, the result is false.
			if (long.TryParse(text, out num) && long.TryParse(text2, out num2))
			{
				// Offset is added to the value, never to the parameter, and is truncated toward
				// zero here: value 4 with Offset 1.5 compares as 5.
				result = (num + (long)this.Offset < num2);
			}
			else if (decimal.TryParse(text, out num3) && decimal.TryParse(text2, out num4))
			{
				result = (num3 + this.Offset < num4);
			}
			else if (DateTime.TryParse(text, out dateTime) && DateTime.TryParse(text2, out dateTime2))
			{
				result = (this.OffsetDateTime(dateTime) < dateTime2);
			}
			else
			{
				result = (TimeSpan.TryParse(text, out timeSpan) && TimeSpan.TryParse(text2, out timeSpan2) && this.OffsetTimeSpan(timeSpan) < timeSpan2);
			}
			return result;
		}

		protected bool ObjectGreater(object value, object parameter)
		{
			string text = string.Format("{0}", value);
			string text2 = string.Format("{0}", parameter);
			long num;
			long num2;
			bool result;
			decimal num3;
			decimal num4;
			DateTime dateTime;
			DateTime dateTime2;
			TimeSpan timeSpan;
			TimeSpan timeSpan2;
			if (long.TryParse(text, out num) && long.TryParse(text2, out num2))
			{
				result = (num + (long)this.Offset > num2);
			}
			else if (decimal.TryParse(text, out num3) && decimal.TryParse(text2, out num4))
			{
				result = (num3 + this.Offset > num4);
			}
			else if (DateTime.TryParse(text, out dateTime) && DateTime.TryParse(text2, out dateTime2))
			{
				result = (this.OffsetDateTime(dateTime) > dateTime2);
			}
			else
			{
				result = (TimeSpan.TryParse(text, out timeSpan) && TimeSpan.TryParse(text2, out timeSpan2) && this.OffsetTimeSpan(timeSpan) > timeSpan2);
			}
			return result;
		}

		public bool ObjectEquals(object value, object parameter)
		{
			bool result;
			// Equal objects, including two nulls, give true before any parsing, and no offset is
			// applied.
			if (object.Equals(value, parameter))
			{
				result = true;
			}
			else
			{
				string text = string.Format("{0}", value);
				string text2 = string.Format("{0}", parameter);
				long num;
				long num2;
				bool flag;
				bool flag2;
				decimal num3;
				decimal num4;
				DateTime dateTime;
				DateTime dateTime2;
				TimeSpan timeSpan;
				TimeSpan timeSpan2;
				if (long.TryParse(text, out num) && long.TryParse(text2, out num2))
				{
					result = (num + (long)this.Offset == num2);
				}
				else if (bool.TryParse(text, out flag) && bool.TryParse(text2, out flag2))
				{
					result = (flag == flag2);
				}
				else if (decimal.TryParse(text, out num3) && decimal.TryParse(text2, out num4))
				{
					result = (num3 + this.Offset == num4);
				}
				else if (DateTime.TryParse(text, out dateTime) && DateTime.TryParse(text2, out dateTime2))
				{
					result = (this.OffsetDateTime(dateTime) == dateTime2);
				}
				else if (TimeSpan.TryParse(text, out timeSpan) && TimeSpan.TryParse(text2, out timeSpan2))
				{
					result = (this.OffsetTimeSpan(timeSpan) == timeSpan2);
				}
				else
				{
					// This is the last resort when the two sides share no parsable kind: the texts
					// are compared in the current culture, ignoring case.
					result = string.Equals(text, text2, StringComparison.CurrentCultureIgnoreCase);
				}
			}
			return result;
		}

		protected DateTime OffsetDateTime(DateTime time)
		{
			DateTime result;
			// A zero offset leaves the time as it is, whatever the unit.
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
					// Months and years take whole numbers only. The offset is cut toward zero, so
					// 1.9 adds one month.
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

		protected TimeSpan OffsetTimeSpan(TimeSpan time)
		{
			TimeSpan result;
			// Month and Year have no case here, so a time span is left unchanged for those units.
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
