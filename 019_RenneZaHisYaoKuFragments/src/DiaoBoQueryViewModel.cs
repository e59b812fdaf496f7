/*
 * Holds the filter values, lookup tables and commands for a query screen whose list rows are
 * untyped objects. Nearly every value lives in the base list view model's store, keyed by the
 * property name passed to GetString, GetInt, GetValue or SetValue. Setting QueryIndex or
 * TimeIntervalIndex stores the value and then runs CommandRefresh, so those two choices re-run the
 * query at once. Every other filter only takes effect when a command later reads it. SelectedItems
 * alone is kept in a plain field, which the constructor fills with an empty collection.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using RenneZa.Common.Command;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.Controls.Component;
using RenneZa.ThirdParty.Interface;

namespace RenneZa.His.YaoKu.Fragments
{
    public class DiaoBoQueryViewModel : ListViewModel<object>
    {
        public string WsjCode { get { return GetString("WsjCode"); } set { SetValue(value, "WsjCode"); } }
        public string HospitalCode { get { return GetString("HospitalCode"); } set { SetValue(value, "HospitalCode"); } }


        public string TjFmtStr0 { get { return GetString("TjFmtStr0"); } set { SetValue(value, "TjFmtStr0"); } }
        public string TjFmtStr4 { get { return GetString("TjFmtStr4"); } set { SetValue(value, "TjFmtStr4"); } }

        /// <summary>
        /// Each lookup table is read back with a direct cast, so a value of another type stored
        /// under the same key throws InvalidCastException here rather than in SetValue.
        /// </summary>
        public Dictionary<object, object> Units { get { return (Dictionary<object, object>)GetValue("Units"); } set { SetValue(value, "Units"); } }
        public Dictionary<object, object> Dosages { get { return (Dictionary<object, object>)GetValue("Dosages"); } set { SetValue(value, "Dosages"); } }
        public Dictionary<object, object> MaterialModes { get { return (Dictionary<object, object>)GetValue("MaterialModes"); } set { SetValue(value, "MaterialModes"); } }
        /// <summary>
        /// Maps a column key string to the value-to-text table for that column, unlike the
        /// single-purpose tables around it.
        /// </summary>
        public IDictionary<string, IDictionary<object, object>> KVColumns { get { return (IDictionary<string, IDictionary<object, object>>)GetValue("KVColumns"); } set { SetValue(value, "KVColumns"); } }

        public Dictionary<object, object> Places { get { return (Dictionary<object, object>)GetValue("Places"); } set { SetValue(value, "Places"); } }
        public Dictionary<object, object> Queries { get { return (Dictionary<object, object>)GetValue("Queries"); } set { SetValue(value, "Queries"); } }
        public Dictionary<object, object> Waies { get { return (Dictionary<object, object>)GetValue("Waies"); } set { SetValue(value, "Waies"); } }
        public Dictionary<object, object> Classes { get { return (Dictionary<object, object>)GetValue("Classes"); } set { SetValue(value, "Classes"); } }
        public Dictionary<object, object> Basics { get { return (Dictionary<object, object>)GetValue("Basics"); } set { SetValue(value, "Basics"); } }

        /// <summary>
        /// Each Index/Value pair is stored under its own two keys. Nothing in this class keeps an
        /// index and its value in step, or checks an index against the size of its table.
        /// </summary>
        public int PlaceIndex { get { return GetInt("PlaceIndex"); } set { SetValue(value, "PlaceIndex"); } }
        public string PlaceValue { get { return GetString("PlaceValue"); } set { SetValue(value, "PlaceValue"); } }
        public int ClassIndex { get { return GetInt("ClassIndex"); } set { SetValue(value, "ClassIndex"); } }
        public string ClassValue { get { return GetString("ClassValue"); } set { SetValue(value, "ClassValue"); } }
        public int BasicIndex { get { return GetInt("BasicIndex"); } set { SetValue(value, "BasicIndex"); } }
        public string BasicValue { get { return GetString("BasicValue"); } set { SetValue(value, "BasicValue"); } }
        public int WayIndex { get { return GetInt("WayIndex"); } set { SetValue(value, "WayIndex"); } }
        public string WayValue { get { return GetString("WayValue"); } set { SetValue(value, "WayValue"); } }
        public int DepartmentIndex { get { return GetInt("DepartmentIndex"); } set { SetValue(value, "DepartmentIndex"); } }
        public string DepartmentValue { get { return GetString("DepartmentValue"); } set { SetValue(value, "DepartmentValue"); } }
        /// <summary>
        /// Setting this refreshes the list, so assigning it while loading state also starts a
        /// query.
        /// </summary>
        public int QueryIndex
        {
            get { return GetInt("QueryIndex"); }
            set
            {
                SetValue(value, "QueryIndex");
                // The value is stored before the refresh so the command reads the new index. The
                // null-conditional call skips the refresh while CommandRefresh is unassigned. The
                // argument is null, unlike the PageIndexStart passed by TimeIntervalIndex.
                CommandRefresh?.Execute(null);
            }
        }
        public string QueryValue { get { return GetString("QueryValue"); } set { SetValue(value, "QueryValue"); } }

        /// <summary>
        /// Both dates fall back to DateTime.Today when nothing is stored, so an unset range covers
        /// only the current day.
        /// </summary>
        public DateTime DateStart { get { return GetDateTime(DateTime.Today, "DateStart"); } set { SetDateTime(value, "DateStart"); } }
        public DateTime DateEnd { get { return GetDateTime(DateTime.Today, "DateEnd"); } set { SetDateTime(value, "DateEnd"); } }
        public TimeInterval TimeIntervalIndex
        {
            // The enum is kept as an int, and 本月 is the default when no value is stored. An int
            // outside the enum's defined members is still cast without error.
            get { return (TimeInterval)GetInt((int)TimeInterval.本月, "TimeIntervalIndex"); }
            set
            {
                SetInt((int)value, "TimeIntervalIndex");
                // The refresh is given PageIndexStart rather than null, so changing the interval
                // passes the base class's starting page to the refresh.
                CommandRefresh?.Execute(PageIndexStart);
            }
        }
        public string DrugName { get { return GetString("DrugName"); } set { SetValue(value, "DrugName"); } }
        public string Auditor { get { return GetString("Auditor"); } set { SetValue(value, "Auditor"); } }
        public string Author { get { return GetString("Author"); } set { SetValue(value, "Author"); } }
        public string Producer { get { return GetString("Producer"); } set { SetValue(value, "Producer"); } }
        public string Supplier { get { return GetString("Supplier"); } set { SetValue(value, "Supplier"); } }
        public bool IsIncludeSurplus { get { return GetBool("IsIncludeSurplus"); } set { SetValue(value, "IsIncludeSurplus"); } }
        public bool IsShowDepartment
        {
            // Defaults to true, unlike IsIncludeSurplus, which falls back to GetBool's own
            // default.
            get { return GetBool(true, "IsShowDepartment"); }
            set { SetValue(value, "IsShowDepartment"); }
        }

        private ObservableCollection<object> _SelectedItems;
        /// <summary>
        /// The setter writes the field directly and does not go through SetValue, so replacing the
        /// collection is not recorded in the store. Assigning null here removes the empty
        /// collection the constructor created.
        /// </summary>
        public ObservableCollection<object> SelectedItems { get { return _SelectedItems; } set { _SelectedItems = value; } }

        /// <summary>
        /// None of these three commands is assigned in this class, so they read back whatever other
        /// code has stored under their names.
        /// </summary>
        public ActionCommand CommandSearch { get { return (ActionCommand)GetValue("CommandSearch"); } set { SetValue(value, "CommandSearch"); } }
        public ActionCommand CommandPrint { get { return (ActionCommand)GetValue("CommandPrint"); } set { SetValue(value, "CommandPrint"); } }
        public ActionCommand CommandExcel { get { return (ActionCommand)GetValue("CommandExcel"); } set { SetValue(value, "CommandExcel"); } }

        #region construct
        public DiaoBoQueryViewModel() : base()
        {
            SelectedItems = new ObservableCollection<object>();
        }
        #endregion
    }
}
