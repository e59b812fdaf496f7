/*
 * Holds the bindable state of the YiBao settlement modal: a date range, filter selections with
 * their option dictionaries, grid lists with their selected items, and the commands that act on
 * them. Nearly every property is stored through the base class GetValue/SetValue rather than in
 * its own field. Several setters do more than store: choosing a type calls its change handler, and
 * choosing a record or a result pulls related data or moves the selection in another grid. The
 * constructor sets the defaults and wires every command before the view binds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;

using RenneZa.Common;
using RenneZa.Common.Command;
using RenneZa.Controls;

using RenneZa.His.Common;
using RenneZa.His.Models;
using RenneZa.His.Models.Db;
using TW = System.Threading.Tasks.Task;
using ICSharpCode.SharpZipLib.Zip;
using Newtonsoft.Json;
using NPOI.XSSF.UserModel;

namespace RenneZa.His.YiBao.Fragments
{
    public partial class YiBaoSettlementViewModel : RenneZa.Common.Fragments.ModalViewModel
    {
        /// <summary>
        /// Backing field for Fragment, kept as a plain field, unlike the other properties, which go
        /// through the base class storage.
        /// </summary>
        SettlementFragment hostFragment;
        public SettlementFragment Fragment
        {
            get { return hostFragment; }
            set { hostFragment = value; }
        }



        YBContextVM YBPanelVM;

        public YiBaoSettlementViewModel()
        {
            // Refund records are included by default.
            IsHaveRefund = true;
            //初始化时间范围
            Begin = DateTime.Now.AddDays(1 - DateTime.Now.Day).Date;
            // Begin and End default to the whole current month. On day 15, AddDays(-14) reaches
            // day 1 and .Date drops the time. Adding one month and subtracting one second then
            // gives 23:59:59 on the month's last day, so End is inclusive.
            End = DateTime.Now.AddDays(1 - DateTime.Now.Day).Date.AddMonths(1).AddSeconds(-1);


            //关联命令
            SearchCommand = new ActionCommand(OnSearchCommand, 500);
            // Each command wraps its handler in an ActionCommand with the same 500 argument.
            QingSuanCommand = new ActionCommand(OnQingSuanCommand, 500);

            QingSuanUndoCommand = new ActionCommand(OnQingSuanUndoCommand, 500);
            QingSuanPrintCommand = new ActionCommand(OnQingSuanPrintCommand, 500);
            QingSuanExportCommand = new ActionCommand(OnQingSuanExportCommand, 500);
        }

        #region 命令
        public ICommand SearchCommand
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }

        public ICommand QingSuanCommand
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }
        public ICommand QingSuanPrintCommand
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }
        public ICommand QingSuanUndoCommand
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }
        public ICommand QingSuanExportCommand
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }
        #endregion

        #region datagrid


        public List<dynamic> JieSuanList
        {

            get => ((List<Object>)GetValue());
            set => SetValue(value);
        }

        public dynamic SelJieSuanItem
        {
            get { return GetValue(); }
            set
            {
                SetValue(value, nameof(SelJieSuanItem));

            }
        }

        public List<YbQingSuanRecord> QingSanRecList
        {
            get => ((List<YbQingSuanRecord>)GetValue());
            set => SetValue(value);
        }

        public YbQingSuanRecord SelQingSanRecItem
        {
            get { return (YbQingSuanRecord)GetValue(); }
            // The value is stored before GetDetails runs, so the handler already sees the new
            // selection. A null selection skips the detail load.
            set {
                SetValue(value);
                if (value != null)
                {
                    GetDetails(value);
                }
            }
        }

        public List<Object> QingSuanDetailList
        {

            get => ((List<Object>)GetValue());
            set => SetValue(value);
        }

        public dynamic SelQingSuanDetailItem
        {
            get { return GetValue(); }
            set { SetValue(value, nameof(SelQingSuanDetailItem)); }
        }


        public List<object> YBResultList
        {

            get => ((List<object>)GetValue());
            set => SetValue(value);
        }

        public dynamic SelYBResultItem
        {
            get { return GetValue(); }
            set
            {
                this.SetValue(value, nameof(SelYBResultItem));
                if (value != null)
                {
                    // Links a result row back to its settlement row by matching the row's id
                    // against TransReqData.ExpenseDetails[0].ExpenseDetails, so only the first
                    // expense entry is used. If JieSuanList is null or nothing matches,
                    // SelJieSuanItem is set to null.
                    dynamic v = JieSuanList?.FirstOrDefault(m => m.id == value.TransReqData.ExpenseDetails[0].ExpenseDetails);
                    SelJieSuanItem = v;
                }

            }
        }
        #endregion

        #region prop
        public DateTime Begin
        {
            get { return (DateTime)GetValue(); }
            set { SetValue(value); }
        }

        public DateTime End
        {
            get { return (DateTime)GetValue(); }
            set { SetValue(value); }
        }

        public string ClrNumber
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        public Dictionary<object, object> YBTypeMap
        {
            get => ((Dictionary<object, object>)GetValue());
            set => SetValue(value);
        }
        public string YBType
        {
            get { return GetString(); }
            set
            {
                SetValue(value);
                // A whitespace-only value is stored but does not call YBTypeChange.
                if (!string.IsNullOrWhiteSpace(value))
                {
                    YBTypeChange(value);
                }

            }
        }

        public Dictionary<object, object> InsureTypeDvg
        {
            get => ((Dictionary<object, object>)GetValue());
            set => SetValue(value);
        }

        public Dictionary<object, object> InsureTypeMap
        {
            get => ((Dictionary<object, object>)GetValue());
            set => SetValue(value);
        }
        public string InsureType
        {
            get { return GetString(); }
            set
            {
                SetValue(value);
                // This check uses IsNullOrEmpty, unlike YBType's IsNullOrWhiteSpace, so a
                // whitespace-only value still calls InsureTypeChange.
                if (!string.IsNullOrEmpty(value))
                {
                    InsureTypeChange(value);
                }
            }
        }


        public Dictionary<object, object> YBClassifyMap
        {
            get => ((Dictionary<object, object>)GetValue());
            set => SetValue(value);
        }


        public string YBClassifyType
        {
            get { return GetString(); }
            set
            {
                SetValue(value);
                // An empty or null value is stored without calling YBClassifyTypeChange.
                if (!string.IsNullOrEmpty(value))
                {
                    YBClassifyTypeChange(value);
                }
            }

        }

        public Dictionary<object, object> AreaClassifyType
        {
            get => ((Dictionary<object, object>)GetValue());
            set => SetValue(value);
        }

        public Dictionary<object, object> MzOrZyDict
        {
            get => ((Dictionary<object, object>)GetValue());
            set => SetValue(value);
        }

        public Dictionary<object, object> QingSuanTypeMap
        {
            get => ((Dictionary<object, object>)GetValue());
            set => SetValue(value);
        }
        public string QingSuanType
        {
            get { return GetString(); }
            set
            {
                // Unlike the other type selectors, this setter only stores the value and calls no
                // change handler.
                SetValue(value);
            }
        }



        public Dictionary<object, object> QingSuanTypeMapDvg
        {
            get => ((Dictionary<object, object>)GetValue());
            set => SetValue(value);
        }



        public bool IsHaveRefund
        {
            get { return GetBool(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// Zje is read through GetDecimal, like the other typed getters that read from the shared
        /// base class storage.
        /// </summary>
        public decimal Zje
        {
            get { return GetDecimal(); }
            set { SetValue(value); }
        }
        #endregion


    }
}
