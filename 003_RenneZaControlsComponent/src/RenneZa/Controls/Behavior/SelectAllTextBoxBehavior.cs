/*
 * A behavior that selects a TextBox's whole text each time the box gains focus. Attached to any
 * other element, it subscribes to nothing.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;

namespace RenneZa.Controls.Behavior
{
    public class SelectAllTextBoxBehavior : System.Windows.Interactivity.Behavior<UIElement>
    {
        private TextBox _textBox;

        protected override void OnAttached()
        {
            base.OnAttached();
            _textBox = AssociatedObject as TextBox;
            if (_textBox == null)
                return;

            _textBox.GotFocus += TextBoxGotFocus;
        }

        protected override void OnDetaching()
        {
            // This matches the early return in OnAttached: with no TextBox, no handler was added,
            // so there is none to remove.
            if (_textBox == null)
                return;
            _textBox.GotFocus -= TextBoxGotFocus;
            base.OnDetaching();
        }

        private void TextBoxGotFocus(object sender, RoutedEventArgs routedEventArgs)
        {
            _textBox.SelectAll();
        }
    }
}
