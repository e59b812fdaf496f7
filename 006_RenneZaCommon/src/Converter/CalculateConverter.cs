/*
 * Applies one operation, chosen by Arithmetic, to numbers from bindings. A single binding combines
 * its value with the converter parameter; a multi-binding combines all its values in order. Every
 * input becomes a decimal through ParseDecimal, is folded by DoArithmetic, and then goes to the
 * inherited ConvertType for the output.
 */
using System;
using System.Linq;
using System.Windows.Data;
using System.Windows.Markup;

namespace RenneZa.Common.Converter
{
    /// <summary>
    /// 计算转换器
    /// </summary>
    public class CalculateConverter : NumberTypeConverter, IMultiValueConverter
    {
        public ArithmeticType Arithmetic { get; set; }

        public override object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // With no parameter there is nothing to combine, so the inherited single-value
            // conversion runs instead.
            if (parameter != null)
            {
                var enumerable = new[] { value, parameter };
                var sum = this.DoArithmetic(from object v in enumerable select ParseDecimal(v));
                return this.ConvertType(sum);
            }
            else
                return base.Convert(value, targetType, parameter, culture);
        }

        /// <summary>
        /// 计算数值
        /// </summary>
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var sum = this.DoArithmetic(from object v in values select ParseDecimal(v));
            return this.ConvertType(sum);
        }

        private static decimal ParseDecimal(object v)
        {
            decimal v_decimal;
            // Formatting to text first lets any object be parsed with the current culture. Null
            // and unparseable input become 0, which zeroes a product and makes a later divisor
            // throw DivideByZeroException.
            return decimal.TryParse(string.Format("{0}", v), out v_decimal) ? v_decimal : decimal.Zero;
        }

        private decimal DoArithmetic(System.Collections.Generic.IEnumerable<decimal> enumerable)
        {
            switch (this.Arithmetic)
            {
                case ArithmeticType.Add:
                    return enumerable.Sum();
                case ArithmeticType.Subtract:
                    // Negating every element after the first gives the first minus the rest: 10,
                    // 3, 2 yields 10 - 3 - 2 = 5.
                    var sum2 = enumerable.Select((d, i) => i == 0 ? d : -d).Sum();
                    return sum2;
                case ArithmeticType.Multiply:
                    var multiply = decimal.One;
                    foreach (var d in enumerable)
                    {
                        multiply *= d;
                    }
                    return multiply;
                case ArithmeticType.Divide:
                    var divide = decimal.One;
                    var j = 0;
                    foreach (var d in enumerable)
                    {
                        // The first number is the dividend and each later one divides it: 12, 3, 2
                        // yields 12 / 3 / 2 = 2. An empty sequence returns 1.
                        if (j == 0)
                            divide *= d;
                        else
                            divide /= d;
                        j++;
                    }
                    return divide;
                // Any Arithmetic value outside the four handled ones throws NotSupportedException
                // at conversion time.
                default:
                    throw new System.NotSupportedException();
            }
        }
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new System.NotSupportedException();
        }
        /// <summary>
        /// Returning this makes markup use yield this same converter instance.
        /// </summary>
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }
    }
}
