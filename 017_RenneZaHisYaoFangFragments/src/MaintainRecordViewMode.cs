/*
 * View-model state for browsing and editing drug maintenance records. It holds the filter inputs,
 * the raw page of records returned by the service, a grouped list with one row per product, and
 * the detail records behind the selected row. All property values are stored through the base
 * class's GetValue/SetValue. Selecting a grouped row gathers the matching raw records from the
 * current page and caches them by the row's Id.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.His.Models.Model;

namespace RenneZa.His.YaoFang.Fragments
{
    public partial class MaintainRecordViewMode : ListViewModel<Dictionary<object, object>>
    {

        /// <summary>
        /// 药房数据
        /// </summary>
        public Dictionary<object, object> YaoFangDatas { get => (Dictionary<object, object>)GetValue(); set => SetValue(value); }
        /// <summary>
        /// 药品选择值
        /// </summary>
        public string YaoFangCode { get => GetString(); set => SetValue(value); }

        /// <summary>
        /// 全部
        /// </summary>
        public bool IsAll { get => (bool?)GetValue() ?? true; set => SetValue(value); }
        /// <summary>
        /// 已完成
        /// </summary>
        public bool IsMaintained { get => GetBool(); set => SetValue(value); }
        /// <summary>
        /// 未完成
        /// </summary>
        public bool IsNotMaintained { get => GetBool(); set => SetValue(value); }
        /// <summary>
        /// 名称
        /// </summary>
        public string SearchKey { get => GetString(); set => SetValue(value); }
        /// <summary>
        /// 起始日期
        /// </summary>
        public DateTime BeginDate { get => GetDateTime(DateTime.Now.AddDays(-7)); set => SetValue(value); }
        /// <summary>
        /// 结束日期
        /// </summary>
        public DateTime EndDate { get => GetDateTime(DateTime.Now); set => SetValue(value); }
        /// <summary>
        /// 维护记录查询结果
        /// </summary>
        public List<MaintainRecord> MaintainRecordDatas { get => (List<MaintainRecord>)GetValue(); set => SetValue(value); }
        /// <summary>
        /// 维护记录类表数据
        /// </summary>
        public List<MaintainRecord> MaintainRecords { get => (List<MaintainRecord>)GetValue(); set => SetValue(value); }

        /// <summary>
        /// Selected grouped row; setting it also fills RecordDetails with the raw records that
        /// share this row's attributes.
        /// </summary>
        public MaintainRecord MaintainItem
        {
            get => (MaintainRecord)GetValue();
            set
            {
                // The selection is stored first, so bindings see the new row before the detail
                // list changes.
                SetValue(value);
                // A cleared selection, or a row without an Id, gets an empty detail list rather
                // than null, because the Id is needed as the cache key.
                if (value == null || string.IsNullOrEmpty(value.Id))
                {
                    RecordDetails = new List<MaintainRecord>();
                    return;
                }
                var key_ = value.Id;
                // Details are computed once per Id and reused until OnCommandRefresh clears the
                // cache.
                if (!_recordDetailsCache.ContainsKey(key_))
                {
                    // Name, CurrentLeft, Spec and ExpDate must always match. The other attributes
                    // are compared only when the selected row has a value. For example, a selected
                    // row with a null ProductNo matches records with any ProductNo.
                    _recordDetailsCache[key_] = MaintainRecordDatas.FindAll(a =>
                    Equals(a.Name, value.Name)
                    && a.CurrentLeft == value.CurrentLeft
                    && Equals(a.Spec, value.Spec)
                    && (value.ProductNo == null || value.ProductNo.Equals(a.ProductNo))
                    && (value.ApprovalNumber == null || value.ApprovalNumber.Equals(a.ApprovalNumber))
                    && a.ExpDate.Equals(value.ExpDate)
                    && (value.Unit == null || value.Unit.Equals(a.Unit))
                    && (value.DosageForm == null || value.DosageForm.Equals(a.DosageForm))
                    && (value.Manufacturer == null || value.Manufacturer.Equals(a.Manufacturer))
                    && (value.ProduceDate == null || value.ProduceDate.Equals(a.ProduceDate))
                    );
                }
                // The list object is shared between the cache and RecordDetails, so changes to its
                // items show up in both.
                RecordDetails = _recordDetailsCache[key_];
            }
        }
        /// <summary>
        /// Keyed by MaintainRecord.Id. Entries point into the current MaintainRecordDatas page,
        /// which is why a refresh must clear it.
        /// </summary>
        private Dictionary<string, List<MaintainRecord>> _recordDetailsCache = new Dictionary<string, List<MaintainRecord>>();
        public List<MaintainRecord> RecordDetails { get => (List<MaintainRecord>)GetValue(); set => SetValue(value); }
        /// <summary>
        /// 是否带库存
        /// </summary>
        public bool HaveLeft { get => GetBool(); set => SetValue(value); }


        /// <summary>
        /// 计量单位
        /// </summary>
        public Dictionary<object, object> UnitDict { get => (Dictionary<object, object>)GetValue(); set => SetValue(value); }
        /// <summary>
        /// 剂型
        /// </summary>
        public Dictionary<object, object> DosageFormDict { get => (Dictionary<object, object>)GetValue(); set => SetValue(value); }


        #region ===========命令==========


        /// <summary>
        /// Command slot held through the base class like the other properties; nothing in this
        /// class assigns it.
        /// </summary>
        public ICommand CommandEdit { get => (ICommand)GetValue(); set => SetValue(value); }

        public ICommand CommandExportExcel { get => (ICommand)GetValue(); set => SetValue(value); }

        #endregion

    }
}
