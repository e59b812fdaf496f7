/*
 * Supplies change notification for dynamic models. NotifyModel raises PropertyChanged for a name
 * that defaults to the calling member, and UpdateProper writes a backing field and notifies only
 * when the value really changed. ValidateAttribute is a property marker that carries optional
 * data.
 */
using System.Dynamic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace RenneZa.Common.Model
{
    /// <summary>
    /// 属性改变事件类
    /// </summary>
    public class NotifyModel : DynamicObject, INotifyPropertyChanged
    {

        //定义属性改变后发生的事件
        public event PropertyChangedEventHandler PropertyChanged;

        //定义执行了属性通知后引发的事件  
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void OnPropertyChanged([CallerMemberName] string propertyName = "")
        {
            if (null != PropertyChanged)
            {
                // The handler is read once through ?., so a subscriber that leaves between the
                // check and the call does not cause a null reference.
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void UpdateProper<T>(ref T properValue, T newValue, [CallerMemberName] string properName = "")
        {
            // Equals here is object.Equals(object, object), so two nulls count as equal and value
            // types are compared boxed; writing 3 to a field already holding 3 raises nothing.
            if (!Equals(properValue, newValue))
            {
                properValue = newValue;
                OnPropertyChanged(properName);
            }
        }       
    }

    /// <summary>
    /// Marks a property that ValidateModel.Validate() checks, allowed only on properties; the
    /// optional order, message and name are kept for readers of the attribute.
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.Property)]
    public sealed class ValidateAttribute : System.Attribute
    {
        public ValidateAttribute()
        {
        }

        public ValidateAttribute(int order, string message, string name)
        {
            Order = order;
            Message = message;
            Name = name;
        }

        public int Order { get; }

        public string Message { get; }

        public string Name { get; }
    }
    
}
