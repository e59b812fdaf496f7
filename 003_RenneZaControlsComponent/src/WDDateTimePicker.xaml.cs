/*
 * A date-and-time entry control that splits one nullable DateTime across six text boxes (year,
 * month, day, hour, minute, second) and adds a pop-up calendar. Keystrokes in the boxes are caught
 * in DateTextPreviewKeyDown and passed to SetText, which clamps each field to its range. BuildDate
 * then puts the fields together into SelectedDate. A change to SelectedDate is copied to
 * SelectedDateTime and written back into the boxes by OnSetDate, unless CanRefreshText has been
 * switched off for the moment. The quick-date buttons in the pop-up only move the calendar's
 * selection; OK or a double-click commits that day and keeps the current time of day.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media.Animation;

namespace RenneZa.Controls.Component
{
    /// <summary>
    /// WDDateTimePicker.xaml 的交互逻辑
    /// </summary>
    public partial class WDDateTimePicker : UserControl
    {
        /// <summary>
        /// Navigation depends on this order: year, month, day, hour, minute, second, so that index
        /// 2 is the day and index 5 is the second in GetNextText.
        /// </summary>
        private List<TextBox> _textBoxes;//时间text
        /// <summary>
        /// Turned off only while BuildDate clears SelectedDate, so that the partly typed boxes are
        /// not wiped by OnSetDate.
        /// </summary>
        private bool canRefreshText = true;
        public bool CanRefreshText
        {
            get { return canRefreshText; }
            set { canRefreshText = value; }
        }

        #region 依赖属性

        /// <summary>
        /// The callback mirrors the new value into SelectedDateTime and refreshes the boxes. The
        /// mirror does not loop, because a dependency property callback runs only when the
        /// effective value changes. That means the echo back from SelectedDateTime, which carries
        /// the same value, stops there.
        /// </summary>
        public static readonly DependencyProperty SelectedDateProperty =
         DependencyProperty.Register("SelectedDate", typeof(DateTime?), typeof(WDDateTimePicker),
          new PropertyMetadata((d, e) => 
          {
              WDDateTimePicker picker = d as WDDateTimePicker;
              if (picker != null)
              {
                  picker.SetCurrentValue(SelectedDateTimeProperty, e.NewValue);
                  if (picker.CanRefreshText)
                  {
                      picker.OnSetDate();

                  }
              }
          }));
        public DateTime? SelectedDate
        {
            get { return (DateTime?)GetValue(SelectedDateProperty); }
            set { SetValue(SelectedDateProperty, value); }
        }

        /// <summary>
        /// The same value as SelectedDate under the name some pages bind.
        /// </summary>
        public static readonly DependencyProperty SelectedDateTimeProperty =
         DependencyProperty.Register("SelectedDateTime", typeof(DateTime?), typeof(WDDateTimePicker),
          new PropertyMetadata((d, e) => ((WDDateTimePicker)d).SetCurrentValue(SelectedDateProperty, e.NewValue)));
        public DateTime? SelectedDateTime
        {
            get { return (DateTime?)GetValue(SelectedDateTimeProperty); }
            set { SetValue(SelectedDateTimeProperty, value); }
        }

        /// <summary>
        /// Whether the pop-up offers the quick dates (去年, 上月, 上周, 昨天, 今天).
        /// </summary>
        public static readonly DependencyProperty IsShowSuggestDateProperty =
         DependencyProperty.Register("IsShowSuggestDate", typeof(bool), typeof(WDDateTimePicker), new PropertyMetadata(true));
        public bool IsShowSuggestDate
        {
            get { return (bool)GetValue(IsShowSuggestDateProperty); }
            set { SetValue(IsShowSuggestDateProperty, value); }
        }

        /// <summary>
        /// Caption shown before the fields (none when empty).
        /// </summary>
        public static readonly DependencyProperty TitleProperty =
         DependencyProperty.Register("Title", typeof(string), typeof(WDDateTimePicker), new PropertyMetadata(null));
        public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }

        /// <summary>
        /// Display format of the full date and time set by pages; the picker keeps it.
        /// </summary>
        public static readonly DependencyProperty FormatShowFullProperty =
         DependencyProperty.Register("FormatShowFull", typeof(string), typeof(WDDateTimePicker), new PropertyMetadata(null));
        public string FormatShowFull
        {
            get { return (string)GetValue(FormatShowFullProperty); }
            set { SetValue(FormatShowFullProperty, value); }
        }

        /// <summary>
        /// When true, forward navigation stops at the day box instead of the second box.
        /// </summary>
        public static readonly DependencyProperty IsDateModeProperty =
         DependencyProperty.Register("IsDateMode", typeof(bool), typeof(WDDateTimePicker), new PropertyMetadata(false));
        public bool IsDateMode
        {
            get { return (bool)GetValue(IsDateModeProperty); }
            set { SetValue(IsDateModeProperty, value); }
        }

        public static readonly DependencyProperty DisplayDateStartProperty =
        DependencyProperty.Register("DisplayDateStart", typeof(DateTime?), typeof(WDDateTimePicker));
        public DateTime? DisplayDateStart
        {
            get { return (DateTime?)GetValue(DisplayDateStartProperty); }
            set { SetValue(DisplayDateStartProperty, value); }
        }

        public static readonly DependencyProperty DisplayDateEndProperty =
        DependencyProperty.Register("DisplayDateEnd", typeof(DateTime?), typeof(WDDateTimePicker));
        public DateTime? DisplayDateEnd
        {
            get { return (DateTime?)GetValue(DisplayDateEndProperty); }
            set { SetValue(DisplayDateEndProperty, value); }
        }
        #endregion

        #region 构造函数

        /// <summary>
        /// InitializeComponent must run before Init, because Init reads the named elements that it
        /// creates.
        /// </summary>
        public WDDateTimePicker()
        {
            InitializeComponent();
            Init();
        }

        private void Init()
        {

            // Values assigned before the control is loaded are ignored by OnSetDate, so they are
            // written into the boxes here.
            this.Loaded += (sender, args) => OnSetDate();
            this.GotFocus += (sender, args) =>
            {
                // Focus that lands on the control itself, rather than on one of the boxes, is sent
                // on to the year box.
                if (!txtYear.IsFocused && !txtMonth.IsFocused && !txtDay.IsFocused
                 && !txtHour.IsFocused && !txtMinute.IsFocused && !txtSecond.IsFocused)
                {
                    txtYear.Focus();
                    args.Handled = true;
                }
            };
            this.LostFocus += (sender, args) => scroll.ScrollToHome();

            _textBoxes = new List<TextBox>() { txtYear, txtMonth, txtDay, txtHour, txtMinute, txtSecond };
            // Every edit goes through this handler, because it marks as handled each key it
            // recognises and every key it doesn't.
            _textBoxes.ForEach(box => box.PreviewKeyDown += DateTextPreviewKeyDown);

            // A double-click commits the date only while a CalendarItem holds the mouse capture,
            // that is, when the click came from inside the calendar's own item.
            calendar.MouseDoubleClick += (sender, args) => { if (Mouse.Captured is CalendarItem) OnCalendarSelectedData(); };
            // Capture is released only when the button goes up, so it is still held during the
            // second press, which is when the double-click check above reads it.
            calendar.PreviewMouseUp += (sender, args) => { if (Mouse.Captured is CalendarItem) Mouse.Capture(null); };

            btnOpenPicker.Click += (sender, args) =>
            {
                // The calendar opens on the current value; with no value it keeps whatever it
                // showed last time.
                if (SelectedDate.HasValue)
                {
                    DateTime? _selectedDate = SelectedDate;
                    if (_selectedDate.HasValue)
                    {
                        calendar.DisplayDate = _selectedDate.Value;
                        calendar.SelectedDate = _selectedDate.Value;
                    }
                }
                popPicker.IsOpen = true;
            };
            btnToday.Click += new RoutedEventHandler(CalendarButtonClick);
            btnPreYear.Click += new RoutedEventHandler(CalendarButtonClick);
            btnPreMonth.Click += new RoutedEventHandler(CalendarButtonClick);
            btnPreWeek.Click += new RoutedEventHandler(CalendarButtonClick);
            btnYestoday.Click += new RoutedEventHandler(CalendarButtonClick);
            btnOk.Click += new RoutedEventHandler(CalendarButtonClick);
        }

        /// <summary>
        /// textBox键入事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DateTextPreviewKeyDown(object sender, KeyEventArgs e)
        {
            // For digits the code relies on WPF Key values: D0–D9 are 34–43 and NumPad0–NumPad9
            // are 74–83.
            Key key = e.Key;
            int keyInt = (int)e.Key;
            TextBox text = e.OriginalSource as TextBox;
            if (text != null)
            {
                // At the last box nextText is null and the key is not handled, so Tab and Return
                // keep their default behaviour. Space is swallowed only on the second box.
                if (key == Key.Return || key == Key.Tab || key == Key.Right || key == Key.Space)
                {
                    var nextText = GetNextText(text);
                    if (nextText != null)
                    {
                        nextText.Focus();
                        e.Handled = true;
                    }
                    else if (text == txtSecond && key == Key.Space)
                    {
                        e.Handled = true;
                    }
                }
                else if (key == Key.Left)
                {
                    var preText = GetPreText(text);
                    if (preText != null)
                    {
                        preText.Focus();
                        e.Handled = true;
                    }
                }
                else
                {
                    // The digit is appended to the current text to give the candidate value _cash.
                    // If the combined text does not parse as an int, the key is swallowed and
                    // nothing changes.
                    if ((keyInt >= 74 && keyInt <= 83 || keyInt >= 34 && keyInt <= 43))
                    {
                        int num = keyInt >= 74 ? keyInt - 74 : keyInt - 34;
                        int _cash;
                        if (!int.TryParse(text.Text + num.ToString(), out _cash))
                        {
                            e.Handled = true; return;
                        }
                        SetText(text, num, _cash);
                        e.Handled = true;
                    }
                    else if (key == Key.Up)
                    {
                        // Up on an empty box passes 0 as both the current and the candidate value.
                        // SetText then writes 00 for the time fields, which start at 0, and the
                        // current month, day or year for the date fields.
                        if (string.IsNullOrEmpty(text.Text))
                        {
                            SetText(text, 0, 0);
                        }
                        else
                        {
                            int num = int.Parse(text.Text);
                            // The arguments are evaluated left to right, so num passes the old
                            // value and ++num the incremented one. For month "12", 13 is out of
                            // range and the box stays 12, so there is no wrap-around.
                            SetText(text, num, ++num);
                        }
                        e.Handled = true;
                    }
                    else if (key == Key.Down)
                    {
                        if (!string.IsNullOrEmpty(text.Text))
                        {
                            int num = int.Parse(text.Text);
                            // Down on an empty box does nothing. For day "01", 0 is out of range
                            // and the box keeps 01.
                            SetText(text, num, --num);
                        }

                        e.Handled = true;
                    }
                    else if (key == Key.Back || key == Key.Delete)
                    {

                        // Backspace on an empty box only moves focus back. Otherwise Backspace or
                        // Delete clears the whole box, not one character, and the date is rebuilt.
                        if (key == Key.Back && string.IsNullOrEmpty(text.Text))
                        {
                            TextBox preTexbox = GetPreText(text);
                            if (preTexbox != null) preTexbox.Focus();
                        }
                        else
                        {
                            text.Text = "";
                            BuildDate();
                        }
                        e.Handled = true;
                    }
                    else
                    {
                        e.Handled = true;
                    }
                }
            }
        }

        private void OnSetDate()
        {
            // Before the Loaded event the named boxes may not be ready to show values, so the work
            // waits for the Loaded handler.
            if (!IsLoaded) return;
            if (SelectedDate != null)
            {
                // The year is padded to four digits, so year 5 shows as 0005.
                txtYear.Text = SelectedDate?.Year.ToString().PadLeft(4, '0');
                txtMonth.Text = SelectedDate?.Month.ToString().PadLeft(2, '0');
                txtDay.Text = SelectedDate?.Day.ToString().PadLeft(2, '0');
                txtHour.Text = SelectedDate?.Hour.ToString().PadLeft(2, '0');
                txtMinute.Text = SelectedDate?.Minute.ToString().PadLeft(2, '0');
                txtSecond.Text = SelectedDate?.Second.ToString().PadLeft(2, '0');
            }
            else
            {
                txtYear.Text = "";
                txtMonth.Text = "";
                txtDay.Text = "";
                txtHour.Text = "";
                txtMinute.Text = "";
                txtSecond.Text = "";
            }
        }

        private void CalendarButtonClick(object sender, RoutedEventArgs e)
        {
            // The quick buttons only change the calendar's selection, counted from today at
            // midnight; nothing is committed until OK. AddMonths clamps, so a month back from
            // March 31 lands on the last day of February.
            DateTime? dt = null;
            if (sender == btnToday)
            {
                dt = DateTime.Today;
            }
            else if (sender == btnPreYear)
            {
                dt = DateTime.Today.AddYears(-1);
            }
            else if (sender == btnPreMonth)
            {
                dt = DateTime.Today.AddMonths(-1);
            }
            else if (sender == btnPreWeek)
            {
                dt = DateTime.Today.AddDays(-7);
            }
            else if (sender == btnYestoday)
            {
                dt = DateTime.Today.AddDays(-1);
            }
            else if (sender == btnOk)
            {
                OnCalendarSelectedData();
                return;
            }

            if (dt.HasValue)
            {
                calendar.DisplayDate = dt.Value;
                calendar.SelectedDate = dt.Value;
            }
        }
        /// <summary>
        /// Closes the pop-up in every case, even when the calendar has no selection and
        /// SelectedDate is left as it was.
        /// </summary>
        private void OnCalendarSelectedData()
        {
            if (calendar.SelectedDate != null)
            {
                DateTime? _selectedDate = SelectedDate;
                // This first assignment fires the change callback with the bare calendar date. It
                // is the final value only when there was no earlier selection.
                SelectedDate = calendar.SelectedDate;
                if (_selectedDate != null)
                {
                    // Example: earlier value 2024-05-10 14:30:15 and calendar date 2024-06-01
                    // 00:00 give 2024-06-01 14:30:15.
                    SelectedDate = calendar.SelectedDate.Value.AddHours(_selectedDate.Value.Hour * 1)
                       .AddMinutes(_selectedDate.Value.Minute * 1)
                       .AddSeconds(_selectedDate.Value.Second * 1);
                }
                if (!txtYear.IsFocused)
                {
                    txtYear.Focus();
                }
            }
            popPicker.IsOpen = false;
        }

        /// <summary>
        /// 设定日期text值
        /// </summary>
        /// <param name="curText"></param>
        /// <param name="num"></param>
        /// <param name="next"></param>
        private void SetText(TextBox curText, int num, int next)
        {
            // num is the fallback value, either the typed digit or the current value, and next is
            // the candidate. Two-digit padding is used unless the box is the year box.
            int min = 0; int max = 0; int def = 1; int strFormat = 2;
            if (curText == txtYear)
            {
                min = 1; max = 9999; def = DateTime.Now.Year; strFormat = 4;
            }
            else if (curText == txtMonth)
            {
                min = 1; max = 12; def = DateTime.Now.Month;
            }
            else if (curText == txtDay)
            {
                min = 1; max = 31; def = DateTime.Now.Day;
            }
            else if (curText == txtHour)
            {
                min = 0; max = 23; def = DateTime.Now.Hour;
            }
            else if (curText == txtMinute)
            {
                min = 0; max = 59; def = DateTime.Now.Minute;
            }
            else if (curText == txtSecond)
            {
                min = 0; max = 59; def = DateTime.Now.Second;
            }
            // A candidate out of range falls back to num, and then to the current part of
            // DateTime.Now. Example: month "1" plus typed 3 gives 13, which is out of range, so
            // the box becomes 03. An empty month plus typed 0 gives 0; both 0 values fail, so the
            // box shows the current month.
            if (next < min || next > max)
            {
                if (num >= min && num <= max)
                {
                    curText.Text = num.ToString().PadLeft(strFormat, '0');
                }
                else
                {
                    curText.Text = def.ToString().PadLeft(strFormat, '0');
                }
            }
            else
            {
                curText.Text = next.ToString().PadLeft(strFormat, '0');
            }
            // Each accepted change rebuilds SelectedDate at once, and its callback then rewrites
            // all six boxes in padded form.
            BuildDate();
        }

        /// <summary>
        /// build日期值
        /// </summary>
        private void BuildDate()
        {
            // Without a year, month and day there is no date. Refresh is turned off while
            // clearing, so the boxes the user has already filled stay as they are.
            if (string.IsNullOrEmpty(txtYear.Text) || string.IsNullOrEmpty(txtMonth.Text) || string.IsNullOrEmpty(txtDay.Text))
            {
                CanRefreshText = false;
                SelectedDate = null;
                CanRefreshText = true;
                return;
            }
            // The first of the month plus its day count minus one gives the last day of this month.
            var _date = new DateTime(int.Parse(txtYear.Text), int.Parse(txtMonth.Text), 1);
            DateTime monthEnd = _date.AddDays(DateTime.DaysInMonth(_date.Year, _date.Month) - 1);//所在月最后一天
            int day = int.Parse(txtDay.Text);
            // A day past the end of the month is clamped rather than rejected. For example, 2023,
            // 02 and 31 give day 28, and the refresh that follows shows 28 in the day box.
            if (day > monthEnd.Day)
            {
                day = monthEnd.Day;
            }
            // Empty time boxes count as 0, so a date typed without a time becomes midnight.
            int hour = string.IsNullOrEmpty(txtHour.Text) ? 0 : int.Parse(txtHour.Text);
            int minute = string.IsNullOrEmpty(txtMinute.Text) ? 0 : int.Parse(txtMinute.Text);
            int second = string.IsNullOrEmpty(txtSecond.Text) ? 0 : int.Parse(txtSecond.Text);
            SelectedDate = new DateTime(int.Parse(txtYear.Text), int.Parse(txtMonth.Text), day, hour, minute, second);
        }

        /// <summary>
        /// 获取下一个textbox
        /// </summary>
        /// <param name="curText"></param>
        /// <returns></returns>
        private TextBox GetNextText(TextBox curText)
        {
            var index = _textBoxes.IndexOf(curText);
            // Returns null for a box not in the list. It also returns null at the last box of the
            // current mode: the day (index 2) in date mode, otherwise the second (index 5).
            if (index == -1 || (IsDateMode && index == 2) || (!IsDateMode && index == 5))
            {
                return null;
            }

            return _textBoxes[index + 1];
        }

        /// <summary>
        /// 获取上一个textbox
        /// </summary>
        /// <param name="curText"></param>
        private TextBox GetPreText(TextBox curText)
        {
            var index = _textBoxes.IndexOf(curText);
            // There is no wrap-around: the year box has no previous box, so Left and Backspace
            // stop there.
            if (index == -1 || index == 0)
            {
                return null;
            }

            return _textBoxes[index - 1];
        }

        #endregion
    }
}
