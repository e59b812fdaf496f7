using System.Windows;

namespace RenneZa.Common.Attach
{
    /// <summary>
    /// 附加属性：按钮图标类型
    /// </summary>
    public class Icon
    {
        public static readonly DependencyProperty TypeProperty =
            DependencyProperty.RegisterAttached("Type", typeof(IconType), typeof(Icon), new PropertyMetadata(IconType.None));

        public static IconType GetType(DependencyObject obj)
        {
            return (IconType)obj.GetValue(TypeProperty);
        }

        public static void SetType(DependencyObject obj, IconType value)
        {
            obj.SetValue(TypeProperty, value);
        }
    }
}
