/*
 * A view model for a list fragment that holds one patient's records and the commands the view
 * binds to. The records are cases, items in YzList and external lab results, each with a selected
 * item. Most bindable properties read and write the base class's keyed value store under their own
 * names. The constructor sets a default one-day search window and creates each command. It also
 * takes over the static timer shared by every instance and hooks OnTimeTicked to it. The static
 * mapping tables and caches are shared across instances, while the lab mappings belong to each
 * instance.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using RenneZa.Common.Command;
using RenneZa.Common.Fragments;
using RenneZa.His.Common.HisCache;
using RenneZa.His.Models.Db;


namespace RenneZa.ThirdParty.Interface.IDRS.Fragments
{
    public partial class EmrPatientInfoMgrFgmVM : ListViewModel<dynamic>
    {
        /// <summary>
        /// Static readonly, so it is assigned once per type and every instance formats dates the
        /// same way.
        /// </summary>
        private static readonly string DateTimeFormat;

        private static readonly string DateFormat;

        /// <summary>
        /// A single static timer shared by all instances; the constructor dereferences it, so it
        /// must be non-null before any instance is created.
        /// </summary>
        internal static System.Timers.Timer _timer;

        /// <summary>
        /// This and the tables below are static readonly string-to-string lookups, one per record
        /// category in the name, fixed once per type and shared by all instances.
        /// </summary>
        private static readonly Dictionary<string, string> YiBaoToIdrs_AdmissionInfo;

        private static readonly Dictionary<string, string> YiBaoToIdrs_FirstCourse;

        private static readonly Dictionary<string, string> YiBaoToIdrs_DailyCourse;

        private static readonly Dictionary<string, string> YiBaoToIdrs_AdmissionRecord;

        private static readonly Dictionary<string, string> YiBaoToIdrs_DischargeInfo;

        private static readonly Dictionary<string, string> YiBaoToIdrs_DeathInfo;

        private static readonly Dictionary<string, string> YiBaoToIdrs_ActivityInfo;

        private static readonly Dictionary<string, string> YiBaoToIdrs_StructuredFields;


        /// <summary>
        /// Per-instance lookup from a string key to a ThirdIdrsDictLabMapping entry, unlike the
        /// static tables above.
        /// </summary>
        private Dictionary<string, ThirdIdrsDictLabMapping> _labMappings;

        /// <summary>
        /// Static, so this cache and the one below are shared by every instance rather than rebuilt
        /// per view model.
        /// </summary>
        private static List<CachedUser> _cachedUser;

        private static List<CachedDoctor> _cachedDoctor;

        public EmrPatientInfoMgrFgmVM()
        {
            // Begin and End together cover all of today: if today is 00:00:00, End is tomorrow
            // 00:00:00 minus one second, which is today 23:59:59.
            Begin = DateTime.Now.Date;
            End = DateTime.Now.Date.AddDays(1).AddSeconds(-1);
            // Default automatic upload settings: one day and 60 minutes.
            AutoUploadDays = 1;
            AutoUploadMinutes = 60;
            SearchCommand = new ActionCommand(OnSearchCommand, 500L, null);
            AddCommand = new ActionCommand(OnAddCommand, 500L, null);
            PageCommand = new ActionCommand(OnPageCommand, 500L, null);
            EditCommand = new ActionCommand(OnEditCommand, 500L, null);
            DeleteCommand = new ActionCommand(OnDeleteCommand, 500L, null);
            UploadCommand = new ActionCommand(OnUploadCommand, 500L, null);
            UploadDetailCommand = new ActionCommand(OnUploadDetailCommand, 500L, null);
            SellectAllCommand = new ActionCommand(OnSellectAllCommand, 500L, null);
            DebugCommand = new ActionCommand(OnDebugCommand, 500L, null);
            // Stops the shared timer so it cannot fire while this instance is still wiring itself
            // up.
            if (_timer.Enabled)
            {
                _timer.Enabled = false;
            }
            // Detaching before attaching means this instance's OnTimeTicked handler is subscribed
            // only once on the shared timer.
            _timer.Elapsed -= OnTimeTicked;
            _timer.Elapsed += OnTimeTicked;
        }

        /// <summary>
        /// A plain auto-property outside the keyed store, so setting it goes through no SetValue
        /// call.
        /// </summary>
        public RenneZa.ThirdParty.Interface.IDRS.Api.IDRSApi IDRSApi
        {
            get;
            set;
        }

        /// <summary>
        /// This and the other command properties keep their ICommand in the keyed store, so an
        /// assignment replaces the instance the view is bound to.
        /// </summary>
        public System.Windows.Input.ICommand AddCommand
        {
            get
            {
                return (System.Windows.Input.ICommand)base.GetValue("AddCommand");
            }
            set
            {
                base.SetValue(value, "AddCommand");
            }
        }

        public System.Windows.Input.ICommand PageCommand
        {
            get
            {
                return (System.Windows.Input.ICommand)base.GetValue("PageCommand");
            }
            set
            {
                base.SetValue(value, "PageCommand");
            }
        }

        public System.Windows.Input.ICommand SearchCommand
        {
            get
            {
                return (System.Windows.Input.ICommand)base.GetValue("SearchCommand");
            }
            set
            {
                base.SetValue(value, "SearchCommand");
            }
        }

        public System.Windows.Input.ICommand EditCommand
        {
            get
            {
                return (System.Windows.Input.ICommand)base.GetValue("EditCommand");
            }
            set
            {
                base.SetValue(value, "EditCommand");
            }
        }

        public System.Windows.Input.ICommand DeleteCommand
        {
            get
            {
                return (System.Windows.Input.ICommand)base.GetValue("DeleteCommand");
            }
            set
            {
                base.SetValue(value, "DeleteCommand");
            }
        }

        public System.Windows.Input.ICommand UploadCommand
        {
            get
            {
                return (System.Windows.Input.ICommand)base.GetValue("UploadCommand");
            }
            set
            {
                base.SetValue(value, "UploadCommand");
            }
        }

        public System.Windows.Input.ICommand UploadDetailCommand
        {
            get
            {
                return (System.Windows.Input.ICommand)base.GetValue("UploadDetailCommand");
            }
            set
            {
                base.SetValue(value, "UploadDetailCommand");
            }
        }

        public System.Windows.Input.ICommand SellectAllCommand
        {
            get
            {
                return (System.Windows.Input.ICommand)base.GetValue("SellectAllCommand");
            }
            set
            {
                base.SetValue(value, "SellectAllCommand");
            }
        }

        public System.Windows.Input.ICommand DebugCommand
        {
            get
            {
                return (System.Windows.Input.ICommand)base.GetValue("DebugCommand");
            }
            set
            {
                base.SetValue(value, "DebugCommand");
            }
        }

        /// <summary>
        /// The getter casts the stored value to List&lt;object&gt;, so storing any other type here
        /// throws InvalidCastException when the value is read.
        /// </summary>
        public List<object> PatientList
        {
            get
            {
                return (System.Collections.Generic.List<object>)base.GetValue("PatientList");
            }
            set
            {
                base.SetValue(value, "PatientList");
            }
        }

        public dynamic Patient
        {
            get
            {
                return base.GetValue("Patient");
            }
            set
            {
                // The value is stored before OnPatientChanged runs, so anything that handler reads
                // through Patient already sees the new value.
                SetValue(value, "Patient");
                this.OnPatientChanged(value);
            }
        }

        /// <summary>
        /// Like IDRSApi, this is a plain auto-property kept outside the keyed store.
        /// </summary>
        public RenneZa.Common.Fragments.Fragment Fragment
        {
            get;
            set;
        }

        public string Keyword
        {
            get
            {
                // Read through GetString instead of a cast, the typed accessor the base class
                // provides for strings.
                return base.GetString("Keyword");
            }
            set
            {
                base.SetValue(value, "Keyword");
            }
        }

        public System.DateTime Begin
        {
            get
            {
                // Read through the base class's typed GetDateTime accessor; the constructor gives
                // it today's midnight.
                return base.GetDateTime("Begin");
            }
            set
            {
                base.SetValue(value, "Begin");
            }
        }

        public System.DateTime End
        {
            get
            {
                return base.GetDateTime("End");
            }
            set
            {
                base.SetValue(value, "End");
            }
        }

        /// <summary>
        /// Declared as List&lt;dynamic&gt; but cast to List&lt;object&gt;; at runtime dynamic is
        /// object, so both name the same type.
        /// </summary>
        public List<dynamic> CaseList
        {
            get
            {
                return (System.Collections.Generic.List<object>)base.GetValue("CaseList");
            }
            set
            {
                base.SetValue(value, "CaseList");
            }
        }

        /// <summary>
        /// The item chosen from CaseList, stored without a cast because the property is dynamic.
        /// </summary>
        public dynamic SelectedCase
        {
            get
            {
                return base.GetValue("SelectedCase");
            }
            set
            {
                SetValue(value, "SelectedCase");
            }
        }

        /// <summary>
        /// Follows the same List&lt;object&gt; cast rule as CaseList, and SelectedYz holds the
        /// chosen entry.
        /// </summary>
        public List<dynamic> YzList
        {
            get
            {
                return (System.Collections.Generic.List<object>)base.GetValue("YzList");
            }
            set
            {
                base.SetValue(value, "YzList");
            }
        }

        public dynamic SelectedYz
        {
            get
            {
                return base.GetValue("SelectedYz");
            }
            set
            {
                SetValue(value, "SelectedYz");
            }
        }

        /// <summary>
        /// Kept separately from SelectedYz, so the view can track a chosen item and a chosen entry
        /// independently.
        /// </summary>
        public dynamic SelectedYzItem
        {
            get
            {
                return base.GetValue("SelectedYzItem");
            }
            set
            {
                SetValue(value, "SelectedYzItem");
            }
        }

        /// <summary>
        /// The external lab list follows the same cast rule as CaseList, and SelectedExLab below
        /// holds the chosen row.
        /// </summary>
        public List<dynamic> ExLabList
        {
            get
            {
                return (System.Collections.Generic.List<object>)base.GetValue("ExLabList");
            }
            set
            {
                base.SetValue(value, "ExLabList");
            }
        }

        public dynamic SelectedExLab
        {
            get
            {
                return base.GetValue("SelectedExLab");
            }
            set
            {
                SetValue(value, "SelectedExLab");
            }
        }
    }
}
