/*
 * Provides an attached property whose changes make a DataGrid take focus and scroll its selected
 * row into view; the ExpandoObject value only acts as a trigger and is never read.
 */
using System.Dynamic;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;

namespace RenneZa.Controls.Component
{
#nullable enable
    public class SelectingItemAttachedProperty 
    {
        public static readonly DependencyProperty SelectingItemProperty =
            DependencyProperty.RegisterAttached("SelectingItem", typeof(ExpandoObject), typeof(SelectingItemAttachedProperty), new PropertyMetadata(null, OnSelectingItemChanged));

        public static ExpandoObject GetSelectingItem(DependencyObject target)
        {
            return (ExpandoObject)target.GetValue(SelectingItemProperty);
        }
        public static void SetSelectingItem(DependencyObject target, ExpandoObject value)
        {
            target.SetValue(SelectingItemProperty, value);
        }

        private static void OnSelectingItemChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            if (sender is not DataGrid grid)
                return;

            // There is nothing to scroll to without a selection; the callback fires only on a
            // changed value, so setting the same object again does nothing.
            if (grid.SelectedItem == null)
                return;

            grid.Focus();
            // The scroll is deferred so layout can finish first, and the selection is checked
            // again because it may be cleared before this runs.
            grid.Dispatcher.InvokeAsync(() =>
            {
                grid.UpdateLayout();
                if (grid.SelectedItem != null)
                    grid.ScrollIntoView(grid.SelectedItem, null);
            });
        }
    }
}
