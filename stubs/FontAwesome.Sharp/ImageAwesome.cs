// A stand-in for FontAwesome.Sharp's WPF icon image (ImageAwesome), which is not served here and whose
// icon font can't be had. It draws the icons the XAML asks for as plain shapes in its Foreground.
using System.Windows;
using System.Windows.Markup;
using System.Windows.Media;

[assembly: XmlnsDefinition("http://schemas.elerian.com/xaml/fontawesome.sharp", "FontAwesome.Sharp")]

namespace FontAwesome.Sharp
{
    public enum IconChar
    {
        None,
        HorizontalRule,
    }

    public class ImageAwesome : FrameworkElement
    {
        public static readonly DependencyProperty IconProperty = DependencyProperty.Register("Icon", typeof(IconChar),
            typeof(ImageAwesome), new FrameworkPropertyMetadata(IconChar.None, FrameworkPropertyMetadataOptions.AffectsRender));

        public static readonly DependencyProperty ForegroundProperty = DependencyProperty.Register("Foreground", typeof(Brush),
            typeof(ImageAwesome), new FrameworkPropertyMetadata(Brushes.Black, FrameworkPropertyMetadataOptions.AffectsRender));

        public IconChar Icon
        {
            get => (IconChar)GetValue(IconProperty);
            set => SetValue(IconProperty, value);
        }

        public Brush Foreground
        {
            get => (Brush)GetValue(ForegroundProperty);
            set => SetValue(ForegroundProperty, value);
        }

        protected override void OnRender(DrawingContext dc)
        {
            if (Icon == IconChar.HorizontalRule)
            {
                double h = System.Math.Max(1, ActualHeight / 8);
                dc.DrawRectangle(Foreground, null, new Rect(0, (ActualHeight - h) / 2, ActualWidth, h));
            }
        }
    }
}
