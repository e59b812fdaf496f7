/*
 * Converts one loosely typed value into int, long, float, double, decimal, DateTime or string. The
 * constructor treats a null reference and the exact text "null" alike as missing. Each To method
 * then returns a default (0, DateTime.MinValue or an empty string) for missing or empty values and
 * otherwise converts the value or parses its text form. ToObject chooses one of these conversions
 * from a lower-case type name, and GetType maps such names to a Type.
 */
using System;

namespace Renneza.Service.Client
{
    public class ObjectConverter
    {
        private object _object;

        public ObjectConverter(object obj)
        {
            _object = obj;
            // The match is case-sensitive, so "NULL" or "Null" stays as text and is later parsed
            // like any other string.
            if (_object != null && "null".Equals(_object.ToString()))
            {
                _object = null;
            }
        }

        public override string ToString()
        {
            string result = "";
            if (_object != null)
            {
                if (_object is DateTime)
                {
                    // Dates use DateTimeUtil.DateFormatLong, other values use their own ToString, and
                    // null gives an empty string.
                    result = ((DateTime)_object).ToString(RenneZa.Common.Util.DateTimeUtil.DateFormatLong);
                }
                else {
                    result = _object.ToString();
                }
            }
            return result;
        }

        public int ToInt()
        {
            int rst = 0;
            // A null or empty value gives 0 here instead of an exception.
            if (_object != null && _object.ToString() != "")
            {
                try
                {
                    // Boxed numbers are rounded to even, so 3.7 gives 4 and 2.5 gives 2. Text with
                    // a fraction such as "3.7" throws here, and the fallback floors it through
                    // decimal, giving 3, and "-2.5" gives -3.
                    rst = Convert.ToInt32(_object);
                }
                catch
                {
                    //无法转换为int的，转化为decimal再继续
                    rst = int.Parse(Math.Floor(decimal.Parse(_object.ToString())) + "");
                }

            }
            return rst;
        }

        public decimal ToDecimal()
        {
            decimal rst = 0;
            if (_object != null && _object.ToString() != "")
            {
                if ("null".Equals(_object.ToString()))
                {
                    _object = null;
                }
                // decimal.Parse reads the text with the current culture, so the decimal separator
                // it accepts depends on that culture, and text that is not numeric throws
                // FormatException.
                rst = decimal.Parse(_object.ToString());
            }
            return rst;
        }

        public float ToFloat()
        {
            float rst = 0;
            if (_object != null && _object.ToString() != "")
            {
                rst = float.Parse(_object.ToString());
            }
            return rst;
        }

        public double ToDouble()
        {
            double rst = 0;
            if (_object != null && _object.ToString() != "")
            {
                rst = double.Parse(_object.ToString());
            }
            return rst;
        }

        public long ToLong()
        {
            long rst = 0;
            if (_object != null && _object.ToString() != "")
            {
                rst = long.Parse(_object.ToString());
            }
            return rst;
        }

        public DateTime ToDateTime()
        {
            var rst = DateTime.MinValue;
            if (_object != null && _object.ToString() != "")
            {
                // Convert.ToDateTime parses strings with the current culture and passes DateTime
                // values through unchanged.
                rst = Convert.ToDateTime(_object);
            }
            return rst;
        }

        /// <summary>
        /// Type names are compared exactly and case-sensitively, so "Int" or a null name falls
        /// through to the string conversion.
        /// </summary>
        public object ToObject(string type)
        {

            object obj = null;
            if ("int".Equals(type))
            {
                obj = ToInt();
            }
            else if ("double".Equals(type))
            {
                obj = ToDouble();
            }
            else if ("decimal".Equals(type))
            {
                obj = ToDecimal();
            }
            else if ("float".Equals(type))
            {
                obj = ToFloat();
            }
            else if ("datetime".Equals(type))
            {
                obj = ToDateTime();
            }
            else if ("long".Equals(type))
            {
                obj = ToLong();
            }
            else
            {
                obj = ToString();
            }
            return obj;
        }


        /// <summary>
        /// Any name not matched below, including null, maps to typeof(string).
        /// </summary>
        public static Type GetType(string type)
        {
            Type t = null;
            if ("int".Equals(type))
            {
                t = typeof(int);
            }
            else if ("double".Equals(type))
            {
                t = typeof(double);
            }
            else if ("decimal".Equals(type))
            {
                t = typeof(decimal);
            }
            else if ("float".Equals(type))
            {
                t = typeof(float);
            }
            else if ("datetime".Equals(type))
            {
                t = typeof(DateTime);
            }
            else
            {
                t = typeof(string);
            }
            return t;
        }
    }
}
