using System;
using System.Windows;
using System.Windows.Threading;
using RenneZa.Controls.Component;

namespace RenneZa.Controls.DatePicker
{
    /// <summary>
    /// 日期输入框: the WDDateTimePicker bound through a plain DateTime (two-way by default), with a
    /// settable IsFocused that moves the keyboard focus into the date fields when set to true.
    /// </summary>
    public class RenneZaDatePicker : WDDateTimePicker
    {
        public static readonly DependencyProperty DateTimeProperty =
            DependencyProperty.Register("DateTime", typeof(DateTime), typeof(RenneZaDatePicker),
                new FrameworkPropertyMetadata(default(DateTime), FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                    (d, e) => ((RenneZaDatePicker)d).SetCurrentValue(SelectedDateProperty, (DateTime?)(DateTime)e.NewValue)));
        public DateTime DateTime
        {
            get { return (DateTime)GetValue(DateTimeProperty); }
            set { SetValue(DateTimeProperty, value); }
        }

        public static new readonly DependencyProperty IsFocusedProperty =
            DependencyProperty.Register("IsFocused", typeof(bool), typeof(RenneZaDatePicker),
                new PropertyMetadata(false, (d, e) =>
                {
                    var picker = (RenneZaDatePicker)d;
                    if ((bool)e.NewValue)
                        picker.Dispatcher.BeginInvoke(DispatcherPriority.Input, new Action(() => picker.txtYear.Focus()));
                }));
        public new bool IsFocused
        {
            get { return (bool)GetValue(IsFocusedProperty); }
            set { SetValue(IsFocusedProperty, value); }
        }

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            // A date typed or picked in the fields goes back to DateTime.
            if (e.Property == SelectedDateProperty && e.NewValue is DateTime date)
                SetCurrentValue(DateTimeProperty, date);
        }
    }
}
