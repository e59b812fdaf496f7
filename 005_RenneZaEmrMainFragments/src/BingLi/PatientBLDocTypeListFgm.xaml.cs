/*
 * Loads the list of case document types for a hospital and patient, optionally drops the type
 * currently in use, and lets the user narrow the list by keyword before choosing one. LoadData
 * fills DataList and the status message, SearchCommand applies or clears a filter on that
 * collection's default view, and Validate refuses to close the dialog until an item is selected.
 * Searching has no effect until LoadData has produced a list.
 */
using System;
using RenneZa.Emr.Models;
using RenneZa.Emr.Models.Db;
using System.Collections.Generic;
using RenneZa.Common;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model;
using System.Collections.ObjectModel;
using RenneZa.Common.Command;
using System.Windows.Input;
using RenneZa.Api.V2.Emr.Api;
using RenneZa.Common.Model.View;
using RenneZa.Common.Constant;
using System.Windows.Data;
using System.ComponentModel;

namespace RenneZa.Emr.Main.Fragments.BingLi
{
    /// <summary>
    /// 病例文档取得界面
    /// </summary>
    public class PatientBLDocTypeListFgmVM : ModalViewModel
    {
        /// <summary>
        /// LoadData replaces this collection rather than refilling it, and WPF keeps a separate
        /// default view per collection, so a new list starts unfiltered until the search runs
        /// again.
        /// </summary>
        public ObservableCollection<CaseType> DataList { get => (ObservableCollection<CaseType>)GetValue("DataList"); set => SetValue(value, "DataList"); }
        public CaseType SelectedDataItem { get => (CaseType)GetValue("SelectedDataItem"); set => SetValue(value, "SelectedDataItem"); }
        public string Keywords { get => GetString("keywords"); set => SetValue(value, "keywords"); }
        public ICommand SearchCommand { get; set; }

        public PatientBLDocTypeListFgmVM() : base()
        {
            this.Title = "选择病例文档";
            this.SelectedDataItem = null;
            SearchCommand = new ActionCommand((args => OnSearch(args)), 500);

        }

        void OnSearch(object obj)
        {
            if (DataList != null)
            {
                ICollectionView dataView = CollectionViewSource.GetDefaultView(DataList);
                if (!string.IsNullOrEmpty(Keywords))
                {
                    // The predicate reads Keywords each time the view evaluates an item, and
                    // assigning Filter refreshes the view, so each search shows the current
                    // keyword's matches.
                    dataView.Filter = (a => Filter(a));
                }
                else
                {
                    // Clearing the filter for an empty keyword shows every item again and keeps
                    // Filter from calling ToLower on a null Keywords.
                    dataView.Filter = null;
                }
            }
        }

        private bool Filter(object obj)
        {
            CaseType item = (CaseType)obj;
            string word = this.Keywords.ToLower();
            // Only the keyword and DirName are lowercased, so matching ignores case on the name;
            // DirId is compared as digits, e.g. keyword "12" matches DirId 3120.
            return item.DirId.ToString().Contains(word) || item.DirName.ToLower().Contains(word);
        }

        /// <summary>
        /// Being async void, callers cannot await this; results arrive only through DataList,
        /// Message and MessageLevel. The default curTypeId of -1 keeps the full list.
        /// </summary>
        public async void LoadData(string hospCode, long patientId, long curTypeId = -1)
        {
            try
            {
                WaitMessage = "正在加载病例文档...";
                var list = await CaseTypeApi.List(hospCode, patientId);
                // On a null or empty result DataList keeps its previous value and only the message
                // changes; the finally block still clears WaitMessage.
                if (list == null || list.Count == 0)
                {
                    this.Message = "未取得到数据";
                    return;
                }
                if (curTypeId != -1)
                {
                    // Only the first entry whose DirId equals curTypeId is removed, and the break
                    // leaves the loop immediately so enumeration never continues over the modified
                    // list.
                    foreach (var caseType in list)
                    {
                        if (curTypeId.Equals(caseType.DirId))
                        {
                            list.Remove(caseType);
                            break;
                        }
                    }
                }
                this.DataList = new ObservableCollection<CaseType>(list);
                // The count is taken after removal, so five returned types with one matching
                // curTypeId reports 4.
                this.Message = $"得到数据{list.Count}条";
                this.MessageLevel = IconType.Info;
            }
            catch (Exception e)
            {
                // A failed request leaves DataList unchanged and shows the exception text as an
                // error.
                this.Message = $"异常错误。{e.Message}";
                this.MessageLevel = IconType.Error;
            }
            finally
            {
                this.WaitMessage = null;
            }
        }
        /// <summary>
        /// 页面界面数据检查
        /// </summary>
        /// <returns></returns>
        public override bool Validate()
        {
            // The warning is only shown here; the false result comes from the check below,
            // whatever base.Validate returns.
            if (SelectedDataItem == null)
            {
                this.ShowErrorMsg("请至您要选择的文档", IconType.Warning);
            }

            return base.Validate() && SelectedDataItem != null;
        }
 
    }

        /// <summary>
        /// PatientBLDocTypeListFgm.xaml 的交互逻辑
        /// </summary>
        public partial class PatientBLDocTypeListFgm : DialogFragmentModal
    {
        public static int MODULE_ID = 901009;
  

        public PatientBLDocTypeListFgm()
        {
            InitializeComponent();
 
            Model.ModuleId = MODULE_ID;
        }
    }
}
