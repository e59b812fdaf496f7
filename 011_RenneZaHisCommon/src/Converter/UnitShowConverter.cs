/*
 * Formats a stock quantity with unit names taken from the Units dictionary, wrapped in
 * StringFormat. With two values, these are a quantity and a unit id. With four values, they are a
 * quantity, a pack unit id, a sub-unit id and a conversion factor, and the quantity is split into
 * whole packs plus the remaining sub-units. Any other value count, or a quantity or factor that
 * does not parse as an int, gives an empty string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Data;

namespace RenneZa.His.Common.Converter
{
    public class UnitShowConverter : DependencyObject, IMultiValueConverter
    {

        public string StringFormat
        {
            get { return (string)GetValue(StringFormatProperty); }
            set { SetValue(StringFormatProperty, value); }
        }

        public IDictionary<object, object> Units
        {
            get { return (IDictionary<object, object>)GetValue(UnitsProperty); }
            set { SetValue(UnitsProperty, value); }
        }

        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (values.Length == 2)  // 小专门处理药品最小单位换算销售单位，参考药品的子单位功能
            {
                int v;
                // Example: with Units {7:"X"}, the values ["12", 7] give "12X" before StringFormat
                // is applied.
                if (int.TryParse(String.Format("{0}", values[0]), out v))
                {
                    var tempUnitValue = String.Format("{0}{1}", v, UnitForId(values[1]));
                    return String.Format(StringFormat, tempUnitValue);

                }
                return "";
            }

            if (values.Length == 4) 
            {
                int v, u;
                if (int.TryParse(String.Format("{0}", values[0]), out v) &&
                    int.TryParse(String.Format("{0}", values[3]), out u))
                {
                    // When the pack and sub-unit ids are the same, no split is done, and the
                    // quantity is shown in that single unit.
                    if (Object.Equals(values[1], values[2]))
                    {
                        var tempUnitValue = String.Format("{0}{1}", v, UnitForId(values[1]));
                        return String.Format(StringFormat, tempUnitValue);
                    }
                    // Example: quantity 25 with 10 per pack shows 2 packs then 5 sub-units, while
                    // 20 shows 2 packs only. A factor of 0 shows the quantity unsplit in the sub-unit.
                    if (u == 0)
                    {
                        var tempUnitValue = String.Format("{0}{1}", v, UnitForId(values[2]));
                        return String.Format(StringFormat, tempUnitValue);
                    }
                    // Integer division and remainder: with 25 and a factor of 10, v / u is 2 and v
                    // % u is 5.
                    if (v % u == 0)
                    {
                        var tempUnitValue = String.Format("{0}{1}", v / u, UnitForId(values[1]));
                        return String.Format(StringFormat, tempUnitValue);
                    }
                    else
                    {

                        var tempUnitValue = String.Format("{0}{1}{2}{3}", v / u, UnitForId(values[1]), v % u, UnitForId(values[2]));
                        return String.Format(StringFormat, tempUnitValue);
                    }
                }
                // A quantity or factor that cannot be parsed gives an empty string, not an
                // exception.
                return "";
            }
            return "";
        }

        private object UnitForId(object id)
        {
            if (Units != null)
            {
                object unit;
                if (Units.TryGetValue(id, out unit))
                    return unit;
                // When the id is not a key, the lookup runs in reverse and returns the key of the
                // first entry whose value equals the id. If nothing matches, the default pair's
                // Key, which is null, is returned.
                return Units.FirstOrDefault(u => Object.Equals(u.Value, id)).Key;
            }
            return null;
        }

        public static readonly DependencyProperty
            StringFormatProperty = DependencyProperty.Register("StringFormat", typeof(string), typeof(UnitShowConverter), new PropertyMetadata("{0}"));

        public static readonly DependencyProperty
            UnitsProperty = DependencyProperty.Register("Units", typeof(IDictionary<object, object>), typeof(UnitShowConverter));


        #region IMultiValueConverter 成员

        /// <summary>
        /// Only one-way bindings are supported; converting back throws.
        /// </summary>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
