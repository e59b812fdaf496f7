/*
 * A combo box that lists one entry per TimeInterval name and turns the chosen entry into a start
 * and end DateTime. OnPropertyChanged keeps the selected row index and TimeIntervalIndex in step.
 * A change to either one calls UpdateDateTime, which writes TimeStart and TimeEnd from the current
 * clock. The mapping assumes that each row index equals the underlying value of the TimeInterval
 * member shown in that row.
 */
using System;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows;
using System.Linq;
using RenneZa.Common.Model;
using RenneZa.Common.Command;
using RenneZa.DB;

using RenneZa.Common.Fragments;
namespace RenneZa.Controls.Component
{
    public class DateTimeInterval : ComboBox
    {

        /// <summary>
        /// Text placed in front of every enum name when the item list is built; it is read only
        /// once, in OnInitialized, so changing it later does not relabel the rows.
        /// </summary>
        public static readonly DependencyProperty ShowTextProperty =
            DependencyProperty.Register("ShowText", typeof(string), typeof(DateTimeInterval),new PropertyMetadata("查询"));

        /// <summary>
        /// Together with the TimeEnd default of DateTime.MaxValue, this default makes the range
        /// span every representable date until an interval is applied.
        /// </summary>
        public static readonly DependencyProperty TimeStartProperty =
            DependencyProperty.Register("TimeStart", typeof(DateTime), typeof(DateTimeInterval),new PropertyMetadata(DateTime.MinValue));

        public static readonly DependencyProperty TimeEndProperty =
            DependencyProperty.Register("TimeEnd", typeof(DateTime), typeof(DateTimeInterval), new PropertyMetadata(DateTime.MaxValue));

        /// <summary>
        /// Kept equal to SelectedIndex cast to TimeInterval; setting it from code moves the
        /// selection and recomputes the range.
        /// </summary>
        public static readonly DependencyProperty TimeIntervalIndexProperty =
            DependencyProperty.Register("TimeIntervalIndex", typeof(TimeInterval), typeof(DateTimeInterval), new PropertyMetadata(TimeInterval.今天));

        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);

            // An ItemsSource supplied by the caller is kept as it is. Otherwise Enum.GetNames
            // orders the names by underlying value, so row i shows the member with value i,
            // provided the values run 0, 1, 2 and so on without gaps.
            if (ItemsSource == null)
            {
                var arr = Enum.GetNames(typeof (TimeInterval));

                this.ItemsSource = arr.Select(i => ShowText + i).ToList();
            }
        }

        /// <summary>
        /// Each case formats DateTime.Now with fixed time parts and parses the string back, so both
        /// ends fall on whole seconds and the ends are inclusive, such as 23:59:59. A value with no
        /// matching case, such as -1 when nothing is selected, leaves both properties unchanged.
        /// </summary>
        void UpdateDateTime(TimeInterval interval)
        {
            switch (interval)
            {
                case TimeInterval.今天:
                    TimeStart =
                        DateTime.Parse(DateTime.Now.ToString("yyyy-MM-dd 00:00:00"));
                    TimeEnd =
                        DateTime.Parse(DateTime.Now.ToString("yyyy-MM-dd 23:59:59"));
                    break;
                case TimeInterval.昨天:
                    TimeStart =
                        DateTime.Parse(DateTime.Now.AddDays(-1).ToString("yyyy-MM-dd 00:00:00"));
                    TimeEnd =
                        DateTime.Parse(DateTime.Now.AddDays(-1).ToString("yyyy-MM-dd 23:59:59"));
                    break;
                // AddMonths(-1) also rolls the year back, so when run in January the start is the
                // first of December of the previous year.
                case TimeInterval.上月:
                    TimeStart =
                        DateTime.Parse(DateTime.Now.AddMonths(-1).ToString("yyyy-MM-01 00:00:00"));
                    // Last month ends at 23:59:59 on its last day, one second before the first
                    // day of the current month.
                    TimeEnd =
                        DateTime.Parse(DateTime.Now.ToString("yyyy-MM-01 00:00:00")).AddSeconds(-1);
                    break;
                case TimeInterval.本月:
                    TimeStart =
                        DateTime.Parse(DateTime.Now.ToString("yyyy-MM-01 00:00:00"));

                    // Taking the first of next month and subtracting one second gives 23:59:59 on
                    // the month's last day, whether that is day 28, 29, 30 or 31.
                    TimeEnd =
                        DateTime.Parse(DateTime.Now.AddMonths(1).ToString("yyyy-MM-01 00:00:00")).AddSeconds(-1);
                    break;
                case TimeInterval.本年:
                    TimeStart =
                      DateTime.Parse(DateTime.Now.ToString("yyyy-01-01 00:00:00"));
                    TimeEnd =
                      DateTime.Parse(DateTime.Now.ToString("yyyy-12-31 23:59:59"));
                    break;
                case TimeInterval.上午:
                    TimeStart =
                      DateTime.Parse(DateTime.Now.ToString("yyyy-MM-dd 00:00:00"));
                    TimeEnd =
                      DateTime.Parse(DateTime.Now.ToString("yyyy-MM-dd 11:59:59"));
                    break;
                case TimeInterval.下午:
                    TimeStart =
                     DateTime.Parse(DateTime.Now.ToString("yyyy-MM-dd 12:00:00"));
                    TimeEnd =
                      DateTime.Parse(DateTime.Now.ToString("yyyy-MM-dd 23:59:59"));
                    break;
                // This range crosses midnight: it starts at 18:00 today and ends at 04:00 the next
                // day.
                case TimeInterval.晚上:
                    TimeStart =
                     DateTime.Parse(DateTime.Now.ToString("yyyy-MM-dd 18:00:00"));
                    TimeEnd =
                     DateTime.Parse(DateTime.Now.AddDays(1).ToString("yyyy-MM-dd 04:00:00"));

                    break;
            }
        }

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);

            // The selection changed, so the range is recomputed and the index copied into
            // TimeIntervalIndex. That write re-enters this method in the other branch, where the
            // indices already match, so the two properties stop updating each other.
            if (e.Property == Selector.SelectedIndexProperty)
            {
                UpdateDateTime((TimeInterval)SelectedIndex);
                if (SelectedIndex != (int)this.TimeIntervalIndex)
                {
                    this.TimeIntervalIndex = (TimeInterval)this.SelectedIndex;
                }
            }
            else if (e.Property == TimeIntervalIndexProperty)
            {
                // The interval was changed from code, so the range is recomputed and the selection
                // moved. Setting SelectedIndex re-enters the first branch, which computes the
                // range once more and then finds both indices equal.
                if (SelectedIndex != (int)this.TimeIntervalIndex)
                {
                    UpdateDateTime(this.TimeIntervalIndex);
                    SelectedIndex = (int)TimeIntervalIndex;
                }
            }
        }

        public string ShowText
        {
            get { return (string) GetValue(ShowTextProperty); }
            set { SetValue(ShowTextProperty, value); }
        }


        public DateTime TimeStart
        {
            get { return (DateTime) GetValue(TimeStartProperty); }
            set { SetValue(TimeStartProperty, value); }
        }

        public DateTime TimeEnd
        {
            get { return (DateTime) GetValue(TimeEndProperty); }
            set { SetValue(TimeEndProperty, value); }
        }

        public TimeInterval TimeIntervalIndex
        {
            get { return (TimeInterval)GetValue(TimeIntervalIndexProperty); }
            set { SetValue(TimeIntervalIndexProperty, value); }
        }
    }


}
