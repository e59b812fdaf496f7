/*
 * Maps bound values through the KeyValues dictionary, key to value, or value to key when Inverse
 * is set. Forward lookup tries the raw key, then its text, then a split of delimited strings, then
 * a copy keyed by each key's text. Unmatched input returns unchanged, or as "" when ReturnEmpty is
 * set. The reversed dictionary is built on first inverse use and dropped whenever KeyValues is
 * assigned.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;

namespace RenneZa.Common.Converter
{
    public class KeyValueConverter : DependencyObject, IValueConverter
    {
        public bool Inverse { get; set; }

        /// <summary>
        /// 如果为找到Key值，会返回"",
        /// 你可以选在返回null或者空字符串
        /// </summary>
        public bool ReturnEmpty { get; set; }

        public static readonly DependencyProperty KeyValuesProperty = DependencyProperty.Register(
         "KeyValues",
         typeof(IDictionary<object, object>),
         typeof(KeyValueConverter));

        public IDictionary<object, object> KeyValues
        {
            get { return (IDictionary<object, object>)this.GetValue(KeyValueConverter.KeyValuesProperty); }
            set { SetValue(KeyValuesProperty, value); }
        }
        /// <summary>
        /// Cached reverse of KeyValues. Changes inside the same dictionary object do not clear it;
        /// only assigning KeyValues does.
        /// </summary>
        private IDictionary<object, object> keyValuesInverse;
        public IDictionary<object, object> KeyValuesInverse
        {
            get { return keyValuesInverse; }
            set { keyValuesInverse = value; }
        }

        /// <summary>
        /// 分割字符串 :如果传入的key值包含分割字符，进行分割转换。
        /// </summary>
        public string SplitChar { get; set; }

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            if (e.Property == KeyValueConverter.KeyValuesProperty)
            {
                this.KeyValuesInverse = null;
            }
        }

        public object Convert(object cvt_key, Type targetType, object parameter, CultureInfo culture)
        {
            // A null input or a missing dictionary skips every lookup and falls to the return at
            // the end.
            if (this.KeyValues != null && cvt_key != null)
            {
                if (this.Inverse)
                {

                    if (this.KeyValuesInverse == null)
                    {
                        this.KeyValuesInverse = new Dictionary<object, object>();
                        // Dictionary.Add throws ArgumentException when two keys share a value and
                        // ArgumentNullException for a null value. Inverse mode therefore needs
                        // distinct, non-null values.
                        foreach (var kv in this.KeyValues)
                        {
                            this.KeyValuesInverse.Add(kv.Value, kv.Key);
                        }
                    }

                    object value;
                    if (this.KeyValuesInverse.TryGetValue(cvt_key, out value))
                        return value;

                    if (this.KeyValuesInverse.TryGetValue(string.Format("{0}", cvt_key), out value))
                        return value;
                }
                else
                {
                    object value;
                    //先完全匹配
                    if (this.KeyValues.TryGetValue(cvt_key, out value))
                        return value;

                    //以字符串去匹配 一定能转化
                    if (this.KeyValues.TryGetValue(string.Format("{0}", cvt_key), out value))
                        return value;

                    //尝试分割后转化
                    if (!string.IsNullOrEmpty(this.SplitChar) && cvt_key is string && (cvt_key as string).Contains(this.SplitChar))
                    {
                        // Splits on every character of SplitChar and skips empty segments. With
                        // KeyValues {"1":"A","2":"B"} and SplitChar ",", input "1,2," builds
                        // "A,B," and the trailing separator is trimmed to "A,B".
                        var keys = (cvt_key as string).Split(this.SplitChar.ToCharArray());
                        string str = "";
                        foreach (var key in keys)
                        {
                            var tempkey = key;
                            if (!string.IsNullOrEmpty(tempkey))
                            {
                                if (!this.KeyValues.TryGetValue(tempkey, out value))
                                {
                                    // A segment that is not an exact key is compared against each
                                    // key's text. With no match, Find returns a default pair whose
                                    // null Value adds only the separator.
                                    var tempV = KeyValues.ToList().Find(k => k.Key.ToString().Equals(tempkey));
                                    value = tempV.Value;
                                }
                                str += $"{value}{this.SplitChar}";
                            }
                        }
                        if (!string.IsNullOrEmpty(str))
                        {
                            str = str.Substring(0, str.Length - this.SplitChar.Length);
                        }
                        return str;
                    }

                    // Last attempt: keys are rewritten as text, so an int key 1 matches input "1".
                    // Keys with the same text keep the later entry.
                    var keyValues = new Dictionary<string, object>();
                    foreach (var item in this.KeyValues)
                        keyValues[item.Key.ToString()] = item.Value;

                    if (keyValues.TryGetValue(cvt_key.ToString(), out value))
                        return value;
                }
            }

            //因为 StringFormat 进入Value会是string 类型格式化，所以返回参数时不能返回null
            if (this.ReturnEmpty) return "";

            return cvt_key;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Ignores Inverse. Returns the first key whose value equals the input by
            // object.Equals, otherwise the input itself.
            if (this.KeyValues != null)
            {
                foreach (var kvp in this.KeyValues)
                {
                    if (object.Equals(value, kvp.Value))
                        return kvp.Key;
                }
            }
            return value;
        }
    }
}
