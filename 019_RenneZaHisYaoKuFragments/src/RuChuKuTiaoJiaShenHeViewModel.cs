/*
 * Holds the query filters, dropdown lookup tables, commands and enable flags for a list view model
 * whose rows are plain objects. Every value is stored through the base class's get and set helpers
 * rather than backing fields. Some filter setters (time interval, bill type, state, place and
 * destination) run CommandRefresh right after storing the value, but only once HospitalCode is
 * non-blank, so HospitalCode must be set before those filters if changes are meant to reload the
 * list. Index properties, dates, the search key and the department value only store. The commands
 * and lookup dictionaries are never built here; they are only stored and returned.
 */
using RenneZa.His.Models;
using RenneZa.Common.Command;
using RenneZa.Common.Fragments;
using System;
using System.Collections.Generic;
using System.Windows;
using Renneza.Service.Client;
using RenneZa.Common;
using RenneZa.Controls.Component;

namespace RenneZa.His.YaoKu.Fragments
{
    public class RuChuKuTiaoJiaShenHeViewModel : ListViewModel<object>
    {
        public DateTime DateStart
        {
            // Today is passed to the helper as the fallback value, and DateEnd does the same, so a
            // fresh instance has start and end both equal to today.
            get { return GetDateTime(DateTime.Today); }
            set { SetDateTime(value); }
        }

        public DateTime DateEnd
        {
            get { return GetDateTime(DateTime.Today); }
            set { SetDateTime(value); }
        }

        public TimeInterval TimeIntervalIndex
        {
            // The stored int is cast back to TimeInterval; 3 is passed to GetInt in the same way
            // Today is passed for the dates.
            get { return (TimeInterval)GetInt(3); }
            set
            {
                SetInt((int)value);
                // Refresh is skipped while HospitalCode is null, empty or whitespace, so filters
                // assigned during setup do not each start a query. The null-conditional call also
                // tolerates an unset CommandRefresh.
                if (!string.IsNullOrWhiteSpace(HospitalCode))
                    CommandRefresh?.Execute(null);
            }
        }

        public int BillTypeIndex
        {
            // Only records the selected position; changing it never refreshes, and the reload
            // comes from the paired BillTypeValue setter.
            get { return GetInt(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 单据类型
        /// </summary>
        public string BillTypeValue
        {
            get { return GetString(); }
            set
            {
                SetValue(value);
                // Unlike the other refreshing setters, this one also requires a non-blank value,
                // so clearing the bill type stores the empty value without reloading.
                if(!string.IsNullOrWhiteSpace(HospitalCode)&&!string.IsNullOrWhiteSpace(value))
                CommandRefresh?.Execute(null);
            }
        }

        public string StateValue
        {
            get { return GetString(); }
            set
            {
                SetValue(value);
                if (!string.IsNullOrWhiteSpace(HospitalCode))
                    CommandRefresh?.Execute(null);
            }
        }


        public int StateIndex
        {
            get { return GetInt(); }
            set
            {
                SetValue(value);
            }
        }




        /// <summary>
        /// 申请科室
        /// </summary>
        public int DepartmentIndex
        {
            get { return GetInt(); }
            set
            {
                SetValue(value);
            }
        }
        /// <summary>
        /// 申请科室
        /// </summary>
        public string DepartmentValue
        {
            // A null stored value is returned as an empty string, so callers can compare or
            // concatenate without a null check. Setting it does not refresh the list.
            get { return GetString() ?? ""; }
            set { SetString(value); }
        }
        /// <summary>
        /// 去向
        /// </summary>
        public int ToPlaceIndex
        {
            get { return GetInt(); }
            set
            {
                SetValue(value);
            }
        }
        /// <summary>
        /// 去向
        /// </summary>
        public string ToPlaceValue
        {
            get { return GetString(); }
            set
            {
                SetValue(value);
                if (!string.IsNullOrWhiteSpace(HospitalCode))
                    CommandRefresh?.Execute(null);
            }
        }
        public int PlaceIndex
        {
            get { return GetInt(); }
            set
            {
                SetValue(value);
            }
        }
        public string PlaceValue
        {
            get { return GetString(); }
            set
            {
                SetValue(value);
                if (!string.IsNullOrWhiteSpace(HospitalCode))
                    CommandRefresh?.Execute(null);
            }
        }
        /// <summary>
        /// 查询关键字
        /// </summary>
        public string SearchKey
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        public bool IsToSubHospital
        {
            get { return GetBool(); }
            set { SetValue(value); }
        }

        public string HospitalCode
        {
            get { return GetString(); }
            // Setting this does not refresh anything by itself; it only enables the refresh calls
            // in the filter setters above.
            set { SetValue(value); }
        }


        /// <summary>
        /// 用户列表
        /// </summary>
        public Dictionary<object, object> Users
        {
            // The cast means a stored value of any other type throws InvalidCastException when
            // read. The other lookup dictionaries and the command properties below follow the same
            // pattern.
            get { return (Dictionary<object, object>)GetValue(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// 单据类型
        /// </summary>
        public Dictionary<object, object> BillTypes
        {
            get { return (Dictionary<object, object>)GetValue(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// 申请科室
        /// </summary>
        public Dictionary<object, object> Departments
        {
            get { return (Dictionary<object, object>)GetValue(); }
            set { SetValue(value); }
        }

        public Dictionary<object, object> Places
        {
            get { return (Dictionary<object, object>)GetValue(); }
            set { SetValue(value); }
        }

        public Dictionary<object, object> ToPlaces
        {
            get { return (Dictionary<object, object>)GetValue(); }
            set { SetValue(value); }
        }

        public ActionCommand CommandAudit
        {
            get { return (ActionCommand)GetValue(); }
            set { SetValue(value); }
        }
        public ActionCommand CommandDetail
        {
            get { return (ActionCommand)GetValue(); }
            set { SetValue(value); }
        }

        public ActionCommand CommandSearch
        {
            get { return (ActionCommand)GetValue(); }
            set { SetValue(value); }
        }

        public ActionCommand CommandExcel
        {
            get { return (ActionCommand)GetValue(); }
            set { SetValue(value); }
        }
        public ActionCommand CommandPrint
        {
            get { return (ActionCommand)GetValue(); }
            set { SetValue(value); }
        }

        public bool IsEnableDepartment
        {
            // True is passed as the fallback, so department selection and audit start enabled.
            // IssEnableSubHospital instead uses the helper's parameterless default.
            get { return GetBool(true); }
            set { SetValue(value); }
        }

        public bool IsEnableAudit
        {
            get { return GetBool(true); }
            set { SetValue(value); }
        }
        public bool IssEnableSubHospital
        {
            get { return GetBool(); }
            set { SetValue(value); }
        }
    }
}
