/*
 * WPF user control that shows a nullable date as separate year and month text boxes, with buttons
 * that step it by one month. Changes to SelectedDate rewrite the boxes through OnSetDate unless
 * CanRefreshText is false. The boxes are also filled on Loaded. Focus landing on the control
 * itself is passed on to the year box.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace RenneZa.Controls.Component
{
    /// <summary>
    /// WDDateMonth.xaml 的交互逻辑
    /// </summary>
    public partial class WDDateMonth : UserControl
    {
        /// <summary>
        /// When false, SelectedDate changes stop rewriting the text boxes; the Loaded handler still
        /// calls OnSetDate regardless.
        /// </summary>
        public bool CanRefreshText { get; set; } = true;

        public DateTime? SelectedDate
        {
            get { return (DateTime?)GetValue(SelectedDateProperty); }
            set { SetValue(SelectedDateProperty, value); }
        }

        public static readonly DependencyProperty SelectedDateProperty =
            DependencyProperty.Register(nameof(SelectedDate), typeof(DateTime?), typeof(WDDateMonth), new PropertyMetadata(null, (d, e) =>
            {
                if (d is WDDateMonth wdMonth && wdMonth.CanRefreshText)
                {
                    wdMonth.OnSetDate();
                }
            }));

        public WDDateMonth()
        {
            InitializeComponent();
            Init();
        }

        private void Init()
        {
            // Needed because the default null value never raises the change callback, so the boxes
            // would otherwise stay unset until the first change.
            Loaded += (sender, args) =>
            {
                OnSetDate();
            };

            this.GotFocus += (sender, args) =>
            {
                // Returning early when a box already has focus keeps a move into the month box
                // from being pulled back to the year box.
                if (txtYear.IsFocused || txtMonth.IsFocused)
                {
                    return;
                }

                txtYear.Focus();
                args.Handled = true;
            };

            btSubMonth.Click += (sender,e) =>
            {
                ChangeDateMonth(false);
            };

            btAddMonth.Click += (sender, e) =>
            {
                ChangeDateMonth(true);
            };
        }

        /// <summary>
        /// 修改日期月份
        /// </summary>
        private void ChangeDateMonth(bool isAdd)
        {
            // With no date set, both buttons do nothing. AddMonths clamps the day, so 31 January
            // plus one month gives 28 or 29 February.
            if (SelectedDate != null)
            {
                this.SelectedDate = SelectedDate.Value.AddMonths(isAdd ? 1 : -1);
            }
        }

        private void OnSetDate()
        {
            if (SelectedDate != null)
            {
                // Padding shows year 987 as 0987 and month 3 as 03.
                this.txtYear.Text = SelectedDate?.Year.ToString()?.PadLeft(4, '0');
                this.txtMonth.Text = SelectedDate?.Month.ToString()?.PadLeft(2, '0');
            }
            else
            {
                this.txtYear.Text = "";
                this.txtMonth.Text = "";
            }
        }
    }
}
