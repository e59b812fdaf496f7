/*
 * Plays a looping animation of four balls on a canvas taken from the control template.
 * OnApplyTemplate finds the canvas and the balls by name, pulls twelve storyboards from the
 * canvas's resources and chains them through their Completed events. Self_Loaded then starts the
 * first storyboard. The two converters map a double to a point one seventh of its value to either
 * side of its half.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Media.Animation;
using System.Windows.Controls;
using System.Windows.Shapes;
using System.Windows.Data;
using System.Runtime.CompilerServices;
using System.Globalization;

namespace RenneZa.Common.Controls
{
	/// <summary>
    /// 功能描述：Loading
    /// </summary>
    public class Win8ProcessBar : Control
    {
        /// <summary>
        /// Template parts filled by OnApplyTemplate; they stay null until a template is applied.
        /// </summary>
        private Canvas _canvas;
        private Ellipse _ball4;
        private Ellipse _ball3;
        private Ellipse _ball2;
        private Ellipse _ball1;

        [MethodImpl(MethodImplOptions.NoInlining)]
        static Win8ProcessBar() 
        {
            // BallSize defaults to 6 device-independent units.
            BallSizeProperty = DependencyProperty.Register("BallSize", typeof(double), typeof(Win8ProcessBar), new UIPropertyMetadata(6d));
            DefaultStyleKeyProperty.OverrideMetadata(typeof(Win8ProcessBar), new FrameworkPropertyMetadata(typeof(Win8ProcessBar)));
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Win8ProcessBar() { }
        public Canvas Canvas { [MethodImpl(MethodImplOptions.NoInlining)]get { return _canvas; } [MethodImpl(MethodImplOptions.NoInlining)]private set { _canvas = value; } }
        public Ellipse BallEllipse4 { [MethodImpl(MethodImplOptions.NoInlining)]get { return _ball4; } [MethodImpl(MethodImplOptions.NoInlining)]private set { _ball4 = value; } }
        public Ellipse BallEllipse3 { [MethodImpl(MethodImplOptions.NoInlining)]get { return _ball3; } [MethodImpl(MethodImplOptions.NoInlining)]private set { _ball3 = value; } }
        public Ellipse BallEllipse2 { [MethodImpl(MethodImplOptions.NoInlining)]get { return _ball2; } [MethodImpl(MethodImplOptions.NoInlining)]private set { _ball2 = value; } }
        public Ellipse BallEllipse1 { [MethodImpl(MethodImplOptions.NoInlining)]get { return _ball1; } [MethodImpl(MethodImplOptions.NoInlining)]private set { _ball1 = value; } }
        [Category("Win8ProcessBar")]
        public double BallSize { [MethodImpl(MethodImplOptions.NoInlining)]get { return ((double)(GetValue(BallSizeProperty))); } [MethodImpl(MethodImplOptions.NoInlining)]set { SetValue(BallSizeProperty, value); } }
        public static readonly DependencyProperty BallSizeProperty;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // Parts are found by name with as-casts, so a missing or wrongly typed part gives null
            // and the Canvas lookup below then throws. FindResource also throws when a key is
            // absent, so the template must supply the canvas and all twelve storyboards.
            Canvas = Template.FindName("Win8ProcessBarCanvas", this) as Canvas;
            BallEllipse1 = Template.FindName("BallEllipse1", this) as Ellipse;
            BallEllipse2 = Template.FindName("BallEllipse2", this) as Ellipse;
            BallEllipse3 = Template.FindName("BallEllipse3", this) as Ellipse;
            BallEllipse4 = Template.FindName("BallEllipse4", this) as Ellipse;
            var leftStory1 = Canvas.FindResource("LeftStory1") as Storyboard;
            var slowStory1 = Canvas.FindResource("SlowStory1") as Storyboard;
            var rightStory1 = Canvas.FindResource("RightStory1") as Storyboard;
            var leftStory2 = Canvas.FindResource("LeftStory2") as Storyboard;
            var slowStory2 = Canvas.FindResource("SlowStory2") as Storyboard;
            var rightStory2 = Canvas.FindResource("RightStory2") as Storyboard;
            var leftStory3 = Canvas.FindResource("LeftStory3") as Storyboard;
            var slowStory3 = Canvas.FindResource("SlowStory3") as Storyboard;
            var rightStory3 = Canvas.FindResource("RightStory3") as Storyboard;
            var leftStory4 = Canvas.FindResource("LeftStory4") as Storyboard;
            var slowStory4 = Canvas.FindResource("SlowStory4") as Storyboard;
            var rightStory4 = Canvas.FindResource("RightStory4") as Storyboard;
            // Each ball runs a left, a slow and a right storyboard in turn. When ball n's left leg
            // ends, ball n+1 is shown and starts its own left leg while ball n goes on to its slow
            // leg, so the balls trail one another. When a right leg ends, that ball is hidden.
            leftStory1.Completed += delegate { BallEllipse2.Opacity = 1; slowStory1.Begin(); leftStory2.Begin(); };
            slowStory1.Completed += delegate { rightStory1.Begin(); };
            rightStory1.Completed += delegate { BallEllipse1.Opacity = 0; };

            leftStory2.Completed += delegate { BallEllipse3.Opacity = 1; slowStory2.Begin(); leftStory3.Begin(); };
            slowStory2.Completed += delegate { rightStory2.Begin(); };
            rightStory2.Completed += delegate { BallEllipse2.Opacity = 0; };

            leftStory3.Completed += delegate { BallEllipse4.Opacity = 1; slowStory3.Begin(); leftStory4.Begin(); };
            slowStory3.Completed += delegate { rightStory3.Begin(); };
            rightStory3.Completed += delegate { BallEllipse3.Opacity = 0; };

            // Ball 4 has no follower, so the end of its left leg only moves it on to its slow leg.
            leftStory4.Completed += delegate { slowStory4.Begin(); };
            slowStory4.Completed += delegate { rightStory4.Begin(); };
            // When ball 4 finishes its right leg it is hidden and ball 1 restarts, which closes
            // the loop so the animation repeats without end.
            rightStory4.Completed += delegate { BallEllipse4.Opacity = 0; BallEllipse1.Opacity = 1; leftStory1.Begin(); };

            // The first leg starts only once the control is loaded; each template application adds
            // this handler again.
            Loaded += Self_Loaded;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void OnInitialized(EventArgs e)
        {
            // Adds nothing beyond the base initialisation.
            base.OnInitialized(e);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        void Self_Loaded(object sender, RoutedEventArgs e)
        {
            // Looks the storyboard up again because OnApplyTemplate's locals are out of scope
            // here; ball 1 is made visible before its first leg starts.
            var leftStory1 = Canvas.FindResource("LeftStory1") as Storyboard;
            BallEllipse1.Opacity = 1;
            leftStory1.Begin();
        }
    }
    /// <summary>
    /// <para>功能描述：为小球的转换事件提供逻辑支持(小球到达终点的，小球离开起点的，小绕到达中间节点的，小绕离开中间节点的)</para>
    /// </summary>
    public abstract class Win8ProcessBarConver : DependencyObject, IValueConverter
    {
        /// <summary>
        /// Subclasses supply the mapping. The converter is one-way: ConvertBack returns
        /// Binding.DoNothing, so target changes never reach the source.
        /// </summary>
        public abstract object Convert(object value, Type targetType, object parameter, CultureInfo culture);
        [MethodImpl(MethodImplOptions.NoInlining)]
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) { return Binding.DoNothing; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected Win8ProcessBarConver() { }
    }
    /// <summary>
    /// 功能描述：为小球的转换事件提供逻辑支持(小球到达终点的，小球离开起点的)
    /// </summary>
    public class Win8ProcessBarLeftConver : Win8ProcessBarConver
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture) { if (value is double) { var a = (double)value; value = a / 2 - a / 7; } return value; }
    }
    /// <summary>
    /// 功能描述：为小球的转换事件提供逻辑支持(小绕到达中间节点的，小绕离开中间节点的)
    /// </summary>
    public class Win8ProcessBarRightConver : Win8ProcessBarConver
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture) { if (value is double) { var a = (double)value; value = a / 2 + a / 7; } return value; }
    }
}
