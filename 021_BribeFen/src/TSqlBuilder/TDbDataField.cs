/*
 * Adds column bindings and a column selector to a data field, keeping both in the base class's
 * keyed store under their JSON names.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using BribeFen.TDataWork.Model;

namespace BribeFen.TSqlBuilder;

/// <summary>
/// 数据库数据转换配置字段
/// </summary>
public class TDbDataField : TDataField
{
    /// <summary>
    /// 列绑定集合
    /// </summary>
    [JsonProperty("table_column_bindings")]
    public List<TTableColumnBinding> TableColumnBindings
    {
        // The stored object is cast back, so this key must hold this list type.
        get => (List<TTableColumnBinding>)GetValue("table_column_bindings");
        set => SetValue(value, "table_column_bindings");
    }
    /// <summary>
    /// 列选择器
    /// </summary>
    [JsonProperty("table_column_selector")]
    [JsonConverter(typeof(TTableColumnSelectorConverter))]
    public TTableColumnSelector TableColumnSelector
    {
        // Reads the key that the setter writes, so both accessors must keep the same string.
        get => (TTableColumnSelector)GetValue("table_column_selector");
        set => SetValue(value, "table_column_selector");
    }
}
