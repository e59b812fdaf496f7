/*
 * Builds a display string describing how one unit holds a count of another. It expects three bound
 * values: an outer unit id, a count and an inner unit id. Each id is looked up in the Units
 * dictionary. The pieces are joined as "{outer}支{count}{inner}" and then placed into StringFormat.
 * StringFormat and the HasNoSip text are dependency properties, so they can be bound or set in
 * XAML.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Data;

namespace RenneZa.His.Common.Converter
{
    public class UnitShipConverter : DependencyObject, IMultiValueConverter
    {

        public string StringFormat
        {
            get { return (string)GetValue(StringFormatProperty); }
            set { SetValue(StringFormatProperty, value); }
        }
        public string HasNoSip
        {
            get { return (string)GetValue(HasNoSipProperty); }
            set { SetValue(HasNoSipProperty, value); }
        }
        public IDictionary<object, object> Units
        {
            get { return (IDictionary<object, object>)GetValue(UnitsProperty); }
            set { SetValue(UnitsProperty, value); }
        }

        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Any other number of values throws, so a binding must always supply exactly three.
            if (values.Length == 3)
            {
                // When both unit ids are equal, there is no second unit to relate, and the
                // HasNoSip text is returned instead.
                if (Object.Equals(values[0], values[2]))
                    return HasNoSip;
                int count;
                if (int.TryParse(String.Format("{0}", values[1]), out count))
                {
                    // With Units {1:"A", 2:"B"} and values [1, "10", 2], this gives "A支10B". A
                    // count that does not parse as an int gives "".
                    var tempUnitValue = String.Format("{0}支{1}{2}", UnitForId(values[0]), count, UnitForId(values[2]));
                    return String.Format(StringFormat, tempUnitValue);
                }
                return "";
            }
            throw new NotImplementedException("Must have 4 binding values for conversion.");
        }

        private object UnitForId(object id)
        {
            object unit;
            // An id missing from Units, or a null Units, gives null, which formats as empty text.
            if (Units != null && Units.TryGetValue(id, out unit))
                return unit;
            return null;
        }

        public static readonly DependencyProperty
            StringFormatProperty = DependencyProperty.Register("StringFormat", typeof(string), typeof(UnitShipConverter), new PropertyMetadata("{0}"));

        public static readonly DependencyProperty
           HasNoSipProperty = DependencyProperty.Register("HasNoSip", typeof(string), typeof(UnitShipConverter), new PropertyMetadata("没有子单位"));

        public static readonly DependencyProperty
            UnitsProperty = DependencyProperty.Register("Units", typeof(IDictionary<object, object>), typeof(UnitShipConverter));


        #region IMultiValueConverter 成员

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
