/*
 * Fluent builder for one notification on a NotifyPanel. The constructor takes the panel and the
 * initial message, title, type and delay, and the chained setters overwrite these. Notice builds a
 * NotifyItem from the collected values, attaches the panel's OnItemLoaded and adds the item to the
 * panel's Children. Close can dismiss that item afterwards, but only if AutoClose(false) was
 * called before Notice.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using RenneZa.Common.Constant;
using RenneZa.Common.Interfaces;
using RenneZa.Common.Model;

namespace RenneZa.Common.Controls
{
    public class NotifyBuilder : INotifyBuilder
    {
        private int delay;
        private string title;
        private string message;
        private IconType type;
        /// <summary>
        /// Set by Notice only when auto-close is off; Close acts on it.
        /// </summary>
        private NotifyItem item;
        private bool autoClose = true;
        private readonly NotifyPanel notifier;
        /// <summary>
        /// Keyed by the string passed to Button, so reusing that string keeps only the last action.
        /// </summary>
        private readonly Dictionary<string, Action> buttons = new Dictionary<string, Action>();
        private readonly ObservableCollection<MultyButton> multyButtons = new ObservableCollection<MultyButton>();

        public NotifyBuilder(NotifyPanel notifier, string message, string title, IconType type, int delay)
        {
            this.notifier = notifier;
            this.message = message;
            this.title = title;
            this.type = type;
            this.delay = delay;
        }

        public INotifyBuilder Button(string button, Action action)
        {
            buttons[button] = action;
            return this;
        }

        public INotifyBuilder MulteButton(MultyButton multyButtons)
        {
            // Each call appends; no entry is removed or merged.
            this.multyButtons.Add(multyButtons);
            return this;
        }

        public INotifyBuilder Delay(int delay)
        {
            this.delay = delay;
            return this;
        }

        public INotifyBuilder Message(string message)
        {
            this.message = message;
            return this;
        }

        public INotifyBuilder Title(string title)
        {
            this.title = title;
            return this;
        }

        public INotifyBuilder Type(IconType type)
        {
            this.type = type;
            return this;
        }

        public void Notice()
        {
            // The item receives this builder's own dictionary and collection instances, not new
            // ones.
            var item = new NotifyItem()
            {
                Type = type,
                Message = message,
                Title = title,
                DurationDelay = delay,
                Buttons = buttons,
                MultyButtons = multyButtons,
                AutoClose = this.autoClose,
            };
            item.Loaded += notifier.OnItemLoaded;
            if (!autoClose)
            {
                this.item = item;
            }
            notifier.Children.Add(item);
        }

        public INotifyBuilder AutoClose(bool autoClose)
        {
            this.autoClose = autoClose;
            return this;
        }

        public void Close()
        {
            // Does nothing if Notice has not run, if auto-close was on when it ran, or if the item
            // has no CommandClose. Otherwise the item is closed through its own command, passing
            // itself as the parameter.
            item?.CommandClose?.Execute(item);
        }
    }
}
