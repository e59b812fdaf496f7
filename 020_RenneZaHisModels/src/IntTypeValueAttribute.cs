using System;

namespace RenneZa.His.Models
{
    /// <summary>
    ///  自动根据属性是否为null设置为 0    1
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class IntTypeValueAttribute : Attribute
    {

    }
}
