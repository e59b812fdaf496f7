using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using Microsoft.CSharp.RuntimeBinder;
using NPOI.HSSF.UserModel;
using NPOI.HSSF.Util;
using NPOI.SS.UserModel;
using BribeFen;
using RenneZa.Common;
using RenneZa.Common.Command;
using RenneZa.Common.Converter;
using RenneZa.Common.Fragments;
using RenneZa.Common.Interfaces;
using RenneZa.His.YiBao.Model;
using RenneZa.His.Common;
using RenneZa.His.Models.Model;
using Newtonsoft.Json;

namespace RenneZa.His.YiBao.Fragments {
    public partial class UploadCostDetailToYBMgrFgmVM : ListViewModel<object>, IYbProcessMessage {
        public static readonly string AddressRegex;
#if false // repeat: boundFragment is built from UploadCostDetailToYBMgrFgmVM.Properties.cs
        private UploadCostDetailToYBMgrFgm boundFragment;
#endif
        private string hospitalCity = null;
        private Dictionary<object, object> keShiDictionary = null;
        private YBContextVM ybContext;
        private RaldaVioYbCostUpload raldaVioCostUpload;
        private GzOrgYbCostUpload gzOrg;
        private HuaXinYbCostUpload huaXinCostUpload;

        private ILoading loadingIndicator;

        private object YxDipPatient = null;

        /// <summary>
        /// The call site is static, so all instances share it and the member binder is built only
        /// once, on the first set of OrganInfo.
        /// </summary>
        private static CallSite<Func<CallSite, object, object>> organCodeSite;

        public UploadCostDetailToYBMgrFgmVM() {
            // The list is paged 100 rows at a time.
            PageSize = 100;

            {
                // Begin is midnight one calendar month back. AddMonths clamps to the month's last
                // day, so running on the 31st after a 30-day month gives the 30th.
                var d = DateTime.Now;
                d = d.AddMonths(-1);
                Begin = d.Date;
            }
            {
                // End is one second before the next midnight, so a range that includes its end
                // covers the whole current day up to 23:59:59.
                var d = DateTime.Now;
                d = d.Date;
                d = d.AddDays(1);
                End = d.AddSeconds(-1);
            }

            SearchCommand = new ActionCommand(OnSearchCommand, 500);
            CommandPage = new ActionCommand(OnCommandPage, 500);
            UploadCommand = new ActionCommand(async o => await UploadCostDetail(), 5000);
            PrintCommand = new ActionCommand(OnPrintCommand, 500);
            EditCommand = new ActionCommand(o => Upload(), 500);
            EditBLHomeCommand = new ActionCommand(OnEditBLHomeCommand,500);
            EditZhuanYuanBeiAnCommand = new ActionCommand(OnEditZhuanYuanBeiAnCommand, 500);
            ZhuanYuanBeiAnCommand = new ActionCommand(OnZhuanYuanBeiAnCommand, 500);
            ZhuanYuanBeiAnCancelCommand = new ActionCommand(OnZhuanYuanBeiAnCancelCommand, 500);
            AuditCommand = new ActionCommand(Audit, 500);
            SettingsCommand = new ActionCommand(OnSettingsCommand, 500);
            UpdateStatusCommand = new ActionCommand(OnUpdateStatusCommand, 500);
            QueryUpdateCommand = new ActionCommand(OnQueryUpdateCommand, 500);
            SellectAllCommand = new ActionCommand(RefreshPatientList, 500);
            CleanCommand = new ActionCommand(ResetPatientList, 500);
            CopyCommand = new ActionCommand(CopyPatientField, 500);
            // The print preview, upload preview and download options all start switched on.
            IsShowPrintPreview = true;
            IsShowPrintUploadPreview = true;
            IsShowPrintDownload = true;
            ExportCommand = new ActionCommand(OnExportCommand, 500);
        }

        /// <summary>
        ///  设置机构编码
        /// </summary>
        public object OrganInfo {
            // This property is write-only. It changes no state of this view model; it writes the
            // code onto the shared His instance, so every reader of HospitalCode sees the new
            // value.
            set {
                // The call site is created lazily here and reused on later sets.
                if (organCodeSite == null) {
                    organCodeSite = CallSite<Func<CallSite, object, object>>.Create(
                        Microsoft.CSharp.RuntimeBinder.Binder.GetMember(CSharpBinderFlags.None, global::StringTable.StringLookup.Lookup(361706), typeof(UploadCostDetailToYBMgrFgmVM),
                            new[] { CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null) }));
                }
                // A null value skips the binder and sets the hospital code to null. Otherwise the
                // member's value must be a string or null, or the conversion below throws at
                // runtime.
                object code = value == null ? null : organCodeSite.Target(organCodeSite, value);
                ((RenneZa.His.Common.His)RenneZa.His.Common.His.his).HospitalCode = (string)(dynamic)code;
            }
        }

        public string OrgSearchKey {
            set {
                SetValue(value);
            }
            get {
                return GetString(nameof(OrgSearchKey));
            }
        }

        /// <summary>
        ///  查询命令
        /// </summary>
        public ICommand SearchCommand {
            set {
                SetValue(value);
            }
            get {
                return (ICommand)GetValue();
            }
        }

        /// <summary>
        ///  上传命令
        /// </summary>
        public ICommand UploadCommand {
            set {
                SetValue(value);
            }
            get {
                return (ICommand)GetValue();
            }
        }

        /// <summary>
        ///  页码命令
        /// </summary>
        public ICommand CommandPage {
            set {
                SetValue(value);
            }
            get {
                return (ICommand)GetValue();
            }
        }

        /// <summary>
        ///  打印命令
        /// </summary>
        public ICommand PrintCommand {
            set {
                SetValue(value);
            }
            get {
                return (ICommand)GetValue();
            }
        }

        /// <summary>
        ///  编辑命令
        /// </summary>
        public ICommand EditCommand {
            set {
                SetValue(value);
            }
            get {
                return (ICommand)GetValue();
            }
        }

        /// <summary>
        ///  编辑病历首页
        /// </summary>
        public ICommand EditBLHomeCommand
        {
            set
            {
                SetValue(value);
            }
            get
            {
                return (ICommand)GetValue();
            }
        }

        /// <summary>
        ///  编辑转院备案命令
        /// </summary>
        public ICommand EditZhuanYuanBeiAnCommand {
            set {
                SetValue(value);
            }
            get {
                return (ICommand)GetValue();
            }
        }

        /// <summary>
        ///  转院备案命令
        /// </summary>
        public ICommand ZhuanYuanBeiAnCommand {
            set {
                SetValue(value);
            }
            get {
                return (ICommand)GetValue();
            }
        }

        /// <summary>
        ///  转院备案取消命令
        /// </summary>
        public ICommand ZhuanYuanBeiAnCancelCommand {
            set {
                SetValue(value);
            }
            get {
                return (ICommand)GetValue();
            }
        }

        /// <summary>
        ///  科室选择
        /// </summary>
        public Dictionary<object, object> KeShiMap {
            set {
                SetValue(value);
            }
            get {
                return (Dictionary<object, object>)GetValue();
            }
        }

        /// <summary>
        ///  选中科室
        /// </summary>
        public string KeShiId {
            set {
                SetValue(value);
            }
            get {
                return (string)GetValue();
            }
        }

        public string DoctorParams {
            set {
                SetValue(value);
            }
            get {
                return GetString(nameof(DoctorParams));
            }
        }

        public string DoctorId {
            set {
                SetValue(value);
            }
            get {
                return GetString(nameof(DoctorId));
            }
        }

        public List<dynamic> PatientList {
            set {
                SetValue(value);
            }
            get {
                return (List<dynamic>)GetValue();
            }
        }
    }
}
