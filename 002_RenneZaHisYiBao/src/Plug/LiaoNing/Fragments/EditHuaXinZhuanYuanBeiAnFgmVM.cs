/*
 * Backs a modal form that creates, edits or deletes one filing record for an inpatient under the
 * LiaoNing HuaXin insurance plug. Init fills the choice dictionaries and gets a record, either the
 * patient object passed in or a saved record fetched by admission number. ShowPatientInfo then
 * copies that record into the bindable properties the form edits. Save turns those properties into
 * a ZyPatientZyba and inserts or updates it, and delete removes it by Id; both close the modal
 * when they succeed. Hospital search and the upload step are handed to callbacks set by the host,
 * and FillData writes the same fields into a caller's dictionary. A record whose refl_type is "1"
 * cannot be saved or deleted.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using Newtonsoft.Json.Linq;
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

namespace RenneZa.His.YiBao.Plug.LiaoNing.Fragments
{
    /// <summary>
    /// EditHuaXinZhuanYuanBeiAnPage.xaml 的视图模型
    /// </summary>
    public class EditHuaXinZhuanYuanBeiAnFgmVM : ModalViewModel
    {
        /// <summary>
        /// 构建视图模型的新实例
        /// </summary>
        public EditHuaXinZhuanYuanBeiAnFgmVM()
        {
            Title = "华兴专院备案维护";
            // Every command gets the same second argument, so all four buttons behave alike apart
            // from the handler.
            SearchHospitalCommand = new ActionCommand(OnSearchHospitalCommand, 500);
            SaveCommand = new ActionCommand(OnSaveCommand, 500);
            DeleteCommand = new ActionCommand(OnDeleteCommand, 500);
            ReadCardCommand = new ActionCommand(OnReadCardCommand, 500);
        }

        /// <summary>
        /// 查询医院命令
        /// </summary>
        public ICommand SearchHospitalCommand { get => (ICommand)GetValue(); set => SetValue(value); }

        /// <summary>
        /// 参保地定点机构类型
        /// </summary>
        public Dictionary<string, string> FIXMEDINS_TYPE_MAP { get => (Dictionary<string, string>)GetValue(); set => SetValue(value); }
        /// <summary>
        /// 定点机构类型
        /// </summary>
        public string FIXMEDINS_TYPE { get => GetString(); set => SetValue(value); }
        /// <summary>
        /// 被转诊医院名称
        /// </summary>
        public string FIXMEDINS_NAME { get => GetString(); set => SetValue(value); }
        /// <summary>
        /// 被转诊医院代码
        /// </summary>
        public string FIXMEDINS_CODE { get => GetString(); set => SetValue(value); }
        /// <summary>
        /// 医院列表
        /// </summary>
        public JArray MEDINSINFO { get => (JArray)GetValue(); set => SetValue(value); }
        /// <summary>
        /// 选中的医院
        /// </summary>
        public JObject SelectedMEDINSINFO
        {
            get => (JObject)GetValue();
            set
            {
                // The value is stored before the hospital fields are copied, so the binding sees
                // the new selection first.
                SetValue(value);
                // Picking a hospital overwrites the target institution code and name. Clearing the
                // selection to null keeps whatever values were already there.
                if (value != null)
                {
                    REFLIN_MEDINS_NO = value.Value<string>("fixmedinsCode");
                    REFLIN_MEDINS_NAME = value.Value<string>("fixmedinsName");
                }
            }
        }

        /// <summary>
        /// 定点医药机构住院号
        /// </summary>
        public string ZhuYuanNo { get; set; }
        /// <summary>
        /// 定点医药机构编号
        /// </summary>
        public string REFLIN_MEDINS_NO { get => GetString(); set => SetValue(value); }
        /// <summary>
        /// 定点医药机构名称
        /// </summary>
        public string REFLIN_MEDINS_NAME { get => GetString(); set => SetValue(value); }
        /// <summary>
        /// 就医地区划分代码
        /// </summary>
        public string MDTRTAREA_ADMDVS { get => GetString(); set => SetValue(value); }
        /// <summary>
        /// 备案类型取值字典
        /// </summary>
        public Dictionary<string, string> REFL_TYPE_MAP { get => (Dictionary<string, string>)GetValue(); set => SetValue(value); }
        /// <summary>
        /// 备案类型
        /// </summary>
        public string REFL_TYPE { get => GetString(); set => SetValue(value); }
        /// <summary>
        /// 是否医院协议备案标志
        /// </summary>
        public bool IS_HOSP_AGRE_REFL_FLAG { get => GetBool(); set => SetValue(value); }
        /// <summary>
        /// 备案日期
        /// </summary>
        public DateTime? REFL_DATE { get => (DateTime?)GetValue(); set => SetValue(value); }
        /// <summary>
        /// 备案开始日期
        /// </summary>
        public DateTime? BEGNDATE { get => (DateTime?)GetValue(); set => SetValue(value); }
        /// <summary>
        /// 备案结束日期
        /// </summary>
        public DateTime? ENDDATE { get => (DateTime?)GetValue(); set => SetValue(value); }
        /// <summary>
        /// 备案原因
        /// </summary>
        public string REFL_REA { get => GetString(); set => SetValue(value); }
        /// <summary>
        /// 备案意见
        /// </summary>
        public string REFL_OPNN { get => GetString(); set => SetValue(value); }

        /// <summary>
        /// 是否编辑
        /// </summary>
        public bool IsEdit { get => GetBool(); set => SetValue(value); }

        /// <summary>
        /// 删除备案命令
        /// </summary>
        public ICommand DeleteCommand { get => (ICommand)GetValue(); set => SetValue(value); }

        /// <summary>
        /// 保存备案命令
        /// </summary>
        public ICommand SaveCommand { get => (ICommand)GetValue(); set => SetValue(value); }

        /// <summary>
        /// 患者
        /// </summary>
        public dynamic Patient { get => GetValue(); set => SetValue(value, nameof(Patient)); }

        /// <summary>
        /// 查询医院时引发的操作
        /// </summary>
        public Action<EditHuaXinZhuanYuanBeiAnFgmVM> OnQueryHospitalEvent { get; set; }
        /// <summary>
        /// 上传成功时引发的操作
        /// </summary>
        public Action<EditHuaXinZhuanYuanBeiAnFgmVM> OnUploadEvent { get; set; }

        /// <summary>
        /// 人员编号
        /// </summary>
        public string PSN_NO { get => GetString(); set => SetValue(value); }
        /// <summary>
        /// 险种
        /// </summary>
        public string INSUTYPE { get => GetString(); set => SetValue(value); }
        /// <summary>
        /// 联系电话
        /// </summary>
        public string TEL { get => GetString(); set => SetValue(value); }
        /// <summary>
        /// 联系地址
        /// </summary>
        public string ADDR { get => GetString(); set => SetValue(value); }
        /// <summary>
        /// 参保地统筹区
        /// </summary>
        public string INSU_OPTINS { get => GetString(); set => SetValue(value); }
        /// <summary>
        /// 疾病诊断代码
        /// </summary>
        public string DIAG_CODE { get => GetString(); set => SetValue(value); }
        /// <summary>
        /// 疾病诊断名称
        /// </summary>
        public string DIAG_NAME { get => GetString(); set => SetValue(value); }
        /// <summary>
        /// 病情描述
        /// </summary>
        public string DISE_COND_DSCR { get => GetString(); set => SetValue(value); }
        /// <summary>
        /// 姓名
        /// </summary>
        public string PATIENT_NAME { get => GetString(); set => SetValue(value); }
        /// <summary>
        /// 读卡命令
        /// </summary>
        public ICommand ReadCardCommand { get => (ICommand)GetValue(); set => SetValue(value); }
        /// <summary>
        /// 险种取值字典
        /// </summary>
        public Dictionary<string, string> INSUTYPE_Map { get => (Dictionary<string, string>)GetValue(); set => SetValue(value); }
        /// <summary>
        /// 参保地统筹区取值字典
        /// </summary>
        public Dictionary<string, string> INSU_OPTINS_Map { get => (Dictionary<string, string>)GetValue(); set => SetValue(value); }
        /// <summary>
        /// 备案使用标志
        /// </summary>
        public string REFL_USED_FLAG { get => GetString(); set => SetValue(value); }
        /// <summary>
        /// 初始化
        /// </summary>
        public async void Init(string zhuYuanNo, dynamic patient)
        {
            // Init is async void, so callers cannot await it and the properties fill in later. Any
            // failure, including the remote lookup, is caught here and shown rather than thrown to
            // the caller.
            try
            {
                ZhuYuanNo = zhuYuanNo;
                FIXMEDINS_TYPE_MAP = HuaXinYbPlug.GetMapByField(HuaXinYbPlug.CONST_CODE_TYPE_LIAONINGHUAXINFIXMEDINS_TYPE);
                // The default type is "1"; the shown code does not check that this key exists in
                // the loaded map.
                FIXMEDINS_TYPE = "1";

                // A fixed code-to-label map of filing types. Codes skip values, for example 4 then
                // 14, so the keys are not a contiguous range.
                REFL_TYPE_MAP = new Dictionary<string, string>()
                {
                    {"1", "双向转诊（上转）"},
                    {"2", "双向转诊（下转）"},
                    {"4", "享受待遇赴外地"},
                    {"14","跨统筹区开立门诊慢特病治疗病案"},
                    {"15","定点医疗机构选定（辽阳市金额人民币参照）"},
                    {"16","自主从事公共交通行业，且在外地参加城镇职工基本医疗保险人员申请"},
                    {"17","转外地就医参保人员申请异地安置"},
                    {"99","其他备案"},
                };
                // This is only the default for a new filing; ShowPatientInfo overwrites it when a
                // record is loaded.
                REFL_TYPE = "1"; //双向转诊（上转）

                INSUTYPE_Map = HuaXinYbPlug.GetMapByField(HuaXinYbPlug.CONST_CODE_TYPE_HUAXININSUTYPE);
                INSU_OPTINS_Map = YBInsuplcMap.InsuplcMap;

                // With no admission number, the caller's patient becomes Patient. Its
                // med_treat_mdtrt_id becomes ZhuYuanNo, which Save later writes as RegisterId and
                // FillData as med_treat_mdtrt_id.
                if (string.IsNullOrEmpty(ZhuYuanNo))
                {
                    Patient = patient;
                    ZhuYuanNo = patient.med_treat_mdtrt_id;
                }
                else
                {
                    // With an admission number, the record is fetched for the current hospital
                    // code and that number, and the patient argument is ignored. The result may be
                    // null if nothing is found.
                    Patient = await ZyRegisterInfoApi.FindDrZhuanYuanBeiAn(RenneZa.His.Common.His.his.HospitalCode, zhuYuanNo);
                }

                // 判断时候时修改
                IsEdit = Patient != null && !"1".Equals(Patient.refl_type);

                // Runs on whichever object was chosen above. The IsEdit flag on the previous line
                // is false both for a null Patient and for refl_type "1".
                ShowPatientInfo(Patient);
            }
            catch (Exception e)
            {
                ShowErrorMsg("加载备案出错：" + e.Message, IconType.Error);
            }
        }

        /// <summary>
        /// 显示备案信息
        /// </summary>
        private void ShowPatientInfo(dynamic patient)
        {
            // A null record means a new filing, so every property keeps its default or blank
            // value.
            if (patient == null) return;

            // These reads use upper-case member names, while Init and the guards read lower-case
            // refl_type and med_treat_mdtrt_id; they are separate members of the dynamic object.
            REFLIN_MEDINS_NO = patient.REFLIN_MEDINS_NO;
            REFLIN_MEDINS_NAME = patient.REFLIN_MEDINS_NAME;
            MDTRTAREA_ADMDVS = patient.MDTRTAREA_ADMDVS;
            REFL_TYPE = patient.REFL_TYPE;
            // The dynamic value is converted to DateTime? when assigned. The source members for
            // the start and end dates are BEGN_DATE and END_DATE, not BEGNDATE and ENDDATE.
            REFL_DATE = patient.REFL_DATE;
            BEGNDATE = patient.BEGN_DATE;
            ENDDATE = patient.END_DATE;
            // Only the string "1" turns the flag on; null or any other value gives false. Save and
            // FillData write it back as "1" or "0".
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

            // REFL_USED_FLAG is copied as-is and written back unchanged by Save and FillData;
            // nothing on this form edits it.
            REFL_USED_FLAG = patient.REFL_USED_FLAG;
        }


        /// <summary>
        /// 删除备案
        /// </summary>
        private async void OnDeleteCommand(object obj)
        {
            // Deleting needs a loaded record, because the delete call below uses its Id.
            if (Patient == null)
            {
                ShowErrorMsg("修改操作异常6522", IconType.Error);
                return;
            }

            // A record whose refl_type is "1" is treated as not editable, so deletion stops here.
            if ("1".Equals(Patient?.refl_type))
            {
                ShowErrorMsg("当前备案不允许删除", IconType.Error);
                return;
            }

            // Any answer other than Yes, including closing the dialog, cancels without calling the
            // server.
            if (WdWinUtils.AskYesNo("确定要删除本备案？") != MessageBoxResult.Yes) return;

            try
            {
                await ZyPatientZybaApi.Delete(Patient.Id);

                WdWinUtils.Alert("删除成功!");

                // The modal closes only after the success alert. On an error the catch shows the
                // message and the form stays open.
                CommandCancel.Execute(this);
            }
            catch (Exception e)
            {
                ShowErrorMsg("删除出错：" + e.Message, IconType.Error);
            }
        }

        /// <summary>
        /// 保存备案
        /// </summary>
        private async void OnSaveCommand(object obj)
        {
            // Same refl_type "1" guard as delete. A null Patient passes it and is saved as a new
            // record.
            if ("1".Equals(Patient?.refl_type))
            {
                ShowErrorMsg("修改操作异常3168", IconType.Error);
                return;
            }

            try
            {
                // Choosing the key. A Patient with Id "abc" keeps "abc" and goes to Update. A null
                // Patient, or one with an empty Id, gets a fresh GUID and goes to Insert.
                string Id = Guid.NewGuid().ToString();
                var isNew = true;
                if (!string.IsNullOrEmpty(Patient?.Id))
                {
                    Id = Patient.Id;
                    isNew = false;
                }

                // Status is always "0" and the bool flag is stored as "1" or "0". Every other
                // field comes straight from the form properties, so blank fields are saved as null
                // or empty.
                var info = new ZyPatientZyba
                {
                    Id = Id,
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

                // Which API call runs depends only on whether an existing Id was found above.
                if(isNew)
                    await ZyPatientZybaAutoApi.Insert(info);
                else
                    await ZyPatientZybaAutoApi.Update(info);


                // Shown only after the insert or update has completed without throwing.
                WdWinUtils.Alert("提交成功！转为院备案没有撤销或者更正操作，请将提交合格后回笔医院进行纸版备案审核！");

                // The upload callback runs only when the command parameter is the string
                // "UpdateZhuanYuanBeiAn". It runs after a successful save and before the modal
                // closes, so the host still sees the filled properties.
                if (Equals("UpdateZhuanYuanBeiAn", obj))
                    OnUploadEvent?.Invoke(this);

                // Closes the modal through the base class cancel command, which is also used after
                // a delete.
                CommandCancel.Execute(this);
            }
            catch (Exception e)
            {
                // A failed save leaves the modal open with the entered values intact, so the user
                // can retry.
                ShowErrorMsg("保存出错：" + e.Message, IconType.Error);
            }
        }



        /// <summary>
        /// 填充提交数据
        /// </summary>
        public void FillData(IDictionary<string, object> postData)
        {
            // The first three keys are fixed snake_case names. The rest use nameof, so each key is
            // the property name itself, for example "REFLIN_MEDINS_NO". Existing keys in postData
            // are overwritten.
            postData["fixmedins_code"] = RenneZa.His.Common.His.his.HospitalCode;
            postData["med_treat_mdtrt_id"] = ZhuYuanNo;
            // Always "0" here, whatever was loaded, so data filled this way never has the "1"
            // value that the save and delete guards block.
            postData["refl_type"] = "0";
            postData[nameof(REFLIN_MEDINS_NO)] = REFLIN_MEDINS_NO;
            postData[nameof(REFLIN_MEDINS_NAME)] = REFLIN_MEDINS_NAME;
            postData[nameof(MDTRTAREA_ADMDVS)] = MDTRTAREA_ADMDVS;
            postData[nameof(REFL_TYPE)] = REFL_TYPE;
            // The dates are stored as DateTime? objects, not strings, and may be null.
            postData[nameof(REFL_DATE)] = REFL_DATE;
            postData[nameof(BEGNDATE)] = BEGNDATE;
            postData[nameof(ENDDATE)] = ENDDATE;
            // Written as "1" or "0", the same form that ShowPatientInfo reads back.
            postData[nameof(IS_HOSP_AGRE_REFL_FLAG)] = IS_HOSP_AGRE_REFL_FLAG ? "1" : "0";
            postData[nameof(REFL_REA)] = REFL_REA;
            postData[nameof(REFL_OPNN)] = REFL_OPNN;
            postData[nameof(PSN_NO)] = PSN_NO;
            postData[nameof(INSUTYPE)] = INSUTYPE;
            postData[nameof(TEL)] = TEL;
            postData[nameof(ADDR)] = ADDR;
            postData[nameof(INSU_OPTINS)] = INSU_OPTINS;
            postData[nameof(DIAG_CODE)] = DIAG_CODE;
            postData[nameof(DIAG_NAME)] = DIAG_NAME;
            postData[nameof(DISE_COND_DSCR)] = DISE_COND_DSCR;
            postData[nameof(PATIENT_NAME)] = PATIENT_NAME;
            postData[nameof(REFL_USED_FLAG)] = REFL_USED_FLAG;
        }

        /// <summary>
        /// 搜索医院
        /// </summary>
        /// <param name="obj"></param>
        private void OnSearchHospitalCommand(object obj)
        {
            // Hospital lookup is left entirely to the host; nothing in this class assigns
            // MEDINSINFO. With no handler set, the command does nothing.
            OnQueryHospitalEvent?.Invoke(this);
        }

        /// <summary>
        /// 读卡
        /// </summary>
        /// <param name="obj"></param>
        private void OnReadCardCommand(object obj)
        {
            try
            {
                // Reads the card through the HuaXin plug service. Only person number, insurance
                // type, insured area and name are replaced; the diagnosis, contact and filing
                // fields keep their current values.
                var p = YBService.New(HuaXinYbPlug.ID, true).GetPatient();
                PSN_NO = p.Id;
                INSUTYPE = p.InsureType;
                INSU_OPTINS = p.CenterCode;
                PATIENT_NAME = p.Name;
            }
            catch (Exception ex)
            {
                // A failed read leaves every field unchanged and only shows the error.
                ShowErrorMsg("读卡出错," + ex.Message, IconType.Error);
            }
        }
    }
}
