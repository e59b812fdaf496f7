/*
 * A single toast whose host supplies CommandClose and removes it. When loaded, it moves itself up
 * by its own height through a TranslateTransform. It then waits DurationDelay milliseconds at a
 * time and runs CommandClose once the pointer is not over it. StartAnimationShow and
 * StartAnimationClose slide that transform and fade Opacity over 0.4 seconds.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using RenneZa.Common.Constant;

namespace RenneZa.Common.Controls
{
    public class MessageItem : Control
    {
        public static readonly DependencyProperty MessageProperty = DependencyProperty.Register("Message", typeof(string), typeof(MessageItem));
        public static readonly DependencyProperty TypeProperty = DependencyProperty.Register("Type", typeof(IconType), typeof(MessageItem), new PropertyMetadata(IconType.None));
        public static readonly DependencyProperty CommandCloseProperty = DependencyProperty.Register("CommandClose", typeof(ICommand), typeof(MessageItem));
        /// <summary>
        /// Milliseconds between auto-close checks, 3000 unless changed. Zero or less turns
        /// auto-close off.
        /// </summary>
        private int durationDelay;

        public int DurationDelay { get => durationDelay; set => durationDelay = value; }

        static MessageItem()
        {
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(MessageItem), new FrameworkPropertyMetadata(typeof(MessageItem)));
        }

        public MessageItem()
        {
            durationDelay = 3000;
            Loaded += OnLoaded;
        }

        private async void OnLoaded(object sender, RoutedEventArgs e)
        {
            // ActualHeight exists only after layout, so the off-screen offset is set on Loaded.
            // Both animation methods animate TranslateTransform.YProperty on RenderTransform and
            // need this transform in place.
            var transform = new TranslateTransform { Y = -ActualHeight };
            RenderTransform = transform;
            // Unsubscribing keeps a later reload from resetting the offset and starting a second
            // timer.
            Loaded -= OnLoaded;
            if (durationDelay > 0)
            {
                while (true)
                {
                    // DurationDelay is read on each pass, so a change applies at the next wait. If
                    // CommandClose is null when the pointer is away, the loop still ends and the
                    // item stays.
                    await Task.Delay(DurationDelay);
                    if (!IsMouseOver)
                    {
                        CommandClose?.Execute(this);
                        break;
                    }
                }
            }
        }

        public void StartAnimationShow()
        {
            var easeFunction = new CubicEase { EasingMode = EasingMode.EaseOut };
            // From is left unset, so the slide starts at the current offset, which is
            // -ActualHeight right after loading.
            var animation1 = new DoubleAnimation { To = 0, EasingFunction = easeFunction, Duration = TimeSpan.FromSeconds(0.4) };
            var animation2 = new DoubleAnimation { To = 1, From = 0, EasingFunction = easeFunction, Duration = TimeSpan.FromSeconds(0.4) };
            RenderTransform.BeginAnimation(TranslateTransform.YProperty, animation1);
            BeginAnimation(OpacityProperty, animation2);
        }

        public void StartAnimationClose(Action action = null)
        {
            var easeFunction = new CubicEase { EasingMode = EasingMode.EaseOut };
            var animation = new DoubleAnimation { To = -ActualHeight, EasingFunction = easeFunction, Duration = TimeSpan.FromSeconds(0.4) };
            var animationOpacity = new DoubleAnimation { To = 0, EasingFunction = easeFunction, Duration = TimeSpan.FromSeconds(0.4) };
            // The callback is attached to the slide, not the fade; both take 0.4 seconds.
            animation.Completed += (a, b) => action?.Invoke();
            RenderTransform.BeginAnimation(TranslateTransform.YProperty, animation);
            BeginAnimation(OpacityProperty, animationOpacity);
        }

        public string Message
        {
            get { return (string)GetValue(MessageProperty); }
            set { SetValue(MessageProperty, value); }
        }


        public IconType Type
        {
            get { return (IconType)GetValue(TypeProperty); }
            set { SetValue(TypeProperty, value); }
        }

        public ICommand CommandClose
        {
            get { return (ICommand)GetValue(CommandCloseProperty); }
            set { SetValue(CommandCloseProperty, value); }
        }
    }
}
