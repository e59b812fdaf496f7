/*
 * Shows one short-lived message at a time. Send sets Level and Message, shows the control, then
 * waits Duration milliseconds (5000 by default). It then hides the control and clears Message,
 * restarting the wait while the pointer is over it. Send and OnPropertyChanged call each other: a
 * changed message is stored and Send returns, then the Message change handler calls Send again,
 * which now finds the text unchanged and starts the timer. Each call cancels the previous wait
 * through the shared CancellationTokenSource, so only the latest wait can hide the control.
 */
using System;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using RenneZa.Common.Constant;
using RenneZa.Common.Interfaces;

namespace RenneZa.Common.Controls
{
    public class MessageControl : System.Windows.Controls.Control, IMessager
    {
        public static readonly DependencyProperty MessageProperty = DependencyProperty.Register("Message", typeof(string), typeof(MessageControl), new FrameworkPropertyMetadata(null));
        public static readonly DependencyProperty IconProperty = DependencyProperty.Register("Icon", typeof(object), typeof(MessageControl), new UIPropertyMetadata(null));
        public static readonly DependencyProperty LevelProperty = DependencyProperty.Register("Level", typeof(IconType), typeof(MessageControl), new UIPropertyMetadata(IconType.Info));
        public static readonly DependencyProperty DurationProperty = DependencyProperty.Register("Duration", typeof(int), typeof(MessageControl), new UIPropertyMetadata(5000));

        static MessageControl()
        {
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(MessageControl), new FrameworkPropertyMetadata(typeof(MessageControl)));
        }

        /// <summary>
        /// Token of the wait now running. A new one is made before each wait, so a later Send or a
        /// blank Message can cancel it.
        /// </summary>
        private CancellationTokenSource source;

        public async void Send(string message, IconType type = IconType.None)
        {
            // Cancelling makes an earlier call's Task.Delay throw OperationCanceledException,
            // which that call swallows, so it neither hides the control nor clears the newer
            // message.
            source?.Cancel();
            this.Visibility = Visibility.Visible;
            try
            {
                // Level is set before Message because the re-entrant Send from OnPropertyChanged
                // reads Level back.
                if (Level != type)
                {
                    Level = type;
                }
                // For example, Send("Saved", Success) over "Old" only stores the text and returns;
                // the nested call from the change handler starts the wait. A null or blank message
                // instead reaches the handler's hiding branch.
                if (!string.Equals(Message, message))
                {
                    Message = message;
                    return;
                }
                // The wait repeats while hovered: with Duration 5000, a message hovered for 7
                // seconds hides at the next check, about 10 seconds in.
                while (true)
                {
                    source = new CancellationTokenSource();
                    await Task.Delay(this.Duration, source.Token);
                    if (!IsMouseOver)
                    {
                        // Hidden is set before Message is cleared, so the change handler this
                        // triggers finds the control not visible and does nothing.
                        this.Visibility = Visibility.Hidden;
                        this.Message = null; ;
                        break;
                    }
                }
            }
            catch (OperationCanceledException)
            {

            }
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


        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            if (e.Property == MessageProperty)
            {
                // A non-blank value set from outside Send, such as through a binding, is shown
                // with the current Level and timed like any other.
                if (!string.IsNullOrWhiteSpace(this.Message))
                {
                    this.Send(Message, Level);
                }
                else if (this.Visibility == Visibility.Visible)
                {
                    source?.Cancel();
                    this.Visibility = Visibility.Hidden;
                    // Clearing here re-enters this handler, but the control is already hidden, so
                    // the recursion stops.
                    Message = null;
                }
            }
        }

        [Category("MessageControl")]
        public string Message
        {
            get { return (string)this.GetValue(MessageProperty); }
            set { this.SetValue(MessageProperty, value); }
        }

        [Category("MessageControl")]
        public object Icon
        {
            get { return this.GetValue(IconProperty); }
            set { this.SetValue(IconProperty, value); }
        }

        [Category("MessageControl")]
        public IconType Level
        {
            get { return (IconType)this.GetValue(LevelProperty); }
            set { this.SetValue(LevelProperty, value); }
        }

        [Category("MessageControl")]
        public int Duration
        {
            get { return (int)this.GetValue(DurationProperty); }
            set { this.SetValue(DurationProperty, value); }
        }

        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);
            this.Visibility = Visibility.Hidden;
        }
    }
}
