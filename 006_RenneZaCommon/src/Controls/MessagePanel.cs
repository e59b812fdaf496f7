/*
 * Stacks messages as MessageItem children of a Canvas, one under another. Send adds an item. When
 * the item loads, OnItemLoaded places it below the previous child, gives it the shared close
 * command and starts its show animation. When an item asks to close, it slides out and is removed
 * from Children only after that slide. Meanwhile BeginSortAnimation moves the remaining items up
 * to fill the gap.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using RenneZa.Common.Command;
using RenneZa.Common.Constant;
using RenneZa.Common.Interfaces;

namespace RenneZa.Common.Controls
{
    public class MessagePanel : Canvas, IMessager
    {
        public static readonly DependencyProperty ItemSpacingProperty = DependencyProperty.Register("ItemSpacing", typeof(double), typeof(MessagePanel), new PropertyMetadata(5d));
        public static readonly DependencyProperty MessageSizeProperty = DependencyProperty.Register("MessageSize", typeof(double), typeof(MessagePanel), new PropertyMetadata(14d));
        /// <summary>
        /// One ActionCommand shared by all items; each item passes itself as the parameter.
        /// </summary>
        private ICommand CommandItemClose { get; set; }

        public MessagePanel()
        {
            CommandItemClose = new ActionCommand(OnCommandItemClose);
        }

        public double ItemSpacing
        {
            get { return (double)GetValue(ItemSpacingProperty); }
            set { SetValue(ItemSpacingProperty, value); }
        }
        public double MessageSize
        {
            get { return (double)GetValue(MessageSizeProperty); }
            set { SetValue(MessageSizeProperty, value); }
        }

        public void Send(string message, IconType type)
        {
            var item = new MessageItem { Type = type, Message = message, DurationDelay = 3000 };
            // Placement needs the previous item's ActualHeight, which exists only after layout, so
            // it waits for Loaded.
            item.Loaded += OnItemLoaded;
            Children.Add(item);
        }
        public void Info(string message)
        {
            this.Send(message, IconType.Info);
        }

        public void Success(string message)
        {
            this.Send(message, IconType.Success);
        }

        public void Warning(string message)
        {
            this.Send(message, IconType.Warning);
        }

        public void Error(string message)
        {
            this.Send(message, IconType.Error);
        }

        private void OnCommandItemClose(object obj)
        {
            var item = obj as MessageItem;
            // The closing item remains in Children until its slide ends, so the reflow below skips
            // it by reference.
            item.StartAnimationClose(() => Children.Remove(item));
            BeginSortAnimation(item);
        }

        private void OnItemLoaded(object sender, System.Windows.RoutedEventArgs e)
        {
            var item = sender as MessageItem;
            var index = Children.IndexOf(item);
            double top = 0;
            // With ItemSpacing 5 and a first item 30 high at Top 5, the second goes to 5 + 30 + 5
            // = 40.
            if (index > 0)
            {
                var element = Children[index - 1] as MessageItem;
                top = GetTop(element) + element.ActualHeight;
            }
            SetLeft(item, 0);
            SetTop(item, top + ItemSpacing);
            item.CommandClose = CommandItemClose;
            item.StartAnimationShow();
            item.Loaded -= OnItemLoaded;
        }

        private void BeginSortAnimation(MessageItem closing)
        {
            int i = 0;
            double top = 0;
            var easeFunction = new CubicEase { EasingMode = EasingMode.EaseOut };
            // The foreach casts each child, so every child must be a MessageItem.
            foreach (MessageItem element in this.Children)
            {
                if (element != closing)
                {
                    // Each kept item moves to the spacing plus the heights and spacings of the
                    // kept items before it, starting 0.05 s after the previous one. Closing the
                    // first of items 30, 20 and 40 high with spacing 5 moves the 20 one to 5, then
                    // the 40 one to 30.
                    var animationTop = new DoubleAnimation
                    {
                        To = top + ItemSpacing,
                        EasingFunction = easeFunction,
                        Duration = TimeSpan.FromSeconds(0.4),
                        BeginTime = TimeSpan.FromSeconds(0.05 * i++)
                    };
                    element.BeginAnimation(TopProperty, animationTop);
                    top += ItemSpacing + element.ActualHeight;
                }
            }
        }
    }
}
