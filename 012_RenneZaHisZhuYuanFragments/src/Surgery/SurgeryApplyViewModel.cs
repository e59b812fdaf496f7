/*
 * A modal view model that creates or edits a surgery application for an inpatient. InitData is the
 * entry point: it stores the patient and the application record, substituting a new one when none
 * is given, then builds a query string and starts loading the lookup dictionaries. It wires the
 * submit and cancel commands only when IsApply is true. Submitting validates three fields, stamps
 * the registration and department, calls ZySurgeryApi.Apply, reports the outcome, notifies
 * ActionSubmited and closes Fragment. Property state is kept through the base class's
 * GetValue/SetValue, keyed by property name.
 */
using System;
using System.Linq;
using RenneZa.His.Models.Db;
using RenneZa.His.Models.View;
using RenneZa.Common.Command;
using RenneZa.Api.V2.His.Api;
using System.Collections.Generic;
using RenneZa.Common.Fragments;
using RenneZa.His.Common.HisCache;

namespace RenneZa.His.ZhuYuan.Fragments.Surgery {
    public class SurgeryApplyViewModel : ModalViewModel {

        /// <summary>
        /// Defaults to false and is read only once, inside InitData, so it must be set to true
        /// before InitData runs or the submit and cancel commands are never created.
        /// </summary>
        public bool IsApply {
            get {
                return GetBool(false, nameof(IsApply));
            }
            set {
                SetValue(value, nameof(IsApply));
            }
        }

        /// <summary>
        /// The record bound to the form. OnSubmitCommand reads it directly, so InitData must have
        /// run first; InitData puts a fresh record here when the caller passes null.
        /// </summary>
        public ZySurgeryApply SurgeryApply {
            get {
                return (ZySurgeryApply)GetValue(nameof(SurgeryApply));
            }
            set {
                SetValue(value, nameof(SurgeryApply));
            }
        }

        public ZhuYuanRegisterInfo PatientInfo {
            get {
                return (ZhuYuanRegisterInfo)GetValue(nameof(PatientInfo));
            }
            set {
                SetValue(value, nameof(PatientInfo));
            }
        }

        /// <summary>
        /// Filled in InitData from the current WsjCode and HospitalCode with appStatus=0, and not
        /// read anywhere else in this class.
        /// </summary>
        public string SurgeryParamsStr {
            get {
                return GetString(nameof(SurgeryParamsStr));
            }
            set {
                SetValue(value, nameof(SurgeryParamsStr));
            }
        }

        /// <summary>
        /// Each of these lookup maps goes from a code to a display name, with both boxed as object.
        /// InitDictionary fills them after the cache is ready, so they can still be unset right
        /// after InitData returns.
        /// </summary>
        public Dictionary<object, object> SurgeryDeptList {
            get {
                return (Dictionary<object, object>)GetValue(nameof(SurgeryDeptList));
            }
            set {
                SetValue(value, nameof(SurgeryDeptList));
            }
        }

        public Dictionary<object, object> SurgeryLevelList {
            get {
                return (Dictionary<object, object>)GetValue(nameof(SurgeryLevelList));
            }
            set {
                SetValue(value, nameof(SurgeryLevelList));
            }
        }

        public Dictionary<object, object> SurgeryTypeList {
            get {
                return (Dictionary<object, object>)GetValue(nameof(SurgeryTypeList));
            }
            set {
                SetValue(value, nameof(SurgeryTypeList));
            }
        }

        public Dictionary<object, object> DangerLevelList {
            get {
                return (Dictionary<object, object>)GetValue(nameof(DangerLevelList));
            }
            set {
                SetValue(value, nameof(DangerLevelList));
            }
        }
        
        public Dictionary<object, object> AnydayList {
            get {
                return (Dictionary<object, object>)GetValue(nameof(AnydayList));
            }
            set {
                SetValue(value, nameof(AnydayList));
            }
        }
        
        public Dictionary<object, object> IncisionLevelList {
            get {
                return (Dictionary<object, object>)GetValue(nameof(IncisionLevelList));
            }
            set {
                SetValue(value, nameof(IncisionLevelList));
            }
        }
        
        public Dictionary<object, object> IsInPlantList {
            get {
                return (Dictionary<object, object>)GetValue(nameof(IsInPlantList));
            }
            set {
                SetValue(value, nameof(IsInPlantList));
            }
        }
        
        public Dictionary<object, object> TransfusionTypeList {
            get {
                return (Dictionary<object, object>)GetValue(nameof(TransfusionTypeList));
            }
            set {
                SetValue(value, nameof(TransfusionTypeList));
            }
        }
        
        public Dictionary<object, object> RHTypeList {
            get {
                return (Dictionary<object, object>)GetValue(nameof(RHTypeList));
            }
            set {
                SetValue(value, nameof(RHTypeList));
            }
        }
        
        public Dictionary<object, object> InfectiousDiseaseList {
            get {
                return (Dictionary<object, object>)GetValue(nameof(InfectiousDiseaseList));
            }
            set {
                SetValue(value, nameof(InfectiousDiseaseList));
            }
        }

        /// <summary>
        /// Rows from the "application.user.list" SQL id, queried with the current department id.
        /// </summary>
        public List<object> UserDatas {
            get {
                return (List<object>)GetValue(nameof(UserDatas));
            }
            set {
                SetValue(value, nameof(UserDatas));
            }
        }

        /// <summary>
        /// Both commands call Close on this, so it must be assigned before either command runs.
        /// </summary>
        public SurgeryApplyFragment Fragment { get; set; }

        /// <summary>
        /// Called with the API result, which is true at that point, after a successful save and
        /// before the success alert and the close.
        /// </summary>
        public Action<bool> ActionSubmited { get; set; }
        #region Event
        //事件的处理
        private async void InitDictionary() {
            // Waits for the local cache to finish loading, passing Loading, so the lookups below
            // read a populated cache. InitData does not await this method, so the dictionaries are
            // filled later.
            await HisLocalCacheUtil.WaitCacheLoaded(Loading);
            //科室字典
            var deptList = HisLocalCacheUtil.DeptDatasByAttr(DicHosContant.HIS_DEP_ATTR_HOS);
            // ToDictionary throws if two departments share a Code; the exception does not reach
            // InitData, because this method is not awaited.
            this.SurgeryDeptList = deptList.ToDictionary(k => (object)k.Code, v => (object)v.Name);
            //手术等级
            this.SurgeryLevelList = ((List<object>)HisLocalCacheUtil.LoadGroupData(DicConstant.SS_LEV)).ToDictionary(k => (object)((dynamic)k).Code, v => (object)((dynamic)v).Name);
            //手术类型
            this.SurgeryTypeList = ((List<object>)HisLocalCacheUtil.LoadGroupData(DicConstant.SS_TYP)).ToDictionary(k => (object)((dynamic)k).Code, v => (object)((dynamic)v).Name);
            //危险程度
            this.DangerLevelList = ((List<object>)HisLocalCacheUtil.LoadGroupData(DicConstant.SS_DANGER)).ToDictionary(k => (object)((dynamic)k).Code, v => (object)((dynamic)v).Name);
            //麻醉方法
            this.AnydayList = ((List<object>)HisLocalCacheUtil.LoadGroupData(DicConstant.SS_MZFF)).ToDictionary(k => (object)((dynamic)k).Code, v => (object)((dynamic)v).Name);
            //切口等级
            this.IncisionLevelList = ((List<object>)HisLocalCacheUtil.LoadGroupData(DicConstant.SS_QKDJ)).ToDictionary(k => (object)((dynamic)k).Code, v => (object)((dynamic)v).Name);
            //是否置入内固定假体
            this.IsInPlantList = ((List<object>)HisLocalCacheUtil.LoadGroupData(DicConstant.SF)).ToDictionary(k => (object)((dynamic)k).Code, v => (object)((dynamic)v).Name);
            //输血类型
            this.TransfusionTypeList = ((List<object>)HisLocalCacheUtil.LoadGroupData(DicConstant.SS_SX_LX)).ToDictionary(k => (object)((dynamic)k).Code, v => (object)((dynamic)v).Name);
            //RH类型
            this.RHTypeList = ((List<object>)HisLocalCacheUtil.LoadGroupData(DicConstant.SS_RH)).ToDictionary(k => (object)((dynamic)k).Code, v => (object)((dynamic)v).Name);
            //传染病史
            this.InfectiousDiseaseList = ((List<object>)HisLocalCacheUtil.LoadGroupData(DicConstant.SS_CR)).ToDictionary(k => (object)((dynamic)k).Code, v => (object)((dynamic)v).Name);
            //加载用户数据
            this.UserDatas = HisLocalCacheUtil.ListBySqlId("application.user.list", RenneZa.His.Common.His.his.DepartmentIdInt);
        }
        
        /// <summary>
        /// The checks run in order: surgery code (whitespace counts as missing), then level, then a
        /// non-zero doctor id. The first failure alerts and returns without calling the API.
        /// </summary>
        private async void OnSubmitCommand(object e) {
            var obj = this.SurgeryApply;
            if (string.IsNullOrWhiteSpace(obj.SurgeryCode)) {
                WdMessageBox.Alert(Messager, "请选择手术！");
                return;
            }
            if (string.IsNullOrEmpty(obj.SurgeryLevel)) {
                WdMessageBox.Alert(Messager, "请选择手术等级！");
                return;
            }
            if (obj.DoctorId == 0) {
                WdMessageBox.Alert(Messager, "请选择手术医生！");
                return;
            }
            try {
                // These fields are overwritten on every submit, whatever the record already held.
                obj.RegisterId = PatientInfo.RegisterId;
                obj.ApplyDept = RenneZa.His.Common.His.his.DepartmentIdInt;
                var ret = await ZySurgeryApi.Apply(obj);
                if (!ret) {
                    // ApplyNo > 0 selects the edit wording, and any other value selects the apply
                    // wording. A false result leaves the dialog open for another try.
                    WdMessageBox.Alert(Messager, (obj.ApplyNo > 0 ? "修改" : "申请") + "失败!");
                    return;
                }
                ActionSubmited?.Invoke(ret);
                // This alert uses the overload without Messager, unlike the other alerts in this
                // method.
                WdMessageBox.Alert((obj.ApplyNo > 0 ? "修改" : "申请") + "成功!");
                Fragment.Close();
            } catch (Exception exp) {
                // Any exception from the assignments or the API call is shown as its message, and
                // the dialog stays open.
                WdMessageBox.Alert(Messager, exp.Message);
            }
        }
        private void OnCancelCommand(object obj) {
            Fragment.Close();
        }
        #endregion 事件的处理
        #region Public
        /// <summary>
        /// With a null patient nothing is set: no record, no dictionaries and no commands.
        /// </summary>
        public void InitData(ZhuYuanRegisterInfo patient, ZySurgeryApply surgeryApply = null) {
            if (patient == null) {
                return;
            }
            this.PatientInfo = patient;
            if (surgeryApply == null) {
                // The default order time is now and the apply date is 24 hours later. For example,
                // opening the dialog at 10:00 gives an ApplyDate of 10:00 the next day.
                surgeryApply = new ZySurgeryApply() {
                    YzDateTime = DateTime.Now,
                    ApplyDate = DateTime.Now.AddDays(1)
                };
            }
            this.SurgeryApply = surgeryApply;
            SurgeryParamsStr = $"WsjCode={RenneZa.His.Common.His.his.WsjCode}&HospitalCode={RenneZa.His.Common.His.his.HospitalCode}&appStatus=0";
            // This call is not awaited, so the commands below are wired while the dictionaries are
            // still loading.
            InitDictionary();
            // When IsApply is false, CommandSubmit and CommandCancel keep whatever values they had
            // before.
            if (IsApply) {
                this.CommandSubmit = new ActionCommand(OnSubmitCommand, 500);
                this.CommandCancel = new ActionCommand(OnCancelCommand, 500);
            } 
        }
        #endregion Public
    }
}
