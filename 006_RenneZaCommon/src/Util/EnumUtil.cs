using System;
using System.ComponentModel;
using System.Reflection;

namespace RenneZa.Common.Util
{
    /// <summary>
    /// Util: 枚举
    /// </summary>
    public static class EnumUtil
    {
        /// <summary>
        /// 枚举值的描述（DescriptionAttribute），没有描述时为枚举名
        /// </summary>
        public static string GetDescription(this Enum value)
        {
            if (value == null)
                return null;
            FieldInfo field = value.GetType().GetField(value.ToString());
            DescriptionAttribute attribute = field?.GetCustomAttribute<DescriptionAttribute>();
            return attribute?.Description ?? value.ToString();
        }
    }
}
