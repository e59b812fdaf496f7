/*
 * Backs a modal dialog that creates, edits or deletes one transfer filing record tied to an
 * inpatient number. Init fills the option maps and loads the record in one of two ways: it takes a
 * patient object handed in by the caller, or it fetches the stored filing by hospital code and
 * inpatient number. ShowPatientInfo then copies the record into the bindable properties. Save
 * turns those properties back into a ZyPatientZyba and inserts or updates it, depending on whether
 * the loaded record already has an Id. Save and delete both refuse when the record's CODE is "1".
 * Hospital lookup and upload are left to callbacks set by the host, and FillData copies the same
 * fields into a request dictionary.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using RenneZa.Api.V2.His.Api;
using RenneZa.Api.V2.His.Api.Auto;
using RenneZa.Common.Command;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.Models.Db;
using RenneZa.His.YiBao.Model;
using RenneZa.His.YiBao.Service;
using RenneZa.His.YiBao.Util;

namespace RenneZa.His.YiBao.Plug.HeiLongJiang.Fragments
{
    /// <summary>
    /// Nearly every property is kept in the base class's keyed store through GetValue/SetValue,
    /// using the property name as the key, so the view binds to these upper-case field names
    /// directly.
    /// </summary>
    public class EditRaldaVioZhuanYuanBeiAnFgmVM : ModalViewModel
    {
        /// <summary>
        /// Unlike the other properties, the inpatient number is held in a plain field and not
        /// passed through SetValue.
        /// </summary>
        private string _zhuYuanNo;
        public string ZhuYuanNo
        {
            get { return this._zhuYuanNo; }
            set { _zhuYuanNo = value; }
        }

        /// <summary>
        /// The constructor sets this to a small JSON object whose hcOrgCode is the current hospital
        /// code. Nothing else in this class reads it.
        /// </summary>
        public string ZhenDuanParamsStr
        {
            get { return this.GetString("ZhenDuanParamsStr"); }
            set { this.SetValue(value, "ZhenDuanParamsStr"); }
        }

        /// <summary>
        /// Called with this view model when SearchHospitalCommand runs. The host does the lookup
        /// and can fill MEDINSINFO or set SelectedMEDINSINFO.
        /// </summary>
        private Action<EditRaldaVioZhuanYuanBeiAnFgmVM> _onQueryHospitalEvent;
        public Action<EditRaldaVioZhuanYuanBeiAnFgmVM> OnQueryHospitalEvent
        {
            get { return this._onQueryHospitalEvent; }
            set { _onQueryHospitalEvent = value; }
        }
        /// <summary>
        /// Called only after a successful save, and only when the save command's parameter is the
        /// string "SaveAndUpload".
        /// </summary>
        private Action<EditRaldaVioZhuanYuanBeiAnFgmVM> _onUploadEvent;
        public Action<EditRaldaVioZhuanYuanBeiAnFgmVM> OnUploadEvent
        {
            get { return this._onUploadEvent; }
            set { _onUploadEvent = value; }
        }
        public System.Windows.Input.ICommand SearchHospitalCommand
        {
            get { return (System.Windows.Input.ICommand)this.GetValue("SearchHospitalCommand"); }
            set { this.SetValue(value, "SearchHospitalCommand"); }
        }
        public Dictionary<string, string> FIXMEDINS_TYPE_MAP
        {
            get { return (Dictionary<string, string>)this.GetValue("FIXMEDINS_TYPE_MAP"); }
            set { this.SetValue(value, "FIXMEDINS_TYPE_MAP"); }
        }
        public string FIXMEDINS_TYPE
        {
            get { return this.GetString("FIXMEDINS_TYPE"); }
            set { this.SetValue(value, "FIXMEDINS_TYPE"); }
        }
        public string FIXMEDINS_NAME
        {
            get { return this.GetString("FIXMEDINS_NAME"); }
            set { this.SetValue(value, "FIXMEDINS_NAME"); }
        }
        public string FIXMEDINS_CODE
        {
            get { return this.GetString("FIXMEDINS_CODE"); }
            set { this.SetValue(value, "FIXMEDINS_CODE"); }
        }

        public JArray MEDINSINFO
        {
            get { return (JArray)this.GetValue("MEDINSINFO"); }
            set { this.SetValue(value, "MEDINSINFO"); }
        }
        /// <summary>
        /// Picking an institution copies its medinsNo and medinsName into REFLIN_MEDINS_NO and
        /// REFLIN_MEDINS_NAME. Setting null clears the selection but keeps the last copied number
        /// and name. A missing key copies null.
        /// </summary>
        public JObject SelectedMEDINSINFO
        {
            get { return (JObject)this.GetValue("SelectedMEDINSINFO"); }
            set
            {
                this.SetValue(value, "SelectedMEDINSINFO");
                if (value != null)
                {
                    this.REFLIN_MEDINS_NO = value.Value<string>("medinsNo");
                    this.REFLIN_MEDINS_NAME = value.Value<string>("medinsName");
                }
            }
        }
        public string REFLIN_MEDINS_NO
        {
            get { return this.GetString("REFLIN_MEDINS_NO"); }
            set { this.SetValue(value, "REFLIN_MEDINS_NO"); }
        }
        public string REFLIN_MEDINS_NAME
        {
            get { return this.GetString("REFLIN_MEDINS_NAME"); }
            set { this.SetValue(value, "REFLIN_MEDINS_NAME"); }
        }
        public string MDTRTAREA_ADMDVS
        {
            get { return this.GetString("MDTRTAREA_ADMDVS"); }
            set { this.SetValue(value, "MDTRTAREA_ADMDVS"); }
        }
        public Dictionary<string, string> REFL_TYPE_MAP
        {
            get { return (Dictionary<string, string>)this.GetValue("REFL_TYPE_MAP"); }
            set { this.SetValue(value, "REFL_TYPE_MAP"); }
        }
        public string REFL_TYPE
        {
            get { return this.GetString("REFL_TYPE"); }
            set { this.SetValue(value, "REFL_TYPE"); }
        }
        /// <summary>
        /// Kept as a bool for the UI. It is read from the record as "1" and written back as "1" or
        /// "0" in both OnSaveCommand and FillData.
        /// </summary>
        public bool IS_HOSP_AGRE_REFL_FLAG
        {
            get { return this.GetBool("IS_HOSP_AGRE_REFL_FLAG"); }
            set { this.SetValue(value, "IS_HOSP_AGRE_REFL_FLAG"); }
        }
        public DateTime? REFL_DATE
        {
            get { return (DateTime?)this.GetValue("REFL_DATE"); }
            set { this.SetValue(value, "REFL_DATE"); }
        }
        public DateTime? BEGNDATE
        {
            get { return (DateTime?)this.GetValue("BEGNDATE"); }
            set { this.SetValue(value, "BEGNDATE"); }
        }
        public DateTime? ENDDATE
        {
            get { return (DateTime?)this.GetValue("ENDDATE"); }
            set { this.SetValue(value, "ENDDATE"); }
        }
        public string REFL_REA
        {
            get { return this.GetString("REFL_REA"); }
            set { this.SetValue(value, "REFL_REA"); }
        }
        public string REFL_OPNN
        {
            get { return this.GetString("REFL_OPNN"); }
            set { this.SetValue(value, "REFL_OPNN"); }
        }
        /// <summary>
        /// Set in Init: true only when a record was loaded and its CODE is not "1", which is the
        /// same state in which save and delete are allowed.
        /// </summary>
        public bool IsEdit
        {
            get { return this.GetBool("IsEdit"); }
            set { this.SetValue(value, "IsEdit"); }
        }
        public System.Windows.Input.ICommand DeleteCommand
        {
            get { return (System.Windows.Input.ICommand)this.GetValue("DeleteCommand"); }
            set { this.SetValue(value, "DeleteCommand"); }
        }
        public System.Windows.Input.ICommand SaveCommand
        {
            get { return (System.Windows.Input.ICommand)this.GetValue("SaveCommand"); }
            set { this.SetValue(value, "SaveCommand"); }
        }
        /// <summary>
        /// Dynamic on purpose in use: it may hold the caller's patient object or the API's filing
        /// record. Members such as CODE, Id and the field names are resolved at runtime.
        /// </summary>
        public dynamic Patient
        {
            get { return this.GetValue("Patient"); }
            set
            {
                this.SetValue(value, "Patient");
            }
        }
        /// <summary>
        /// Builds the four commands and the diagnosis parameter string. Option maps and data are
        /// loaded later by Init, so Init must be called before the dialog is useful.
        /// </summary>
        public EditRaldaVioZhuanYuanBeiAnFgmVM() : base()
        {
            Title = "转院备案";
            SearchHospitalCommand = new ActionCommand(OnSearchHospitalCommand, 500);

            SaveCommand = new ActionCommand(OnSaveCommand, 500);
            DeleteCommand = new ActionCommand(OnDeleteCommand, 500);
            ReadCardCommand = new ActionCommand(OnReadCardCommand, 500);
            ZhenDuanParamsStr = "{\"hcOrgCode\":\"" + RenneZa.His.Common.His.his.HospitalCode + "\"}";
        }
        /// <summary>
        /// async void, so callers cannot await it. Every failure is caught here and shown to the
        /// user, with the stack trace in a second alert.
        /// </summary>
        public async void Init(string zhuYuanNo, dynamic patient)
        {
            try
            {
                ZhuYuanNo = zhuYuanNo;
                FIXMEDINS_TYPE_MAP = RaldaVioYbPlug.GetMapByField("FIXMEDINS_TYPE");
                // Defaults to "1" before any record is loaded. ShowPatientInfo overwrites this
                // default when a record exists.
                FIXMEDINS_TYPE = "1";
                REFL_TYPE_MAP = new Dictionary<string, string>
                {
                    { "1", "实施备案" },
                    { "51", "双向转院" },
                    { "31", "自行就医转入" },
                    { "32", "急诊就医转入" },
                    { "34", "转床就医转院" },
                    { "361", "医保统筹区内转院" },
                    { "362", "医保统筹区外转院" },
                    { "9", "其他" }
                };
                // The default only lasts when no record is loaded. For example, a fetched record
                // with REFL_TYPE "361" replaces "1" in ShowPatientInfo, and a record whose
                // REFL_TYPE is null clears it.
                REFL_TYPE = "1"; // 默认实施备案
                INSUTYPE_Map = RaldaVioYbPlug.GetMapByField("INSUTYPE");
                INSU_OPTINS_Map = YBInsuplcMap.InsuplcMap;
                // An empty number means the caller supplies the patient and the number is taken
                // from that object. Otherwise the stored filing is fetched by hospital code and
                // the given number.
                if (string.IsNullOrEmpty(ZhuYuanNo))
                {
                    Patient = patient;
                    ZhuYuanNo = patient.ZhuYuanNo;
                }
                else
                {
                    var data = await ZyRegisterInfoApi.FindDrZhuanYuanBeiAn(RenneZa.His.Common.His.his.HospitalCode, zhuYuanNo);
                    // 保存数据
                    Patient = data;
                }
                // A null Patient gives false through the short circuit, so CODE is never read on
                // null.
                IsEdit = Patient != null && !"1".Equals(Patient.CODE);
                ShowPatientInfo(Patient);
            }
            catch (Exception e)
            {
                base.ShowErrorMsg("初始化转院备案信息失败！" + e.Message, RenneZa.Common.Constant.IconType.Error);
                WdWinUtils.Alert(e.StackTrace, "");
            }
        }
        /// <summary>
        /// Copies each record field into its bound property. With a null record it returns early,
        /// so the defaults set in Init stay in place.
        /// </summary>
        private void ShowPatientInfo(dynamic patient)
        {
            if (patient == null)
            {
                return;
            }
            REFLIN_MEDINS_NO = patient.REFLIN_MEDINS_NO;
            REFLIN_MEDINS_NAME = patient.REFLIN_MEDINS_NAME;
            MDTRTAREA_ADMDVS = patient.MDTRTAREA_ADMDVS;
            REFL_TYPE = patient.REFL_TYPE;
            REFL_DATE = patient.REFL_DATE;
            BEGNDATE = patient.BEGNDATE;
            ENDDATE = patient.ENDDATE;
            // Only the exact string "1" maps to true. Null, "0" or any other value leave the
            // checkbox unticked.
            IS_HOSP_AGRE_REFL_FLAG = "1".Equals(patient.IS_HOSP_AGRE_REFL_FLAG);
            REFL_REA = patient.REFL_REA;
            REFL_OPNN = patient.REFL_OPNN;
            PSN_NO = patient.PSN_NO;
            PATIENT_NAME = patient.PATIENT_NAME;
            INSUTYPE = patient.INSUTYPE;
            TEL = patient.TEL;
            ADDR = patient.ADDR;
            INSU_OPTINS = patient.INSU_OPTINS;
            DIAG_NAME = patient.DIAG_NAME;
            DIAG_CODE = patient.DIAG_CODE;
            DISE_COND_DSCR = patient.DISE_COND_DSCR;
            REFL_USED_FLAG = patient.REFL_USED_FLAG;
        }
        /// <summary>
        /// Runs its checks in order: a record must exist, it must not already be used (CODE "1"),
        /// and the user must confirm. Only then is the delete request sent by the record's Id.
        /// </summary>
        private async void OnDeleteCommand(object obj)
        {
            if (Patient == null)
            {
                base.ShowErrorMsg("缺少处方信息");
                return;
            }
            if ("1".Equals(Patient?.CODE))
            {
                base.ShowErrorMsg("已经刷卡转院，不可删除备案信息");
                return;
            }
            if (WdWinUtils.AskYesNo("请确认是否删除当前转院备案信息？", "转院备案") != System.Windows.MessageBoxResult.Yes)
                return;
            try
            {
                await ZyPatientZybaApi.Delete(Patient.Id);
                WdWinUtils.Alert("删除成功!", "转院备案");
                // Closes the dialog only on success. On failure the error is shown and the dialog
                // stays open.
                CommandCancel.Execute(this);
            }
            catch (Exception e)
            {
                base.ShowErrorMsg("删除转院信息失败！" + e.Message);
            }
        }
        /// <summary>
        /// Refuses when CODE is "1". Otherwise it writes the current form state as a full record
        /// with Status "0".
        /// </summary>
        private async void OnSaveCommand(object obj)
        {
            if ("1".Equals(Patient?.CODE))
            {
                base.ShowErrorMsg("已经刷卡转院，不可修改备案信息");
                return;
            }
            try
            {
                // Chooses insert or update. A missing Patient, or one with an empty Id, gets a
                // fresh GUID and is inserted; a record that already has an Id is updated under
                // that Id. For example, a caller-supplied patient with no Id leads to Insert with
                // a new GUID.
                string id = Guid.NewGuid().ToString();
                bool isNew = true;
                if (!string.IsNullOrEmpty(Patient?.Id))
                {
                    id = Patient.Id;
                    isNew = false;
                }
                // Every form field is written, including ones never edited. Unset fields go out as
                // null and the flag goes out as "1" or "0".
                var transfer = new ZyPatientZyba()
                {
                    Id = id,
                    HospCode = RenneZa.His.Common.His.his.HospitalCode,
                    RegisterId = ZhuYuanNo,
                    Status = "0",
                    ReflinMedinsNo = REFLIN_MEDINS_NO,
                    ReflinMedinsName = REFLIN_MEDINS_NAME,
                    MdtrtareaAdmdvs = MDTRTAREA_ADMDVS,
                    ReflType = REFL_TYPE,
                    ReflDate = REFL_DATE,
                    BegnDate = BEGNDATE,
                    EndDate = ENDDATE,
                    HospAgreReflFlag = IS_HOSP_AGRE_REFL_FLAG ? "1" : "0",
                    ReflRea = REFL_REA,
                    ReflOpnn = REFL_OPNN,
                    PsnNo = PSN_NO,
                    Insutype = INSUTYPE,
                    Tel = TEL,
                    Addr = ADDR,
                    InsuOptins = INSU_OPTINS,
                    DiagCode = DIAG_CODE,
                    DiagName = DIAG_NAME,
                    DiseCondDscr = DISE_COND_DSCR,
                    PatientName = PATIENT_NAME,
                    ReflUsedFlag = REFL_USED_FLAG
                };
                if (isNew)
                {
                    await ZyPatientZybaAutoApi.Insert(transfer);
                }
                else
                {
                    await ZyPatientZybaAutoApi.Update(transfer);
                }
                WdWinUtils.Alert("保存成功!", "转院备案");
                // The view passes the string "SaveAndUpload" as the command parameter to ask for
                // an upload. Upload runs after the record is stored and before the dialog closes.
                if ("SaveAndUpload".Equals(obj))
                {
                    OnUploadEvent?.Invoke(this);
                }
                // Reached only after both the store and the optional upload callback succeed. Any
                // exception skips the close and shows the error.
                CommandCancel.Execute(this);
            }
            catch (Exception e)
            {
                base.ShowErrorMsg("保存转院备案信息失败！" + e.Message);
            }
        }
        /// <summary>
        /// 补全接口所需的参数
        /// </summary>
        /// <param name="postData"></param>
        public void FillData(IDictionary<string, Object> postData)
        {
            // Uses the indexer, so existing keys are overwritten and missing ones are added. The
            // caller's dictionary is changed in place.
            postData["hospCode"] = RenneZa.His.Common.His.his.HospitalCode;

            postData["ZhuYuanNo"] = ZhuYuanNo;
            // Always sent as "0", whatever CODE the loaded record holds.
            postData["CODE"] = "0";
            postData["REFLIN_MEDINS_NO"] = REFLIN_MEDINS_NO;
            postData["REFLIN_MEDINS_NAME"] = REFLIN_MEDINS_NAME;
            postData["MDTRTAREA_ADMDVS"] = MDTRTAREA_ADMDVS;
            postData["REFL_TYPE"] = REFL_TYPE;
            // The dates are passed as nullable DateTime objects, not formatted strings, so any
            // formatting is up to the consumer of postData.
            postData["REFL_DATE"] = REFL_DATE;
            postData["BEGNDATE"] = BEGNDATE;
            postData["ENDDATE"] = ENDDATE;
            // Converted the same way as in OnSaveCommand, so the dictionary and the stored record
            // agree.
            postData["IS_HOSP_AGRE_REFL_FLAG"] = IS_HOSP_AGRE_REFL_FLAG ? "1" : "0";
            postData["REFL_REA"] = REFL_REA;
            postData["REFL_OPNN"] = REFL_OPNN;
            postData["PSN_NO"] = PSN_NO;
            postData["INSUTYPE"] = INSUTYPE;
            postData["TEL"] = TEL;
            postData["ADDR"] = ADDR;
            postData["INSU_OPTINS"] = INSU_OPTINS;
            postData["DIAG_CODE"] = DIAG_CODE;
            postData["DIAG_NAME"] = DIAG_NAME;
            postData["DISE_COND_DSCR"] = DISE_COND_DSCR;
            postData["PATIENT_NAME"] = PATIENT_NAME;
            postData["REFL_USED_FLAG"] = REFL_USED_FLAG;
        }
        /// <summary>
        /// Does no lookup itself. With no callback set, the command does nothing.
        /// </summary>
        private void OnSearchHospitalCommand(object obj)
        {
            OnQueryHospitalEvent?.Invoke(this);
        }

        /// <summary>
        /// Reads the current insurance card through the service for this plug's ID. Only the person
        /// number, insurance type, insuring area and name are overwritten; phone, address and
        /// diagnosis fields keep what was entered.
        /// </summary>
        private void OnReadCardCommand(object obj)
        {
            try
            {
                var person = YBService.New(RaldaVioYbPlug.ID).GetPatient();
                PSN_NO = person.Id;
                INSUTYPE = person.InsureType;
                INSU_OPTINS = person.CenterCode;
                PATIENT_NAME = person.Name;
            }
            catch (Exception e)
            {
                // A failed read leaves all four fields unchanged and only shows the message.
                base.ShowErrorMsg("读卡失败" + e.Message);
            }
        }

        public string PSN_NO
        {
            get { return this.GetString("PSN_NO"); }
            set { this.SetValue(value, "PSN_NO"); }
        }

        public string INSUTYPE
        {
            get { return this.GetString("INSUTYPE"); }
            set { this.SetValue(value, "INSUTYPE"); }
        }

        public string TEL
        {
            get { return this.GetString("TEL"); }
            set { this.SetValue(value, "TEL"); }
        }

        public string ADDR
        {
            get { return this.GetString("ADDR"); }
            set { this.SetValue(value, "ADDR"); }
        }

        public string INSU_OPTINS
        {
            get { return this.GetString("INSU_OPTINS"); }
            set { this.SetValue(value, "INSU_OPTINS"); }
        }

        public string DIAG_CODE
        {
            get { return this.GetString("DIAG_CODE"); }
            set { this.SetValue(value, "DIAG_CODE"); }
        }

        public string DIAG_NAME
        {
            get { return this.GetString("DIAG_NAME"); }
            set { this.SetValue(value, "DIAG_NAME"); }
        }

        public string DISE_COND_DSCR
        {
            get { return this.GetString("DISE_COND_DSCR"); }
            set { this.SetValue(value, "DISE_COND_DSCR"); }
        }

        public string PATIENT_NAME
        {
            get { return this.GetString("PATIENT_NAME"); }
            set { this.SetValue(value, "PATIENT_NAME"); }
        }

        public System.Windows.Input.ICommand ReadCardCommand
        {
            get { return (System.Windows.Input.ICommand)this.GetValue("ReadCardCommand"); }
            set { this.SetValue(value, "ReadCardCommand"); }
        }

        /// <summary>
        /// Filled in Init from the plug's field dictionary, giving the choices offered for
        /// INSUTYPE.
        /// </summary>
        public Dictionary<string, string> INSUTYPE_Map
        {
            get { return (Dictionary<string, string>)this.GetValue("INSUTYPE_Map"); }
            set { this.SetValue(value, "INSUTYPE_Map"); }
        }

        /// <summary>
        /// Filled in Init from YBInsuplcMap.InsuplcMap, giving the choices offered for INSU_OPTINS.
        /// </summary>
        public Dictionary<string, string> INSU_OPTINS_Map
        {
            get { return (Dictionary<string, string>)this.GetValue("INSU_OPTINS_Map"); }
            set { this.SetValue(value, "INSU_OPTINS_Map"); }
        }

        /// <summary>
        /// Kept as the raw string from the record and passed through unchanged to both the saved
        /// record and FillData.
        /// </summary>
        public string REFL_USED_FLAG
        {
            get { return this.GetString("REFL_USED_FLAG"); }
            set { this.SetValue(value, "REFL_USED_FLAG"); }
        }
    }
}
