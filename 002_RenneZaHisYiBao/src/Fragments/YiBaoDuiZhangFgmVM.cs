using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using RenneZa.Common.Command;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.Models;
using RenneZa.Common;
using RenneZa.Controls;

namespace RenneZa.His.YiBao.Fragments
{
    public partial class YiBaoDuiZhangFgmVM : ModalViewModel
    {
        private YiBaoDuiZhangFgm currentFragment;
#if false // repeat: Begin, End and IsHaveRefund are built from YiBaoDuiZhangFgm.vm.cs
        public DateTime Begin { get; set; }
        public DateTime End { get; set; }
        public bool IsHaveRefund { get; set; }
#endif
        private YBContextVM YBPanelVM;
        public YiBaoDuiZhangFgm Fragment
        {
            get
            {
                return this.currentFragment;
            }
            set
            {
                this.currentFragment = value;
            }
        }
        /// <summary>
        /// Sets the default period to the start of the previous month through yesterday, then
        /// creates every command before any binding reads them.
        /// </summary>
        public YiBaoDuiZhangFgmVM() : base()
        {
			// Starts with refunds excluded until the screen changes it.
			this.IsHaveRefund = false;
            // DateTime.Now is read separately for Begin and End, so a call made across midnight
            // can take Begin and End from different days.
            DateTime begin = DateTime.Now;
            begin = begin.AddMonths(-1);
            // Begin is midnight on day 1 of the previous month. AddMonths may clamp the day (on
            // the 31st it gives the 30th or 28th), but the format string replaces the day with 01,
            // so the clamped day never matters.
            this.Begin = DateTime.Parse(begin.ToString(("yyyy-MM-01 00:00:00")));
            DateTime end = DateTime.Now;
            end = DateTime.Parse(end.ToString("yyyy-MM-dd 00:00:00"));
            // End is midnight at the start of yesterday, with no time part. On the 1st of a month,
            // Begin and End span exactly the previous month, such as 1 to 30 April; on the 15th of
            // May they span 1 April to 14 May.
            this.End = end.AddDays(-1);

            this.SearchCommand = new ActionCommand(o => this.Search(), 500);
            this.DuiZhangCommand = new ActionCommand(o => this.DuiZhangYBActive(), 500);
            this.CommandReversal = new ActionCommand(this.OnCommandReversal, 500);
            this.MxDuiZhangCommand = new ActionCommand(o => this.YBResults(), 500);
            this.CommandYDReversal = new ActionCommand(this.OnCommandYDReversal, 500);
            this.MxDuiZhangYDCommand = new ActionCommand(o => this.YBResultYDs(), 500);
            this.SearchReversalCommand = new ActionCommand(o => this.Duizhang(), 500);
            this.ExportCommand = new ActionCommand(o => this.OutExcel(), 500);
        }
        public ICommand SearchCommand
        {
            get
            {
                return (ICommand)this.GetValue();
            }
            set
            {
                this.SetValue(value);
            }
        }
        public ICommand DuiZhangCommand
        {
            get
            {
                return (ICommand)this.GetValue();
            }
            set
            {
                this.SetValue(value);
            }
        }
        public ICommand CommandReversal
        {
            get
            {
                return (ICommand)this.GetValue();
            }
            set
            {
                this.SetValue(value);
            }
        }
        public ICommand MxDuiZhangCommand
        {
            get
            {
                return (ICommand)this.GetValue();
            }
            set
            {
                this.SetValue(value);
            }
        }
        public ICommand MxDuiZhangYDCommand
        {
            get
            {
                return (ICommand)this.GetValue();
            }
            set
            {
                this.SetValue(value);
            }
        }
        public ICommand CommandYDReversal
        {
            get
            {
                return (ICommand)this.GetValue();
            }
            set
            {
                this.SetValue(value);
            }
        }
        public ICommand SearchReversalCommand
        {
            get
            {
                return (ICommand)this.GetValue();
            }
            set
            {
                this.SetValue(value);
            }
        }
        public ICommand ExportCommand
        {
            get
            {
                return (ICommand)this.GetValue();
            }
            set
            {
                this.SetValue(value);
            }
        }
        public bool IsFilter
        {
            get
            {
                return this.GetBool();
            }
            set
            {
                this.SetValue(value);
                // IsFilterChange runs on every assignment, even when the value is unchanged. It
                // runs after SetValue, so the stored value is already the new one when it runs.
                IsFilterChange(value);
            }
        }
        public bool IsFilterYD
        {
            get
            {
                return this.GetBool();
            }
            set
            {
                this.SetValue(value);
                // Same order as IsFilter: the value is stored before IsFilterChangeYD runs, and it
                // runs on every assignment.
                IsFilterChangeYD(value);
            }
        }
        public int MainTabIndex
        {
            get
            {
                return this.GetInt();
            }
            set
            {
                this.SetValue(value);
            }
        }
        public List<object> JieSuanList
        {
            get
            {
                return (List<object>)this.GetValue();
            }
            set
            {
                this.SetValue(value);
            }
        }
        public dynamic SelJieSuanItem
        {
            get
            {
                return this.GetValue();
            }
            set
            {
                this.SetValue(value, nameof(SelJieSuanItem));
            }
        }
        public List<dynamic> MxJieSuanList
        {
            get
            {
                return (List<dynamic>)this.GetValue();
            }
            set
            {
                this.SetValue(value);
            }
        }
        public dynamic SelMxJieSuanItem
        {
            get
            {
                return this.GetValue();
            }
            set
            {
                this.SetValue(value, nameof(SelMxJieSuanItem));
            }
        }
        public List<dynamic> MxJieSuanYDList
        {
            get
            {
                return (List<object>)this.GetValue();
            }
            set
            {
                this.SetValue(value);
            }
        }
        public dynamic SelMxYDJieSuanItem
        {
            get
            {
                return this.GetValue();
            }
            set
            {
                this.SetValue(value, nameof(SelMxYDJieSuanItem));
            }
        }
        public List<dynamic> GsMxJieSuanList
        {
            get
            {
                return (List<object>)this.GetValue();
            }
            set
            {
                this.SetValue(value);
            }
        }
        public dynamic SelGsMxJieSuanItem
        {
            get
            {
                return this.GetValue();
            }
            set
            {
                this.SetValue(value, nameof(SelGsMxJieSuanItem));
            }
        }
        public List<object> YBResultList
        {
            get
            {
                return (List<object>)this.GetValue();
            }
            set
            {
                this.SetValue(value);
            }
        }
        public List<object> GsYBResultList
        {
            get
            {
                return (List<object>)this.GetValue();
            }
            set
            {
                this.SetValue(value);
            }
        }
        public List<dynamic> YBResultAllList
        {
            get
            {
                return (List<object>)this.GetValue();
            }
            set
            {
                this.SetValue(value);
            }
        }
        public dynamic SelYBResultItem
        {
            get
            {
                return this.GetValue();
            }
            set
            {
                // Keeps the detail grid's selection on the row whose INSUDITLOGID matches the
                // chosen result row. A null selection leaves SelMxJieSuanItem as it was. A null
                // MxJieSuanList, or no matching row, sets it to null.
                var item = value;
                this.SetValue(value, nameof(SelYBResultItem));
				if(item!=null)
				{
					SelMxJieSuanItem = MxJieSuanList?.FirstOrDefault(x => x["INSUDITLOGID"] == item["INSUDITLOGID"]);
				}
            }
        }
    }
}
