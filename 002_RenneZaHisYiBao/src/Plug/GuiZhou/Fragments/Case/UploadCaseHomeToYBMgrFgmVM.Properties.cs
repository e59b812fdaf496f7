using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using RenneZa.Common.Fragments;
using RenneZa.His.YiBao.Api;
using System.Web.Script.Serialization;
using RenneZa.His.YiBao.Fragments;
using RenneZa.Api.V2;
using System.Web;
using System.Windows.Resources;
using RenneZa.His.Models;
using System.Windows.Threading;
using RenneZa.His.Common;
using System.Web.Services.Protocols;

namespace RenneZa.His.YiBao.Plug.GuiZhou.Fragments.Case
{
    public partial class UploadCaseHomeToYBMgrFgmVM : ListViewModel<object>
    {
        /// <summary>
        /// The value is stored first, then its name, sex and IDs are pushed to both services. A
        /// null patient passes nulls, and members are bound at runtime.
        /// </summary>
        public dynamic Patient { get { return GetValue("Patient"); } 
            set { 
                this.SetValue(value, "Patient"); 
                // Any failure in the WnDipApi branch is swallowed, so a missing or failing service
                // there never stops CaseUploadApi from getting the patient.
                try { 
                var WnApi = this.WnDipApi; 
                if (WnApi != null) 
                {
                    dynamic W = WnApi.Instance; 
                    if (W != null) W.SetPatientInfo(value?.Name, value?.Sex, value?.JjyljgNo); 
                      
                }
                }catch (Exception) { }
                // This call is not guarded, so an exception here escapes the setter, but only
                // after the value is already stored.
                var Ap = this.CaseUploadApi;
                if (Ap != null)
                {
                    // The visit (admission number) and patient go to the case upload; + "" turns a
                    // null into an empty string.
                    Ap.SetPatient(value?.AdmissionControl + "", value?.PatientId + "", null, null);
                }
                
            } }

        /// <summary>
        /// Either bound may be null, and nothing here checks that Begin is on or before End.
        /// </summary>
        public DateTime? Begin { get { return (DateTime?)GetValue("Begin"); } set { SetValue(value, "Begin"); } }
        public DateTime? End { get { return (DateTime?)GetValue("End"); } set { SetValue(value, "End"); } }

        /// <summary>
        /// This has no store entry of its own; it reads and writes OwnerFragment directly.
        /// </summary>
        public UploadCaseHomeToYBMgrFgm Fragment
        {
            get { return OwnerFragment; }
            set { OwnerFragment = value; }
        }
        /// <summary>
        /// Reading any of these maps throws if the store holds a non-dictionary under its key.
        /// </summary>
        public Dictionary<object, object> CostTypeMap { get { return (Dictionary<object, object>)GetValue("CostTypeMap"); } set { SetValue(value, "CostTypeMap"); } }
        public Dictionary<object, object> DoctorMap { get { return (Dictionary<object, object>)GetValue("DoctorMap"); } set { SetValue(value, "DoctorMap"); } }
        public Dictionary<object, object> SexMap { get { return (Dictionary<object, object>)GetValue("SexMap"); } set { SetValue(value, "SexMap"); } }
        public Dictionary<object, object> TypeMap { get { return (Dictionary<object, object>)GetValue("TypeMap"); } set { SetValue(value, "TypeMap"); } }
        public string Type { get { return GetString("Type"); } set { SetValue(value, "Type"); } }

        public Dictionary<object, object> UpdateStatusMap { get { return (Dictionary<object, object>)GetValue("UpdateStatusMap"); } set { SetValue(value, "UpdateStatusMap"); } }
        public Dictionary<object, object> UpdateStatusMapShow { get { return (Dictionary<object, object>)GetValue("UpdateStatusMapShow"); } set { SetValue(value, "UpdateStatusMapShow"); } }
        public string UpdateStatus { get { return GetString("UpdateStatus"); } set { SetValue(value, "UpdateStatus"); } }
        public string Key { get { return GetString("Key"); } set { SetValue(value, "Key"); } }
        /// <summary>
        /// This is an alias of CodeNameMap, so setting either replaces the other.
        /// </summary>
        public Dictionary<string,string> UserMap
        {
            get { return CodeNameMap; }
            set { CodeNameMap = value; }
        }

        public YBContextVM YBPanelVM
        {
            get { return YbContext; }
            private set { YbContext = value; }
        }

#if false // repeat: SettingsCommand is built from UploadCaseHomeToYBMgrFgmVM.cs
        public System.Windows.Input.ICommand SettingsCommand { get { return (System.Windows.Input.ICommand)GetValue("SettingsCommand"); } set { SetValue(value, "SettingsCommand"); } }
#endif

#if false // repeat: UpdateStatusCommand is built from UploadCaseHomeToYBMgrFgmVM.cs
        public System.Windows.Input.ICommand UpdateStatusCommand { get { return (System.Windows.Input.ICommand)GetValue("UpdateStatusCommand"); } set { SetValue(value, "UpdateStatusCommand"); } }
#endif
#if false // repeat: DebugCommand is built from UploadCaseHomeToYBMgrFgmVM.cs
        public System.Windows.Input.ICommand DebugCommand { get { return (System.Windows.Input.ICommand)GetValue("DebugCommand"); } set { SetValue(value, "DebugCommand"); } }
#endif
#if false // repeat: ExcelCommand is built from UploadCaseHomeToYBMgrFgmVM.cs
        public System.Windows.Input.ICommand ExcelCommand { get { return (System.Windows.Input.ICommand)GetValue("ExcelCommand"); } set { SetValue(value, "ExcelCommand"); } }
#endif
#if false // repeat: SellectAllCommand is built from UploadCaseHomeToYBMgrFgmVM.cs
        public System.Windows.Input.ICommand SellectAllCommand { get { return (System.Windows.Input.ICommand)GetValue("SellectAllCommand"); } set { SetValue(value, "SellectAllCommand"); } }
#endif
#if false // repeat: CleanCommand is built from UploadCaseHomeToYBMgrFgmVM.cs
        public System.Windows.Input.ICommand CleanCommand { get { return (System.Windows.Input.ICommand)GetValue("CleanCommand"); } set { SetValue(value, "CleanCommand"); } }
#endif
    }



}
