using System;

namespace RenneZa.Common.Annotation.Data
{
    /// <summary>
    /// 控件取值方式
    /// </summary>
    public enum SetControlValueAction
    {
        /// <summary>
        /// 按单个值设置
        /// </summary>
        SET_VALUE,
        /// <summary>
        /// 按集合设置（列表数据源）
        /// </summary>
        SET_COLLECTION
    }

    /// <summary>
    /// Describes a bound data property of a view model: the property name raised on change and how
    /// a control takes its value. It carries the description only; the property's own accessors
    /// do the storing and notifying.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class DataAttribute : Attribute
    {
        /// <summary>
        /// 变更时通知的属性名
        /// </summary>
        public string RefreshPropertyNotifyName { get; set; }

        /// <summary>
        /// 控件取值方式
        /// </summary>
        public SetControlValueAction SetMethod { get; set; } = SetControlValueAction.SET_VALUE;
    }
}
