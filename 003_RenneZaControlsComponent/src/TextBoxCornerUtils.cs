using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Markup;
using System.Windows.Media;

[assembly: XmlnsDefinition("http://www.lanvivel.com/2017/xaml", "RenneZa.Controls.Component")]

namespace RenneZa.Controls.Component
{
    /// <summary>
    /// Attached properties that show a button in a TextBox's corner: its text, its width and its side
    /// ("Left", else right). The box's padding on that side keeps the text clear of the button.
    /// </summary>
    public static class TextBoxCornerUtils
    {
        public static readonly DependencyProperty ButtonPositionProperty =
            DependencyProperty.RegisterAttached("ButtonPosition", typeof(string), typeof(TextBoxCornerUtils), new PropertyMetadata(null, OnChanged));

        public static readonly DependencyProperty ButtonTextProperty =
            DependencyProperty.RegisterAttached("ButtonText", typeof(string), typeof(TextBoxCornerUtils), new PropertyMetadata(null, OnChanged));

        public static readonly DependencyProperty ButtonWidthProperty =
            DependencyProperty.RegisterAttached("ButtonWidth", typeof(double), typeof(TextBoxCornerUtils), new PropertyMetadata(0d, OnChanged));

        private static readonly DependencyProperty AdornerProperty =
            DependencyProperty.RegisterAttached("CornerButtonAdorner", typeof(CornerButtonAdorner), typeof(TextBoxCornerUtils));

        public static string GetButtonPosition(DependencyObject target) => (string)target.GetValue(ButtonPositionProperty);

        public static void SetButtonPosition(DependencyObject target, string value) => target.SetValue(ButtonPositionProperty, value);

        public static string GetButtonText(DependencyObject target) => (string)target.GetValue(ButtonTextProperty);

        public static void SetButtonText(DependencyObject target, string value) => target.SetValue(ButtonTextProperty, value);

        public static double GetButtonWidth(DependencyObject target) => (double)target.GetValue(ButtonWidthProperty);

        public static void SetButtonWidth(DependencyObject target, double value) => target.SetValue(ButtonWidthProperty, value);

        private static void OnChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is not TextBox box)
                return;
            if (box.IsLoaded)
            {
                Show(box);
            }
            else
            {
                box.Loaded -= OnLoaded;
                box.Loaded += OnLoaded;
            }
        }

        private static void OnLoaded(object sender, RoutedEventArgs e) => Show((TextBox)sender);

        private static void Show(TextBox box)
        {
            var layer = AdornerLayer.GetAdornerLayer(box);
            if (layer == null)
                return;
            var adorner = (CornerButtonAdorner)box.GetValue(AdornerProperty);
            if (adorner == null)
            {
                adorner = new CornerButtonAdorner(box);
                layer.Add(adorner);
                box.SetValue(AdornerProperty, adorner);
            }
            bool left = GetButtonPosition(box) == "Left";
            double width = GetButtonWidth(box);
            adorner.Update(GetButtonText(box), width, left);
            var p = box.Padding;
            box.Padding = left ? new Thickness(width, p.Top, p.Right, p.Bottom) : new Thickness(p.Left, p.Top, width, p.Bottom);
        }

        private sealed class CornerButtonAdorner : Adorner
        {
            private readonly Button button = new Button { Focusable = false };
            private bool left;

            public CornerButtonAdorner(UIElement box) : base(box)
            {
                AddVisualChild(button);
            }

            public void Update(string text, double width, bool left)
            {
                button.Content = text;
                button.Width = width > 0 ? width : double.NaN;
                this.left = left;
                InvalidateMeasure();
            }

            protected override int VisualChildrenCount => 1;

            protected override Visual GetVisualChild(int index) => button;

            protected override Size MeasureOverride(Size constraint)
            {
                button.Measure(AdornedElement.RenderSize);
                return AdornedElement.RenderSize;
            }

            protected override Size ArrangeOverride(Size finalSize)
            {
                var size = AdornedElement.RenderSize;
                double w = button.DesiredSize.Width;
                button.Arrange(new Rect(left ? 0 : size.Width - w, 0, w, size.Height));
                return finalSize;
            }
        }
    }
}
