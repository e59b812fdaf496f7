/*
 * A modal dialog view model for choosing the department a patient transfers to. Init loads
 * departments from the local HIS cache, leaves out the current one, and publishes the rest as
 * DataList. SearchCommand filters that list by Keywords in place. Validate only passes once a
 * department has been selected. The partial dialog class only loads its XAML.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Data;
using System;
using RenneZa.Common.Command;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.His.Common.HisCache;

namespace RenneZa.His.ZhuYuan.Fragments.PatientInfo
{
    /// <summary>
    /// 转科页面
    /// </summary>
    public class PatientZhuanKeListFgmVM : ModalViewModel
    {

        public PatientZhuanKeListFgmVM()
        {
            Title = "转科";
            SelectedDataItem = null;
            SearchCommand = new ActionCommand(OnSearch, minInterval: 500);
        }

        private void OnSearch(object obj)
        {
            if (DataList != null)
            {
                // The filter goes on the collection's default view, so bound controls show only
                // matching items while DataList itself stays whole; empty Keywords removes the
                // filter.
                ICollectionView dataView = CollectionViewSource.GetDefaultView(DataList);
                if (!string.IsNullOrEmpty(Keywords))
                {
                    dataView.Filter = a => Filter(a);
                }
                else
                {
                    dataView.Filter = null;
                }
            }
        }

        /// <summary>
        /// Item members are bound at runtime through dynamic: the department's name and system code.
        /// Matching is case-insensitive on either member.
        /// </summary>
        private bool Filter(object obj)
        {
            dynamic filterItem = obj;
            // For example, Keywords "AB" matches an item whose SysCode is "xab1", because both
            // sides are lowercased.
            string filterString = Keywords.ToLower();
            return ((string)filterItem.Name).ToLower().Contains(filterString) ||
                ((string)filterItem.SysCode).ToLower().Contains(filterString);
        }

        public void Init(long curKeShiId)
        {
            try
            {
                WaitMessage = "数据加载中...";
                List<CachedDepartment> keshiList = HisLocalCacheUtil.ListBySqlId<CachedDepartment>("QUERY_DEPARTMENTS");
                // The current department is removed so it cannot be chosen as the target; a null
                // cache result stays null here.
                keshiList = keshiList?.FindAll(d => d.Id != curKeShiId);

                // With a null or empty list, the error is shown and DataList keeps its previous
                // value.
                if (keshiList == null || keshiList.Count == 0)
                {
                    ShowErrorMsg("未查询到科室列表，请联系管理员检查科室基础数据是否完整。", IconType.Error);
                    return;
                }

                DataList = new System.Collections.ObjectModel.ObservableCollection<CachedDepartment>(keshiList);
            }
            catch (Exception e)
            {
                ShowErrorMsg("查询科室列表异常:" + e.Message, IconType.Error);
            }
            finally
            {
                // Runs on success, on the empty-list return and on exception, so the wait message
                // is always cleared.
                WaitMessage = null;
            }
        }

        public override bool Validate()
        {
            if (SelectedDataItem == null)
            {
                ShowErrorMsg("请选择转入科室", IconType.Error);
            }
            // base.Validate() is evaluated first, so base validation runs even when nothing is
            // selected.
            return base.Validate() && SelectedDataItem != null;
        }

        #region 属性处理
        public System.Collections.ObjectModel.ObservableCollection<CachedDepartment> DataList
        {
            // Values are stored by the base class under a string key, which must match the
            // property name.
            get { return (System.Collections.ObjectModel.ObservableCollection<CachedDepartment>)GetValue("DataList"); }
            set { this.SetValue(value, "DataList"); }
        }

        public CachedDepartment SelectedDataItem
        {
            get { return (CachedDepartment)GetValue("SelectedDataItem"); }
            set { this.SetValue(value, "SelectedDataItem"); }
        }

        public string Keywords
        {
            get { return GetString("Keywords"); }
            set { this.SetValue(value, "Keywords"); }
        }

        /// <summary>
        /// This is a plain field, so assigning it raises no change notification.
        /// </summary>
        private System.Windows.Input.ICommand searchCommand;
        public System.Windows.Input.ICommand SearchCommand
        {
            get { return searchCommand; }
            set { searchCommand = value; }
        }
        #endregion
    }

    public partial class PatientZhuanKeListFgm : DialogFragmentModal
    {
        public PatientZhuanKeListFgm()
        {
            InitializeComponent();
        }
    }
}
