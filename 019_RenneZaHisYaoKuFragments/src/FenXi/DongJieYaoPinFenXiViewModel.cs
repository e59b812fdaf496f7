/*
 * Holds the bindable state for the list screen: commands assigned by the fragment, user and unit
 * lookup dictionaries, a start and end date, and a time-interval choice. Every property reads and
 * writes through the base class GetValue/SetValue helpers rather than through fields.
 */
using System;
using RenneZa.Common.Command;
using RenneZa.Common.Constant;
using RenneZa.Controls.Excel;
using RenneZa.His.Common;
using RenneZa.Api.V2.His.Api;
using System.Collections.Generic;
using RenneZa.Common.Fragments;
using RenneZa.Common.Extension;
using RenneZa.Controls.Component;

namespace RenneZa.His.YaoKu.Fragments.FenXi
{
    public class DongJieYaoPinFenXiViewModel : ListViewModel<object>
    {
        public ActionCommand CommandExcel
        {
            get => (ActionCommand)GetValue();
            set => SetValue(value);
        }

        public ActionCommand CommandPrint
        {
            get => (ActionCommand)GetValue();
            set => SetValue(value);
        }

        public ActionCommand CommandBranch
        {
            get => (ActionCommand)GetValue();
            set => SetValue(value);
        }

        public IDictionary<object, object> Users
        {
            get => (IDictionary<object, object>)GetValue();
            set => SetValue(value);
        }

        /// <summary>
        /// Keyed by the unit Id as a string, matching how the fragment builds it, so lookups must
        /// use the string form of the Id.
        /// </summary>
        public IDictionary<object, object> Units
        {
            get => (IDictionary<object, object>)GetValue();
            set => SetValue(value);
        }

        public DateTime DateStart
        {
            get => GetDateTime(DateTime.Today);
            set => SetDateTime(value);
        }

        public DateTime DateEnd
        {
            get => GetDateTime(DateTime.Today);
            set => SetDateTime(value);
        }

        /// <summary>
        /// Setting the interval stores it and immediately reruns CommandRefresh. Before the
        /// fragment assigns that command, the null check makes the setter only store the value.
        /// </summary>
        public TimeInterval TimeIntervalIndex
        {
            get => (TimeInterval)GetInt(3);
            set
            {
                SetInt((int)value);
                CommandRefresh?.Execute(PageIndexStart);
            }
        }
    }
}
