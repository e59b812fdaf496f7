/*
 * A Canvas that stacks NotifyItem notices upward from its bottom edge, slides each new one in from
 * the right, and fades and re-stacks them when one closes. Notice and its
 * Info/Success/Warning/Error shortcuts create an item and add it to Children. Positioning happens
 * only in OnItemLoaded, once the item's ActualHeight is known. Every item shares one close
 * command, whose handler fades the item out, removes it and animates the remaining items into new
 * positions.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media.Animation;
using RenneZa.Common.Command;
using RenneZa.Common.Constant;
using RenneZa.Common.Interfaces;

namespace RenneZa.Common.Controls
{
    public class NotifyPanel : Canvas,INotifier
    {

        #region Fields

        public static readonly DependencyProperty ItemSpacingProperty = DependencyProperty.Register(nameof(ItemSpacing), typeof(double), typeof(NotifyPanel), new PropertyMetadata(5.0));
        public static readonly DependencyProperty TitleSizeProperty = DependencyProperty.Register(nameof(TitleSize), typeof(double), typeof(NotifyPanel), new PropertyMetadata(16.0));
        public static readonly DependencyProperty MessageSizeProperty = DependencyProperty.Register(nameof(MessageSize), typeof(double), typeof(NotifyPanel), new PropertyMetadata(14.0));

        /// <summary>
        /// One command instance for all items; NotifyItem executes it with itself as the parameter.
        /// </summary>
        private ICommand CommandItemClose { get; set; }

        #endregion

        #region Constructor

        public NotifyPanel()
        {
            CommandItemClose = new ActionCommand(OnCommandItemClose);
        }

        #endregion

        #region Public methods

        public double ItemSpacing
        {
            get { return (double)GetValue(ItemSpacingProperty); }
            set { SetValue(ItemSpacingProperty, value); }
        }

        public double TitleSize
        {
            get { return (double)GetValue(TitleSizeProperty); }
            set { SetValue(TitleSizeProperty, value); }
        }

        public double MessageSize
        {
            get { return (double)GetValue(MessageSizeProperty); }
            set { SetValue(MessageSizeProperty, value); }
        }

       
        #endregion


        #region 提示框

        public void Notice(string message, string title, IconType type, int delay = 3000)
        {
            // The item is not positioned here, because its height is unknown until it has loaded.
            var item = new NotifyItem { Type = type, Message = message, Title = title, DurationDelay = delay };
            item.Loaded += OnItemLoaded;
            Children.Add(item);
        }

        public void Info(string message,string title = "通知", int delay = 3000)
        {
            Notice(message,title, IconType.Info, delay);
        }
        public void Success(string message,string title = "通知", int delay = 3000)
        {
            Notice(message,title, IconType.Success, delay);
        }
        public void Warning(string message,string title = "通知", int delay = 3000)
        {
            Notice(message,title, IconType.Warning, delay);
        }
        public void Error(string message,string title = "通知", int delay = 3000)
        {
            Notice(message,title, IconType.Error, delay);
        }

        /// <summary>
        /// Passes this panel and the arguments to a NotifyBuilder instead of showing anything
        /// directly.
        /// </summary>
        public INotifyBuilder Builder(string message,string title ="通知",IconType type=IconType.None, int delay = 3000)
        {
            return new NotifyBuilder(this, message, title,type,delay);
        }


        #endregion



        #region Event handles

        private void OnCommandItemClose(object obj)
        {
            var item = obj as NotifyItem;

            // Removal and re-stacking wait for the fade to finish, so the closing item stays in
            // Children while it fades.
            BeginAnimation(item, false, () =>
            {
                Children.Remove(item);
                BeginSortAnimation();
            });
        }
        

        internal void OnItemLoaded(object sender, RoutedEventArgs e)
        {
            var item = sender as NotifyItem;
            var index = Children.IndexOf(item);
            // The first child sits on the bottom edge and each later child sits above the one
            // before it. With a panel height of 600, spacing 5 and items 80 high, the first top is
            // 515 and the second is 430.
            var top = index > 0 ? GetTop(Children[index - 1]) : ActualHeight;

            SetTop(item, top - item.ActualHeight - ItemSpacing);
            // Starts just past the right edge, so animating Left to 0 slides the item in.
            SetLeft(item, ActualWidth);
            // Bound rather than assigned, with the panel's shared close command as its source.
            item.SetBinding(NotifyItem.CommandCloseProperty, new Binding { Source = CommandItemClose });
            BeginAnimation(item, true);
        }

        #endregion

        #region Private methods

        private void BeginAnimation(NotifyItem item, bool toShow, Action callback = null)
        {
            if (toShow)
            {
                // No From is set, so the slide starts from the item's current Left, set in
                // OnItemLoaded.
                var animation = new DoubleAnimation
                {
                    To = 0,
                    Duration = TimeSpan.FromSeconds(0.4),
                    EasingFunction = new CubicEase { EasingMode = EasingMode.EaseOut }
                };

                animation.Completed += (a, b) => callback?.Invoke();

                item.BeginAnimation(LeftProperty, animation);
                return;
            }

            // Hiding only fades Opacity; the item keeps its position until the callback removes
            // it.
            var opacity = new DoubleAnimation
            {
                To = 0,
                EasingFunction = new CubicEase { EasingMode = EasingMode.EaseOut },
                Duration = TimeSpan.FromSeconds(0.4)
            };

            opacity.Completed += (a, b) => callback?.Invoke();

            item.BeginAnimation(OpacityProperty, opacity);
        }

        private void BeginSortAnimation()
        {
            // Recomputes every top from the bottom edge using current heights, so the gap left by
            // a removed item closes.
            var last = ActualHeight;
            for (var i = 0; i < Children.Count; i++)
            {
                var child = Children[i] as NotifyItem;
                // Each child starts 0.05 s after the one before it, so the third child begins at
                // 0.1 s. With a height of 600, spacing 5 and items 80 high, the targets are 515,
                // 430 and 345.
                var animation = new DoubleAnimation
                {
                    To = last - ItemSpacing - child.ActualHeight,
                    EasingFunction = new CubicEase { EasingMode = EasingMode.EaseOut },
                    Duration = TimeSpan.FromSeconds(0.4),
                    BeginTime = TimeSpan.FromSeconds(0.05 * i)
                };
                child.BeginAnimation(TopProperty, animation);
                last = last - ItemSpacing - child.ActualHeight;
            }
        }
        #endregion
    }
}
