/*
 * Drives a modal form for sending a patient consultation request to a remote platform. InitData
 * fills the option lists, wires the submit command, copies the patient's diagnosis and fetches the
 * selectable hospitals. Choosing a hospital through HospitalCode fetches that hospital's
 * departments into DeptDatas. AddConsultation checks the bound fields, turns the chosen department
 * codes into key/name pairs, builds a payload from patient data and the current user's context,
 * and posts it. Request failures are shown to the user as warnings or alerts and are not rethrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using RenneZa.Common.Command;
using RenneZa.Common.Fragments;
using RenneZa.ThirdParty.Interface.ZhuanZhen.Model;
using Renneza.Service.Client;
using System.Dynamic;
using RenneZa.ThirdParty.Interface.ZhuanZhen.Utils;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.His.Models;

namespace RenneZa.ThirdParty.Interface.ZhuanZhen
{
    /// <summary>
    /// 会诊申请
    /// </summary>
    public class AddConsultationViewModel : ModalViewModel
    {
        /// <summary>
        /// Closed only after a successful submission, so the caller must assign it before the
        /// command can finish.
        /// </summary>
        internal Fragment Fragment { get; set; }

        /// <summary>
        /// 申请类别
        /// </summary>
        public Dictionary<object, object> ApplyLevelDatas
        {
            get { return (Dictionary<object, object>)this.GetValue(nameof(ApplyLevelDatas)); }
            set { this.SetValue(value, nameof(ApplyLevelDatas)); }
        }

        public string ApplyLevel
        {
            get { return GetString(nameof(ApplyLevel)); }
            set { this.SetValue(value, nameof(ApplyLevel)); }
        }

        public string Reason
        {
            get { return GetString(nameof(Reason)); }
            set { this.SetValue(value, nameof(Reason)); }
        }

        public string PatientDiag
        {
            get { return GetString(nameof(PatientDiag)); }
            set { this.SetValue(value, nameof(PatientDiag)); }
        }

        /// <summary>
        /// 申请来源
        /// </summary>
        public Dictionary<object, object> ApplySourceDatas
        {
            get { return (Dictionary<object, object>)this.GetValue(nameof(ApplySourceDatas)); }
            set { this.SetValue(value, nameof(ApplySourceDatas)); }
        }

        public string ApplySource
        {
            get { return GetString(nameof(ApplySource)); }
            set { this.SetValue(value, nameof(ApplySource)); }
        }

        public DateTime ConsultationDate
        {
            // Reads the stored value through GetDateTime, with tomorrow (now plus one day) as the
            // value it is given when none is stored.
            get { return GetDateTime(DateTime.Now.AddDays(1), nameof(ConsultationDate)); }
            set { this.SetValue(value, nameof(ConsultationDate)); }
        }

        public DateTime CurrentDate
        {
            get { return GetDateTime(DateTime.Now.AddDays(1), nameof(CurrentDate)); }
            set { this.SetValue(value, nameof(CurrentDate)); }
        }

        /// <summary>
        /// 医生电话
        /// </summary>
        public string DoctorTelphone
        {
            get { return GetString(nameof(DoctorTelphone)); }
            set { this.SetValue(value, nameof(DoctorTelphone)); }
        }

        /// <summary>
        /// 会诊医院
        /// </summary>
        public Dictionary<object, object> HospitalDatas
        {
            get { return (Dictionary<object, object>)this.GetValue(nameof(HospitalDatas)); }
            set { this.SetValue(value, nameof(HospitalDatas)); }
        }

        public string HospitalCode
        {
            get { return GetString(nameof(HospitalCode)); }
            set
            {
                this.SetValue(value, nameof(HospitalCode));
                // Each assignment starts a department load that is not awaited, so DeptDatas is
                // replaced some time after this setter returns.
                LoadHospitalDepts(value);
            }
        }

        /// <summary>
        /// Not derived from HospitalCode; it is bound on its own and sent as orgName.
        /// </summary>
        public string HospitalName
        {
            get { return GetString(nameof(HospitalName)); }
            set
            {
                this.SetValue(value, nameof(HospitalName));
            }
        }

        /// <summary>
        /// 会诊科室
        /// </summary>
        public Dictionary<object, object> DeptDatas
        {
            get { return (Dictionary<object, object>)this.GetValue(nameof(DeptDatas)); }
            set { this.SetValue(value, nameof(DeptDatas)); }
        }

        /// <summary>
        /// Semicolon-separated keys of DeptDatas, e.g. "01;03" produces two department entries on
        /// submit.
        /// </summary>
        public string DeptCodes
        {
            get { return GetString(nameof(DeptCodes)); }
            set { this.SetValue(value, nameof(DeptCodes)); }
        }

        public ICommand CommandAddConsultation
        {
            get { return (ICommand)this.GetValue(nameof(CommandAddConsultation)); }
            set { this.SetValue(value, nameof(CommandAddConsultation)); }
        }

        /// <summary>
        /// Must be set before InitData, which reads PatientDiag from it, and before submit, which
        /// reads the demographic fields.
        /// </summary>
        internal RcPatientInfo PatientInfo;
        /// <summary>
        /// async void, so callers cannot await it and the hospital list fills in after this method
        /// returns.
        /// </summary>
        internal async void InitData()
        {
            this.ApplyLevelDatas = ZyOpenPlatformUtil.ApplyLevel;
            this.ApplySourceDatas = ZyOpenPlatformUtil.ApplySource;
            this.CommandAddConsultation = new ActionCommand(AddConsultation);
            this.PatientDiag = PatientInfo.PatientDiag;
            // Starts empty so the view has a list to bind to, and it stays empty if the request
            // fails.
            this.HospitalDatas = new Dictionary<object, object>();

            //加载会诊医院
            var parameters = new Dictionary<string, object>
            {
                ["task"] = ZyOpenPlatformUtil.HospitalCode,
                ["selfHospital"] = "1"
            };

            // Asks for consultation hospitals on behalf of this site's own code, with selfHospital
            // set to "1".
            var request = ZyOpenPlatformUtil.RequestForGet(ZyApi.queryConsultationHospItal, parameters);
            try
            {
                var result = await request.RequestAsync(ZyOpenPlatformUtil.RequestUrl, type: 2);
                // Each Body item needs hospitalCode and hospitalName. A repeated code makes
                // ToDictionary throw, which ends up as a warning.
                var list = result.List<dynamic>("Body");
                if (list?.Count > 0)
                {
                    this.HospitalDatas = list.ToDictionary(k => k.hospitalCode.ToString(), v => v.hospitalName.ToString());
                }
            }
            catch (Exception ex)
            {
                this.Messager?.Warning(ex.Message);
            }
        }

        /// <summary>
        /// 加载医院科室
        /// </summary>
        /// <param name="orgCode"></param>
        /// <returns></returns>
        private async void LoadHospitalDepts(string orgCode)
        {
            // An empty code leaves the current department list unchanged.
            if (string.IsNullOrEmpty(orgCode)) return;
            try
            {
                // Cleared before the request so departments of the previously chosen hospital do
                // not remain after a failure.
                this.DeptDatas = new Dictionary<object, object>();
                Loading?.Show();

                //加载会诊科室
                var parameters = new Dictionary<string, object>
                {
                    ["org_code"] = orgCode,
                    ["org_type"] = "1"
                };

                var request = ZyOpenPlatformUtil.RequestForGet(ZyApi.queryConsultationDept, parameters);

                var result = await request.RequestAsync(ZyOpenPlatformUtil.RequestUrl, type: 2);
                var list = result.List<dynamic>("Body");
                if (list?.Count > 0)
                {
                    // Department items carry key and val fields. Keys are stored as strings, so
                    // the string codes from DeptCodes match them by value.
                    this.DeptDatas = list.ToDictionary(k => k.key.ToString(), v => v.val.ToString());
                }
            }
            catch (Exception ex)
            {
                this.Messager?.Warning(ex.Message);
            }
            finally
            {
                Loading?.Hide();
            }
        }

        /// <summary>
        /// 添加会诊申请
        /// </summary>
        /// <param name="obj"></param>
        private async void AddConsultation(object obj)
        {
            try
            {
                // Shown before validation. Every early return below still runs the finally block,
                // so the indicator is always hidden.
                Loading?.Show();
                var apply_level = ApplyLevel;
                // Checks run in a fixed order and only the first missing field is reported.
                if (string.IsNullOrEmpty(apply_level)) { Messager?.Warning("请选择申请类别"); return; }
                var apply_source = ApplySource;
                if (string.IsNullOrEmpty(apply_source)) { Messager?.Warning("请选择申请来源"); return; }
                var reason = Reason;
                if (string.IsNullOrEmpty(reason)) { Messager?.Warning("请输入会诊目的"); return; }
                var patient_diag = PatientDiag;
                if (string.IsNullOrEmpty(patient_diag)) { Messager?.Warning("请输入患者诊断"); return; }
                var phone = DoctorTelphone;
                if (string.IsNullOrEmpty(phone)) { Messager?.Warning("请输入申请医生电话"); return; }
                var org_code = HospitalCode;
                if (string.IsNullOrEmpty(org_code)) { Messager?.Warning("请选择会诊医院"); return; }
                var deptCodes = DeptCodes;
                if (string.IsNullOrEmpty(deptCodes)) { Messager?.Warning("请选择会诊科室"); return; }

                var deptArr = new List<object>();
                // A code absent from DeptDatas makes the indexer throw, and a null or empty name
                // throws explicitly. Both end in the alert in the catch block. For example, "A;B"
                // yields [{key:"A",val:nameA},{key:"B",val:nameB}].
                foreach (var key in deptCodes.Split(';'))
                {
                    var deptName = DeptDatas[key]?.ToString();
                    if (string.IsNullOrEmpty(deptName)) throw new Exception("获取会诊科室数据异常");
                    dynamic dept = new ExpandoObject();
                    dept.key = key;
                    dept.val = deptName;
                    deptArr.Add(dept);
                }

                var patientInfo = this.PatientInfo;
                var sex = patientInfo.Sex;
                // Maps "男" to "0" and "女" to "1". Any other value, null included, becomes "9".
                if ("男".Equals(sex)) { sex = "0"; }
                else if ("女".Equals(sex)) { sex = "1"; }
                else { sex = "9"; }

                dynamic parameter = new ExpandoObject();
                parameter.age = patientInfo.Age;
                parameter.idno = patientInfo.IdNo;
                parameter.name = patientInfo.Name;
                parameter.sex = sex;
                // The selected ApplyLevel value is sent under patientForeignKey.
                parameter.patientForeignKey = ApplyLevel;
                parameter.patientDiag = PatientDiag;
                parameter.reason = Reason;
                parameter.applySource = apply_source;
                parameter.applyType = "1";
                // Only ConsultationDate is sent, formatted with DateFormatLong.
                parameter.visitDate = DateTimeUtil.DateFormatString(this.ConsultationDate, DateTimeUtil.DateFormatLong);
                // The creating department, doctor and site name come from the global His context.
                // settingCode is the same platform code used when querying hospitals.
                parameter.createdDept = His.Common.His.his.DepartmentName;
                parameter.createdDoctor = His.Common.His.his.UserName;
                parameter.moDoctorTelphone = DoctorTelphone;
                parameter.settingCode = ZyOpenPlatformUtil.HospitalCode;
                parameter.settingName = His.Common.His.his.HospitalName;
                parameter.orgCode = org_code;
                parameter.orgName = this.HospitalName;
                parameter.deptArr = deptArr;

                // Posted as a JSON body. Every member of the ExpandoObject becomes a field, and
                // deptArr becomes a nested array.
                var request = ServiceRequestV2.Post(ZyApi.addConsultation).Json();
                request.AddDataValues((object)parameter, false, false);

                // The response body is ignored. Only an exception stops the success steps below
                // from running.
                await ZyOpenPlatformUtil.RequestForPost(request).RequestAsync(ZyOpenPlatformUtil.RequestUrl, type: 2);

                // The success alert, the callback and then closing the form run in that order, so
                // the callback runs while the form is still open.
                WdWinUtils.Alert("添加成功！");
                this.OnSaveedConsulationAction?.Invoke();
                this.Fragment.Close();
            }
            catch (Exception ex)
            {
                WdWinUtils.Alert(ex.Message);
            }
            finally
            {
                Loading?.Hide();
            }
        }

        /// <summary>
        /// Optional. It is invoked only after the server accepts the request.
        /// </summary>
        public Action OnSaveedConsulationAction;
    }
}
