/*
 * Holds the state of a list-based query screen as named values in the ListViewModel base store:
 * text filters, lookup dictionaries, index/value selection pairs, date bounds, flags and commands.
 * Nearly every property reads through a base Get helper and writes through SetValue under its own
 * name, so the base store is the single place these values live. Two properties, QueryIndex and
 * TimeIntervalIndex, run the base class's CommandRefresh right after storing a new value, so
 * changing either one re-runs the query. The constructor only prepares the selection collection;
 * the other values are supplied from outside through the setters.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Windows.Controls;
using RenneZa.Api.V2;
using RenneZa.Common;
using RenneZa.Common.Command;
using RenneZa.Common.Fragments;
using RenneZa.Controls;
using RenneZa.Controls.Component;

namespace RenneZa.His.YaoKu.Fragments
{
    /// <summary>
    /// The list item type is Object, so rows are not typed here, and CommandRefresh and
    /// PageIndexStart come from the ListViewModel base.
    /// </summary>
    public class ChuKuQueryViewModel : ListViewModel<Object>
    {
        /// <summary>
        /// Each text property keeps its value under a key equal to its own name, so renaming a
        /// property without changing its key string splits the stored value from the new name.
        /// </summary>
        public String WsjCode
        {
            get { return GetString("WsjCode"); }
            set { SetValue(value, "WsjCode"); }
        }

        public String HospitalCode
        {
            get { return GetString("HospitalCode"); }
            set { SetValue(value, "HospitalCode"); }
        }
        
        public String TjFmtStr0
        {
            get{ return GetString("TjFmtStr0"); }
            set{ SetValue(value, "TjFmtStr0"); }
        }

        public String TjFmtStr1
        {
            get { return GetString("TjFmtStr1"); }
            set { SetValue(value, "TjFmtStr1"); }
        }

        public String TjFmtStr4
        {
            get { return GetString("TjFmtStr4"); }
            set { SetValue(value, "TjFmtStr4"); }
        }

        /// <summary>
        /// The `as` cast makes this getter return null whenever the stored value is not exactly a
        /// Dictionary&lt;Object, Object&gt;, so callers must handle null before the lookup is
        /// filled.
        /// </summary>
        public Dictionary<Object, Object> Units
        {
            get { return GetValue("Units") as Dictionary<Object, Object>; }
            set { SetValue(value, "Units"); }
        }

        public Dictionary<Object, Object> Dosages
        {
            get { return GetValue("Dosages") as Dictionary<Object, Object>; }
            set { SetValue(value, "Dosages"); }
        }

        public Dictionary<Object, Object> MaterialModes
        {
            get { return GetValue("MaterialModes") as Dictionary<Object, Object>; }
            set { SetValue(value, "MaterialModes"); }
        }

        /// <summary>
        /// Unlike its neighbours, this is typed through the IDictionary interface with string keys,
        /// so any IDictionary implementation passes the cast, while the Dictionary-typed properties
        /// accept only that concrete class.
        /// </summary>
        public IDictionary<String, IDictionary<Object, Object>> KVColumns
        {
            get { return GetValue("KVColumns") as IDictionary<String, IDictionary<Object, Object>>; }
            set { SetValue(value, "KVColumns"); }
        }

        public Dictionary<Object, Object> Places
        {
            get { return GetValue("Places") as Dictionary<Object, Object>; }
            set { SetValue(value, "Places"); }
        }

        public Dictionary<Object, Object> Queries
        {
            get { return GetValue("Queries") as Dictionary<Object, Object>; }
            set { SetValue(value, "Queries"); }
        }

        public Dictionary<Object, Object> Waies
        {
            get { return GetValue("Waies") as Dictionary<Object, Object>; }
            set { SetValue(value, "Waies"); }
        }

        public Dictionary<Object, Object> Classes
        {
            get { return GetValue("Classes") as Dictionary<Object, Object>; }
            set { SetValue(value, "Classes"); }
        }

        public Dictionary<Object, Object> Basics
        {
            get { return GetValue("Basics") as Dictionary<Object, Object>; }
            set { SetValue(value, "Basics"); }
        }

        public Dictionary<Object, Object> Departments
        {
            get { return GetValue("Departments") as Dictionary<Object, Object>; }
            set { SetValue(value, "Departments"); }
        }

        public Dictionary<Object, Object> DepartmentsInverse
        {
            get { return GetValue("DepartmentsInverse") as Dictionary<Object, Object>; }
            set { SetValue(value, "DepartmentsInverse"); }
        }

        /// <summary>
        /// Each Index property is an Int32 read with GetInt and each Value property is a String;
        /// the code does not link an index to its value, so both must be set by whoever updates the
        /// selection.
        /// </summary>
        public Int32 PlaceIndex
        {
            get { return GetInt("PlaceIndex"); }
            set { SetValue(value, "PlaceIndex"); }
        }

        public String PlaceValue
        {
            get { return GetString("PlaceValue"); }
            set { SetValue(value, "PlaceValue"); }
        }

        public Int32 ClassIndex
        {
            get { return GetInt("ClassIndex"); }
            set { SetValue(value, "ClassIndex"); }
        }

        public String ClassValue
        {
            get { return GetString("ClassValue"); }
            set { SetValue(value, "ClassValue"); }
        }
        
        public Int32 BasicIndex
        {
            get { return GetInt("BasicIndex"); }
            set { SetValue(value, "BasicIndex"); }
        }

        public String BasicValue
        {
            get { return GetString("BasicValue"); }
            set { SetValue(value, "BasicValue"); }
        }

        public Int32 WayIndex
        {
            get { return GetInt("WayIndex"); }
            set { SetValue(value, "WayIndex"); }
        }

        public String WayValue
        {
            get { return GetString("WayValue"); }
            set { SetValue(value, "WayValue"); }
        }

        public Int32 DepartmentIndex
        {
            get { return GetInt("DepartmentIndex"); }
            set { SetValue(value, "DepartmentIndex"); }
        }

        public String DepartmentValue
        {
            get { return GetString("DepartmentValue"); }
            set { SetValue(value, "DepartmentValue"); }
        }

        /// <summary>
        /// Changing the query selection triggers a refresh at once.
        /// </summary>
        public Int32 QueryIndex
        {
            get { return GetInt("QueryIndex"); }
            set
            {
                // The value is stored before the refresh runs, so the command sees the new index
                // when it executes.
                SetValue(value, "QueryIndex");

                // CommandRefresh can still be null while the view model is being set up, and this
                // check keeps the setter from throwing at that point.
                if (CommandRefresh != null)
                {
                    CommandRefresh.Execute(null);
                }
            }
        }

        public String QueryValue
        {
            get { return GetString("QueryValue"); }
            set { SetValue(value, "QueryValue"); }
        }

        /// <summary>
        /// DateStart and DateEnd pass no key string, unlike the other properties, and hand
        /// DateTime.Today to GetDateTime; their storage key is therefore decided inside the base
        /// helpers.
        /// </summary>
        public DateTime DateStart
        {
            get { return GetDateTime(DateTime.Today); }
            set { SetDateTime(value); }
        }

        public DateTime DateEnd
        {
            get { return GetDateTime(DateTime.Today); }
            set { SetDateTime(value); }
        }

        /// <summary>
        /// The value is read with GetInt(3) and cast to the TimeInterval enum, and it is written
        /// back as its integer form.
        /// </summary>
        public TimeInterval TimeIntervalIndex
        {
            get { return (TimeInterval)GetInt(3); }
            set
            {
                SetInt((int)value);

                // Here the refresh receives PageIndexStart, where QueryIndex passes null, so the
                // two refresh paths hand different arguments to the same command.
                if (CommandRefresh != null)
                    CommandRefresh.Execute(PageIndexStart);
            }
        }

        public String DrugName
        {
            get { return GetString("DrugName"); }
            set { SetValue(value, "DrugName"); }
        }

        public String Auditor
        {
            get { return GetString("Auditor"); }
            set { SetValue(value, "Auditor"); }
        }

        public String Author
        {
            get { return GetString("Author"); }
            set { SetValue(value, "Author"); }
        }

        public String Producer
        {
            get { return GetString("Producer"); }
            set { SetValue(value, "Producer"); }
        }

        public String Supplier
        {
            get { return GetString("Supplier"); }
            set { SetValue(value, "Supplier"); }
        }

        public Boolean IsIncludeSurplus
        {
            get { return GetBool("IsIncludeSurplus"); }
            set { SetValue(value, "IsIncludeSurplus"); }
        }

        /// <summary>
        /// GetBool gets true as well as the key here, while IsIncludeSurplus passes only the key,
        /// so the two flags can read differently before either is set.
        /// </summary>
        public Boolean IsShowDepartment
        {
            get { return GetBool(true, "IsShowDepartment"); }
            set { SetValue(value, "IsShowDepartment"); }
        }

        /// <summary>
        /// SelectedItems is the one property kept in a private field instead of the base store, so
        /// assigning it never passes through SetValue.
        /// </summary>
        private ObservableCollection<object> selectedItems;
        public ObservableCollection<Object> SelectedItems
        {
            get { return selectedItems; }
            set { selectedItems = value; }
        }

        /// <summary>
        /// The search, print and export commands are stored in the base store and are null until
        /// something assigns them; nothing here checks them before they are used.
        /// </summary>
        public ActionCommand CommandSearch
        {
            get { return GetValue("CommandSearch") as ActionCommand; }
            set { SetValue(value, "CommandSearch"); }
        }

        public ActionCommand CommandPrint
        {
            get { return GetValue("CommandPrint") as ActionCommand; }
            set { SetValue(value, "CommandPrint"); }
        }

        public ActionCommand CommandExcel
        {
            get { return GetValue("CommandExcel") as ActionCommand; }
            set { SetValue(value, "CommandExcel"); }
        }

        /// <summary>
        /// The selection collection is created here, so SelectedItems is never null unless a caller
        /// assigns null through its setter.
        /// </summary>
        public ChuKuQueryViewModel()
        {
            // 集合初始化
            SelectedItems = new ObservableCollection<Object>();
        }
    }
}
