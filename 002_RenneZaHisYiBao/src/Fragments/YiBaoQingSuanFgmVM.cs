/*
 * Backs a modal settlement screen: a date range, a set of option dictionaries, several record
 * lists with their selections, and five commands, all kept in the base class's GetValue/SetValue
 * store. The constructor presets the search range to the whole previous calendar month and creates
 * every command. Some setters react to their value. Selecting a record loads its details,
 * selecting an insurer result picks the matching row in JieSuanList, and choosing a query type,
 * insurance type or settlement flag calls the matching change handler. Clearing any of these
 * selections to null stores the null and runs nothing else.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using RenneZa.Common;
using RenneZa.Common.Command;
using RenneZa.Common.Fragments;
using RenneZa.His.Models.Db;

namespace RenneZa.His.YiBao.Fragments
{
    public partial class YiBaoQingSuanFgmVM : ModalViewModel
    {


        #region 字段属性
        /// <summary>
        /// Backing field for Fragment. Unlike the other properties, it lives in a plain field
        /// rather than in the GetValue/SetValue store.
        /// </summary>
        YiBaoQingSuanFgm fragment = null;

        YBContextVM YBPanelVM = null;

        public YiBaoQingSuanFgm Fragment
        {
            get
            {
                return fragment;
            }
            set
            {
                fragment = value;
            }
        }
        #endregion
        #region 构造函数和命令
        public YiBaoQingSuanFgmVM()
        {

            // Refund records are included by default when the screen opens.
            IsHaveRefund = true;
            // 初始化值
            DateTime bt = DateTime.Now.AddMonths(-1);
            // Formatting to "yyyy-MM-01" and parsing back gives the first day of last month at
            // midnight, with the time of day dropped. A run on the 15th of a month gives Begin as
            // the 1st of the month before.
            Begin = DateTime.Parse(bt.ToString("yyyy-MM-01"));
            bt = DateTime.Now;
            bt = DateTime.Parse(bt.ToString("yyyy-MM-01"));
            // The first day of the current month minus one day is the last day of the previous
            // month, at 00:00. Together with Begin this spans exactly one calendar month.
            End = bt.AddDays(-1);
            // 声明命令    
            SearchCommand = new ActionCommand(OnSearchCommand, 500);
            //结算
            QingSuanCommand = new ActionCommand(OnQingSuanCommand, 500);
            //取消结算
            QingSuanUndoCommand = new ActionCommand(OnQingSuanUndoCommand, 500);
            //打印结算
            QingSuanPrintCommand = new ActionCommand(OnQingSuanPrintCommand, 500);
            //导出结算
            QingSuanExportCommand = new ActionCommand(OnQingSuanExportCommand, 500);
        }

        /// <summary>
        /// Each command property is assigned once in the constructor, and all five commands use the
        /// same 500 argument. They are stored like data properties, so reassigning one replaces the
        /// handler for any binding that reads it again.
        /// </summary>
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

        /// <summary>
        /// 结算方式列表
        /// </summary>

        public List<dynamic> JieSuanList
        {
            // The cast to List<object> works because List<dynamic> and List<object> are the same
            // runtime type.
            get { return (List<object>)GetValue(); }
            set { SetValue(value); }
        }
        public Object SelJieSuanItem
        {
            get { return GetValue(); }
            set
            {
                SetValue(value);
            }
        }


        public List<YbQingSuanRecord> QingSanRecList
        {
            get { return (List<YbQingSuanRecord>)GetValue(); }
            set { SetValue(value); }
        }

        public YbQingSuanRecord SelQingSanRecItem
        {
            get { return (YbQingSuanRecord)GetValue(); }
            set
            {
                // The value is stored before QingSuanDetailAsync runs, so the property already
                // returns the new record while details load. Clearing the selection to null does
                // not touch QingSuanDetailList, which keeps the previous record's details.
                SetValue(value);
                if (value != null)
                {
                    QingSuanDetailAsync(value);
                }
            }
        }
        /// <summary>
        /// 当前结算信息清单表
        /// </summary>
        public List<Object> QingSuanDetailList
        {
            get { return (List<Object>)GetValue(); }
            set { SetValue(value); }
        }
        public Object SelQingSuanDetailItem
        {
            get { return GetValue(); }
            set
            {
                SetValue(value);
            }
        }
        public List<Object> YBResultList
        {
            get { return (List<Object>)GetValue(); }
            set { SetValue(value); }
        }
        public Object SelYBResultItem
        {
            get { return GetValue(); }
            set
            {
                SetValue(value);
                if (value != null)
                {
                    // If JieSuanList is null or no row matches, SelJieSuanItem becomes null.
                    // Matching goes through dynamic member access on each row, so a row or result
                    // without the expected members throws here instead of being skipped. Clearing
                    // SelYBResultItem to null leaves the previous SelJieSuanItem in place.
                    SelJieSuanItem = JieSuanList?.FirstOrDefault(item => IsMatchedJieSuanItem(item, value));
                }
            }
        }

        /// <summary>
        /// A settlement row matches an insurer result when its id is the result's first expense
        /// detail, as the settlement page matches them. Every access is dynamic, so a missing
        /// member or an empty detail list throws.
        /// </summary>
        private bool IsMatchedJieSuanItem(dynamic item, dynamic value)
        {
            return item.id == value.TransReqData.ExpenseDetails[0].ExpenseDetails;
        }

        public List<Object> YBQingSanRecList
        {
            get { return (List<Object>)GetValue(); }
            set { SetValue(value); }
        }
        public dynamic SelYBQingSanRecItem
        {
            get { return GetValue(); }
            set
            {
                SetValue(value, nameof(SelYBQingSanRecItem));
            }
        }

        #region 查询相关

        /// <summary>
        /// 查询开始时间
        /// </summary>
        public DateTime Begin
        {
            // The unboxing cast needs a stored DateTime. The constructor sets both Begin and End,
            // so reads after construction find a value.
            get { return (DateTime)GetValue(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// 查询结束时间
        /// </summary>
        public DateTime End
        {
            get { return (DateTime)GetValue(); }
            set { SetValue(value); }
        }
        #endregion


        /// <summary>
        /// 医保结果信息-结算编号
        /// </summary>
        public string ClrNumber
        {
            // String properties read through GetString, not through a cast on GetValue.
            get { return GetString(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// 查询类型
        /// </summary>
        public Dictionary<Object, Object> YBTypeMap
        {
            get { return (Dictionary<Object, Object>)GetValue(); }
            set
            {
                SetValue(value);
            }
        }
        public string YBType
        {
            get { return GetString(); }
            set
            {
                SetValue(value);
                // This uses IsNullOrWhiteSpace, while InsureType and YBClassifyType use
                // IsNullOrEmpty. A whitespace-only YBType is stored but does not call
                // YBTypeChange.
                if (!string.IsNullOrWhiteSpace(value))
                {
                    YBTypeChange(value);
                }
            }
        }
        /// <summary>
        /// 险种列表
        /// </summary>
        public Dictionary<Object, Object> InsureTypeDvg
        {
            // InsureTypeDvg and InsureTypeMap are separate dictionaries. Setting one does not
            // touch the other.
            get { return (Dictionary<Object, Object>)GetValue(); }
            set
            {
                SetValue(value);
            }
        }

        public Dictionary<Object, Object> InsureTypeMap
        {
            get { return (Dictionary<Object, Object>)GetValue(); }
            set
            {
                SetValue(value);
            }
        }
        public string InsureType
        {
            get { return GetString(); }
            set
            {
                SetValue(value);
                // Only an empty or null value skips InsureTypeChange. A whitespace-only string
                // still calls it.
                if (!string.IsNullOrEmpty(value))
                    InsureTypeChange(value);
            }
        }
        /// <summary>
        /// 门诊住院
        /// </summary>
        public Dictionary<Object, Object> MzOrZyDict
        {
            get { return (Dictionary<Object, Object>)GetValue(); }
            set
            {
                SetValue(value);
            }
        }
        /// <summary>
        /// 结算标识列表
        /// </summary>
        public Dictionary<Object, Object> YBClassifyMap
        {
            get { return (Dictionary<Object, Object>)GetValue(); }
            set
            {
                SetValue(value);
            }
        }
        public string YBClassifyType
        {
            get { return GetString(); }
            set
            {
                SetValue(value);
                // As with InsureType, an empty or null value is stored without calling
                // YBClassifyTypeChange. Any other string, whitespace included, calls it on every
                // set, even when the value has not changed.
                if (!string.IsNullOrEmpty(value))
                    YBClassifyTypeChange(value);
            }
        }
        /// <summary>
        /// 结算类型
        /// </summary>
        public Dictionary<Object, Object> QingSuanTypeMap
        {
            get { return (Dictionary<Object, Object>)GetValue(); }
            set
            {
                SetValue(value);
            }
        }


        #endregion

    }
}
