using System;

namespace RenneZa.Common.Annotation.Method
{
    /// <summary>
    /// Marks a view-model method that a CommandAttribute names, so that it is known to be called
    /// by reflection.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class MethodAttribute : Attribute
    {
    }
}
