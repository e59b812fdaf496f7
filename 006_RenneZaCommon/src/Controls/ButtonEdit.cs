/*
 * A text box that shows a row of buttons, kept in one private list that the constructor publishes
 * through ButtonsSource. That list holds three kinds of button. One is a built-in default button
 * whose command, parameter and glyph are bound to this control's own properties. Another is an
 * optional clear button that empties the text. The rest are buttons the caller puts in Buttons,
 * mirrored by listening to that collection's change events. Property-change handling keeps each
 * shown button's height, foreground and DataContext in step with the box, and Enter runs the
 * default command while the default button is shown.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using RenneZa.Common.Command;

namespace RenneZa.Common.Controls
{
    /// <summary>
    /// 按钮编辑器
    /// </summary>
    public class ButtonEdit : TextBox
    {
        /// <summary>
        /// Built once and kept even while out of the list, so turning AllowDefaultButton back on
        /// reuses the same object with its bindings intact.
        /// </summary>
        private readonly ButtonInfo defaultButton;
        private readonly ButtonInfo clearButton;
        /// <summary>
        /// The one list shown to the template. The default and clear buttons sit at the front when
        /// added by the Allow flags; caller buttons are appended.
        /// </summary>
        private readonly ButtonInfoCollection buttonInfos;

        public static readonly DependencyProperty IsShowButtonsProperty = DependencyProperty.Register("IsShowButtons", typeof(bool), typeof(ButtonEdit), new PropertyMetadata(true));
        public static readonly DependencyProperty AllowDefaultButtonProperty = DependencyProperty.Register("AllowDefaultButton", typeof(bool), typeof(ButtonEdit), new PropertyMetadata(true));
        public static readonly DependencyProperty AllowClearButtonProperty = DependencyProperty.Register("AllowClearButton", typeof(bool), typeof(ButtonEdit), new PropertyMetadata(false));
        /// <summary>
        /// The null default is replaced in the constructor with the internal button list.
        /// </summary>
        public static readonly DependencyProperty ButtonsSourceProperty = DependencyProperty.Register("ButtonsSource", typeof(IEnumerable), typeof(ButtonEdit), new PropertyMetadata(null));
        /// <summary>
        /// The null default is replaced in the constructor with a fresh collection per instance,
        /// since a collection given as metadata default would be one object shared by every
        /// ButtonEdit.
        /// </summary>
        public static readonly DependencyProperty ButtonsProperty = DependencyProperty.Register("Buttons", typeof(ButtonInfoCollection), typeof(ButtonEdit), new PropertyMetadata(null));
        public static readonly DependencyProperty PrimaryColorProperty = DependencyProperty.Register("PrimaryColor", typeof(Brush), typeof(ButtonEdit), new PropertyMetadata(Brushes.Gray));
        public static readonly DependencyProperty DefaultCommandProperty = DependencyProperty.Register("DefaultCommand", typeof(ICommand), typeof(ButtonEdit), new PropertyMetadata(null));
        /// <summary>
        /// The default is a boxed 0, not null, which decides what OnKeyUp passes to the command.
        /// </summary>
        public static readonly DependencyProperty DefaultCommandParameterProperty = DependencyProperty.Register("DefaultCommandParameter", typeof(object), typeof(ButtonEdit), new PropertyMetadata(0));
        public static readonly DependencyProperty CornerRadiusProperty = DependencyProperty.Register("CornerRadius", typeof(CornerRadius), typeof(ButtonEdit), new UIPropertyMetadata(new CornerRadius(0)));
        public static readonly DependencyProperty ButtonItemTemplateProperty = DependencyProperty.Register("ButtonItemTemplate", typeof(DataTemplate), typeof(ButtonEdit));
        public static readonly DependencyProperty IsButtonFloatProperty = DependencyProperty.Register("IsButtonFloat", typeof(bool), typeof(ButtonEdit), new PropertyMetadata(false));
        public static readonly DependencyProperty DefaultGlyphKindProperty = DependencyProperty.Register("DefaultGlyphKind", typeof(GlyphKind?), typeof(ButtonEdit), new PropertyMetadata(null));

        static ButtonEdit()
        {
            // Makes WPF look up the theme style keyed to ButtonEdit instead of inheriting
            // TextBox's template.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ButtonEdit), new FrameworkPropertyMetadata(typeof(ButtonEdit)));
        }


        public ButtonEdit()
        {
            this.defaultButton = new ButtonInfo();
            this.clearButton = new ButtonInfo
            {
                GlyphKind = GlyphKind.Clear,
                ToolTip = "清除数据"
            };
            this.buttonInfos = new ButtonInfoCollection();
            // AllowDefaultButton defaults to true, so no change notification will add the default
            // button; it has to be put in here. AllowClearButton defaults to false, so the clear
            // button starts out absent.
            this.AddButton(this.defaultButton, -1);
            this.ButtonsSource = this.buttonInfos;
            // Binding with this control as Source makes the default button follow later changes to
            // DefaultCommand, its parameter and DefaultGlyphKind.
            this.defaultButton.SetBinding(ButtonInfo.CommandProperty, new Binding("DefaultCommand") { Source = this });
            this.defaultButton.SetBinding(ButtonInfo.CommandParameterProperty, new Binding("DefaultCommandParameter") { Source = this });
            this.defaultButton.SetBinding(ButtonInfo.GlyphKindProperty, new Binding("DefaultGlyphKind") { Source = this });

            // Setting Buttons runs OnPropertyChanged, which subscribes to the new collection. It
            // must come after buttonInfos exists, because that handler works on the list.
            this.Buttons = new ButtonInfoCollection();

            this.clearButton.Command = new ActionCommand((obj) => { this.Text = ""; }, 500);
        }


        /// <summary>
        /// Prepares a button to match the box and puts it in the shown list. A negative index
        /// appends; any other index inserts at that position.
        /// </summary>
        private void AddButton(ButtonInfo button, int index = -1)
        {
            button.DataContext = this.DataContext;
            // Before the first layout ActualHeight is 0, so the button keeps its own height until
            // the ActualHeight change handler sets it.
            if (this.ActualHeight > 0)
            {
                button.Height = this.ActualHeight;
            }
            if (this.PrimaryColor != null)
            {
                button.Foreground = this.PrimaryColor;
            }

            if (index < 0)
            {
                this.buttonInfos.Add(button);
            }
            else
            {
                this.buttonInfos.Insert(index, button);
            }
        }

        /// <summary>
        /// Enter is taken over only while the default button is shown; other keys, and Enter
        /// without that button, go to TextBox as usual.
        /// </summary>
        protected override void OnKeyUp(KeyEventArgs e)
        {
            if (e.Key == Key.Return && this.buttonInfos.Contains(this.defaultButton))
            {
                // The text is passed only when the parameter has been explicitly set to null,
                // because its default is 0.
                object param = this.DefaultCommandParameter ?? this.Text;
                if (this.DefaultCommand?.CanExecute(param) ?? false)
                {
                    this.DefaultCommand.Execute(param);
                }
                // Marked handled even when there is no command or CanExecute returns false, so
                // Enter never reaches the base handling in that case.
                e.Handled = true;
            }
            else
            {
                base.OnKeyUp(e);
            }
        }

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            // Both Allow flags insert at index 0. For example, with the default button at 0,
            // enabling the clear button puts clear at 0 and default at 1. Turning the default off
            // and on again then puts default ahead of clear.
            if (e.Property == ButtonEdit.AllowDefaultButtonProperty)
            {
                if (this.AllowDefaultButton && !this.buttonInfos.Contains(this.defaultButton))
                {
                    this.AddButton(this.defaultButton, 0);
                }
                else if (!this.AllowDefaultButton && this.buttonInfos.Contains(this.defaultButton))
                {
                    this.buttonInfos.Remove(this.defaultButton);
                }
            }
            else if (e.Property == ButtonEdit.AllowClearButtonProperty)
            {
                if (this.AllowClearButton && !this.buttonInfos.Contains(this.clearButton))
                {
                    this.AddButton(this.clearButton, 0);
                }
                else if (!this.AllowClearButton && this.buttonInfos.Contains(this.clearButton))
                {
                    this.buttonInfos.Remove(this.clearButton);
                }
            }
            else if (e.Property == ButtonEdit.ActualHeightProperty)
            {
                foreach (ButtonInfo item in this.buttonInfos)
                {
                    item.Height = this.ActualHeight;
                }
            }
            else if (e.Property == ButtonEdit.PrimaryColorProperty)
            {
                // Unlike AddButton, which skips a null color, this assigns the new value as is,
                // null included.
                foreach (ButtonInfo item in this.buttonInfos)
                {
                    item.Foreground = this.PrimaryColor;
                }
            }
            else if (e.Property == ButtonEdit.ButtonsProperty)
            {
                // On replacing the Buttons collection, the old items leave the shown list and the
                // old collection is unsubscribed, so later edits to it no longer reach this
                // control. Items of the new collection are appended in their own order.
                var oldValue = e.OldValue as ButtonInfoCollection;
                if (oldValue != null)
                {
                    foreach (ButtonInfo item in oldValue)
                    {
                        this.buttonInfos.Remove(item);
                    }
                    oldValue.CollectionChanged -= this.Buttons_CollectionChanged;
                }

                var newValue = e.NewValue as ButtonInfoCollection;
                if (newValue != null)
                {
                    foreach (ButtonInfo item in newValue)
                    {
                        this.AddButton(item, -1);
                    }

                    newValue.CollectionChanged += Buttons_CollectionChanged;
                }
            }
            else if (e.Property == ButtonEdit.DataContextProperty)
            {
                // The default and clear buttons are set directly because either may be outside
                // buttonInfos at this moment.
                this.clearButton.DataContext = this.DataContext;
                this.defaultButton.DataContext = this.DataContext;
                foreach (ButtonInfo item in this.buttonInfos)
                {
                    item.DataContext = this.DataContext;
                }
            }
        }

        private void Buttons_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Changes to the caller's Buttons collection are mirrored in the shown list. Additions
            // are appended with the box's height, color and context.
            if (e.Action == NotifyCollectionChangedAction.Reset)
            {
                // A Reset event carries no OldItems, so every caller button is dropped and the
                // list rebuilt from the sender's current contents. The default and clear buttons
                // stay in place.
                var stale = new List<ButtonInfo>();
                foreach (ButtonInfo item in this.buttonInfos)
                {
                    if (item != this.defaultButton && item != this.clearButton)
                    {
                        stale.Add(item);
                    }
                }
                foreach (ButtonInfo item in stale)
                {
                    this.buttonInfos.Remove(item);
                }
                foreach (ButtonInfo item in (IEnumerable)sender)
                {
                    this.AddButton(item);
                }
                return;
            }
            // Replace and Move carry items in both OldItems and NewItems, so the item is removed
            // and then appended. It ends up at the end of the shown list, not at its new index.
            if (e.OldItems != null)
            {
                foreach (ButtonInfo item in e.OldItems)
                {
                    this.buttonInfos.Remove(item);
                }
            }
            if (e.NewItems != null)
            {
                foreach (ButtonInfo item in e.NewItems)
                {
                    this.AddButton(item);
                }
            }
        }

        [Description("是否显示按钮")]
        [Category("ButtonEdit")]
        public bool IsShowButtons
        {
            get => (bool)this.GetValue(ButtonEdit.IsShowButtonsProperty);
            set => this.SetValue(ButtonEdit.IsShowButtonsProperty, value);
        }

        [Description("是否允许默认按钮")]
        [Category("ButtonEdit")]
        public bool AllowDefaultButton
        {
            get => (bool)this.GetValue(ButtonEdit.AllowDefaultButtonProperty);
            set => this.SetValue(ButtonEdit.AllowDefaultButtonProperty, value);
        }

        [Description("是否允许清除按钮")]
        [Category("ButtonEdit")]
        public bool AllowClearButton
        {
            get => (bool)this.GetValue(ButtonEdit.AllowClearButtonProperty);
            set => this.SetValue(ButtonEdit.AllowClearButtonProperty, value);
        }

        [Description("模板源")]
        [Category("ButtonEdit")]
        public IEnumerable ButtonsSource
        {
            // Returns the internal button list unless a caller has set another value, in which
            // case that value is returned and the internal list keeps being updated as before.
            get => (IEnumerable)this.GetValue(ButtonEdit.ButtonsSourceProperty);
            set => this.SetValue(ButtonEdit.ButtonsSourceProperty, value);
        }

        /// <summary>
        /// Content visibility lets the designer serialize the items inside Buttons rather than
        /// replace the collection object.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Description("按钮内容")]
        [Category("ButtonEdit")]
        public ButtonInfoCollection Buttons
        {
            get => (ButtonInfoCollection)this.GetValue(ButtonEdit.ButtonsProperty);
            set => this.SetValue(ButtonEdit.ButtonsProperty, value);
        }

        public Brush PrimaryColor
        {
            // The default is gray. Each change is pushed to every button in the shown list.
            get => (Brush)this.GetValue(ButtonEdit.PrimaryColorProperty);
            set => this.SetValue(ButtonEdit.PrimaryColorProperty, value);
        }

        public ICommand DefaultCommand
        {
            get => (ICommand)this.GetValue(ButtonEdit.DefaultCommandProperty);
            set => this.SetValue(ButtonEdit.DefaultCommandProperty, value);
        }

        public object DefaultCommandParameter
        {
            // Read by OnKeyUp for Enter, and bound into the default button's CommandParameter.
            get => this.GetValue(ButtonEdit.DefaultCommandParameterProperty);
            set => this.SetValue(ButtonEdit.DefaultCommandParameterProperty, value);
        }

        [Description("圆角")]
        public CornerRadius CornerRadius
        {
            get => (CornerRadius)this.GetValue(ButtonEdit.CornerRadiusProperty);
            set => this.SetValue(ButtonEdit.CornerRadiusProperty, value);
        }

        public DataTemplate ButtonItemTemplate
        {
            get => (DataTemplate)this.GetValue(ButtonEdit.ButtonItemTemplateProperty);
            set => this.SetValue(ButtonEdit.ButtonItemTemplateProperty, value);
        }

        public bool IsButtonFloat
        {
            get => (bool)this.GetValue(ButtonEdit.IsButtonFloatProperty);
            set => this.SetValue(ButtonEdit.IsButtonFloatProperty, value);
        }

        public GlyphKind? DefaultGlyphKind
        {
            // Bound one way into the default button's GlyphKind; the default is null.
            get => (GlyphKind?)this.GetValue(ButtonEdit.DefaultGlyphKindProperty);
            set => this.SetValue(ButtonEdit.DefaultGlyphKindProperty, value);
        }
    }
}
