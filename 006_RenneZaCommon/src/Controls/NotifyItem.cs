/*
 * A toast-style notice control that shows a title, a message and an icon type, and closes itself
 * by executing its CommandClose command. Once loaded, it waits DurationDelay milliseconds and
 * keeps waiting while the pointer is over it, unless it has buttons, which keep it open. Template
 * buttons raise the two static routed commands, and the item's own command bindings turn those
 * into calls to the matching Buttons action or MultyButton callback. CommandClose is set from
 * outside, and the item only executes it.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using RenneZa.Common.Constant;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using RenneZa.Common.Model;

namespace RenneZa.Common.Controls
{
    public class NotifyItem : Control
    {
        #region Fields
        /// <summary>
        /// Both commands are shared by every item, but each instance binds its own handlers in the
        /// constructor, so a command raised inside one item's template reaches only that item.
        /// </summary>
        public static RoutedUICommand ButtonCommand { get; } = new RoutedUICommand();
        public static RoutedUICommand MultyButtonCommand { get; } = new RoutedUICommand();

        /// <summary>
        /// When true, pressing a Buttons entry also closes the notice; MultyButtons presses never
        /// close it here.
        /// </summary>
        public bool AutoClose { get; set; } = true;

        /// <summary>
        /// Milliseconds per wait; zero or less disables auto-close entirely.
        /// </summary>
        public int DurationDelay { get; set; } = 3000;
        public static readonly DependencyProperty TitleProperty = DependencyProperty.Register(nameof(Title), typeof(string), typeof(NotifyItem));
        public static readonly DependencyProperty MessageProperty = DependencyProperty.Register(nameof(Message), typeof(string), typeof(NotifyItem));
        public static readonly DependencyProperty TypeProperty = DependencyProperty.Register(nameof(Type), typeof(IconType), typeof(NotifyItem), new PropertyMetadata(IconType.None));
        public static readonly DependencyProperty CommandCloseProperty = DependencyProperty.Register(nameof(CommandClose), typeof(ICommand), typeof(NotifyItem));

        public static readonly DependencyProperty  ButtonsProperty= DependencyProperty.Register(nameof(Buttons), typeof(Dictionary<string, Action>), typeof(NotifyItem));
        public static readonly DependencyProperty MultyButtonsProperty = DependencyProperty.Register(nameof(MultyButtons), typeof(ObservableCollection<RenneZa.Common.Model.MultyButton>), typeof(NotifyItem));
        #endregion

        #region Constructor

        static NotifyItem()
        {
            // Makes the theme style keyed by the NotifyItem type supply this control's template.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(NotifyItem), new FrameworkPropertyMetadata(typeof(NotifyItem)));
        }

        public NotifyItem()
        {
            Loaded += OnLoaded;
            CommandBindings.Add(new CommandBinding(ButtonCommand, OnCommand));
            CommandBindings.Add(new CommandBinding(MultyButtonCommand, OnMultyCommand));
        }

        #endregion


        #region Private methods
        private async void OnLoaded(object sender, RoutedEventArgs e)
        {

            // Unsubscribed first so reloading the item, for example after re-parenting, does not
            // start a second timer.
            Loaded -= OnLoaded;
            // The timer is skipped when either Buttons or MultyButtons has entries, so the
            // notice stays open until one of them is pressed.
            if (DurationDelay > 0 && !(Buttons?.Count > 0 || MultyButtons?.Count > 0))
            {
                // The delay restarts in full each time the pointer is found over the item, so a
                // hovered notice closes only after a whole delay passes without hover.
                do
                {
                    await Task.Delay(DurationDelay);
                }
                while (IsMouseOver);
                // CommandClose is read only after the await, by which time the host panel's Loaded
                // handler has had the chance to bind it.
                CommandClose?.Execute(this);
            }
        }

        private void OnCommand(object sender, ExecutedRoutedEventArgs e)
        {
            // The command parameter is the Buttons key, used as a string.
            var action = Buttons[e.Parameter as string];
            if (action != null)
            {
                action();
            }
            if (AutoClose)
            {
                CommandClose?.Execute(this);
            }
        }
        private void OnMultyCommand(object sender, ExecutedRoutedEventArgs e)
        {
            // Matches by CommandKey equality against the raw parameter, then passes that key back
            // to the button's callback.
            var button = MultyButtons.FirstOrDefault(m => m.CommandKey.Equals(e.Parameter));
            button?.ClickedAction(button.CommandKey);
        }
        #endregion

        #region Public Properties
        public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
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

        public Dictionary<string, Action> Buttons
        {
            get { return (Dictionary<string, Action>)GetValue(ButtonsProperty); }
            set { SetValue(ButtonsProperty, value); }
        }

        public ObservableCollection<RenneZa.Common.Model.MultyButton> MultyButtons
        {
            get { return (ObservableCollection<RenneZa.Common.Model.MultyButton>)GetValue(MultyButtonsProperty); }
            set { SetValue(MultyButtonsProperty, value); }
        }
        #endregion
    }
}
