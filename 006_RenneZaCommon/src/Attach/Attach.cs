/*
 * Three WPF attached-property behaviors, each switched on or off by a bool. The first copies the
 * text of a double-clicked TextBlock inside a DataGrid to the clipboard. The second moves keyboard
 * focus to an element when a bound flag becomes true, then clears the flag. The third turns
 * mouse-wheel motion into horizontal scrolling of the first ScrollViewer found beneath the
 * element. Each change callback only attaches or detaches a static handler, so the handlers keep
 * no per-element state.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;

namespace RenneZa.Common.Attach
{
    using System.Runtime.CompilerServices;

    public static class DataGridDoubleClickBehavior
    {
        /// <summary>
        /// WPF invokes the callback only when the effective value changes, so setting true twice
        /// does not subscribe the handler twice.
        /// </summary>
        public static readonly DependencyProperty IsEnabledProperty =
            DependencyProperty.RegisterAttached(@"IsEnabled", typeof(bool), typeof(DataGridDoubleClickBehavior), new PropertyMetadata(false, OnIsEnabledChanged));
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool GetIsEnabled(DependencyObject obj) => (bool)obj.GetValue(IsEnabledProperty);

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SetIsEnabled(DependencyObject obj, bool value) => obj.SetValue(IsEnabledProperty, value);

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void OnIsEnabledChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // On a target that is not a DataGrid the value is stored but no handler is attached.
            if (d is DataGrid dataGrid)
            {
                if ((bool)e.NewValue)
                {
                    dataGrid.MouseDoubleClick += DataGrid_MouseDoubleClick;
                }
                else
                {
                    dataGrid.MouseDoubleClick -= DataGrid_MouseDoubleClick;
                }
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void DataGrid_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Any exception from the clipboard call is swallowed, so a failed copy leaves the grid
            // and the event untouched.
            try
            {
                // OriginalSource is the innermost element that was hit, so only double-clicks
                // landing on a TextBlock copy text; clicks on any other element copy nothing.
                if (e.OriginalSource is TextBlock block)
                {
                    Clipboard.SetText(block.Text);
                }
            }
            catch
                (Exception)
            {
            }
        }
    }

    public class Focus
    {
        /// <summary>
        /// Bindings are two-way with the PropertyChanged trigger by default, so the reset to false
        /// is written back to a bound source without setting Mode, and the source can raise the
        /// flag again later.
        /// </summary>
        public static readonly DependencyProperty BindingProperty = DependencyProperty.RegisterAttached(
        "Binding", typeof(bool), typeof(Focus), new FrameworkPropertyMetadata(false)
        {
            BindsTwoWayByDefault = true,
            DefaultUpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
            Journal = true,
            PropertyChangedCallback = OnBindingChanged,
        });

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool GetBinding(DependencyObject obj) => (bool)obj.GetValue(BindingProperty);


        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SetBinding(DependencyObject obj, bool value) => obj.SetValue(BindingProperty, value);

        [MethodImpl(MethodImplOptions.NoInlining)]
        static async void OnBindingChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Only a change to true acts; the later reset to false re-enters this callback and
            // falls through.
            if (d is UIElement element && e.NewValue is bool isRequested && isRequested)
            {
                // Continuations resume on the UI thread's context, so Focus and the reset run
                // there after a 100 ms wait each, about 200 ms in all.
                await Task.Delay(100);
                element.Focus();
                await Task.Delay(100);
                SetBinding(d, false);
            }
        }
    }

    public static class HorizontalScrollBehavior
    {
        public static readonly DependencyProperty EnableHorizontalScrollProperty =
            DependencyProperty.RegisterAttached(@"EnableHorizontalScroll", typeof(bool), typeof(HorizontalScrollBehavior), new UIPropertyMetadata(false, OnEnableHorizontalScrollChanged));

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool GetEnableHorizontalScroll(DependencyObject obj) => (bool)obj.GetValue(EnableHorizontalScrollProperty);

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SetEnableHorizontalScroll(DependencyObject obj, bool value) => obj.SetValue(EnableHorizontalScrollProperty, value);

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void OnEnableHorizontalScrollChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (!(d is UIElement element))
                return;

            // Setting the property to false detaches the same static handler, restoring normal
            // wheel behavior.
            if ((bool)e.NewValue)
            {
                element.PreviewMouseWheel += ListBox_PreviewMouseWheel;
            }
            else
            {
                element.PreviewMouseWheel -= ListBox_PreviewMouseWheel;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void ListBox_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            // If no ScrollViewer is found the event stays unhandled, and the default vertical
            // scrolling proceeds.
            ScrollViewer scrollViewer = FindVisualChild<ScrollViewer>(sender as UIElement);
            if (scrollViewer != null)
            {
                // Delta is positive for wheel-up, usually 120 per notch, so one notch up subtracts
                // 120 from the offset and scrolls left. Marking the event handled suppresses the
                // vertical scroll.
                scrollViewer.ScrollToHorizontalOffset(scrollViewer.HorizontalOffset - e.Delta);
                e.Handled = true;
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static T FindVisualChild<T>(DependencyObject obj) where T : DependencyObject
        {
            // The search is depth-first: each child is tested before its descendants, and the
            // first match at any depth is returned, or null when none exists.
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(obj); i++)
            {
                var child = VisualTreeHelper.GetChild(obj, i);
                if (child != null && child is T)
                {
                    return (T)child;
                }

                T childItem = FindVisualChild<T>(child);
                if (childItem != null)
                    return childItem;
            }
            return null;
        }
    }
}
