/*
 * Builds a summary text for an items control by computing aggregates over ItemsSource and placing
 * them into a composite format string. TjFormat holds comma-separated "field:OP" specs, where OP
 * is COUNT, SUM, AVG or STA_. Each spec's result fills the matching numbered placeholder in
 * TjFmtStr, and the formatted string is stored in Text. Recalculation runs when ItemsSource,
 * TjFormat or TjFmtStr change, or when CommandUpdate is executed. Field values are read from
 * string-keyed dictionaries, DictionaryModel or JObject items; any other item type yields no
 * value.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using RenneZa.Common.Command;
using RenneZa.Common.Util;
using System.Windows.Threading;
using Newtonsoft.Json.Linq;
using RenneZa.Common.Model;
using System.Collections.Generic;
using RenneZa.DB.SQLite;
using Newtonsoft.Json;
using System.Windows.Controls.Primitives;
using System.Collections;
using System.Timers;

namespace RenneZa.Controls.Component
{
    /// <summary>
    /// DataGridStatistics.xaml 的交互逻辑
    /// </summary>
    public partial class DataGridStatistics : ItemsControl
    {
        /// <summary>
        /// Passed to string.Format with one argument per TjFormat spec, so {0} receives the first
        /// spec's result, {1} the second, and so on.
        /// </summary>
        public static readonly DependencyProperty TjFmtStrProperty = DependencyProperty.Register(nameof(TjFmtStr), typeof(string), typeof(DataGridStatistics));
        /// <summary>
        /// A spec list such as "Amount:SUM,Id:COUNT" produces two results, in that order.
        /// </summary>
        public static readonly DependencyProperty TjFormatProperty = DependencyProperty.Register(nameof(TjFormat), typeof(string), typeof(DataGridStatistics));

        public static readonly DependencyProperty TextProperty = DependencyProperty.Register(nameof(Text), typeof(string), typeof(DataGridStatistics));
        public static readonly DependencyProperty CommandUpdateProperty = DependencyProperty.Register(nameof(CommandUpdate), typeof(ICommand), typeof(DataGridStatistics));

        public string TjFmtStr
        {
            get { return (string)GetValue(TjFmtStrProperty); }
            set { SetValue(TjFmtStrProperty, value); }
        }

        public string TjFormat
        {
            get { return (string)GetValue(TjFormatProperty); }
            set { SetValue(TjFormatProperty, value); }
        }

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        public ICommand CommandUpdate
        {
            get { return (ICommand)GetValue(CommandUpdateProperty); }
            set { SetValue(CommandUpdateProperty, value); }
        }

        public DataGridStatistics()
        {
            InitializeComponent();
            // Adding, removing or editing items inside the same collection does not change the
            // ItemsSource property, so bound UI can execute this command to force a recount.
            CommandUpdate = new ActionCommand((o) =>
            {
                UpdateText();
            }, 500);
        }

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            // TextProperty is not in this list, so assigning Text inside UpdateText does not
            // trigger another recalculation.
            if (e.Property == ItemsSourceProperty || e.Property == TjFormatProperty || e.Property == TjFmtStrProperty)
            {
                UpdateText();
            }
        }

        /// <summary>
        /// This overload takes an item and a field name, unlike the inherited GetValue that takes a
        /// DependencyProperty. It checks the supported types in order; a missing key falls through
        /// to the next check and finally returns null.
        /// </summary>
        private object GetValue(object item, string property)
        {
            if (item is System.Collections.Generic.IDictionary<string, object>)
            {
                object result;
                if (((System.Collections.Generic.IDictionary<string, object>)item).TryGetValue(property, out result))
                {
                    return result;
                }
            }
            if (item is DictionaryModel)
            {
                object result;
                if (((DictionaryModel)item).KeyValues.TryGetValue(property, out result))
                {
                    return result;
                }
            }
            if (item is JObject)
            {
                JToken result;
                if (((JObject)item).TryGetValue(property, out result))
                {
                    return result;
                }
            }
            return null;
        }

        private void UpdateText()
        {
            // With any input missing, Text keeps its previous value.
            if (string.IsNullOrWhiteSpace(TjFmtStr) || string.IsNullOrWhiteSpace(TjFormat) || ItemsSource == null)
            {
                return;
            }
            var tjs = TjFormat.Split(',');
            var objs = new string[tjs.Length];
            for (int i = 0; i < tjs.Length; i++)
            {
                // Every spec needs a colon; without one, tt[1] does not exist and the index
                // throws.
                var tt = tjs[i].Split(':');
                // COUNT counts items whose field is present and non-null, so three items with two
                // carrying the field give "2".
                if (tt[1] == "COUNT")
                {
                    int r = 0;
                    foreach (dynamic v in ItemsSource)
                    {
                        dynamic k = GetValue(v, tt[0]);
                        if (k != null)
                        {
                            r++;
                        }
                    }
                    tt[1] = string.Format("{0}", r);
                }
                else if (tt[1] == "SUM")
                {
                    decimal r = 0;
                    foreach (dynamic v in ItemsSource)
                    {
                        dynamic k = GetValue(v, tt[0]);
                        if (k != null)
                        {
                            // Each value is converted from its text form, so numbers, strings and
                            // JSON tokens are handled the same way.
                            r += NumberUtil.ToDecimal(k.ToString());
                        }
                    }
                    tt[1] = r.ToString();
                }
                else if (tt[1] == "AVG")
                {
                    decimal r = 0;
                    int n = 0;
                    foreach (dynamic v in ItemsSource)
                    {
                        dynamic k = GetValue(v, tt[0]);
                        if (k != null)
                        {
                            r += NumberUtil.ToDecimal(k.ToString());
                            n++;
                        }
                    }
                    // Only non-null values count toward n: values 10, 20 and one missing give 30/2
                    // = "15.00", and no values at all give "0.00".
                    tt[1] = (n > 0 ? r / n : 0m).ToString("0.00");
                }
                else if (tt[1] == "STA_")
                {
                    // Here the field part is "keyField|valueField", and it must contain a pipe or
                    // bb[1] throws.
                    var bb = tt[0].Split('|');
                    var key = bb[0];
                    var value = bb[1];

                    var d = new Dictionary<string, decimal>();


                    foreach (dynamic v in ItemsSource)
                    {
                        // Items with a missing key are grouped under the empty string.
                        string k = ((object)GetValue(v, key))?.ToString() ?? "";
                        if (!d.ContainsKey(k))
                        {
                            // A group is created even when its value is missing, so it still
                            // appears in the output with a total of 0.
                            d[k] = 0;
                        }
                        dynamic k2 = GetValue(v, value);
                        if (k2 != null)
                        {
                            d[k] += NumberUtil.ToDecimal(k2.ToString());
                        }

                    }
                    tt[1] = "";
                    foreach (var k in d)
                    {
                        // Groups are joined as "key:total;" entries, for example "A:5;B:0;".
                        tt[1] += (k.Key + ":" + k.Value.ToString() + ";");
                    }
                }
                // An unrecognised operation leaves its own text, such as "MAX", as the result.
                objs[i] = tt[1];
            }
            // string.Format throws a FormatException if TjFmtStr references an index at or beyond
            // the number of specs.
            Text = string.Format(TjFmtStr, objs);
        }
    }
}
