/*
 * Defines the cancelable arguments for opening a search box's popup panel, and a popup list view
 * model that also acts as a WPF value converter. The converter turns raw column values into
 * display text using the per-field lookup tables in KVColumns, and returns the value unchanged
 * when there is no match.
 */
using System;
using System.Collections.Generic;
using System.Windows.Data;
using System.Windows.Input;
using RenneZa.Common.Fragments;

namespace RenneZa.Controls.Component
{
    /// <summary>
    /// ContinueOpen can only be assigned inside this assembly, so handlers receive it but cannot
    /// replace it.
    /// </summary>
    public class PanelOpeningEventArgs : System.EventArgs
    {
        /// <summary>
        /// 取消弹出面板打开操作，不执行下一轮查询
        /// </summary>
        public bool Cancel { get; set; }
        /// <summary>
        /// 点击查询的文本框
        /// </summary>
        public SearchBox Box { get; set; }
        /// <summary>
        /// 继续打开
        /// </summary>
        public Action ContinueOpen { get; internal set; }
    }

    public class SearchBoxPanelMV : ListViewModel<object>, IValueConverter
    {
        public string ServiceId { get; set; }
        public string ServiceName { get; set; }
        public string ServiceDatabase { get; set; }
        public string ServiceSql { get; set; }
        public string RequestParamsStr { get; set; }
        public int MaxShowColumnNum { get; internal set; }
        /// <summary>
        /// The outer key is a field name passed as the converter parameter; the inner dictionary
        /// maps a raw cell value to its display text.
        /// </summary>
        public IDictionary<string,IDictionary<object,object>> KVColumns   { get; set; }

        /// <summary>
        /// These properties are kept by name in the base class's value store rather than in fields.
        /// </summary>
        public int SelectedIndex { get { return GetInt(nameof(SelectedIndex)); } set { SetValue(value, nameof(SelectedIndex)); } }
        public string Keyword { get { return GetString(nameof(Keyword)); } set { SetString(value, nameof(Keyword)); } }
        public string KeywordField { get { return GetString(nameof(KeywordField)); } set { SetString(value, nameof(KeywordField)); } }
        public ICommand CommandSearch { get { return (ICommand)GetValue(nameof(CommandSearch)); } set { SetValue(value, nameof(CommandSearch)); } }
        public ICommand CommandPage { get { return (ICommand)GetValue(nameof(CommandPage)); } set { SetValue(value, nameof(CommandPage)); } }

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string field = parameter as string;
            IDictionary<object,object> dict;
            // Example: with parameter "Status" and KVColumns["Status"] = {1: "Open"}, a value of 1
            // returns "Open". A value of 2, a null value, or an unknown field returns the value
            // itself.
            if(field != null && KVColumns != null && KVColumns.TryGetValue(field, out dict) && value != null)
            {
                object text;
                if (dict.TryGetValue(value, out text))
                    return text;
            }
            return value;
        }
        /// <summary>
        /// Returning Binding.DoNothing leaves the source unchanged, so this binding is effectively
        /// one-way.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        { return Binding.DoNothing; }
    }
}
