/*
 * View-model state for a modal dialog that binds scanned trace codes to drug dispensing rows. Most
 * public properties keep their values in a shared key-value store, reading through GetValue,
 * GetBool or GetString and writing through SetValue under the property's own name as the key. Some
 * setters do more than store a value: selecting a row runs SelectChanged, changing the upload
 * option can save a configuration value, and changing the scanned text runs the scan command.
 * Private fields hold working lists for scanned and rejected codes and a lock shared by every
 * instance.
 */
using Prism.Commands;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using RenneZa.His.Models.Model;
using RenneZa.His.Models.View;
using RenneZa.Api.V2;
using RenneZa.His.YaoFang.Service;
using Renneza.Service.Client;
using RenneZa.Common.Fragments;
using RenneZa.His.Common.Util;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RenneZa.His.Common.Fragments;

namespace RenneZa.His.YaoFang.Fragments
{
    #region 药房中心-发药-扫码发药弹框
    public partial class YfSendDrugBindTracingModal : ModalViewModel
    {
        private static readonly string TraceWMCode;
        /// <summary>
        /// A delegate that other code assigns; it stays null until then, so any caller must check
        /// it before invoking.
        /// </summary>
        internal Action<YfTracingCode> GridScrollIntoViewAction;
        internal int MzZyType { get; set; }
        public bool IsSend { get { return GetBool("IsSend"); } set { SetValue(value, "IsSend"); } }
        public bool IsHzSendDrug { get { return GetBool("IsHzSendDrug"); } set { SetValue(value, "IsHzSendDrug"); } }
        /// <summary>
        /// The `as` cast yields null both when nothing is stored yet and when the stored value is
        /// some other type.
        /// </summary>
        public List<YfTracingCode> TracingDatas
        {
            get { return GetValue("TracingDatas") as List<YfTracingCode>; }
            set { SetValue(value, "TracingDatas"); }
        }

        /// <summary>
        /// SelectChanged runs after every assignment, once the new row has been stored, so it
        /// already sees the new TracingRow.
        /// </summary>
        public YfTracingCode TracingRow { get { return GetValue("TracingRow") as YfTracingCode; } set { SetValue(value, "TracingRow"); SelectChanged(); } }
        public Dictionary<object, object> UnitMap { get { return GetValue("UnitMap") as Dictionary<object, object>; } set { SetValue(value, "UnitMap"); } }
        public Dictionary<object, object> TracingTypeMap { get { return GetValue("TracingTypeMap") as Dictionary<object, object>; } set { SetValue(value, "TracingTypeMap"); } }
        public Dictionary<object, object> IdentificationCodeMap { get { return GetValue("IdentificationCodeMap") as Dictionary<object, object>; } set { SetValue(value, "IdentificationCodeMap"); } }
        public Dictionary<object, object> ProductNameMap { get { return GetValue("ProductNameMap") as Dictionary<object, object>; } set { SetValue(value, "ProductNameMap"); } }
        public Dictionary<object, object> ItemTypeMap { get { return GetValue("ItemTypeMap") as Dictionary<object, object>; } set { SetValue(value, "ItemTypeMap"); } }
        public Dictionary<object, object> SpecMap { get { return GetValue("SpecMap") as Dictionary<object, object>; } set { SetValue(value, "SpecMap"); } }
        public Dictionary<object, object> MaterialModes { get { return GetValue("MaterialModes") as Dictionary<object, object>; } set { SetValue(value, "MaterialModes"); } }
        /// <summary>
        /// The setting is saved only while IsInited is true, so values assigned before IsInited is
        /// set stay in memory and are not written back to the configuration.
        /// </summary>
        public bool IsUploadAfterBinded { get { return GetBool("IsUploadAfterBinded"); } set { SetValue(value, "IsUploadAfterBinded"); if (IsInited) HisConfiguration.SetConfig("GetFyBindIsUploadConfig", value); } }
        public bool IsUseAutoUpload { get { return GetBool("IsUseAutoUpload"); } set { SetValue(value, "IsUseAutoUpload"); } }
        public ICommand CommandSave { get { return GetValue("CommandSave") as ICommand; } set { SetValue(value, "CommandSave"); } }
        public ICommand CommandPrint { get { return GetValue("CommandPrint") as ICommand; } set { SetValue(value, "CommandPrint"); } }
        public ICommand CommandCommit { get { return GetValue("CommandCommit") as ICommand; } set { SetValue(value, "CommandCommit"); } }
        public ICommand CommandCopyTrace { get { return GetValue("CommandCopyTrace") as ICommand; } set { SetValue(value, "CommandCopyTrace"); } }
        public ICommand CommandScanChanged { get { return GetValue("CommandScanChanged") as ICommand; } set { SetValue(value, "CommandScanChanged"); } }

        public List<MzYaoFangPrescriptionDetail> MzBackDetails { get; internal set; }

        public List<object> ZyBackDetails { get; set; }
        private List<TraceCodeCounts> TracingCodeCounts { get; set; }

        private YfTracingCode PreTracingRow;
        public bool IsAutoScanTrace { get { return GetBool("IsAutoScanTrace"); } set { SetValue(value, "IsAutoScanTrace"); } }

        public bool IsAutoScanFocus { get { return GetBool("IsAutoScanFocus"); } set { SetValue(value, "IsAutoScanFocus"); } }

        private bool IsInited;
        private bool PrintCodeAfterBinded;
        private bool PrintCodeAfterBacked;
        private string TracingCodeLength;
        /// <summary>
        /// The setter writes KeyValues directly instead of calling SetValue, so it can compare the
        /// old and new values itself and react only to a real change.
        /// </summary>
        public string TraceCodes
        {
            get { return GetString("TraceCodes"); }
            set
            {
                string propertyName = "TraceCodes";
                var old = GetValue(propertyName);
                KeyValues[propertyName] = value;
                // Example: setting "A" and then "A" again raises one change and one scan, while
                // setting null after "A" raises a change but runs no scan.
                if (!object.Equals(old, value))
                {
                    OnPropertyChanged(propertyName);
                    // CommandScanChanged must already be assigned before the first non-null
                    // change, because it is called without a null check.
                    if (value != null) CommandScanChanged.Execute(null);
                }
            }
        }
        public string ShowErrorCodes { get { return GetString("ShowErrorCodes"); } set { SetValue(value, "ShowErrorCodes"); } }
        public bool HaveErrorTraceCode { get { return GetBool("HaveErrorTraceCode"); } set { SetValue(value, "HaveErrorTraceCode"); } }
        public Action<bool> OnDialogCloseAction;
        bool IsRequesting;
        /// <summary>
        /// Both lists start empty rather than null, so callers can add to them or read their count
        /// without a null check.
        /// </summary>
        List<string> ErrorTraceCodes = new List<string>();
        List<object> YcIdentificationCodes = new List<object>();
        /// <summary>
        /// Because this lock is static, every instance of the dialog shares it, and code that locks
        /// on it runs one at a time across all open dialogs.
        /// </summary>
        private static readonly object thisLock = new Object();
        private List<string> HaveScanedCodes = new List<string>();
    }
    #endregion
}
