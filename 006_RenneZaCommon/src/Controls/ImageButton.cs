/*
 * A Button subclass that adds only styling data. It declares dependency properties for an icon
 * given as a bitmap source, vector path text, font glyph or arbitrary object, plus the icon's dock
 * side, size, spacing, padding, colors and corner rounding, a button type and a boolean flag. No
 * property has a change callback or coercion, so the class does no layout or drawing of its own.
 * Every value takes effect only through the style and template chosen by the overridden default
 * style key. Each CLR property is a thin wrapper over GetValue/SetValue on its registered field.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace RenneZa.Common.Controls
{
    public class ImageButton : Button
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        static ImageButton()
        {
            // Overriding the DefaultStyleKey metadata makes WPF look up an implicit style keyed by
            // typeof(ImageButton) instead of reusing Button's theme style. Without it the control
            // would render as a plain Button and none of the image properties below would show.
            // The static constructor runs once, before first use, so this covers every instance.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ImageButton), new FrameworkPropertyMetadata(typeof(ImageButton)));
        }

        /// <summary>
        /// The reference-typed image properties default to null, meaning no icon until one is set.
        /// The wrappers cast GetValue directly, so an unset value comes back as null rather than
        /// throwing.
        /// </summary>
        public static readonly DependencyProperty ImageSourceProperty =
         DependencyProperty.Register("ImageSource", typeof(ImageSource), typeof(ImageButton), new UIPropertyMetadata(null));
        [Category("ImageButton")]
        [Description("图片源")]
        public ImageSource ImageSource
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (ImageSource)GetValue(ImageSourceProperty); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(ImageSourceProperty, value); }
        }

        /// <summary>
        /// ImagePath is stored as a string, so geometry arrives as text. This class never parses
        /// it; any conversion happens in whatever reads the property.
        /// </summary>
        public static readonly DependencyProperty ImagePathProperty =
        DependencyProperty.Register("ImagePath", typeof(string), typeof(ImageButton), new UIPropertyMetadata(null));
        [Category("ImageButton")]
        [Description("矢量图路径")]
        public string ImagePath
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (string)GetValue(ImagePathProperty); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(ImagePathProperty, value); }
        }




        /// <summary>
        /// ImageFont and ImageFontFamily both default to null and are independent here. Nothing
        /// checks that a glyph string is paired with a family.
        /// </summary>
        public static readonly DependencyProperty ImageFontProperty =
         DependencyProperty.Register("ImageFont", typeof(string), typeof(ImageButton), new UIPropertyMetadata(null));
        [Category("ImageButton")]
        [Description("字体图标")]
        public string ImageFont
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (string)GetValue(ImageFontProperty); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(ImageFontProperty, value); }
        }


        public static readonly DependencyProperty ImageFontFamilyProperty =
        DependencyProperty.Register("ImageFontFamily", typeof(FontFamily), typeof(ImageButton), new UIPropertyMetadata(null));
        [Category("ImageButton")]
        [Description("字体图标家族")]
        public FontFamily ImageFontFamily
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (FontFamily)GetValue(ImageFontFamilyProperty); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(ImageFontFamilyProperty, value); }
        }

        /// <summary>
        /// Typed as object so any content can be supplied. If a UIElement is given and placed in
        /// the visual tree, WPF allows it only one visual parent, so one instance cannot sit in two
        /// buttons at once.
        /// </summary>
        public static readonly DependencyProperty ImageProperty =
         DependencyProperty.Register("Image", typeof(object), typeof(ImageButton), new UIPropertyMetadata(null));
        [Category("ImageButton")]
        [Description("图片源")]
        public object Image
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetValue(ImageProperty); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(ImageProperty, value); }
        }


        public static readonly DependencyProperty ImageDockProperty =
           DependencyProperty.Register("ImageDock", typeof(Dock), typeof(ImageButton), new UIPropertyMetadata(Dock.Top));
        [Category("ImageButton")]
        [Description("图片位置")]
        public Dock ImageDock
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (Dock)GetValue(ImageDockProperty); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(ImageDockProperty, value); }
        }


        /// <summary>
        /// The type is written fully qualified because the property shares its name with the
        /// CornerRadius type. The default CornerRadius(0) sets all four corners to 0, giving square
        /// corners.
        /// </summary>
        public static readonly DependencyProperty CornerRadiusProperty =
        DependencyProperty.Register("CornerRadius", typeof(System.Windows.CornerRadius), typeof(ImageButton), new UIPropertyMetadata(new CornerRadius(0)));
        [Category("ImageButton")]
        [Description("圆角")]
        public System.Windows.CornerRadius CornerRadius
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (CornerRadius)GetValue(CornerRadiusProperty); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(CornerRadiusProperty, value); }
        }



        /// <summary>
        /// The default must be the double literal 5.0, not 5. Register throws ArgumentException
        /// when the default's type differs from the property type, and that would fail during type
        /// initialization. The same rule applies to 35.0 and 24.0 below.
        /// </summary>
        public static readonly DependencyProperty ImageSpacingProperty =
         DependencyProperty.Register("ImageSpacing", typeof(double), typeof(ImageButton), new UIPropertyMetadata(5.0));
        [Category("ImageButton")]
        [Description("图片间距")]
        public double ImageSpacing
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (double)GetValue(ImageSpacingProperty); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(ImageSpacingProperty, value); }
        }

        /// <summary>
        /// Thickness(0) is zero on all four sides. Thickness is a struct, so each read yields a
        /// copy of the shared default rather than a shared reference.
        /// </summary>
        public static readonly DependencyProperty ImagePaddingProperty =
         DependencyProperty.Register("ImagePadding", typeof(Thickness), typeof(ImageButton), new UIPropertyMetadata(new Thickness(0)));
        [Category("ImageButton")]
        [Description("图片内间距")]
        public Thickness ImagePadding
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (Thickness)GetValue(ImagePaddingProperty); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(ImagePaddingProperty, value); }
        }


        /// <summary>
        /// ImageSize (default 35) and ImagePathSize (default 24, below) are separate, so
        /// bitmap-style and path-style icons can be sized independently.
        /// </summary>
        public static readonly DependencyProperty ImageSizeProperty =
         DependencyProperty.Register("ImageSize", typeof(double), typeof(ImageButton), new UIPropertyMetadata(35.0));
        [Category("ImageButton")]
        [Description("图片大小")]
        public double ImageSize
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (double)GetValue(ImageSizeProperty); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(ImageSizeProperty, value); }
        }

        public static readonly DependencyProperty ImagePathSizeProperty =
        DependencyProperty.Register("ImagePathSize", typeof(double), typeof(ImageButton), new UIPropertyMetadata(24.0));
        [Category("ImageButton")]
        [Description("图片大小")]
        public double ImagePathSize
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (double)GetValue(ImagePathSizeProperty); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(ImagePathSizeProperty, value); }
        }

        /// <summary>
        /// Defaults to ImageButtonType.None. The class attaches no behaviour to the value; only
        /// styles or triggers that read Type react to it.
        /// </summary>
        public static readonly DependencyProperty TypeProperty =
          DependencyProperty.Register("Type", typeof(ImageButtonType), typeof(ImageButton), new UIPropertyMetadata(ImageButtonType.None));
        [Category("ImageButton")]
        [Description("按钮类型")]
        public ImageButtonType Type
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (ImageButtonType)GetValue(TypeProperty); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(TypeProperty, value); }
        }




        /// <summary>
        /// Brushes.Transparent and Brushes.White are frozen, shared brushes. Using them as defaults
        /// for every instance is therefore allowed, and one button cannot modify them for the
        /// others.
        /// </summary>
        public static readonly DependencyProperty ImageBackgroundProperty =
          DependencyProperty.Register("ImageBackground", typeof(Brush), typeof(ImageButton), new UIPropertyMetadata(Brushes.Transparent));
        [Category("ImageButton")]
        [Description("图片背景")]
        public Brush ImageBackground
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (Brush)GetValue(ImageBackgroundProperty); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(ImageBackgroundProperty, value); }
        }

        public static readonly DependencyProperty ImageForegroundProperty =
         DependencyProperty.Register("ImageForeground", typeof(Brush), typeof(ImageButton), new UIPropertyMetadata(Brushes.White));
        [Category("ImageButton")]
        [Description("图片前景")]
        public Brush ImageForeground
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (Brush)GetValue(ImageForegroundProperty); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(ImageForegroundProperty, value); }
        }



        /// <summary>
        /// Registered with plain PropertyMetadata and no Category or Description attributes, so it
        /// is not grouped with the ImageButton properties in a designer. It defaults to false.
        /// </summary>
        public static readonly DependencyProperty VisibleBindCommandProperty =
DependencyProperty.Register("VisibleBindCommand", typeof(bool), typeof(ImageButton), new PropertyMetadata(false));


        public bool VisibleBindCommand
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (bool)GetValue(VisibleBindCommandProperty); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(VisibleBindCommandProperty, value); }
        }


    }


}
