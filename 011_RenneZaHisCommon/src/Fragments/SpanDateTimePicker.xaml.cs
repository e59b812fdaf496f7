/*
 * Lets the user pick a time span either by a preset or directly through two nullable dependency
 * properties, BeginTime and EndTime. Setting SelectDateSpanType recomputes both ends from the
 * current clock, and the EndTime setter, in Date mode, moves any end value to 23:59:59 of its day.
 * Because that adjustment reads Mode, the order in which Mode and EndTime are set changes the
 * stored end. Changes to Mode are announced through PropertyChanged under the name "ModeStr", not
 * "Mode".
 */
using System;
using System.ComponentModel;
using System.Windows;

namespace RenneZa.His.Common.Fragments
{
    /// <summary>
    /// SpanDateTimePicker.xaml 的交互逻辑
    /// </summary>
    [DesignTimeVisible(false)]
    public partial class SpanDateTimePicker : INotifyPropertyChanged
    {
        /// <summary>
        /// Holds the last chosen preset; the begin and end values it produced can later be changed
        /// on their own without updating it.
        /// </summary>
        private DateSpanType _DateSpanType;
        public static readonly DependencyProperty BeginTimeProperty = DependencyProperty.Register("BeginTime", typeof(DateTime?), typeof(SpanDateTimePicker), new PropertyMetadata(default(PropertyChangedCallback)));
        private SpanDateTimePickerType _Mode;

        public SpanDateTimePicker()
        {
            InitializeComponent();
            // The preset is applied before Mode is assigned, so the first EndTime write reads Mode
            // at its default value.
            this.SelectDateSpanType = DateSpanType.今天; 
            this.Mode = SpanDateTimePickerType.Date;
        }

        public DateSpanType SelectDateSpanType
        {
            get
            {
                return _DateSpanType;
            }
            set
            {
                this._DateSpanType = value;
                // Each case builds a string for a fixed time of day from DateTime.Now and parses
                // it back, which drops the current hours, minutes and seconds; values outside the
                // listed presets fall back to the 今天 range.
                switch (value)
                {
                    // Runs from midnight to 23:59:59 of the current day.
                    case DateSpanType.今天:
                        BeginTime = DateTime.Parse(DateTime.Now.ToString("yyyy-MM-dd 00:00:00"));
                        EndTime = DateTime.Parse(DateTime.Now.ToString("yyyy-MM-dd 23:59:59"));
                        return;
                    case DateSpanType.昨天:
                        BeginTime = DateTime.Parse(DateTime.Now.AddDays(-1).ToString("yyyy-MM-dd 00:00:00"));
                        EndTime = DateTime.Parse(DateTime.Now.AddDays(-1).ToString("yyyy-MM-dd 23:59:59"));
                        return;
                    case DateSpanType.本月:
                        BeginTime = DateTime.Parse(DateTime.Now.ToString("yyyy-MM-01 00:00:00"));
                        // First of next month minus one second: in February 2024 this gives
                        // 2024-02-29 23:59:59. In Date mode the EndTime setter keeps it at
                        // 23:59:59.
                        EndTime = DateTime.Parse(DateTime.Now.AddMonths(1).ToString("yyyy-MM-01 00:00:00")).AddSeconds(-1);
                        return;
                    // Called in March 2024, this gives 2024-02-01 00:00:00 to 2024-02-29 23:59:59,
                    // the end being the first of this month minus one second.
                    case DateSpanType.上月:
                        BeginTime = DateTime.Parse(DateTime.Now.AddMonths(-1).ToString("yyyy-MM-01 00:00:00"));
                        EndTime = DateTime.Parse(DateTime.Now.ToString("yyyy-MM-01 00:00:00")).AddSeconds(-1);
                        return;
                    case DateSpanType.本年:
                        // The year span is written as fixed month and day text, so no month
                        // arithmetic is needed.
                        BeginTime = DateTime.Parse(DateTime.Now.ToString("yyyy-01-01 00:00:00"));
                        EndTime = DateTime.Parse(DateTime.Now.ToString("yyyy-12-31 23:59:59"));
                        return;
                    case DateSpanType.上午:
                        // In Date mode the EndTime setter turns the 12:00 end into 23:59:59 of the
                        // same day; 下午 gets the same treatment for 18:00.
                        BeginTime = DateTime.Parse(DateTime.Now.ToString("yyyy-MM-dd 08:00:00"));
                        EndTime = DateTime.Parse(DateTime.Now.ToString("yyyy-MM-dd 12:00:00"));
                        return;
                    case DateSpanType.下午:
                        BeginTime = DateTime.Parse(DateTime.Now.ToString("yyyy-MM-dd 12:00:00"));
                        EndTime = DateTime.Parse(DateTime.Now.ToString("yyyy-MM-dd 18:00:00"));
                        return;
                    case DateSpanType.晚上:
                        BeginTime = DateTime.Parse(DateTime.Now.ToString("yyyy-MM-dd 19:00:00"));
                        // This span runs past midnight into the next day; in Date mode the end
                        // becomes 23:59:59 of that next day rather than 05:00.
                        EndTime = DateTime.Parse(DateTime.Now.AddDays(1).ToString("yyyy-MM-dd 05:00:00"));
                        return;
                    case DateSpanType.一周内:
                        BeginTime = DateTime.Parse(DateTime.Now.AddDays(-7).ToString("yyyy-MM-dd 00:00:00"));
                        EndTime = DateTime.Parse(DateTime.Now.ToString("yyyy-MM-dd 23:59:59"));
                        return;
                    case DateSpanType.一月内:
                        // AddMonths clamps to the last valid day, so on 2024-03-31 the begin is
                        // 2024-02-29 00:00:00.
                        BeginTime = DateTime.Parse(DateTime.Now.AddMonths(-1).ToString("yyyy-MM-dd 00:00:00"));
                        EndTime = DateTime.Parse(DateTime.Now.ToString("yyyy-MM-dd 23:59:59"));
                        return;
                    default:
                        BeginTime = DateTime.Parse(DateTime.Now.ToString("yyyy-MM-dd 00:00:00"));
                        EndTime = DateTime.Parse(DateTime.Now.ToString("yyyy-MM-dd 23:59:59"));
                        return;
                }
            }
        }

        public SpanDateTimePickerType Mode
        {
            get
            {
                return this._Mode;
            }
            set
            {
                this._Mode = value;
                // Only "ModeStr" is raised, so a view bound to Mode itself through this event is
                // not told of the change.
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("ModeStr"));
            }
        }

        public DateTime? BeginTime
        {
            get
            {
                return (DateTime?)GetValue(BeginTimeProperty);
            }
            set
            {
                SetValue(BeginTimeProperty, value);
            }
        }

        public static readonly DependencyProperty EndTimeProperty = DependencyProperty.Register(
    "EndTime", typeof(DateTime?), typeof(SpanDateTimePicker),
    new PropertyMetadata(default(PropertyChangedCallback)));

        public DateTime? EndTime
        {
            get
            {
                return (DateTime?)GetValue(EndTimeProperty);
            }
            set
            {
                // The adjustment sits in the CLR setter only; a value written through a binding or
                // SetValue directly is stored unchanged.
                DateTime? displayDate = value;
                // Date mode with 2024-05-10 08:30 stores 2024-05-10 23:59:59; any other mode, or a
                // null value, is stored as given.
                if (value.HasValue && this.Mode == SpanDateTimePickerType.Date)
                {
                    displayDate = value == null
                                 ? null
                                 : ((DateTime)value).Date.AddHours(23).AddMinutes(59).AddSeconds(59);
                }
                SetValue(EndTimeProperty, displayDate);
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
