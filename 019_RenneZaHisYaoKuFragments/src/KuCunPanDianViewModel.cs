/*
 * A list view model over YkInventoryRec rows that holds a query's date range, hospital code and
 * time interval, three lookup dictionaries and six command slots. Each property reads and writes
 * its value through the base class's typed getters and setters rather than through its own fields.
 * Changing the time interval is the only setter here with a side effect: it re-executes the
 * inherited refresh command.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using RenneZa.Common.Fragments;
using RenneZa.Controls.Component;
using RenneZa.His.Models.Db;

namespace RenneZa.His.YaoKu.Fragments
{
    public class KuCunPanDianViewModel : ListViewModel<YkInventoryRec>
    {
        #region 属性

        /// <summary>
        /// 开始日期
        /// </summary>
        public DateTime DateStart
        {
            get { return GetDateTime(DateTime.Today); }
            set { SetDateTime(value); }
        }

        /// <summary>
        /// 结束日期
        /// </summary>
        public DateTime DateEnd
        {
            get { return GetDateTime(DateTime.Today); }
            set { SetDateTime(value); }
        }

        /// <summary>
        /// 医院编号
        /// </summary>
        public string HospitalCode
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 查询区间
        /// </summary>
        public TimeInterval TimeIntervalIndex
        {
            // The interval is stored as an int and cast back to the enum, so any stored int comes
            // back as a TimeInterval even if it matches no named member.
            get { return (TimeInterval)GetInt(3); }
            set
            {
                SetInt((int)value);
                // The new value is stored before refresh runs, with PageIndexStart as the
                // argument; the null-conditional skips the refresh while CommandRefresh is
                // unassigned.
                CommandRefresh?.Execute(PageIndexStart);
            }
        }

        public Dictionary<object, object> Places
        {
            // The cast passes a null through, but any stored value that is not a
            // Dictionary<object, object> throws InvalidCastException; Users and States behave the
            // same way.
            get { return (Dictionary<Object, Object>)GetValue(); }
            set { SetValue(value); }
        }

        public Dictionary<object, object> Users
        {
            get { return (Dictionary<Object, Object>)GetValue(); }
            set { SetValue(value); }
        }

        public Dictionary<object, object> States
        {
            get { return (Dictionary<object, object>)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// These command slots are plain stored properties; this class assigns none of them.
        /// </summary>
        public ICommand CommandEdit { get { return (ICommand)GetValue(); } set { SetValue(value); } }
        public ICommand CommandDetail { get { return (ICommand)GetValue(); } set { SetValue(value); } }
        public ICommand CommandJieZhuan { get { return (ICommand)GetValue(); } set { SetValue(value); } }
        public ICommand CommandSearch { get { return (ICommand)GetValue(); } set { SetValue(value); } }
        public ICommand CommandExcel { get { return (ICommand)GetValue(); } set { SetValue(value); } }
        public ICommand CommandPrint { get { return (ICommand)GetValue(); } set { SetValue(value); } }

        #endregion

    }
}
