using System;
using System.Collections.Generic;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.His.Models.Db;
using RenneZa.His.YiBao.Api;
using RenneZa.His.YiBao.Model;

namespace RenneZa.His.MenZhen.Fragments.DoctorWorkstation
{
    public partial class PatientInfoViewModel : ListViewModel<object>
    {

        internal void OnCommandDelZhenDuan(object obj)
        {
            if (this.SelICDItem == null)
            {
                ShowErrorMsg("请选中要删除的诊断!", IconType.Error);
                return;
            }
            // Anything other than an explicit true from the confirmation leaves the list
            // unchanged.
            if (WdWinUtils.WinConfirm("确定要删除诊断:" + this.SelICDItem.IcdName + "?", "提示") == true)
            {
                this.ICDList.Remove(this.SelICDItem);
            }

        }

#if false // another version's save (an empty CaseRecField posted through DuPostVoAsync/APIConst, then UpShowDialog; none exists); the window's save command runs the program's OnSave (.17)
        internal async void OnCommandSave(object obj)
        {

            CaseRecField caseRecFieldReq = new CaseRecField();

            var ret = await DuPostVoAsync(APIConst.MZ_CASEREC + "GetOrCreateCaseRecord", caseRecFieldReq);

            // UpShowDialog(true) is reached only on success; a failure shows the returned message.
            if (ret.success)
            {
                UpShowDialog(true);
            }
            else
            {
                ShowErrorMsg(ret.msg, IconType.Error);
            }
        }
#endif
        /// <summary>
        /// Builds the case record from the form fields and the logged-in doctor.
        /// </summary>
        private MzCaseRec GetCaseRec()
        {
            MzCaseRec mzCaseRec = new MzCaseRec();
            string qtDiagCode;
            string qtDiag;
            GetQtDiag(out qtDiagCode, out qtDiag);

            mzCaseRec.HospitalCode = RenneZa.His.Common.His.his.HospitalCode;
            // ICDList must hold at least one entry here: its first entry is recorded as the main
            // diagnosis, and indexing an empty list throws.
            mzCaseRec.MzDiagnosisCode = this.ICDList[0].Icd;
            mzCaseRec.MzDiagnosis = this.ICDList[0].IcdName;
            mzCaseRec.MzQtDiagCode = qtDiagCode;
            mzCaseRec.MzQtDiag = qtDiag;
            mzCaseRec.IsCrb = false;
            mzCaseRec.DealOpinion = this.ChuLiYiJian;
            mzCaseRec.MainSymptom = this.ZhuYaoZhengZhuang;
            mzCaseRec.MedicalHistory = this.BingShi;
            mzCaseRec.JiWangShi = this.JiWangShi;
            mzCaseRec.PhysicalExam = this.TiJian;
            mzCaseRec.OperatorId = RenneZa.His.Common.His.his.DoctorId;
            mzCaseRec.OperatorName = RenneZa.His.Common.His.his.UserName;
            mzCaseRec.CaseThing = "";
            mzCaseRec.BloodSugar = this.XueTang;
            // Blank vital-sign fields are skipped, so those values stay unset instead of
            // converting empty text.
            if (!string.IsNullOrWhiteSpace(this.MaiBo))
            {
                mzCaseRec.Pulse = NumberUtil.ToInt(this.MaiBo);
            }
            if (!string.IsNullOrWhiteSpace(this.TiWen))
            {
                mzCaseRec.Temperate = NumberUtil.ToDecimal(this.TiWen);
            }
            mzCaseRec.Weight = this.TiZhong;
            mzCaseRec.HealthEducation = "";
            mzCaseRec.Memo = this.Memo;
            mzCaseRec.DiagnosisDescribe = this.ZhenDuanMiaoSu;
            mzCaseRec.VisitPurpose = "";
            // Keeps an existing non-blank narration; with no caseRec, or a blank narration, the
            // main symptom text is used.
            mzCaseRec.Narration = caseRec == null ? this.ZhuYaoZhengZhuang : string.IsNullOrWhiteSpace(caseRec.Narration) ? this.ZhuYaoZhengZhuang : caseRec.Narration;
            if (!string.IsNullOrWhiteSpace(this.XueYang))
            {
                mzCaseRec.BloodOxygen = NumberUtil.ToInt(this.XueYang);
            }
            if (!string.IsNullOrWhiteSpace(this.PingJunYa))
            {
                mzCaseRec.BloodAverage = NumberUtil.ToInt(this.PingJunYa);
            }
            if (!string.IsNullOrWhiteSpace(this.XueYaDi))
            {
                mzCaseRec.BloodLow = NumberUtil.ToInt(this.XueYaDi);
            }
            if (!string.IsNullOrWhiteSpace(this.XueYaGao))
            {
                mzCaseRec.BloodHigh = NumberUtil.ToInt(this.XueYaGao);
            }
            if (!string.IsNullOrWhiteSpace(this.HuXi))
            {
                mzCaseRec.Breath = NumberUtil.ToInt(this.HuXi);
            }
            mzCaseRec.AllergyHistory = this.GuoMingShi;
            mzCaseRec.PostprandialBloodSugar = this.CanHouXueTang;

            return mzCaseRec;
        }

        /// <summary>
        /// Builds the registration from the form fields and the logged-in doctor.
        /// </summary>
        private MzRegisterInfo GetRegInfo()
        {
            MzRegisterInfo regInfo = new MzRegisterInfo();

            regInfo.HospitalCode = RenneZa.His.Common.His.his.HospitalCode;

            // When adding, the register id and outpatient number go out empty; otherwise
            // patientInfo must be set, or this throws.
            regInfo.RegisterId = OptType == PatientInfoWindow.ADD ? "" : this.patientInfo.RegisterId.ToString();
            regInfo.MzHm = OptType == PatientInfoWindow.ADD ? "" : this.patientInfo.MzHm.ToString();
            // SickName must be non-null; unlike the phone, it has no null guard before Trim.
            regInfo.Name = this.SickName.Trim();
            regInfo.Sex = this.SelSexValue;
            regInfo.Age = this.SickAge;

            // Falls back to "岁" when no age unit is chosen.
            regInfo.AgeUnit = string.IsNullOrWhiteSpace(this.SelNldwValue) ? "岁" : this.SelNldwValue;
            regInfo.BirthDate = this.Csrq;
            regInfo.PyCode = PyWbCode.getPyCode(this.SickName);
            regInfo.WbCode = PyWbCode.getWbCode(this.SickName);
            regInfo.Address = this.Jtdz;
            regInfo.IdentifyType = NumberUtil.ToInt(this.SelZjlxValue, 1);
            regInfo.IdentifyCode = this.Zjhm;
            regInfo.Phone = (this.Lxdh??"").Trim();
            regInfo.LinkMan = this.Lxr;
            // The insurance patient's id takes precedence over the stored personCode.
            regInfo.PersonCode = this.ybPatientInfo == null ?personCode: this.ybPatientInfo.Id;
            regInfo.MedicalTypeCode = NumberUtil.ToInt(this.SelBrlxValue);
            regInfo.RegKind = this.SelDjlxValue;
            // Emergency visits get status 2, all others 3.
            regInfo.RegStatus = (this.IsJiZhen ? 2 : 3);
            regInfo.IsRevisit = this.IsFuZhen;
            regInfo.DoctorId = RenneZa.His.Common.His.his.DoctorId;
            regInfo.DoctorName = RenneZa.His.Common.His.his.UserName;

            regInfo.GesoVal = this.GesoVal;

            // Operator and source 0 are filled only for a new registration; edits leave them
            // unset.
            if (OptType == PatientInfoWindow.ADD)
            {
                regInfo.OperatorId = RenneZa.His.Common.His.his.DoctorId;
                regInfo.OperatorName = RenneZa.His.Common.His.his.UserName;
                regInfo.RegSource = 0;
            }
            regInfo.DeptId = NumberUtil.ToLong(this._deptCode);
            regInfo.DeptName = HisUtils.FindDeptNameById(regInfo.DeptId);
            // Same precondition as the case record: the first diagnosis is the registration's main
            // ICD.
            regInfo.IcdCode = this.ICDList[0].Icd;
            regInfo.IcdName = this.ICDList[0].IcdName;

            string jwzlCode;
            string jwzl;
            GetQtDiag(out jwzlCode, out jwzl);

            regInfo.MzQtDiagCode = jwzlCode;
            regInfo.MzQtDiag = jwzl;
            regInfo.PatientProfession = this.SelZhiYeValue;
            regInfo.CountryCode = this.CountryCode;
            regInfo.NationCode = this.EthnicGroupCode;
            regInfo.IsMarry = this.SelHunYinValue;
            regInfo.WorkUnit = this.SelWorkUnit;
            regInfo.JiGuan = this.NativePlace;
            // A missing patientInfo counts as not a Tiaohao registration.
            regInfo.IsTiaohao = this.patientInfo?.RegStatus == 1;
            return regInfo;

        }


    }
}
