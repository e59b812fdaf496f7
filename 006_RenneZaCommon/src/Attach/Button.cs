/*
 * Registers a bool attached property, VisibleBindCommand, defaulting to false, with static get and
 * set accessors; no change callback is registered, so a value has effect only where styles or
 * templates read it.
 */
using System.Windows;

namespace RenneZa.Common.Attach
{
    public class Button
    {
        public static readonly DependencyProperty VisibleBindCommandProperty =
            DependencyProperty.RegisterAttached("VisibleBindCommand", typeof(bool), typeof(Button), new PropertyMetadata(false));
        public static bool GetVisibleBindCommand(DependencyObject obj)
        {
            return (bool)obj.GetValue(VisibleBindCommandProperty);
        }

        public static void SetVisibleBindCommand(DependencyObject obj, bool value)
        {
            obj.SetValue(VisibleBindCommandProperty, value);
        }
    }
}
