/*
 * A view-model for a patient-information form that copies one PatientCaseModel's demographic data
 * into bindable properties and writes it back. SetData reads from the model's Info and CaseInfo
 * objects, and SaveData writes the edited values into whichever model it is given. Each property
 * stores its value through the base class's GetString, GetInt, GetValue and SetValue calls.
 * Properties marked Validate also pass a rule to Validate in their setter, so the check runs on
 * every assignment, including the ones SetData makes. SetData finishes with ClearError once every
 * setter has run.
 */
using System;
using RenneZa.Common.Model;
using RenneZa.Common.Model.View;
using RenneZa.Emr.Models.Db;
using RenneZa.Emr.Models.Model;

namespace RenneZa.Emr.Main.Fragments.BingLi
{
    public class HomePatientInfo : ViewModelModule
    {
        public HomePatientInfo() { }

        public void SetData(PatientCaseModel model)
        {
            // Info keeps a reference to the loaded model, and its private setter means only this
            // call changes it. SaveData takes its own argument and does not read Info.
            Info = model;
            var info = model.Info;

            Name = info.Name;
            Sex = info.Sex;
            BirthTime = info.BirthDate;
            // AgeDay and AgeMonth must be assigned before Age, because Age's setter checks its
            // rule against them; a null in the model becomes 0.
            AgeDay = info.AgeDay ?? 0;
            AgeMonth = info.AgeMonth ?? 0; ;
            Age = info.Age;
            Nationality = info.Nationality;
            // A stored baby age always wins. Otherwise the text is built from the age fields, but
            // only when Age is 0: AgeMonth 2 and AgeDay 5 give "2月5天", AgeMonth 0 and AgeDay 12
            // give "12天", and any nonzero Age gives an empty string.
            if (string.IsNullOrEmpty(model.CaseInfo.BabyAge))
            {
                BabyAge = Age == 0 ? AgeMonth > 0 ? AgeMonth + "月" + AgeDay + "天" : AgeDay + "天" : "";
            }
            else
            {
                BabyAge = model.CaseInfo.BabyAge;
            }
            BabyBornWeight = model.CaseInfo.BabyBirthWeight;
            BabyInWeight = model.CaseInfo.BabyWeight;
            BirthPlace = info.BirthPlace;
            NativePlace = model.CaseInfo.NativePlace;
            EthnicGroupCode = info.EthnicGroup;
            CertificateType = info.IdType;
            ID = info.IdNo;
            Occupation = info.Occupation;
            MaritalStatus = info.Marital;
            Address = model.CaseInfo.Address;
            Telecom = model.CaseInfo.Tel;
            PostalCode = model.CaseInfo.Postcode;
            // The Hk* fields of Info feed the registered-residence properties, and SaveData writes
            // them back to the same fields.
            NativePlaceAddress = info.HkAddress;
            NativePlaceTelecom = info.HkTel;
            NativePostalCode = info.HkPostcode;
            // EmployerOrganizationAddress is filled from EmpName, not from an address field, and
            // SaveData maps it back the same way.
            EmployerOrganizationAddress = info.EmpName;
            WorkTelecom = info.EmpTel;
            EmployerOrganizationPostalCode = info.EmpPostcode;
            ParticipantName = info.Contacts;
            ParticipantCode = info.ContactsType;
            ParticipantTelecom = info.ContactsTel;
            ParticipantAddress = info.ContactsAddress;

            // Called last, after every setter above has run its Validate rule.
            ClearError();
        }
        /// <summary>
        /// Copies the properties back field by field, with no check of the validation state first.
        /// Only Age is written among the age fields, so AgeMonth and AgeDay in the model keep the
        /// values they had. SaveData writes BabyAge as it stands, so an age text derived in SetData
        /// is stored in CaseInfo from then on.
        /// </summary>
        public void SaveData(PatientCaseModel model)
        {
            var info = model.Info;
            // info1 is the CaseInfo part. It receives the baby fields, NativePlace, Address, Tel
            // and Postcode, and every other value goes to Info.
            var info1 = model.CaseInfo;

            info.Name = Name;
            info.Sex = Sex;
            info.BirthDate = BirthTime;
            info.Age = Age;
            info.Nationality = Nationality;
            info.EthnicGroup = EthnicGroupCode;
            info1.BabyAge = BabyAge;
            info1.BabyBirthWeight = BabyBornWeight;
            info1.BabyWeight = BabyInWeight;
            info.BirthPlace = BirthPlace;
            info1.NativePlace = NativePlace;
            info.EthnicGroup = EthnicGroupCode;
            info.IdType = CertificateType;
            info.IdNo = ID;
            info.Occupation = Occupation;
            info.Marital = MaritalStatus;
            info1.Address = Address;
            info1.Tel = Telecom;
            info1.Postcode = PostalCode;
            info.HkAddress = NativePlaceAddress;
            info.HkTel = NativePlaceTelecom;
            info.HkPostcode = NativePostalCode;
            info.EmpName = EmployerOrganizationAddress;
            info.EmpTel = WorkTelecom;
            info.EmpPostcode = EmployerOrganizationPostalCode;
            info.Contacts = ParticipantName;
            info.ContactsType = ParticipantCode;
            info.ContactsTel = ParticipantTelecom;
            info.ContactsAddress = ParticipantAddress;
        }
        /// <summary>
        /// 姓名
        /// </summary>
        [Validate]
        public string Name
        {
            get => GetString();
            set
            {
                SetValue(value);
                // The rule fails for both null and an empty string, so a name of only spaces still
                // passes.
                Validate(() => !string.IsNullOrEmpty(value));
            }
        }
        /// <summary>
        /// 性别
        /// </summary>
        [Validate]
        public string Sex
        {
            get => GetString();
            set
            {
                SetValue(value);
                // Like Name, this property is required, so an empty value fails the rule.
                Validate(() => !string.IsNullOrEmpty(value));
            }
        }
        /// <summary>
        /// 出生时间
        /// </summary>
        public DateTime? BirthTime
        {
            get => (DateTime?)GetValue();
            set => SetValue(value);
        }
        /// <summary>
        /// 年龄
        /// </summary>
        [Validate]
        public int Age
        {
            get => GetInt();
            set
            {
                SetValue(value);
                // Age passes when it is at least 1, or when a month or day age is set. For
                // example, Age 0, AgeMonth 0 and AgeDay 3 passes, while all three at 0 fails. The
                // AgeMonth and AgeDay setters do not re-run this rule, so it only updates when Age
                // itself is assigned.
                Validate(() => value >= 1 || AgeMonth > 0 || AgeDay > 0);
            }
        }
        /// <summary>
        /// 月龄
        /// </summary>
        public int AgeMonth
        {
            get => GetInt();
            set => SetValue(value);
        }
        /// <summary>
        /// 天龄
        /// </summary>
        public int AgeDay
        {
            get => GetInt();
            set => SetValue(value);
        }
        /// <summary>
        /// 国籍
        /// </summary>
        [Validate]
        public string Nationality
        {
            get => GetString();
            set
            {
                SetValue(value);
                // Required field, with the same null-or-empty rule as Name.
                Validate(() => !string.IsNullOrEmpty(value));
            }
        }
        /// <summary>
        /// 新生儿年龄
        /// </summary>
        public string BabyAge
        {
            // This property is set either from CaseInfo.BabyAge or from the text SetData builds,
            // and it can be edited freely because it has no rule.
            get => GetString();
            set => SetValue(value);
        }
        /// <summary>
        /// 新生儿出生体重 g
        /// </summary>
        public int? BabyBornWeight
        {
            get => (int?)GetValue();
            set => SetValue(value);
        }
        /// <summary>
        /// 新生儿入院体重 g
        /// </summary>
        public int? BabyInWeight
        {
            get => (int?)GetValue();
            set => SetValue(value);
        }
        /// <summary>
        /// 出生地
        /// </summary>
        public string BirthPlace
        {
            get => GetString();
            set => SetValue(value);
        }
        /// <summary>
        /// 籍贯
        /// </summary>
        public string NativePlace
        {
            get => GetString();
            set => SetValue(value);
        }
        /// <summary>
        /// 民族
        /// </summary>
        [Validate]
        public string EthnicGroupCode
        {
            get => GetString();
            set
            {
                SetValue(value);
                // Required field. SaveData assigns EthnicGroupCode to info.EthnicGroup.
                Validate(() => !string.IsNullOrEmpty(value));
            }
        }
        /// <summary>
        /// 证件类型
        /// </summary>
        public string CertificateType
        {
            get => GetString();
            set => SetValue(value);
        }
        /// <summary>
        /// 证件号码
        /// </summary>
        [Validate]
        public string ID
        {
            get => GetString();
            set
            {
                SetValue(value);
                // The identity number must not be empty, but CertificateType has no rule and may
                // be left blank.
                Validate(() => !string.IsNullOrEmpty(value));
            }
        }
        /// <summary>
        /// 职业
        /// </summary>
        [Validate]
        public string Occupation
        {
            get => GetString();
            set
            {
                SetValue(value);
                Validate(() => !string.IsNullOrEmpty(value));
            }
        }
        /// <summary>
        /// 婚姻状况
        /// </summary>
        [Validate]
        public string MaritalStatus
        {
            get => GetString();
            set
            {
                SetValue(value);
                Validate(() => !string.IsNullOrEmpty(value));
            }
        }
        /// <summary>
        /// 住址
        /// </summary>
        public string Address
        {
            get => GetString();
            set => SetValue(value);
        }
        /// <summary>
        /// 联系方式
        /// </summary>
        public string Telecom
        {
            get => GetString();
            set => SetValue(value);
        }
        /// <summary>
        /// 邮政编码。URL: http://www.hl7.org/implement/standards/fhir/valueset-postalcode.html
        /// </summary>
        [Validate]
        public string PostalCode
        {
            get => GetString();
            set
            {
                SetValue(value);
                // An empty postal code is allowed. Otherwise the value may be at most 6
                // characters, so "100080" passes and "1000800" fails. The characters themselves
                // are not checked.
                Validate(() => string.IsNullOrEmpty(value) || value.Length <= 6);
            }
        }
        /// <summary>
        /// 户口地址
        /// </summary>
        public string NativePlaceAddress
        {
            get => GetString();
            set => SetValue(value);
        }
        /// <summary>
        /// 户口地址联系方式
        /// </summary>
        public string NativePlaceTelecom
        {
            get => GetString();
            set => SetValue(value);
        }
        /// <summary>
        /// 户口地址邮政编码
        /// </summary>
        [Validate]
        public string NativePostalCode
        {
            get => GetString();
            set
            {
                SetValue(value);
                // Uses the same optional, length-at-most-6 rule as PostalCode.
                Validate(() => string.IsNullOrEmpty(value) || value.Length <= 6);
            }
        }
        /// <summary>
        /// 工作单位
        /// </summary>
        public string EmployerOrganizationAddress
        {
            get => GetString();
            set => SetValue(value);
        }
        /// <summary>
        /// 工作单位联系方式
        /// </summary>
        public string WorkTelecom
        {
            get => GetString();
            set => SetValue(value);
        }
        /// <summary>
        /// 工作单位邮政编码
        /// </summary>
        [Validate]
        public string EmployerOrganizationPostalCode
        {
            get => GetString();
            set
            {
                SetValue(value);
                // Uses the same optional, length-at-most-6 rule as PostalCode.
                Validate(() => string.IsNullOrEmpty(value) || value.Length <= 6);
            }
        }
        /// <summary>
        /// 联系人姓名
        /// </summary>
        public string ParticipantName
        {
            get => GetString();
            set => SetValue(value);
        }
        /// <summary>
        /// 与联系人关系
        /// </summary>
        public string ParticipantCode
        {
            // This property holds the model's ContactsType value, the relationship to the contact,
            // under the name ParticipantCode.
            get => GetString();
            set => SetValue(value);
        }
        /// <summary>
        /// 联系人联系方式
        /// </summary>
        public string ParticipantTelecom
        {
            get => GetString();
            set => SetValue(value);
        }
        /// <summary>
        /// 联系人地址
        /// </summary>
        public string ParticipantAddress
        {
            get => GetString();
            set => SetValue(value);
        }

        /// <summary>
        /// This field stays null until SetData runs, so code that reads Info before loading gets
        /// null.
        /// </summary>
        PatientCaseModel _info;
        public PatientCaseModel Info
        {
            get => _info;
            private set => _info = value;
        }
    }
}
