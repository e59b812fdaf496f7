/*
 * A content control that implements ILoading by switching its Loading flag and Message through
 * Show and Hide. The style keyed to this type decides how the cover brush, message and content are
 * drawn.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using RenneZa.Common.Interfaces;

namespace RenneZa.Common.Controls
{
    public class LoadingControl : ContentControl, ILoading
    {
        public static readonly DependencyProperty MessageProperty =
            DependencyProperty.Register("Message", typeof(string), typeof(LoadingControl), new PropertyMetadata(null));

        public static readonly DependencyProperty LoadingProperty =
            DependencyProperty.Register("Loading", typeof(bool), typeof(LoadingControl), new PropertyMetadata(false));

        public static readonly DependencyProperty CoverBrushProperty =
            DependencyProperty.Register("CoverBrush", typeof(Brush), typeof(LoadingControl), new PropertyMetadata(null));

        static LoadingControl()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(LoadingControl), new FrameworkPropertyMetadata(typeof(LoadingControl)));
        }

        public string Message
        {
            get { return (string)GetValue(MessageProperty); }
            set { SetValue(MessageProperty, value); }
        }
        public bool Loading
        {
            get { return (bool)GetValue(LoadingProperty); }
            set { SetValue(LoadingProperty, value); }
        }
        public Brush CoverBrush
        {
            get { return (Brush)GetValue(CoverBrushProperty); }
            set { SetValue(CoverBrushProperty, value); }
        }
        /// <summary>
        /// Clears only the flag and leaves Message as it was, so the next Show call overwrites the
        /// old text.
        /// </summary>
        public void Hide()
        {
            Loading = false;
        }
        /// <summary>
        /// Sets Loading before Message. Calling it with no argument sets Message to null, which
        /// clears any earlier text.
        /// </summary>
        public void Show(string loading = null)
        {
            Loading = true;
            Message = loading;
        }
    }
}
