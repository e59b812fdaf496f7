using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace RenneZa.His.YaoKu.Fragments
{
    /// <summary>
    /// The inputs and buttons of the pages that have no XAML (stock out, requisition, stock analysis): each bound to the
    /// named member of the page's view model, as a XAML page's WrapPanel would hold them.
    /// </summary>
    internal static class ViewBar
    {
        internal static Button Button(this Panel bar, string text, string command, object parameter = null)
        {
            var button = new Button { Content = text, CommandParameter = parameter };
            button.SetBinding(System.Windows.Controls.Primitives.ButtonBase.CommandProperty, new Binding(command));
            bar.Children.Add(button);
            return button;
        }

        internal static TextBox Text(this Panel bar, string label, string path, double width = 100, bool readOnly = false)
        {
            bar.Children.Add(new TextBlock { Text = label });
            var box = new TextBox { MinWidth = width, IsReadOnly = readOnly };
            box.SetBinding(TextBox.TextProperty, new Binding(path) { UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged, Mode = readOnly ? BindingMode.OneWay : BindingMode.TwoWay });
            bar.Children.Add(box);
            return box;
        }

        internal static ComboBox Combo(this Panel bar, string label, string items, string display, string valuePath, string value, string index = null)
        {
            bar.Children.Add(new TextBlock { Text = label });
            var combo = new ComboBox { MinWidth = 100, DisplayMemberPath = display, SelectedValuePath = valuePath };
            combo.SetBinding(ItemsControl.ItemsSourceProperty, new Binding(items));
            combo.SetBinding(System.Windows.Controls.Primitives.Selector.SelectedValueProperty, new Binding(value));
            if (index != null)
                combo.SetBinding(System.Windows.Controls.Primitives.Selector.SelectedIndexProperty, new Binding(index));
            bar.Children.Add(combo);
            return combo;
        }

        internal static DatePicker Date(this Panel bar, string label, string path)
        {
            bar.Children.Add(new TextBlock { Text = label });
            var picker = new DatePicker();
            picker.SetBinding(DatePicker.SelectedDateProperty, new Binding(path));
            bar.Children.Add(picker);
            return picker;
        }

        internal static void Show(this Panel bar, string path)
        {
            var text = new TextBlock();
            text.SetBinding(TextBlock.TextProperty, new Binding(path) { Mode = BindingMode.OneWay });
            bar.Children.Add(text);
        }

        internal static void Enable(this FrameworkElement element, string path)
        {
            element.SetBinding(UIElement.IsEnabledProperty, new Binding(path));
        }

        internal static void Column(this DataGrid grid, string header, string path, bool readOnly = false)
        {
            grid.Columns.Add(new DataGridTextColumn { Header = header, Binding = new Binding(path), IsReadOnly = readOnly });
        }

        /// <summary>Shows the grid only while the view model's flag equals the given value.</summary>
        internal static void VisibleWhen(this DataGrid grid, string path, object value)
        {
            var style = new Style(typeof(DataGrid));
            style.Setters.Add(new Setter(UIElement.VisibilityProperty, Visibility.Collapsed));
            var trigger = new DataTrigger { Binding = new Binding(path), Value = value };
            trigger.Setters.Add(new Setter(UIElement.VisibilityProperty, Visibility.Visible));
            style.Triggers.Add(trigger);
            grid.Style = style;
        }
    }
}
