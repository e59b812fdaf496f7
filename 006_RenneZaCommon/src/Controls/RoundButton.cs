/*
 * Adds mouse-over and pressed background brushes to the ImageButton it derives from. It also
 * points WPF at a style keyed by RoundButton, so that style can use the brushes for those states.
 * Both brushes default to null.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace RenneZa.Common.Controls
{
    /// <summary>
    /// 可以给背景色设置不同状态的颜色
    /// </summary>
    public class RoundButton : ImageButton
    {
        /// <summary>鼠标悬浮背景</summary>
        public static readonly DependencyProperty BackgroundMouseOverProperty =
           DependencyProperty.Register("BackgroundMouseOver", typeof(Brush), typeof(RoundButton), new UIPropertyMetadata(null));
        /// <summary>鼠标按下背景</summary>
        public static readonly DependencyProperty BackgroundPressedProperty =
            DependencyProperty.Register("BackgroundPressed", typeof(Brush), typeof(RoundButton), new UIPropertyMetadata(null));

        /// <summary>
        /// 鼠标悬浮背景
        /// </summary>
        [Category("RoundButton"), Description("鼠标悬浮背景")]
        public Brush BackgroundMouseOver
        {
            // Null by default. The class never reads this brush itself, so it only has an effect
            // where the RoundButton style binds to it.
            get { return (Brush)GetValue(BackgroundMouseOverProperty); }
            set { SetValue(BackgroundMouseOverProperty, value); }
        }

        /// <summary>
        /// 鼠标按下背景
        /// </summary>
        [Category("RoundButton"), Description("鼠标按下背景")]
        public Brush BackgroundPressed
        {
            get { return (Brush)GetValue(BackgroundPressedProperty); }
            set { SetValue(BackgroundPressedProperty, value); }
        }
        static RoundButton()
        {
            // Without this override, the button would keep the default style key it inherits, and
            // the two brushes declared here would not be picked up.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(RoundButton), new FrameworkPropertyMetadata(typeof(RoundButton)));
        }
    }
}
