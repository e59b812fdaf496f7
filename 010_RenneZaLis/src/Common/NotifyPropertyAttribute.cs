using System;

namespace RenneZa.Common.Notification
{
    /// <summary>
    /// Marks a view-model property whose value lives in the model's value store: its setter goes
    /// through SetValue, which raises the change notification the bindings listen to.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, Inherited = true)]
    public sealed class NotifyPropertyAttribute : Attribute
    {
    }
}
