/*
 * Holds the bindable state for the two-result list screen: commands set by the fragment, user,
 * unit and doctor lookup dictionaries, a date range, the hospital code and an interval choice. It
 * also holds Items2, a second collection alongside the base list's Items. All values are stored
 * through the base class GetValue/SetValue helpers.
 */
using System;
using RenneZa.Common.Command;
using RenneZa.Common.Model.View;
using RenneZa.His.Common.HisCache;
using RenneZa.Api.V2.His.Api;
using RenneZa.Controls.Excel;
using RenneZa.His.Common;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using RenneZa.Common.Fragments;
using RenneZa.Common.Constant;
using RenneZa.Common.Extension;
using RenneZa.Controls.Component;

namespace RenneZa.His.YaoKu.Fragments.FenXi
{
    public class YiFaYaoPinFenXiViewModel : ListViewModel<object>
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

        public IDictionary<object, object> Units
        {
            get => (IDictionary<object, object>)GetValue();
            set => SetValue(value);
        }

        /// <summary>
        /// Keyed by doctor account, with the doctor's name as the value. It is null when the doctor
        /// list load returns null.
        /// </summary>
        public IDictionary<object, object> Doctors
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

        public string HospitalCode
        {
            get => GetString();
            set => SetValue(value);
        }

        /// <summary>
        /// Storing a new interval reruns CommandRefresh at once. The null check keeps the setter
        /// from failing before InitialCommand assigns the command.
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

        /// <summary>
        /// Filled by the second query in the fragment's refresh and replaced as a whole each time,
        /// so bindings see a new collection rather than changes to its items.
        /// </summary>
        public ObservableCollection<object> Items2
        {
            get => (ObservableCollection<object>)GetValue();
            set => SetValue(value);
        }
    }
}
