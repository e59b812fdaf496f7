/*
 * Backs a modal form for a hospital transfer filing record ("转院备案登记表"). Init loads the dropdown
 * maps and takes its data from one of two places: the patient object it is given, for a new form,
 * or a record fetched by the admission number, for an existing one. ShowPatientInfo then copies
 * that data into the bindable properties, which are stored by name through GetValue/SetValue. Save
 * turns those properties into a ZyPatientZyba row, inserting or updating it, and Delete removes
 * the row by Patient.Id. Hospital lookup is handed to a host callback, and card reading goes to
 * the YBService plug.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using RenneZa.Api.V2.His.Api;
using RenneZa.Api.V2.His.Api.Auto;
using RenneZa.Common.Command;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.Models.Db;
using RenneZa.His.YiBao.Model;
using RenneZa.His.YiBao.Service;
using RenneZa.His.YiBao.Util;

namespace RenneZa.His.YiBao.Plug.GuiZhou.GzOrg.Fragments
{
    public partial class EditGzOrgZhuanYuanBeiAnFgmVM : ModalViewModel
    {
        /// <summary>
        /// Unlike most properties here, this one is held in a plain field rather than the
        /// GetValue/SetValue store. Init sets it, Save writes it as RegisterId, and FillData sends
        /// it as "ZhuYuanNo".
        /// </summary>
        public string ZhuYuanNo
        {
            get { return zhuYuanNo; }
            set { zhuYuanNo = value; }
        }

        /// <summary>
        /// OnSearchHospitalCommand invokes this with the view model itself, so the host can run the
        /// hospital lookup and write results back into it. If no handler is set, the search button
        /// does nothing.
        /// </summary>
        public Action<EditGzOrgZhuanYuanBeiAnFgmVM> OnQueryHospitalEvent
        {
            get { return onQueryHospitalEvent; }
            set { onQueryHospitalEvent = value; }
        }

        /// <summary>
        /// OnSaveCommand raises this only after a successful insert or update, and only when the
        /// command parameter is the string "upload".
        /// </summary>
        public Action<EditGzOrgZhuanYuanBeiAnFgmVM> OnUploadEvent
        {
            get { return onUploadEvent; }
            set { onUploadEvent = value; }
        }

        /// <summary>
        /// The constructor only wires the four commands. The maps, defaults and record data are all
        /// set later by Init, so the form is empty until Init runs.
        /// </summary>
        public EditGzOrgZhuanYuanBeiAnFgmVM()
        {
            Title = "转院备案登记表";
            SearchHospitalCommand = new ActionCommand(OnSearchHospitalCommand);
            SaveCommand = new ActionCommand(OnSaveCommand);
            DeleteCommand = new ActionCommand(OnDeleteCommand);
            ReadCardCommand = new ActionCommand(OnReadCardCommand);
        }

        public ICommand SearchHospitalCommand { get => (ICommand)GetValue("SearchHospitalCommand"); set => SetValue(value, "SearchHospitalCommand"); }

        public Dictionary<string, string> FIXMEDINS_TYPE_MAP { get => (Dictionary<string, string>)GetValue("FIXMEDINS_TYPE_MAP"); set => SetValue(value, "FIXMEDINS_TYPE_MAP"); }
        public string FIXMEDINS_TYPE { get => GetString("FIXMEDINS_TYPE"); set => SetValue(value, "FIXMEDINS_TYPE"); }
        public string FIXMEDINS_NAME { get => GetString("FIXMEDINS_NAME"); set => SetValue(value, "FIXMEDINS_NAME"); }
        public string FIXMEDINS_CODE { get => GetString("FIXMEDINS_CODE"); set => SetValue(value, "FIXMEDINS_CODE"); }
        public JArray MEDINSINFO { get => (JArray)GetValue("MEDINSINFO"); set => SetValue(value, "MEDINSINFO"); }
        /// <summary>
        /// Choosing a row copies its MEDINS_CODE and MEDINS_NAME into the referral-in hospital
        /// fields. Setting null stores null but leaves those two fields as they were.
        /// </summary>
        public JObject SelectedMEDINSINFO
        {
            get => (JObject)GetValue("SelectedMEDINSINFO");
            set
            {
                SetValue(value, "SelectedMEDINSINFO");
                if (value != null)
                {
                    REFLIN_MEDINS_NO = value.Value<string>("MEDINS_CODE");
                    REFLIN_MEDINS_NAME = value.Value<string>("MEDINS_NAME");
                }
            }
        }
        public string REFLIN_MEDINS_NO { get => GetString("REFLIN_MEDINS_NO"); set => SetValue(value, "REFLIN_MEDINS_NO"); }
        public string REFLIN_MEDINS_NAME { get => GetString("REFLIN_MEDINS_NAME"); set => SetValue(value, "REFLIN_MEDINS_NAME"); }
        public string MDTRTAREA_ADMDVS { get => GetString("MDTRTAREA_ADMDVS"); set => SetValue(value, "MDTRTAREA_ADMDVS"); }

        public Dictionary<string, string> REFL_TYPE_MAP { get => (Dictionary<string, string>)GetValue("REFL_TYPE_MAP"); set => SetValue(value, "REFL_TYPE_MAP"); }
        public string REFL_TYPE { get => GetString("REFL_TYPE"); set => SetValue(value, "REFL_TYPE"); }
        public bool IS_HOSP_AGRE_REFL_FLAG { get => GetBool("IS_HOSP_AGRE_REFL_FLAG"); set => SetValue(value, "IS_HOSP_AGRE_REFL_FLAG"); }
        public DateTime? REFL_DATE { get => (DateTime?)GetValue("REFL_DATE"); set => SetValue(value, "REFL_DATE"); }
        public DateTime? BEGNDATE { get => (DateTime?)GetValue("BEGNDATE"); set => SetValue(value, "BEGNDATE"); }
        public DateTime? ENDDATE { get => (DateTime?)GetValue("ENDDATE"); set => SetValue(value, "ENDDATE"); }
        public string REFL_REA { get => GetString("REFL_REA"); set => SetValue(value, "REFL_REA"); }
        public string REFL_OPNN { get => GetString("REFL_OPNN"); set => SetValue(value, "REFL_OPNN"); }

        public bool IsEdit { get => GetBool("IsEdit"); set => SetValue(value, "IsEdit"); }

        public ICommand DeleteCommand { get => (ICommand)GetValue("DeleteCommand"); set => SetValue(value, "DeleteCommand"); }
        public ICommand SaveCommand { get => (ICommand)GetValue("SaveCommand"); set => SetValue(value, "SaveCommand"); }

        public dynamic Patient { get => GetValue("Patient"); set => SetValue(value, "Patient"); }

        #region 人员信息
        public string PSN_NO { get => GetString("PSN_NO"); set => SetValue(value, "PSN_NO"); }
        public string INSUTYPE { get => GetString("INSUTYPE"); set => SetValue(value, "INSUTYPE"); }
        public string TEL { get => GetString("TEL"); set => SetValue(value, "TEL"); }
        public string ADDR { get => GetString("ADDR"); set => SetValue(value, "ADDR"); }
        public string INSU_OPTINS { get => GetString("INSU_OPTINS"); set => SetValue(value, "INSU_OPTINS"); }
        public string DIAG_CODE { get => GetString("DIAG_CODE"); set => SetValue(value, "DIAG_CODE"); }
        public string DIAG_NAME { get => GetString("DIAG_NAME"); set => SetValue(value, "DIAG_NAME"); }
        public string DISE_COND_DSCR { get => GetString("DISE_COND_DSCR"); set => SetValue(value, "DISE_COND_DSCR"); }
        public string PATIENT_NAME { get => GetString("PATIENT_NAME"); set => SetValue(value, "PATIENT_NAME"); }
        #endregion
        public ICommand ReadCardCommand { get => (ICommand)GetValue("ReadCardCommand"); set => SetValue(value, "ReadCardCommand"); }

        public Dictionary<string, string> INSUTYPE_Map { get => (Dictionary<string, string>)GetValue("INSUTYPE_Map"); set => SetValue(value, "INSUTYPE_Map"); }
        public Dictionary<string, string> INSU_OPTINS_Map { get => (Dictionary<string, string>)GetValue("INSU_OPTINS_Map"); set => SetValue(value, "INSU_OPTINS_Map"); }
        public string REFL_USED_FLAG { get => GetString("REFL_USED_FLAG"); set => SetValue(value, "REFL_USED_FLAG"); }

        private string zhuYuanNo;
        private Action<EditGzOrgZhuanYuanBeiAnFgmVM> onQueryHospitalEvent;
        private Action<EditGzOrgZhuanYuanBeiAnFgmVM> onUploadEvent;

        /// <summary>
        /// This is async void, so callers cannot await it. Every failure, including a missing
        /// patient or a failed fetch, ends in the catch and is shown as a message. An empty
        /// zhuYuanNo means a new form built from the passed patient, which must be non-null because
        /// its ZhuYuanNo is read through dynamic. A non-empty zhuYuanNo loads the saved record from
        /// the server instead.
        /// </summary>
        public async void Init(string zhuYuanNo, dynamic patient)
        {
            try
            {
                this.ZhuYuanNo = zhuYuanNo;

                FIXMEDINS_TYPE_MAP = GzOrgYbPlug.GetMapByField("FIXMEDINS_TYPE");
                // This default and the REFL_TYPE default of "1" only last while Patient is null.
                // ShowPatientInfo overwrites REFL_TYPE with the patient's value, even when that
                // value is null.
                FIXMEDINS_TYPE = "1";

                // The keys are the codes that get stored and sent, and the values are display
                // labels. Some labels end in a trailing space.
                REFL_TYPE_MAP = new Dictionary<string, string>{
                    { "1",   "门特转诊(医共体内) " },
                    { "2",   "普通转诊 " },
                    { "21",  "普通转诊（医共体内） " },
                    { "3",   "急诊转院 " },
                    { "31",  "急诊转院（医共体内）" },
                    { "4",   "未办理转诊手续" },
                    { "41",  "内部转院（自费转诊，医共体）" },
                    { "A",   "急诊未转院"},
                };

                REFL_TYPE = "1";

                INSUTYPE_Map = GzOrgYbPlug.GetMapByField("INSUTYPE");
                INSU_OPTINS_Map = YBInsuplcMap.InsuplcMap;

                if (string.IsNullOrEmpty(ZhuYuanNo))
                {
                    Patient = patient;
                    // On a new form the admission number comes from the patient object, so later
                    // saves use patient.ZhuYuanNo as RegisterId.
                    ZhuYuanNo = patient.ZhuYuanNo;
                }
                else
                {
                    // 编辑状态
                    var patient02 = (dynamic)await ZyRegisterInfoApi.FindDrZhuanYuanBeiAn(RenneZa.His.Common.His.his.HospitalCode, zhuYuanNo);
                    Patient = patient02;
                }

                // A record counts as editable only when one exists and its FormStatus is not "1".
                // A null Patient leaves IsEdit false and skips every field assignment in
                // ShowPatientInfo.
                IsEdit = Patient != null && !"1".Equals(Patient.FormStatus);

                ShowPatientInfo(Patient);
            }
            catch (Exception e)
            {
                ShowErrorMsg("加载转院备案登记时出错：" + e.Message);
            }
        }

        private void ShowPatientInfo(dynamic patient)
        {
            if (patient == null)
            {
                return;
            }

            // Fields are read from the dynamic patient by their upper-case names, so a patient
            // lacking any of these members throws here. That exception reaches Init's catch.
            REFLIN_MEDINS_NO = patient.REFLIN_MEDINS_NO;
            REFLIN_MEDINS_NAME = patient.REFLIN_MEDINS_NAME;
            MDTRTAREA_ADMDVS = patient.MDTRTAREA_ADMDVS;
            REFL_TYPE = patient.REFL_TYPE;
            // Dates arrive as strings. Null or empty gives null, and anything else goes through
            // DateTime.Parse under the current culture, where a malformed value throws into Init's
            // catch.
            REFL_DATE = !string.IsNullOrEmpty(patient.REFL_DATE) ? DateTime.Parse(patient.REFL_DATE) : null;
            BEGNDATE = !string.IsNullOrEmpty(patient.BEGNDATE) ? DateTime.Parse(patient.BEGNDATE) : null;
            ENDDATE = !string.IsNullOrEmpty(patient.ENDDATE) ? DateTime.Parse(patient.ENDDATE) : null;
            // Only the exact string "1" maps to true, and null or any other value maps to false.
            // Save and FillData turn the bool back into "1" or "0".
            IS_HOSP_AGRE_REFL_FLAG = "1".Equals(patient.IS_HOSP_AGRE_REFL_FLAG);
            REFL_REA = patient.REFL_REA;
            REFL_OPNN = patient.REFL_OPNN;
            PSN_NO = patient.PSN_NO;
            INSUTYPE = patient.INSUTYPE;
            TEL = patient.TEL;
            ADDR = patient.ADDR;
            INSU_OPTINS = patient.INSU_OPTINS;
            DIAG_CODE = patient.DIAG_CODE;
            DIAG_NAME = patient.DIAG_NAME;
            DISE_COND_DSCR = patient.DISE_COND_DSCR;
            PATIENT_NAME = patient.PATIENT_NAME;
            REFL_USED_FLAG = patient.REFL_USED_FLAG;
        }

        /// <summary>
        /// The checks run in a fixed order, and only then comes the confirmation, so nothing is
        /// asked when there is nothing to delete.
        /// </summary>
        private async void OnDeleteCommand(object obj)
        {
            if (Patient == null)
            {
                ShowErrorMsg("转院备案登记不存在，无需删除");
                return;
            }

            if ("1".Equals(Patient?.FormStatus))
            {
                ShowErrorMsg("该转院备案登记未上传，无需删除");
                return;
            }

            if (WdWinUtils.AskYesNo("您确定要删除该转院备案登记吗？不可恢复！") != MessageBoxResult.Yes)
            {
                return;
            }

            try
            {
                // The row is deleted by Patient.Id through ZyPatientZybaApi, while Save writes
                // through ZyPatientZybaAutoApi. On success the dialog closes via CommandCancel.
                await ZyPatientZybaApi.Delete(Patient.Id);

                WdWinUtils.Alert("操作成功");
                CommandCancel.Execute(this);
            }
            catch (Exception e)
            {
                ShowErrorMsg("删除转院备案登记时出错：" + e.Message);
            }
        }

        private async void OnSaveCommand(object obj)
        {
            // Patient?.FormStatus is null when Patient is null, so a form with no loaded record
            // passes this check and is saved as a new row.
            if ("1".Equals(Patient?.FormStatus))
            {
                ShowErrorMsg("该转院备案登记已上传，不能再次保存");
                return;
            }

            try
            {
                // A fresh GUID is generated on every save and replaced when Patient already
                // carries an Id. For example, a patient object whose Id is empty gives insert=true
                // with the new GUID, while a fetched record with Id "X" updates row "X".
                string id = Guid.NewGuid().ToString();
                bool insert = true;
                if (!string.IsNullOrEmpty(Patient?.Id))
                {
                    id = Patient.Id;
                    insert = false;
                }
                // Every row is written with Status "0" no matter its previous value. The fields
                // are a one-to-one copy of the form properties, with the agree flag turned into
                // "1" or "0".
                var newPatientData = new ZyPatientZyba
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
                    ReflUsedFlag = REFL_USED_FLAG,
                };

                if (insert)
                {
                    await ZyPatientZybaAutoApi.Insert(newPatientData);
                }
                else
                {
                    await ZyPatientZybaAutoApi.Update(newPatientData);
                }

                // The alert is shown before the upload callback and the close, so the user has to
                // dismiss it first.
                WdWinUtils.Alert("保存成功！本地保存成功，可以在表单列表界面选择后上传省医保平台。");

                // The upload handler runs before CommandCancel, so it sees this view model still
                // fully populated.
                if ("upload".Equals(obj))
                {
                    OnUploadEvent?.Invoke(this);
                }

                CommandCancel.Execute(this);
            }
            catch (Exception e)
            {
                ShowErrorMsg("保存转院备案登记时出错：" + e.Message);
            }
        }

        /// <summary>
        /// This writes the current form into a caller's dictionary under upper-case keys matching
        /// the property names, plus hospitalCode, ZhuYuanNo and FormStatus "0". Existing keys are
        /// overwritten. Dates go in as DateTime? values, not strings, and the agree flag as "1" or
        /// "0".
        /// </summary>
        public void FillData(IDictionary<string, object> postData)
        {
            postData["hospitalCode"] = RenneZa.His.Common.His.his.HospitalCode;
            postData["ZhuYuanNo"] = ZhuYuanNo;
            postData["FormStatus"] = "0";

            postData["REFLIN_MEDINS_NO"] = REFLIN_MEDINS_NO;
            postData["REFLIN_MEDINS_NAME"] = REFLIN_MEDINS_NAME;
            postData["MDTRTAREA_ADMDVS"] = MDTRTAREA_ADMDVS;
            postData["REFL_TYPE"] = REFL_TYPE;
            postData["REFL_DATE"] = REFL_DATE;
            postData["BEGNDATE"] = BEGNDATE;
            postData["ENDDATE"] = ENDDATE;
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
        /// The search is left entirely to the host. Nothing happens unless OnQueryHospitalEvent is
        /// assigned.
        /// </summary>
        private void OnSearchHospitalCommand(object obj)
        {
            OnQueryHospitalEvent?.Invoke(this);
        }

        private void OnReadCardCommand(object obj)
        {
            try
            {
                // The card is read through the YB service registered under GzOrgYbPlug.ID, with
                // both arguments null. The call returns synchronously on the UI thread.
                YBPatient result = YBService.New(GzOrgYbPlug.ID, true).GetPatient(null, null);
                // Only the person number, insurance type, insuring area and name are filled from
                // the card. Phone, address, diagnosis and the referral fields keep their current
                // values.
                PSN_NO = result.Id;
                INSUTYPE = result.InsureType;
                INSU_OPTINS = result.CenterCode;
                PATIENT_NAME = result.Name;
            }
            catch (Exception e)
            {
                // A card-read failure shows a message and leaves all fields unchanged, because the
                // assignments above stop at the point of failure.
                ShowErrorMsg("读卡出错：" + e.Message);
            }
        }
    }
}
