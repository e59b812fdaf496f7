// A stand-in for the Xceed WPF toolkit's CheckComboBox (the toolkit is not served for net48).
// A drop-down list of check boxes: the checked items make up SelectedItems, their values joined
// by Delimiter make up SelectedValue (which can also be set to check items), and Text shows the
// checked items' display texts joined the same way.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.xceed.com/wpf/xaml/toolkit", "Xceed.Wpf.Toolkit")]
[assembly: XmlnsPrefix("http://schemas.xceed.com/wpf/xaml/toolkit", "xctk")]

namespace Xceed.Wpf.Toolkit
{
    public class CheckComboBox : ItemsControl
    {
        public static readonly DependencyProperty DelimiterProperty = DependencyProperty.Register(
            nameof(Delimiter), typeof(string), typeof(CheckComboBox), new PropertyMetadata(",", (d, e) => ((CheckComboBox)d).UpdateFromSelectedItems()));

        public static readonly DependencyProperty TextProperty = DependencyProperty.Register(
            nameof(Text), typeof(string), typeof(CheckComboBox), new PropertyMetadata(null));

        public static readonly DependencyProperty SelectedValueProperty = DependencyProperty.Register(
            nameof(SelectedValue), typeof(string), typeof(CheckComboBox),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (d, e) => ((CheckComboBox)d).OnSelectedValueChanged()));

        public static readonly DependencyProperty ValueMemberPathProperty = DependencyProperty.Register(
            nameof(ValueMemberPath), typeof(string), typeof(CheckComboBox), new PropertyMetadata(null, (d, e) => ((CheckComboBox)d).UpdateFromSelectedItems()));

        public static readonly DependencyProperty IsDropDownOpenProperty = DependencyProperty.Register(
            nameof(IsDropDownOpen), typeof(bool), typeof(CheckComboBox),
            new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public static readonly DependencyProperty MaxDropDownHeightProperty = DependencyProperty.Register(
            nameof(MaxDropDownHeight), typeof(double), typeof(CheckComboBox), new PropertyMetadata(SystemParameters.PrimaryScreenHeight / 3));

        private readonly ObservableCollection<object> selectedItems = new ObservableCollection<object>();
        private bool updating;

        static CheckComboBox()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(CheckComboBox), new FrameworkPropertyMetadata(typeof(CheckComboBox)));
            TemplateProperty.OverrideMetadata(typeof(CheckComboBox), new FrameworkPropertyMetadata(BuildTemplate()));
        }

        public CheckComboBox()
        {
            selectedItems.CollectionChanged += OnSelectedItemsChanged;
        }

        public string Delimiter
        {
            get => (string)GetValue(DelimiterProperty);
            set => SetValue(DelimiterProperty, value);
        }

        /// <summary>The display texts of the checked items, joined by Delimiter.</summary>
        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        /// <summary>The values of the checked items, joined by Delimiter.</summary>
        public string SelectedValue
        {
            get => (string)GetValue(SelectedValueProperty);
            set => SetValue(SelectedValueProperty, value);
        }

        public string ValueMemberPath
        {
            get => (string)GetValue(ValueMemberPathProperty);
            set => SetValue(ValueMemberPathProperty, value);
        }

        public bool IsDropDownOpen
        {
            get => (bool)GetValue(IsDropDownOpenProperty);
            set => SetValue(IsDropDownOpenProperty, value);
        }

        public double MaxDropDownHeight
        {
            get => (double)GetValue(MaxDropDownHeightProperty);
            set => SetValue(MaxDropDownHeightProperty, value);
        }

        public IList SelectedItems => selectedItems;

        public event EventHandler ItemSelectionChanged;

        protected override DependencyObject GetContainerForItemOverride() => new CheckBox();

        protected override bool IsItemItsOwnContainerOverride(object item) => item is CheckBox;

        protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            base.PrepareContainerForItemOverride(element, item);
            var box = (CheckBox)element;
            box.IsChecked = selectedItems.Contains(item);
            box.Checked += OnItemChecked;
            box.Unchecked += OnItemChecked;
        }

        protected override void ClearContainerForItemOverride(DependencyObject element, object item)
        {
            var box = (CheckBox)element;
            box.Checked -= OnItemChecked;
            box.Unchecked -= OnItemChecked;
            base.ClearContainerForItemOverride(element, item);
        }

        protected override void OnItemsChanged(NotifyCollectionChangedEventArgs e)
        {
            base.OnItemsChanged(e);
            // Items no longer in the list leave the selection; a value set before the items came
            // is applied once they are there.
            foreach (var item in selectedItems.Where(i => !Items.Contains(i)).ToList())
                selectedItems.Remove(item);
            if (!string.IsNullOrEmpty(SelectedValue))
                OnSelectedValueChanged();
        }

        private void OnItemChecked(object sender, RoutedEventArgs e)
        {
            if (updating)
                return;
            var box = (CheckBox)sender;
            var item = ItemContainerGenerator.ItemFromContainer(box);
            if (item == DependencyProperty.UnsetValue)
                return;
            if (box.IsChecked == true && !selectedItems.Contains(item))
                selectedItems.Add(item);
            else if (box.IsChecked != true)
                selectedItems.Remove(item);
        }

        private void OnSelectedItemsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            UpdateFromSelectedItems();
            ItemSelectionChanged?.Invoke(this, EventArgs.Empty);
        }

        private void OnSelectedValueChanged()
        {
            if (updating)
                return;
            var values = (SelectedValue ?? "").Split(new[] { Delimiter ?? "," }, StringSplitOptions.RemoveEmptyEntries);
            updating = true;
            try
            {
                selectedItems.Clear();
                foreach (var item in Items)
                    if (values.Contains(ToText(item, ValueMemberPath)))
                        selectedItems.Add(item);
                // The value set stays as given (it may name items that come later).
                UpdateFromSelectedItems();
            }
            finally
            {
                updating = false;
            }
        }

        private void UpdateFromSelectedItems()
        {
            var delimiter = Delimiter ?? ",";
            // Joined in list order, not in the order the items were checked.
            var ordered = Items.Cast<object>().Where(selectedItems.Contains).ToList();
            var wasUpdating = updating;
            updating = true;
            try
            {
                Text = string.Join(delimiter, ordered.Select(i => ToText(i, DisplayMemberPath)));
                var value = string.Join(delimiter, ordered.Select(i => ToText(i, ValueMemberPath)));
                if (!wasUpdating && !string.Equals(value, SelectedValue))
                    SetCurrentValue(SelectedValueProperty, value);
                foreach (var item in Items)
                    if (ItemContainerGenerator.ContainerFromItem(item) is CheckBox box)
                        box.IsChecked = selectedItems.Contains(item);
            }
            finally
            {
                updating = wasUpdating;
            }
        }

        private static string ToText(object item, string path)
        {
            if (item == null)
                return "";
            if (string.IsNullOrEmpty(path))
                return item.ToString();
            if (item is IDictionary<string, object> dict)
                return dict.TryGetValue(path, out var v) ? v?.ToString() ?? "" : "";
            var prop = item.GetType().GetProperty(path);
            return prop?.GetValue(item)?.ToString() ?? "";
        }

        // The look: the joined text on a toggle that opens a pop-up holding the check box list.
        private static ControlTemplate BuildTemplate()
        {
            var root = new FrameworkElementFactory(typeof(Grid));

            var toggle = new FrameworkElementFactory(typeof(ToggleButton));
            toggle.SetValue(Control.HorizontalContentAlignmentProperty, HorizontalAlignment.Left);
            toggle.SetBinding(ToggleButton.IsCheckedProperty, new Binding(nameof(IsDropDownOpen)) { RelativeSource = RelativeSource.TemplatedParent, Mode = BindingMode.TwoWay });
            var text = new FrameworkElementFactory(typeof(TextBlock));
            text.SetBinding(TextBlock.TextProperty, new Binding(nameof(Text)) { RelativeSource = RelativeSource.TemplatedParent });
            text.SetValue(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis);
            toggle.AppendChild(text);
            root.AppendChild(toggle);

            var popup = new FrameworkElementFactory(typeof(Popup));
            popup.SetValue(Popup.PlacementProperty, PlacementMode.Bottom);
            popup.SetValue(Popup.StaysOpenProperty, false);
            popup.SetBinding(Popup.IsOpenProperty, new Binding(nameof(IsDropDownOpen)) { RelativeSource = RelativeSource.TemplatedParent, Mode = BindingMode.TwoWay });
            popup.SetBinding(FrameworkElement.MinWidthProperty, new Binding(nameof(ActualWidth)) { RelativeSource = RelativeSource.TemplatedParent });
            var border = new FrameworkElementFactory(typeof(Border));
            border.SetValue(Border.BackgroundProperty, SystemColors.WindowBrush);
            border.SetValue(Border.BorderBrushProperty, SystemColors.ActiveBorderBrush);
            border.SetValue(Border.BorderThicknessProperty, new Thickness(1));
            var scroll = new FrameworkElementFactory(typeof(ScrollViewer));
            scroll.SetBinding(FrameworkElement.MaxHeightProperty, new Binding(nameof(MaxDropDownHeight)) { RelativeSource = RelativeSource.TemplatedParent });
            scroll.AppendChild(new FrameworkElementFactory(typeof(ItemsPresenter)));
            border.AppendChild(scroll);
            popup.AppendChild(border);
            root.AppendChild(popup);

            return new ControlTemplate(typeof(CheckComboBox)) { VisualTree = root };
        }
    }
}
