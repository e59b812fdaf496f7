/*
 * A behavior that keeps a TextBox's caret at the end of its text. By default it does this after
 * every text change; if IsFocus was set before attaching, it does it each time the box gains
 * focus. On other elements it subscribes to nothing.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;

namespace RenneZa.Controls.Behavior
{
    public class PutCursorAtEndTextBoxBehavior : System.Windows.Interactivity.Behavior<UIElement>
    {
        /// <summary>
        /// Set this before attaching. OnDetaching reads it again to choose which handler to remove,
        /// so it must keep the same value while the behavior is attached.
        /// </summary>
        public bool IsFocus { get; set; }
        private TextBox _textBox;

        protected override void OnAttached()
        {
            base.OnAttached();
            _textBox = AssociatedObject as TextBox;
            if (_textBox == null)
                return;

            if (IsFocus)
                _textBox.GotFocus += TextBoxGotFocus;
            else
                _textBox.TextChanged += TextBoxChanged;
        }

        protected override void OnDetaching()
        {
            // This matches the early return in OnAttached: a host that is not a TextBox was never
            // subscribed.
            if (_textBox == null)
                return;
            if (IsFocus)
                _textBox.GotFocus -= TextBoxGotFocus;
            else
                _textBox.TextChanged -= TextBoxChanged;
            base.OnDetaching();
        }

        private void TextBoxChanged(object sender, TextChangedEventArgs e)
        {
            // For example, text "abc" gives CaretIndex 3, which is just after the last character.
            _textBox.CaretIndex = _textBox.Text.Length;
        }

        private void TextBoxGotFocus(object sender, RoutedEventArgs routedEventArgs)
        {
            _textBox.CaretIndex = _textBox.Text.Length;
        }
    }
}
