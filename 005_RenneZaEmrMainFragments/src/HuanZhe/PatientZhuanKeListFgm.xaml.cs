/*
 * A view model and modal dialog for picking the department a patient is transferred to. LoadData
 * reads the departments carrying the "ZhuanKe" attribute from the local HIS cache, copies each
 * one's Id and Name, drops the patient's current department and publishes the rest in DataList.
 * SearchCommand narrows what the bound list shows by matching Keywords against Name or PinyinCode,
 * and Validate accepts the dialog only once a department is selected.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using System.Windows.Data;
using System.Collections.ObjectModel;
using RenneZa.His.Common;
using RenneZa.His.Models;
using RenneZa.Common.Constant;
using RenneZa.Common.Model.View;
using RenneZa.Common.Util;
using RenneZa.Common.Validation;
using RenneZa.His.Common.HisCache;

namespace RenneZa.Emr.Main.Fragments.HuanZhe
{
    /// <summary>
    /// 转科科室选择视图模型
    /// </summary>
    public class PatientZhuanKeListFgmVM : RenneZa.Common.Fragments.ModalViewModel
    {
        public PatientZhuanKeListFgmVM()
        {
            Title = "患者转科情况";
            SelectedDataItem = null;
            SearchCommand = new RenneZa.Common.Command.ActionCommand(OnSearch, 500);
        }

        private void OnSearch(object obj)
        {
            if (DataList != null)
            {
                // The default view is the one that bound controls display, so setting its filter
                // hides rows without rebuilding DataList; clearing it shows every row again.
                ICollectionView view = CollectionViewSource.GetDefaultView(DataList);
                if (!string.IsNullOrEmpty(this.Keywords))
                {
                    view.Filter = (a) =>
                    {
                        return Filter((dynamic)a);
                    };
                }
                else
                {
                    view.Filter = null;
                }
            }
        }

        private bool Filter(dynamic obj)
        {
            // Both sides are lowercased, so the match ignores case: Keywords "NK" matches a
            // PinyinCode of "nk". A null PinyinCode is treated as empty text.
            return ((string)(obj.Name)).ToLower().Contains(Keywords.ToLower()) || ((string)(obj.PinyinCode) ?? string.Empty).ToLower().Contains(Keywords.ToLower());
        }

        public void LoadData(string hospCode, long? curKeShiId = null)
        {
            try
            {
                WaitMessage = "正在加载转科科室列表，请稍后...";
                List<CachedDepartment> list = new List<CachedDepartment>(HisLocalCacheUtil.DeptDatasByAttr("ZhuanKe").Select(dept => new CachedDepartment { Id = dept.Id, Name = dept.Name }));
                // With no departments, DataList is left as it was and MessageLevel is not changed;
                // the finally block still clears WaitMessage.
                if (list == null || list.Any() == false)
                {
                    this.Message = "没有找到任何可转科的科室";
                    return;
                }

                if (curKeShiId != null)
                {
                    // The loop breaks right after Remove because continuing to enumerate a changed
                    // List throws. Only the first department with a matching Id is removed.
                    foreach (var dept in list)
                    {
                        if (curKeShiId == dept.Id)
                        {
                            list.Remove(dept);
                            break;
                        }
                    }
                }

                // A new collection gets a new default view, so an earlier keyword filter is not
                // applied to it until the search runs again.
                DataList = new ObservableCollection<RenneZa.His.Common.HisCache.CachedDepartment>(list);

                InDateTime = DateTime.Now;

                // The count is taken after the current department is removed: 12 cached
                // departments including the current one gives 11.
                Message = $"可选择转科科室{list.Count}个";
                MessageLevel = IconType.Info;
            }
            catch (Exception ex)
            {
                this.Message = "加载转科科室列表出错：" + ex.Message;
                MessageLevel = IconType.Error;
            }
            finally
            {
                WaitMessage = null;
            }
        }

        public override bool Validate()
        {
            if (SelectedDataItem == null)
            {
                ShowErrorMsg("请选择转科科室", IconType.Warning);
            }
            // The warning is shown whenever nothing is selected, even if base validation also
            // fails; both checks must pass.
            return base.Validate() && SelectedDataItem != null;
        }

        #region Properties

        public ObservableCollection<CachedDepartment> DataList
        {
            get { return (ObservableCollection<CachedDepartment>)GetValue("DataList"); }
            set { SetValue(value, "DataList"); }
        }

        public CachedDepartment SelectedDataItem
        {
            get { return (CachedDepartment)GetValue("SelectedDataItem"); }
            set { SetValue(value, "SelectedDataItem"); }
        }

        public String Keywords
        {
            get { return GetString("Keywords"); }
            set { SetValue(value, "Keywords"); }
        }

        public ICommand SearchCommand { get; set; }

        public DateTime? InDateTime
        {
            get { return (DateTime?)GetValue("InDateTime"); }
            set { SetValue(value, "InDateTime"); }
        }

        #endregion Properties
    }

    /// <summary>
    /// 转科科室选择窗口
    /// </summary>
    public partial class PatientZhuanKeListFgm : RenneZa.Common.Fragments.DialogFragmentModal
    {
        /// <summary>
        /// 模块ID
        /// </summary>
        public static int MODULE_ID = 906002;

        public PatientZhuanKeListFgm()
        {
            InitializeComponent();

            Model.ModuleId = MODULE_ID;
        }
    }
}
