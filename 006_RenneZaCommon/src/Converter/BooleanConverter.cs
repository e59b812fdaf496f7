/*
 * Turns a bound value into a bool for WPF bindings. With a converter parameter, it compares the
 * value to the parameter through a CompareConverter. Without one, ConvertToBoolean judges the
 * value itself. Inverse flips either result.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Windows.Data;

namespace RenneZa.Common.Converter
{
    public class BooleanConverter : IValueConverter
    {
        private readonly CompareConverter equalsConverter;

        public BooleanConverter()
        {
            this.equalsConverter = new CompareConverter();
        }

        public bool Inverse { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A non-null parameter means equality mode. The result is
            // CompareConverter.ObjectEquals(value, parameter), and "!= this.Inverse" works as XOR,
            // so Inverse=true negates it.
            if (parameter != null)
                return this.equalsConverter.ObjectEquals(value, parameter) != this.Inverse;
            else
                return this.ConvertToBoolean(value) != this.Inverse;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Binding.DoNothing makes WPF leave the source untouched, so target-side edits are
            // never written back.
            return Binding.DoNothing;
        }

        public bool ConvertToBoolean(object value)
        {
            if (value is bool)
                return (bool)value;

            // Numbers count as true only when strictly positive, so 0 and -1 both give false.
            if (value is int)
                return (int)value > 0;

            if (value is short)
                return (short)value > 0;

            if (value is long)
                return (long)value > 0;

            if (value is float)
                return (float)value > 0;

            if (value is double)
                return (double)value > 0;

            if (value is decimal)
                return (decimal)value > 0;

            // Strings are tried as bool, then long, then decimal, using the current culture:
            // "True" gives true, "-3" false, "0.5" true, "abc" true, and empty or whitespace
            // false.
            var text = value as string;
            if (text != null)
            {
                bool b;
                if (Boolean.TryParse(text, out b))
                    return b;

                long l;
                if (Int64.TryParse(text, out l))
                    return l > 0;

                decimal d;
                if (Decimal.TryParse(text, out d))
                    return d > 0;

                return !String.IsNullOrWhiteSpace(text);
            }

            var list = value as ICollection;
            if (list != null)
                return list.Count > 0;

            // Any other type, such as a byte, is true whenever it is non-null.
            return value != null;
        }
    }
}
