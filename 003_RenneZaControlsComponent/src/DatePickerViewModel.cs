/*
 * Holds the state of a date-picking modal and checks that a date is present each time one is
 * assigned.
 */
using System;
using System.Windows.Controls;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model;

namespace RenneZa.Controls.Component
{
#nullable enable
    public class DatePickerViewModel : ModalViewModel
    {
        [Validate]
        public DateTime? Date
        {
            get => GetDateTime("Date");
            set
            {
                SetValue(value, "Date");
                // AllowNull is read when the value is assigned, so it must be set before Date;
                // changing it later does not re-run this check.
                Validate(value.HasValue || AllowNull, "时间不能为空", "Date");
            }
        }

        public string Name
        {
            get => GetString("Name") ?? "时间";
            set => SetString(value, "Name");
        }

        public DateTime LongDate
        {
            get => GetDateTime("LongDate");
            set
            {
                SetDateTime(value, "LongDate");
                // Copying the value into Date makes the long-time value go through the same null
                // check.
                Date = value;
            }
        }

        public DateTime DateStart
        {
            // When no bound has been set, these fall back to MinValue and MaxValue, which leaves
            // the range open.
            get => GetDateTime(DateTime.MinValue, "DateStart");
            set => SetValue(value, "DateStart");
        }
        public DateTime DateEnd
        {
            get => GetDateTime(DateTime.MaxValue, "DateEnd");
            set => SetValue(value, "DateEnd");
        }

        public Dock NameDock
        {
            // The value is stored as an int; an unset value reads as 0, which is Dock.Left.
            get => (Dock)GetInt(0, "NameDock");
            set => SetInt((int)value, "NameDock");
        }

        public bool AllowNull { get; set; } = false;

        public bool IsShowLongTime
        {
            get => GetBool("IsShowLongTime");
            set => SetValue(value, "IsShowLongTime");
        }
    }
}
