/*
 * Edits an infectious-disease patient record held in PatientInfo inside a modal dialog. The caller
 * must set PatientInfo before calling Init, which fills the sex choices and defaults Type. Picking
 * a patient through SelectedPatient copies identity, age, work, contact, dates and source onto the
 * record and splits the address text into province-to-village parts. Validate checks required
 * fields in a fixed order and stops at the first failure, then runs the base checks, then saves
 * through OnSave, so a passing Validate also persists the record.
 */
using System;
using System.Collections.Generic;
using RenneZa.Common.Fragments;
using System.Windows.Controls;
using RenneZa.Common.Constant;
using RenneZa.His.Models.Db;
using RenneZa.His.Common.Api;
using System.Text.RegularExpressions;

namespace RenneZa.His.Common.Fragments.ID {
    public class EditInfectiousDiseaseFgmVM : ModalViewModel {
        /// <summary>
        /// Must start with a part ending in 省, 市 or 自治区, followed by optional city, county, town
        /// and village parts, each matched lazily up to its suffix; anchored only at the start, so
        /// trailing text is ignored. Example: "甲省乙市丙县丁镇" gives Province "甲省", City "乙市", County
        /// "丙县", Town "丁镇" and no Village.
        /// </summary>
        private static string _AdrressRegex = @"^(?:(?<Province>.+?省)|(?<Province>.+?市)|(?<Province>.+?自治区))(?:(?<City>.+?市)|(?<City>.+?区)|(?<City>.+?州)|(?<City>.+?县)|(?<City>.+?盟))?(?<County>.+?县)?(?<Town>.+?镇)?(?<Village>.+?村)?";
        public EditInfectiousDiseaseFgmVM() {
            this.Title = "编辑传染病患者信息";
        }
        /// <summary>
        /// 患者信息
        /// </summary>
        public GyInfectiousDisease PatientInfo {
            get {
                return (GyInfectiousDisease)GetValue("PatientInfo");
            }
            set {
                SetValue(value, "PatientInfo");
            }
        }
        public string Key {
            get {
                return GetString("Key");
            }
            set {
                SetValue(value, "Key");
            }
        }
        /// <summary>
        /// 性别
        /// </summary>
        public List<string> SexList {
            get {
                return (List<string>)GetValue("SexList");
            }
            set {
                SetValue(value, "SexList");
            }
        }
        /// <summary>
        /// The value is dynamic, so its members are looked up at run time and a member the object
        /// lacks throws when the setter runs. Setting null stores it but leaves PatientInfo
        /// untouched.
        /// </summary>
        public dynamic SelectedPatient {
            get {
                return GetValue("SelectedPatient");
            }
            set {
                SetValue(value, "SelectedPatient");
                if (value != null) {
                    PatientInfo.Code = value.Code;
                    PatientInfo.Name = value.Name;
                    PatientInfo.HisCode = value.Code;
                    PatientInfo.Sex = value.Sex;
                    PatientInfo.IdNo = value.IdNo;
                    // Birthday takes precedence; otherwise the first non-empty of Age, Month and
                    // Day sets Age with unit 岁, 月 or 天. Example: Age empty and Month "3" gives Age
                    // 3 and AgeUnit "月". int.Parse throws on non-numeric text.
                    if (value.Birthday != null) {
                        PatientInfo.Birthday = value.Birthday;
                    } else if (!string.IsNullOrEmpty(value.Age)) {
                        PatientInfo.Age = int.Parse(value.Age);
                        PatientInfo.AgeUnit = "岁";
                    } else if (!string.IsNullOrEmpty(value.Month)) {
                        PatientInfo.Age = int.Parse(value.Month);
                        PatientInfo.AgeUnit = "月";
                    } else if (!string.IsNullOrEmpty(value.Day)) {
                        PatientInfo.Age = int.Parse(value.Day);
                        PatientInfo.AgeUnit = "天";
                    }

                    PatientInfo.Work = value.Work;
                    PatientInfo.Contact = value.SocialContact;
                    // When present, the value is cast to DateTime and seeds both BeginDate and
                    // DiagnosisNoseDate, the two dates Validate requires.
                    if (value.AdressCity != null) {
                        PatientInfo.BeginDate = (DateTime)value.AdressCity;
                        PatientInfo.DiagnosisNoseDate = (DateTime)value.AdressCity;
                    }
                    PatientInfo.Source = value.AdressCounty;
                    // Only address parts the pattern matched are overwritten; the others keep
                    // their earlier values.
                    ParseAddress(value.Adress);
                }
            }
        }
        public DiseaseDomain Domain {
            get {
                return (DiseaseDomain)GetValue("Domain");
            }
            set {
                SetValue(value, "Domain");
            }
        }
        public bool IsEdit {
            get {
                return GetBool("IsEdit");
            }
            set {
                SetValue(value, "IsEdit");
            }
        }
        /// <summary>
        /// Set by Init to the hospital code followed by eight '|' separators.
        /// </summary>
        public string PatientParams {
            get {
                return GetString("PatientParams");
            }
            set {
                SetValue(value, "PatientParams");
            }
        }
        /// <summary>
        /// The catch also covers the null check, so a null PatientInfo only shows a warning and
        /// leaves SexList unset.
        /// </summary>
        public void Init() {
            try {
                // Assigned before the null check, so it is set even when Init fails.
                this.PatientParams = His.his.HospitalCode + "||||||||";
                //强制要求
                if (PatientInfo == null) {
                    throw new ArgumentException("传入初始化信息为null");
                }
                SexList = new List<string> { "男", "女" };
                // Only fills Type when it has no value, so an existing type is kept.
                if (!PatientInfo.Type.HasValue) {
                    PatientInfo.Type = 1;
                }
            } catch (Exception ex) {
                ShowErrorMsg("初始化页面失败：" + ex.Message, IconType.Warning);
            }
        }
        /// <summary>
        /// Errors are cleared first, and each failed check adds one error keyed to a property name
        /// and returns at once, so only the first problem is reported.
        /// </summary>
        public override bool Validate() {
            ClearError();
            if (string.IsNullOrEmpty(PatientInfo.Code)) {
                AddError("请选择病人", nameof(SelectedPatient));
                return false;
            }
            if (string.IsNullOrEmpty(PatientInfo.Name)) {
                AddError("病人信息有误", nameof(SelectedPatient));
                return false;
            }
            if (string.IsNullOrEmpty(PatientInfo.IdNo)) {
                AddError("请选择病人", nameof(SelectedPatient));
                return false;
            }
            // Either a birthday or an age is enough, but an age alone also needs its unit.
            if (!PatientInfo.Birthday.HasValue && !PatientInfo.Age.HasValue) {
                AddError("出生时间或岁数必须有一个不为空", nameof(PatientInfo.Birthday));
                return false;
            }
            if (PatientInfo.Age.HasValue && string.IsNullOrEmpty(PatientInfo.AgeUnit)) {
                AddError("年龄单位为空", nameof(PatientInfo.AgeUnit));
                return false;
            }
            if (!PatientInfo.Location.HasValue) {
                AddError("户口属性为空", nameof(PatientInfo.Location));
                return false;
            }
            // Any one of the five address parts satisfies this check.
            if (string.IsNullOrEmpty(PatientInfo.Province) &&
                string.IsNullOrEmpty(PatientInfo.City) &&
                string.IsNullOrEmpty(PatientInfo.County) &&
                string.IsNullOrEmpty(PatientInfo.Town) &&
                string.IsNullOrEmpty(PatientInfo.Village)) {
                AddError("省市县镇村至少有一项不为空", nameof(PatientInfo.Province));
                return false;
            }
            if (string.IsNullOrEmpty(PatientInfo.Classify)) {
                AddError("病例类型为空", nameof(PatientInfo.Classify));
                return false;
            }
            // Choosing the classification "其他" additionally requires the free-text ClassifyOther.
            if ("其他".Equals(PatientInfo.Classify) && string.IsNullOrEmpty(PatientInfo.ClassifyOther)) {
                AddError("其他类型信息为空", nameof(PatientInfo.ClassifyOther));
                return false;
            }
            if (string.IsNullOrEmpty(PatientInfo.DiagnosisNoseType)) {
                AddError("疾病代码未选择", nameof(PatientInfo.DiagnosisNoseType));
                return false;
            }
            // These dates are compared with DateTime.MinValue, which stands for an unset value
            // here.
            if (PatientInfo.BeginDate == DateTime.MinValue) {
                AddError("发病日期为空", nameof(PatientInfo.BeginDate));
                return false;
            }
            if (PatientInfo.DiagnosisNoseDate == DateTime.MinValue) {
                AddError("诊断日期为空", nameof(PatientInfo.DiagnosisNoseDate));
                return false;
            }
            // At least one diagnostic basis among A, B, C and Other must be filled.
            if (string.IsNullOrEmpty(PatientInfo.A) &&
                string.IsNullOrEmpty(PatientInfo.B) &&
                string.IsNullOrEmpty(PatientInfo.C) &&
                string.IsNullOrEmpty(PatientInfo.Other)) {
                AddError("诊断依据未选择", nameof(PatientInfo.A));
                return false;
            }
            if (string.IsNullOrEmpty(PatientInfo.Doctor)) {
                AddError("医生为空", nameof(PatientInfo.Doctor));
                return false;
            }
            if (PatientInfo.RecDate == DateTime.MinValue) {
                AddError("报告卡日期为空", nameof(PatientInfo.RecDate));
                return false;
            }
            // Base validation runs only after all field checks pass, and saving happens only after
            // both.
            if (!base.Validate()) {
                return false;
            }
            return OnSave();
        }
        /// <summary>
        /// Stamps UpdateTime with the current time before saving; a failed save is turned into an
        /// error keyed "保存" and a false result, and UpdateTime stays changed.
        /// </summary>
        public bool OnSave() {
            try {
                PatientInfo.UpdateTime = DateTime.Now;
                GyInfectiousDiseaseApi.Save(PatientInfo);
                return true;
            } catch (Exception ex) {
                AddError("保存信息失败：" + ex.Message, "保存");
                return false;
            }
        }

        /// <summary>
        /// Empty or null text, or text the pattern does not match, leaves the address fields
        /// unchanged.
        /// </summary>
        private void ParseAddress(string address) {
            if (string.IsNullOrEmpty(address)) {
                return;
            }
            Match m= Regex.Match(address, _AdrressRegex);
            if (m.Success) {
                if (m.Groups["Province"].Success) {
                    PatientInfo.Province = m.Groups["Province"].Value;
                }
                if (m.Groups["City"].Success) {
                    PatientInfo.City = m.Groups["City"].Value;
                }
                if (m.Groups["County"].Success) {
                    PatientInfo.County = m.Groups["County"].Value;
                }
                if (m.Groups["Town"].Success) {
                    PatientInfo.Town = m.Groups["Town"].Value;
                }
                if (m.Groups["Village"].Success) {
                    PatientInfo.Village = m.Groups["Village"].Value;
                }
            }

        }
    }
}
