/*
 * Holds the filter state and bindable commands for a list screen whose rows are typed as Object,
 * keeping every value in the storage reached through the ListViewModel base's Get and Set helpers
 * rather than in fields of its own. Changing the time interval or the bill type reruns
 * CommandRefresh, but only when HospitalCode already holds a non-blank value. HospitalCode should
 * therefore be assigned before those filters if their changes are meant to trigger a reload. The
 * commands are only stored and read here, and whatever assigns them supplies their behaviour.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using RenneZa.Common.Command;
using RenneZa.Common.Fragments;
using RenneZa.Controls.Component;
using RenneZa.His.Common;
using RenneZa.His.Models;
using System.Runtime.CompilerServices;
namespace RenneZa.His.YaoKu.Fragments
{
    public class RuChuKuTiaoJiaEditViewModel : ListViewModel<Object>
    {
        /// <summary>
        /// Passes today's date to GetDateTime as the fallback, as DateEnd below does, and neither
        /// date setter triggers a refresh.
        /// </summary>
        public DateTime DateStart
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetDateTime(DateTime.Today); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetDateTime(value); }
        }
        public DateTime DateEnd
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetDateTime(DateTime.Today); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetDateTime(value); }
        }
        public TimeInterval TimeIntervalIndex
        {
            // The interval is stored as an int and cast back to TimeInterval on read, with 3
            // passed to GetInt as the fallback.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (TimeInterval)GetInt(3); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set 
            { 
                // The value is stored before the refresh runs, so the refresh sees the new
                // interval. With a blank HospitalCode the value is kept but nothing reloads, and a
                // null CommandRefresh is skipped.
                SetInt((int)value);
                if (!string.IsNullOrWhiteSpace(HospitalCode))
                {
                    CommandRefresh?.Execute(null);
                }
            }
        }
        /// <summary>
        /// Setting this alone never refreshes; it only enables the refreshes done by the interval
        /// and bill type setters.
        /// </summary>
        public string HospitalCode
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetString(); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value); }
        }
        public string BillTypeValue
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetString(); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                SetValue(value); 
                // Unlike the interval setter, this also requires the new value to be non-blank, so
                // clearing the bill type stores the blank value without reloading.
                if(!string.IsNullOrWhiteSpace(HospitalCode)&&!string.IsNullOrWhiteSpace(value))
                {
                    CommandRefresh?.Execute(null);
                }
            }
        }
        public int TypeIndex
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetInt(); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value); }
        }
        /// <summary>
        /// Read back by casting whatever the base storage returns for this property, as BillTypes
        /// and the commands below are.
        /// </summary>
        public Dictionary<object,object> Users
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (Dictionary<object, object>)GetValue(); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value); }
        }
        public Dictionary<object,object> BillTypes
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (Dictionary<object,object>)GetValue(); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value); }
        }
        /// <summary>
        /// Like the other commands below, this is only a bindable slot, with no behaviour until
        /// something assigns it.
        /// </summary>
        public ICommand CommandEdit
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (ICommand)GetValue(); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value); }
        }
        public ICommand CommandDetail
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (ICommand)GetValue(); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value); }
        }
        public ICommand CommandSearch
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (ICommand)GetValue(); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value); }
        }
        public ICommand CommandExcel
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (ICommand)GetValue(); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value); }
        }
        public ICommand CommandPrint
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (ICommand)GetValue(); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value); }
        }
    }
}
