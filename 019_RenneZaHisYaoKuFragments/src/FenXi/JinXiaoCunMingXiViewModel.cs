/*
 * Holds the state for a list of rows filtered by business type. MdDatas keeps the full row set.
 * Setting BussType runs BussTypeChanged, which replaces Items with the rows whose Btype matches.
 * Setting TimeIntervalIndex runs CommandRefresh from PageIndexStart, so each change of statistic
 * method triggers a refresh. DateStart and DateEnd read as today until they are set.
 */
using RenneZa.Api.V2.His.Api;
using RenneZa.Common.Command;
using RenneZa.Common.Fragments;
using RenneZa.Controls;
using RenneZa.Controls.Component;
using RenneZa.Controls.Excel;
using RenneZa.His.Models.Db;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace RenneZa.His.YaoKu.Fragments.FenXi
{
    public class JinXiaoCunMingXiViewModel : ListViewModel<object>
    {
        public ActionCommand CommandExcel { get => GetValue<ActionCommand>(); set => SetValue(value); }

        public ActionCommand CommandPrint { get => GetValue<ActionCommand>(); set => SetValue(value); }

        public ActionCommand CommandBranch { get => GetValue<ActionCommand>(); set => SetValue(value); }

        public IDictionary<object, object> Users { get => GetValue<IDictionary<object, object>>();  set => SetValue(value); }

        public Dictionary<object, object> BussTypes { get => GetValue<Dictionary<object, object>>(); set => SetValue(value); }
        
        /// <summary>
        /// 业务类型
        /// </summary>
        public string BussType { get => GetString(); set { SetValue(value); BussTypeChanged(); } }

        /// <summary>
        /// 起始时间
        /// </summary>
        public DateTime DateStart { get => GetDateTime(DateTime.Today); set => SetDateTime(value); }

        /// <summary>
        /// 结束时间
        /// </summary>
        public DateTime DateEnd { get => GetDateTime(DateTime.Today); set => SetDateTime(value); }

        /// <summary>
        /// 统计方法
        /// </summary>
        public TimeInterval TimeIntervalIndex { get => (TimeInterval)GetInt(3); set { SetInt((int)value); CommandRefresh?.Execute(PageIndexStart); } }

        /// <summary>
        /// This is the unfiltered source. Assigning it does not refilter Items; only a BussType
        /// change does.
        /// </summary>
        public List<object> MdDatas { get => GetValue<List<object>>(); set => SetValue(value); }


        internal void BussTypeChanged()
        {
            // With no source rows, Items is cleared.
            if ((MdDatas?.Count ?? 0) == 0)
            {
                Items = new ObservableCollection<object>();
                return;
            }

            // An empty or null BussType keeps every row. Otherwise each row's Btype is bound at
            // runtime through dynamic, so a row without a Btype member throws. For example,
            // BussType "A" over rows with Btype A, B, A keeps two rows.
            var datas = MdDatas.FindAll(a => string.IsNullOrEmpty(BussType) || BussType.Equals(((dynamic)a).Btype));
            // Both branches assign a new collection instead of editing the current one, so
            // bindings receive a fresh list each time the filter changes.
            if (datas.Count > 0)
            {
                Items = new ObservableCollection<object>(datas);
            }
            else
            {
                Items = new ObservableCollection<object>();
            }
        }

        public JinXiaoCunMingXiViewModel() { }
    }
}
