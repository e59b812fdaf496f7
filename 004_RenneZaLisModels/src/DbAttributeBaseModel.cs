/*
 * Provides a marker attribute and a base model whose Validate, after the inherited check, uses
 * reflection to find string properties tagged with the marker and fills blank ones with "0".
 * Subclasses get this behavior just by tagging properties.
 */
using System;
using System.Reflection;
using RenneZa.Common.Model;

namespace RenneZa.Lis.Models
{
    /// <summary>  
    /// 数据基础模型 Attribute
    /// </summary>  
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class IntTypeValueAttribute : Attribute
    {
    }

    /// <summary>  
    /// 数据库模型基类
    /// </summary>  
    public class DbAttributeBaseModel : DictionaryModel
    {
        // 整型值为空默认赋值0
        public override bool Validate()
        {
            if (!base.Validate()) {
                return false;
            }
            foreach (var prop in GetType().GetProperties()) {
                // A property is rewritten only if it has the tag and a setter. An untagged
                // property, or one with only a getter, is skipped.
                if (prop.IsDefined(typeof(IntTypeValueAttribute), false) && prop.SetMethod != null)
                {
                    var value = prop.GetValue(this);
                    // Null, empty or whitespace string values are
                    // replaced with "0".
                    if (value is string || prop.PropertyType == typeof(string))
                    {
                        // For example, null, "" or "  " becomes "0", while "2" stays "2". A tagged
                        // property that is not a string is never changed.
                        if (string.IsNullOrWhiteSpace(value?.ToString())) {
                            prop.SetValue(this, "0");
                        }
                    }
                }
            }
            return true;
        }
    }
}
