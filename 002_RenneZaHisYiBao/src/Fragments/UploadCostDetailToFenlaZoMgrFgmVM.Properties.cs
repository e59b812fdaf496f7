using System;
using System.Collections.Generic;
using System.Windows.Input;
using RenneZa.Common.Fragments;
using RenneZa.His.Models.Db;
using RenneZa.Common.Helper;
using RenneZa.Common;
using RenneZa.His.Common;
using RenneZa.Emr.Models;
using log4net;
using System.Windows;
using RenneZa.His.YiBao.Model;
using System.Collections.Concurrent;
using RenneZa.Common.Interfaces;

namespace RenneZa.His.YiBao.Fragments
{
    public partial class UploadCostDetailToFenlaZoMgrFgmVM : ListViewModel<Object>, IYbProcessMessage
    {
        #region Props

        public ICommand SearchCommand
        {
            get => (ICommand)GetValue(ViewProps.SearchCommandProperty);
            set => SetValue(value, ViewProps.SearchCommandProperty);
        }

        public ICommand CaseSettingsCommand
        {
            get => (ICommand)GetValue(ViewProps.CaseSettingsCommandProperty);
            set => SetValue(value, ViewProps.CaseSettingsCommandProperty);
        }

        public ICommand UploadCommand
        {
            get => (ICommand)GetValue(ViewProps.UploadCommandProperty);
            set => SetValue(value, ViewProps.UploadCommandProperty);
        }

        public ICommand CommandPage
        {
            get => (ICommand)GetValue(ViewProps.CommandPageProperty);
            set => SetValue(value, ViewProps.CommandPageProperty);
        }

        public Dictionary<object, object> KeShiMap
        {
            get => (Dictionary<object, object>)GetValue(ViewProps.KeShiMapProperty);
            set => SetValue(value, ViewProps.KeShiMapProperty);
        }

        public string KeShiId
        {
            get => (string)GetValue(ViewProps.KeShiIdProperty);
            set => SetValue(value, ViewProps.KeShiIdProperty);
        }

        public string DoctorId
        {
            get => GetString(ViewProps.DoctorIdProperty);
            set => SetValue(value, ViewProps.DoctorIdProperty);
        }

        public List<Object> PatientList
        {
            get => (List<Object>)GetValue(ViewProps.PatientListProperty);
            set => SetValue(value, ViewProps.PatientListProperty);
        }

        public dynamic Patient
        {
            get => GetValue(ViewProps.PatientProperty);
            set
            {
                SetValue(value, ViewProps.PatientProperty);
                // The visit's upload records load after the value is stored, so they follow the new Patient.
                this.GoLoadCostDataAsync(value);
            }
        }

        public DateTime? Begin
        {
            get => (DateTime?)GetValue(ViewProps.BeginProperty);
            set => SetValue(value, ViewProps.BeginProperty);
        }

        public DateTime? End
        {
            get => (DateTime?)GetValue(ViewProps.EndProperty);
            set => SetValue(value, ViewProps.EndProperty);
        }

        public UploadCostDetailToFenlaZoMgrFgm Fragment { get => fragment; set => fragment = value; }

        public Dictionary<object, object> CostTypeMap
        {
            get => (Dictionary<object, object>)GetValue(ViewProps.CostTypeMapProperty);
            set => SetValue(value, ViewProps.CostTypeMapProperty);
        }

        public string CostType
        {
            get => GetString(ViewProps.CostTypeProperty);
            set
            {
                SetValue(value, ViewProps.CostTypeProperty);
                // Every CostType change rebuilds the insurance panel. Null or empty gives a panel
                // with no Ids. Any other value must parse as an int, otherwise int.Parse throws a
                // FormatException from inside the setter, after the new value has already been
                // stored.
                BuildYbPanel(!string.IsNullOrEmpty(value) ? new List<int> { int.Parse(value) } : new List<int>());
            }
        }

        public Dictionary<object, object> DoctorMap
        {
            get => (Dictionary<object, object>)GetValue(ViewProps.DoctorMapProperty);
            set => SetValue(value, ViewProps.DoctorMapProperty);
        }

        public Dictionary<object, object> SexMap
        {
            get => (Dictionary<object, object>)GetValue(ViewProps.SexMapProperty);
            set => SetValue(value, ViewProps.SexMapProperty);
        }

        public Dictionary<object, object> TypeMap
        {
            get => (Dictionary<object, object>)GetValue(ViewProps.TypeMapProperty);
            set => SetValue(value, ViewProps.TypeMapProperty);
        }

        public string Type
        {
            get => GetString(ViewProps.TypeProperty);
            set => SetValue(value, ViewProps.TypeProperty);
        }

        public Dictionary<object, object> UpdateStatusMap
        {
            get => (Dictionary<object, object>)GetValue(ViewProps.UpdateStatusMapProperty);
            set => SetValue(value, ViewProps.UpdateStatusMapProperty);
        }

        public Dictionary<object, object> ServiceUploadStatusMap
        {
            get => (Dictionary<object, object>)GetValue(ViewProps.ServiceUploadStatusMapProperty);
            set => SetValue(value, ViewProps.ServiceUploadStatusMapProperty);
        }

        public string UpdateStatus
        {
            get => GetString(ViewProps.UpdateStatusProperty);
            set => SetValue(value, ViewProps.UpdateStatusProperty);
        }

        public string Key
        {
            get => GetString(ViewProps.KeyProperty);
            set => SetValue(value, ViewProps.KeyProperty);
        }

        public string HospitalCity { get => hospitalCity; set => hospitalCity = value; }
        public Dictionary<object, object> UserMap { get => uploadParameters; set => uploadParameters = value; }


        public YBContextVM YBPanelVM { get => ybContext; private set => ybContext = value; }

        public ICommand SellectAllCommand
        {
            get => (ICommand)GetValue(ViewProps.SellectAllCommandProperty);
            set => SetValue(value, ViewProps.SellectAllCommandProperty);
        }

        public ICommand CleanCommand
        {
            get => (ICommand)GetValue(ViewProps.CleanCommandProperty);
            set => SetValue(value, ViewProps.CleanCommandProperty);
        }

        public string TimeType
        {
            get => GetString(ViewProps.TimeTypeProperty);
            set => SetValue(value, ViewProps.TimeTypeProperty);
        }

        public RaldaVioYbCostUpload RaldaVioYbCostUpload { get => raldaVioCostUpload; set => raldaVioCostUpload = value; }

        public GzOrgYbCostUpload GzOrgYbCostUpload { get => gzOrgCostUpload; set => gzOrgCostUpload = value; }
        public ILoading LoadingEx { get => loadingEx; internal set => loadingEx = value; }
        public List<YbGyPriberixUpload> PatientUploadList { get => (List<YbGyPriberixUpload>)GetValue(ViewProps.PatientUploadListProperty); set => SetValue(value, ViewProps.PatientUploadListProperty); }
        public YbGyPriberixUpload SelectedPatientUpload { get => (YbGyPriberixUpload)GetValue(ViewProps.SelectedPatientUploadProperty); set => SetValue(value, ViewProps.SelectedPatientUploadProperty); }
        public Dictionary<object, object> ServiceMap { get => (Dictionary<object, object>)GetValue(ViewProps.ServiceMapProperty); set => SetValue(value, ViewProps.ServiceMapProperty); }

        public bool IsYjEnable
        {
            get
            {
                return GetBool(ViewProps.IsYjEnableProperty);
            }
            set
            {
                SetValue(value, ViewProps.IsYjEnableProperty);
                if (value)
                {
                    // Turning IsYjEnable on assigns the full lists directly instead of copies.
                    ValidMzServiceIds = MzServiceIds;
                    ValidZyServiceIds = ZyServiceIds;
                }
                else
                {
                    // Turning IsYjEnable off builds copies, so MzServiceIds and ZyServiceIds stay
                    // untouched. List.Remove drops only the first match, so an id listed twice in
                    // MzServiceIds keeps one copy after filtering.
                    var cur = new List<string>(MzServiceIds);
                    var curz = new List<string>(ZyServiceIds);
                    foreach (var e in YjServiceIds)
                    {
                        cur.Remove(e);
                        curz.Remove(e);
                    }
                    ValidMzServiceIds = cur;
                    ValidZyServiceIds = curz;
                }
            }
        }
        public bool IsReuploadEnable { get => GetBool(ViewProps.IsReuploadEnableProperty); set => SetValue(value, ViewProps.IsReuploadEnableProperty); }
        #region priberix

        public StockUploadViewModel Mgr3501
        {
            get => (StockUploadViewModel)GetValue(ViewProps.Mgr3501Property);
            set => SetValue(value, ViewProps.Mgr3501Property);
        }
        public InsuranceUploadViewModel Mgr3503
        {
            get => (InsuranceUploadViewModel)GetValue(ViewProps.Mgr3503Property);
            set => SetValue(value, ViewProps.Mgr3503Property);
        }
        public PatientUploadViewModel Mgr3505
        {
            get => (PatientUploadViewModel)GetValue(ViewProps.Mgr3505Property);
            set => SetValue(value, ViewProps.Mgr3505Property);
        }
        #endregion

        #endregion
#if false // another version of the page's start and lists: Init wires the commands to handlers that stand nowhere (Search, CaseSettings, AddOrDelCommand, SellectAll, Clean, CheckFirst, InitData, DelegateCommand, BillType) where .2's constructor wires them to the built ones; InitYbPanel sets panel-model members YBContextVM lacks (Ids, ProcessMessager, IsUpdateAllChargeItem) where .6's BuildYbPanel builds the panel through YBService; LoadData(int) reads static loaders the record model lacks (GetUploadListAsync, GetUploadPagesAsync) into tab models of another shape, where .27's GoLoadDataAsync reads FenlaZoApi.ListPatient
        public async void Init()
        {
            SearchCommand = new DelegateCommand(Search);
            CaseSettingsCommand = new DelegateCommand(CaseSettings);
            UploadCommand = new DelegateCommand(Upload);
            CommandPage = new DelegateCommand(AddOrDelCommand);
            SellectAllCommand = new DelegateCommand(SellectAll);
            CleanCommand = new DelegateCommand(Clean);
            // The commands are created before the await so bindings have them right away.
            // CheckFirst must finish before the lookup data loads and the panel is built. Because
            // Init is async void, callers cannot wait for it or catch its exceptions.
            await CheckFirst();
            InitData();
            // The default panel id depends on whether Type is the Priberix bill type.
            InitYbPanel(Type == ((int)BillType.Priberix).ToString() ? 2601 : 27);
        }

        private void InitYbPanel(int? ybId)
        {
            if (ybId == null)
            {
                // The panel view model and the control's DataContext are set on the UI thread.
                // Invoke blocks until that is done, so the caller can run on a background thread.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    YBPanelVM = new YBContextVM
                    {
                        ProcessMessager = this,
                        IsUpdateAllChargeItem = false
                    };
                    Fragment.YBPanelUC.DataContext = YBPanelVM;
                });
                return;
            }
            // The panel is always built for exactly one id.
            var ids = new List<int>() { ybId.Value };
            Application.Current.Dispatcher.Invoke(() =>
            {
                YBPanelVM = new YBContextVM
                {
                    Ids = ids,
                    ProcessMessager = this,
                    IsUpdateAllChargeItem = false
                };
                Fragment.YBPanelUC.DataContext = YBPanelVM;
            });
        }

        /// <summary>
        /// index is the page passed to GetUploadListAsync. The page count comes from a separate
        /// query on Key alone.
        /// </summary>
        private async void LoadData(int index)
        {
            var yvm = new YbGyPriberixUploadVm();
            if (Type == ((int)BillType.Priberix).ToString())
            {
                var list = await YbGyPriberixUpload.GetUploadListAsync(Key,LoadingEx,index);
                var tres = await YbGyPriberixUpload.GetUploadPagesAsync(Key);
                // When the page query returns null, yvm.Pages keeps its default.
                if (tres != null)
                    yvm.Pages = tres.Count;
                // In the Priberix branch all three managers are replaced with empty ones on every
                // load. A null result therefore leaves them empty, not holding the previous page.
                Mgr3501 = new StockUploadViewModel
                {
                    Index = 0,
                    Pages = 0,
                    Zlsm = "",
                    Yjhj = "",
                    Jsr = "",
                    Spr = "",
                    Byry = "",
                    Ssmzys = "",
                    PatientUploadList = new List<YbGyPriberixUpload>()
                };
                Mgr3503 = new InsuranceUploadViewModel
                {
                    Index = 0,
                    Pages = 0,
                    Zlsm = "",
                    Yjhj = "",
                    Jsr = "",
                    Spr = "",
                    Byry = "",
                    Ssmzys = "",
                    PatientUploadList = new List<YbGyPriberixUpload>()
                };
                Mgr3505 = new PatientUploadViewModel
                {
                    Index = 0,
                    Pages = 0,
                    Zlsm = "",
                    Yjhj = "",
                    Jsr = "",
                    Spr = "",
                    Byry = "",
                    Ssmzys = "",
                    PatientUploadList = new List<YbGyPriberixUpload>()
                };
                if (list != null)
                {
                    list.ForEach(e =>
                    {
                        // Ishospital must hold an integer. A null or non-numeric value throws here
                        // and stops the whole load. Because LoadData is async void, that exception
                        // never reaches the caller.
                        e.Servicetype = ((MedicalService)int.Parse(e.Ishospital)).ToDescription();
                        e.Uploadtime = e.Updatetime;
                    });
                    yvm.PatientUploadList = list;
                    // PatientUploadList and yvm.PatientUploadList point to the same list instance,
                    // so a change through one is visible through the other.
                    PatientUploadList = list;
                    // Records are split by Fk3Type into the three managers. A record whose Fk3Type
                    // matches none of the three appears only in PatientUploadList.
                    Mgr3501.PatientUploadList = yvm.PatientUploadList.FindAll(e => e.Fk3Type == (int)PriberixType.Bzlx3501);
                    Mgr3503.PatientUploadList = yvm.PatientUploadList.FindAll(e => e.Fk3Type == (int)PriberixType.Bzlx3503);
                    Mgr3505.PatientUploadList = yvm.PatientUploadList.FindAll(e => e.Fk3Type == (int)PriberixType.Bzlx3505);
                }
                else
                {
                    PatientUploadList = new List<YbGyPriberixUpload>();
                    yvm.PatientUploadList = new List<YbGyPriberixUpload>();
                }
            }
            else
            {
                var list = await YbGyPriberixUpload.GetUploadListAsync(Key, LoadingEx, index);
                var tres = await YbGyPriberixUpload.GetUploadPagesAsync(Key);
                if (tres != null)
                    yvm.Pages = tres.Count;
                if (list != null)
                {
                    list.ForEach(e =>
                    {
                        e.Servicetype = ((MedicalService)int.Parse(e.Ishospital)).ToDescription();
                        e.Uploadtime = e.Updatetime;
                    });
                    yvm.PatientUploadList = list;
                    PatientUploadList = list;
                }
                else
                {
                    PatientUploadList = new List<YbGyPriberixUpload>();
                    yvm.PatientUploadList = new List<YbGyPriberixUpload>();
                }
            }
            // The DataContext is set only after the lists are filled, so the dialog binds to the
            // finished view model.
            Application.Current.Dispatcher.Invoke(() =>
            {
                Fragment.UploadListDlgPanel.DataContext = yvm;
            });
        }
#endif
    }
}
