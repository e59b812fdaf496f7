/*
 * Keeps the bindable state of a nurse workstation screen: a date range, a patient search, the
 * selected patient, that patient's orders and the infusion sheet built from them. Values go
 * through the base class's GetValue and SetValue, and several setters start loading. Choosing a
 * patient calls LoadYzDatas. Assigning the orders calls LoadShuYeDan. Assigning the infusion sheet
 * or changing TaCtlIndex calls LoadPrintDatas, so one selection can cascade down that chain.
 * Search text and SelectedValue run FilterPatients only when non-empty, and setting
 * IsTransfusionRec reloads through LoadData(null).
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Dynamic;
using System.Windows.Input;
using RenneZa.Common.Fragments;
using RenneZa.His.Common.Helper;
using RenneZa.His.MenZhen.ViewModel;
using static RenneZa.His.Common.Helper.ReportHelper;

namespace RenneZa.His.MenZhen.Fragments
{
    public partial class NurseWorkstationViewModel : ListViewModel<object>
    {
        internal RenneZa.Common.Fragments.Fragment Fragment { get; set; }

        private List<ExpandoObject> PatientDatas;

        private List<string> infusionAwyCodeList;
        
        private List<dynamic> TuJinDatas;

      

        private List<dynamic> PinLvDatas;

        #region View Model
        public int TypeIndex { get => GetInt(); set { SetValue(value); } }

        public DateTime BeginTime { get => GetDateTime(); set { SetValue(value); } }

        public DateTime EndTime { get => GetDateTime(); set { SetValue(value); } }

        public Dictionary<dynamic, dynamic> DateSpanDatas { get => (Dictionary<dynamic, dynamic>)GetValue(); set => SetValue(value); }

        public string DateSpanTip { get => GetString(); set => SetValue(value); }

        /// <summary>
        /// Picking a preset range overwrites BeginTime and EndTime from the current clock; a value
        /// outside 1 to 8 is stored but leaves both times unchanged.
        /// </summary>
        public int SelectDateSpanType
        {
            get { return GetInt(); }
            set
            {
                SetValue(value);
                // Type 1 spans today from midnight to 23:59:59.
                if (value == 1)
                {
                    BeginTime = DateTime.Parse(DateTime.Now.ToString("yyyy-MM-dd 00:00:00"));
                    EndTime = DateTime.Parse(DateTime.Now.ToString("yyyy-MM-dd 23:59:59"));
                }
                else if (value == 2)
                {
                    BeginTime = DateTime.Parse(DateTime.Now.ToString("yyyy-MM-dd 00:00:00"));
                    EndTime = DateTime.Parse(DateTime.Now.ToString("yyyy-MM-dd 23:59:59"));
                }
                else if (value == 3)
                {
                    BeginTime = DateTime.Parse(DateTime.Now.ToString("yyyy-MM-dd 23:59:59"));
                    EndTime = DateTime.Parse(DateTime.Now.ToString("yyyy-MM-dd 23:59:59"));
                }
                else if (value == 4)
                {
                    // Type 4 covers the whole of yesterday.
                    BeginTime = DateTime.Parse(DateTime.Now.AddDays(-1).ToString("yyyy-MM-dd 00:00:00"));
                    EndTime = DateTime.Parse(DateTime.Now.AddDays(-1).ToString("yyyy-MM-dd 23:59:59"));
                }
                else if (value == 5)
                {
                    // Type 5 starts at midnight seven days back and ends at the end of today, so
                    // on day 10 it covers day 3 through day 10, eight calendar days.
                    BeginTime = DateTime.Parse(DateTime.Now.AddDays(-7).ToString("yyyy-MM-dd 00:00:00"));
                    EndTime = DateTime.Parse(DateTime.Now.ToString("yyyy-MM-dd 23:59:59"));
                }
                else if (value == 6)
                {
                    // Type 6 finds the month's last day as the 1st of next month minus one day, so
                    // in a 30-day month EndTime is day 30 at 00:00:00, not 23:59:59.
                    BeginTime = DateTime.Parse(DateTime.Now.ToString("yyyy-MM-01 00:00:00"));
                    // AddMonths clamps to a shorter month, so the 31st can become the 28th or
                    // 29th. Only the year and month are kept, so the next line still yields the
                    // following month's 1st.
                    var Date = DateTime.Now.AddMonths(1);
                    Date = DateTime.Parse(Date.ToString("yyyy-MM-01 00:00:00"));
                    EndTime = Date.AddDays(-1);
                }
                else if (value == 7)
                {
                    // Type 7 covers last month, from its 1st to this month's 1st minus one day,
                    // again ending at 00:00:00 of the last day.
                    var Date = DateTime.Now.AddMonths(-1);
                    BeginTime = DateTime.Parse(Date.ToString("yyyy-MM-01 00:00:00"));
                    Date = DateTime.Now;
                    Date = DateTime.Parse(Date.ToString("yyyy-MM-01 00:00:00"));
                    EndTime = Date.AddDays(-1);
                }
                else if (value == 8) {
                    // Type 8 runs from the 1st of this month to the end of today.
                    BeginTime = DateTime.Parse(DateTime.Now.ToString("yyyy-MM-01 00:00:00"));
                    EndTime= DateTime.Parse(DateTime.Now.ToString("yyyy-MM-dd 23:59:59"));
                }
            }
        }

        public string SearchKey
        {
            get { return GetString(); }
            set
            {
                SetValue(value);
                // Clearing the text does not call FilterPatients.
                if (!string.IsNullOrEmpty(value)) FilterPatients();
            }
        }
        
        public List<dynamic> PatientList { get => (List<dynamic>)GetValue(); set => SetValue(value); }

        /// <summary>
        /// 当前选择的患者
        /// </summary>
        public dynamic PatientInfo
        {
            get => GetValue();
            set
            {
                SetValue(value, nameof(PatientInfo));
                // A null patient is stored, but no orders are loaded for it.
                if (value != null) LoadYzDatas();
            }
        }

        /// <summary>
        /// 当前患者的所有医嘱
        /// </summary>
        public List<MzYzRecViewModel> PatientYzDatas
        {
            get
            {
                // The stored list stays unfiltered. Each read returns a new list holding only
                // orders with a RecipeList, or an empty list when nothing is stored, so edits to
                // the returned list do not reach the stored one.
                return GetValue<List<MzYzRecViewModel>>()?.FindAll(o => o.RecipeList != null) ?? new List<MzYzRecViewModel>();
            }
            // Assigning a non-null order list rebuilds the infusion sheet through LoadShuYeDan.
            set { SetValue(value); if (value != null) LoadShuYeDan(); }
        }

        public ObservableCollection<MzYzRecViewModel> PatientYzShuYeDan
        {
            get => (ObservableCollection<MzYzRecViewModel>)GetValue();
            set
            {
                SetValue(value);
                // LoadPrintDatas runs even when null is assigned, so print data follows every
                // replacement of the sheet.
                LoadPrintDatas();
            }
        }
        /// <summary>
        /// 当前选中的医嘱
        /// </summary>
        public MzYzRecViewModel SelectedYiZhuItem { get => (MzYzRecViewModel)GetValue(); set => SetValue(value); }

        /// <summary>
        /// 输液单当前选中行
        /// </summary>
        public MzYzRecViewModel YzShuYeDanRow { get => (MzYzRecViewModel)GetValue(); set => SetValue(value); }

        /// <summary>
        /// 输液单途径统计
        /// </summary>
        public Dictionary<dynamic, dynamic> GyTuJinMap { get => (Dictionary<dynamic, dynamic>)GetValue(); set => SetValue(value); }

        public Dictionary<dynamic, dynamic> GyPinLvMap { get => (Dictionary<dynamic, dynamic>)GetValue(); set => SetValue(value); }

        public Dictionary<dynamic, dynamic> DeptMap { get => (Dictionary<dynamic, dynamic>)GetValue(); set => SetValue(value); }
        public int SelectedIndex { get => GetInt(); set => SetValue(value); }

        public string SelectedValue
        {
            get => GetString();
            set
            {
                SetValue(value);
                // As with SearchKey, an empty value is stored without filtering.
                if (!string.IsNullOrEmpty(value)) FilterPatients();
            }
        }

        public bool IsTransfusionRec
        {
            // Reads as true until a value has been stored.
            get => (bool)(GetValue ()?? true); 
            // LoadData(null) runs after every assignment, whatever value is set.
            set { SetValue(value);LoadData(null); }
        }

        private bool IsLoaded { get; set; }

        public ReportHelper Reporter { get; set; }
        #endregion

        public NurseWorkstationViewModel()
        {
            // The report helper is created once for each view model instance.
            Reporter = ReportHelper.New();
           
        }
        

        #region 
        /// <summary>
        /// Changing the tab index also refreshes print data through LoadPrintDatas.
        /// </summary>
        public int TaCtlIndex { get => GetInt(); set { SetValue(value); LoadPrintDatas(); } }
        public ICommand CommandSearch { get => (ICommand)GetValue(); set => SetValue(value); }

        public ICommand YzCheckedCommand { get => (ICommand)GetValue(); set => SetValue(value); }

        public ICommand CommandPrintSelect { get => (ICommand)GetValue(); set => SetValue(value); }
        public ICommand CommandPishi { get => (ICommand)GetValue(); set => SetValue(value); }
        #endregion
    }
}
