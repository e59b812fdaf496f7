/*
 * Registers the attached CornerRadius property Radius with a default of 0, so corners stay square
 * until it is set; with no change callback, a template must bind to it for rounding to show.
 */
using System.Windows;

namespace RenneZa.Common.Attach
{
    //被应用于视觉元素，该附加属性为其提供曲率半径属性，从而带来圆角效果
    public class Corner
    {
        public static readonly DependencyProperty RadiusProperty =
            DependencyProperty.RegisterAttached("Radius", typeof(CornerRadius), typeof(Corner), new PropertyMetadata(new CornerRadius(0)));

        public static CornerRadius GetRadius(DependencyObject obj)
        {
            return (CornerRadius)obj.GetValue(RadiusProperty);
        }

        public static void SetRadius(DependencyObject obj, CornerRadius value)
        {
            obj.SetValue(RadiusProperty, value);
        }
    }
}
