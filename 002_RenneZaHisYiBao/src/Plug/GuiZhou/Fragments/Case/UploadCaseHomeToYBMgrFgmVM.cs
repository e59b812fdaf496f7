using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using Microsoft.Win32;
using Newtonsoft.Json;
using System.Data.OleDb;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.Common.Command;
using RenneZa.Common.Interfaces;
using RenneZa.His.Models;
using RenneZa.His.Common;

using RenneZa.His.YiBao.Fragments;

namespace RenneZa.His.YiBao.Plug.GuiZhou.Fragments.Case
{
    public partial class UploadCaseHomeToYBMgrFgmVM : ListViewModel<Object>
    {
        ILoading LoadingIndicator;
        UploadCaseHomeToYBMgrFgm OwnerFragment;
        Dictionary<String, String> CodeNameMap;
        YBContextVM YbContext;

        /// <summary>
        /// This map is static, so every instance of this screen model shares it.
        /// </summary>
        static Dictionary<String, String> CostMap = new Dictionary<String, String>();

#if false // repeat: Begin is built from UploadCase.HomeToYBMgrFgm.cs
        public DateTime? Begin { get; set; }
#endif
#if false // repeat: End is built from UploadCase.HomeToYBMgrFgm.cs
        public DateTime? End { get; set; }
#endif
        public ICommand SettingsCommand
        {
            get;
            set;
        }

        public ICommand UpdateStatusCommand
        {
            get;
            set;
        }

        public ICommand DebugCommand
        {
            get;
            set;
        }

        public ICommand ExcelCommand
        {
            get;
            set;
        }

        public ICommand SellectAllCommand
        {
            get;
            set;
        }
        public ICommand CleanCommand
        {
            get;
            set;
        }

#if false // repeat: IsShowDebug is built from UploadCaseHomeToYBMgrFgmVM.Commands.cs
        public bool IsShowDebug
        {
            get;
            set;
        }
#endif

#if false // repeat: CopyCommand is built from UploadCaseHomeToYBMgrFgmVM.Commands.cs
        public ICommand CopyCommand
        {
            get;
            set;
        }
#endif

        public UploadCaseHomeToYBMgrFgmVM():base()
        {
            PageSize = 100;
            
            // AddMonths clamps to the length of the target month, so on 31 Mar the range starts on
            // the last day of February.
            DateTime beginDate = DateTime.Now.AddMonths(-1).Date;
            // End is the last second of today. At 14:20 on 10 Mar, Begin is 10 Feb 00:00:00 and
            // End is 10 Mar 23:59:59, so cases from today fall inside the default range.
            DateTime endDate = DateTime.Now.Date.AddDays(1).AddSeconds(-1);
            Begin = beginDate;
            End = endDate;
            IsShowDebug = false;
            SearchCommand = new ActionCommand(OnSearchCommand);
            CommandPage = new ActionCommand(OnCommandPage);
            UploadCommand = new ActionCommand(OnUploadCommand);
            PrintCommand = new ActionCommand(OnPrintCommand);
            EditCommand = new ActionCommand(OnEditCommand);
            SettingsCommand = new ActionCommand(OnSettingsCommand);
            UpdateStatusCommand = new ActionCommand(OnUpdateStatusCommand);
            ExcelCommand = new ActionCommand(OnExcelCommand);
            DebugCommand = new ActionCommand(EnableDebugMode);
            SellectAllCommand = new ActionCommand(SelectAllPatients);
            CleanCommand = new ActionCommand(ResetPatientStates);
            CopyCommand = new ActionCommand(CopyPatientField);
        }

        /// <summary>
        /// Marks every listed patient selected (the rows UploadData takes).
        /// </summary>
        void SelectAllPatients(object obj)
        {
            PatientList?.ForEach(p => p.IsSelected = true);
        }

        /// <summary>
        /// Clears the selection of every listed patient.
        /// </summary>
        void ResetPatientStates(object obj)
        {
            PatientList?.ForEach(p => p.IsSelected = false);
        }

        public ILoading LoadingEx
        {
            get { return LoadingIndicator; }
            set { LoadingIndicator = value; }
        }

        /// <summary>
        /// This property is write-only. It sets HospitalCode on the shared His.his instance, which
        /// affects every user of that object. A null value stores a null code. A value without a
        /// HospitalCode member fails at run time through the dynamic binder.
        /// </summary>
        public Object OrganInfo
        {
            set
            {
                Common.His.his.HospitalCode = (String)((dynamic)value)?.HospitalCode;
            }
        }

        public String OrgSearchKey
        {
            get
            {
                return GetString("OrgSearchKey");
            }
            set
            {
                SetValue(value, "OrgSearchKey");
            }
        }

        /// <summary>
        /// These commands live in the GetValue/SetValue store. The command properties declared
        /// above are plain auto-properties outside it.
        /// </summary>
        public ICommand SearchCommand
        {
            get { return (ICommand)GetValue("SearchCommand"); }
            set { SetValue(value, "SearchCommand"); }
        }

        public ICommand UploadCommand
        {
            get { return (ICommand)GetValue("UploadCommand"); }
            set { SetValue(value, "UploadCommand"); }
        }

        public ICommand CommandPage
        {
            get { return (ICommand)GetValue("CommandPage"); }
            set { SetValue(value, "CommandPage"); }
        }

        public ICommand PrintCommand
        {
            get { return (ICommand)GetValue("PrintCommand"); }
            set { SetValue(value, "PrintCommand"); }
        }

        public ICommand EditCommand
        {
            get { return (ICommand)GetValue("EditCommand"); }
            set { SetValue(value, "EditCommand"); }
        }

        public Dictionary<Object, Object> KeShiMap
        {
            get { return (Dictionary<Object, Object>)GetValue("KeShiMap"); }
            set { SetValue(value, "KeShiMap"); }
        }

        /// <summary>
        /// The value is stored under the key "KeShiId", not "DepartmentId". Anything that reads or
        /// watches that key depends on this name.
        /// </summary>
        public String DepartmentId
        {
            get { return (String)GetValue("KeShiId"); }
            set { SetValue(value, "KeShiId"); }
        }

        public String DoctorParams
        {
            get { return GetString("DoctorParams"); }
            set { SetValue(value, "DoctorParams"); }
        }

        public String DoctorId
        {
            get { return GetString("DoctorId"); }
            set { SetValue(value, "DoctorId"); }
        }

        public List<dynamic> PatientList
        {
            get { return (List<dynamic>)GetValue("PatientList"); }
            set { SetValue(value, "PatientList"); }
        }
        /// <summary>
        /// This is public and static, so it is shared by every instance and can be changed from
        /// outside the class.
        /// </summary>
        public static Dictionary<String, Object> DefaultValues = new Dictionary<string, object>();
    }
}
