/*
 * Loads a patient registration record into bindable properties, checks each required field as it
 * is assigned, and builds a new record from the edited values. Property values live in the base
 * class store, keyed by property name, and each required field's setter calls Validate with its
 * own message. Init must be awaited first: after the local cache has loaded, it fills the lookup
 * maps the form binds to. Setting BirthDay recalculates the age fields from the admission date,
 * and setting an ID number that passes the check overwrites BirthDay and Sex, so the order of
 * assignments in SetData decides which value wins. SetData also rebuilds the insurance context
 * panel inside YBPanel on the UI dispatcher.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using RenneZa.Common;
using RenneZa.Common.Fragments;
using RenneZa.Common.Interfaces;
using RenneZa.Common.Model;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.His.Common.Base;
using RenneZa.His.Common.HisCache;
using RenneZa.His.Models.Db;
using RenneZa.His.Models.Model;
using RenneZa.His.YiBao.Fragments;
using RenneZa.His.YiBao.Service;
using RenneZa.His.YiBao.Util;
using RenneZa.His.ZhuYuan.Fragments.Cost;

namespace RenneZa.His.ZhuYuan.Fragments.PatientInfo
{
    /// <summary>
    /// PatientInfoFgmVM
    /// </summary>
    public class PatientInfoFgmVM : ModalViewModel
    {
        /// <summary>
        /// Raised only while BuildAge is writing the age fields. If BuildAge is entered with both
        /// dates present while this flag is raised, it returns without recalculating.
        /// </summary>
        private bool _updateByAge;
        /// <summary>
        /// Host grid for the insurance context panel. SetData clears it and refills it on the
        /// dispatcher, so it must be assigned before SetData runs; otherwise the callback throws a
        /// NullReferenceException.
        /// </summary>
        public Grid YBPanel;

        public PatientInfoFgmVM()
        {
            this.Title = "基本信息";
            // Domain is created here, so Init can call its map initialisers directly.
            this.Domain = new CostDomain();
        }

        /// <summary>
        /// Derived value written by the PatientCostType setter from YBCommUtil.IsZiFei. A value set
        /// directly is replaced the next time the cost type is assigned.
        /// </summary>
        public bool IsZiFei
        {
            get { return this.GetBool("IsZiFei"); }
            set { this.SetValue(value, "IsZiFei"); }
        }

        public CostDomain Domain
        {
            get { return (CostDomain)this.GetValue("Domain"); }
            set { this.SetValue(value, "Domain"); }
        }

        /// <summary>
        /// Both birth-insurance maps begin with an empty key mapped to an empty label, which gives
        /// a blank choice. The contact-type map is built only after the cache wait completes.
        /// ToDictionary throws ArgumentException if two cached entries share an Id.
        /// </summary>
        public async Task Init()
        {
            ShengYuMap = new Dictionary<string, string>()
            {
                [""] = "",[EzShengYuType.JiuZhen] = "孕周内就诊",[EzShengYuType.DanGeYouShen] = "孕周内1人有生育保险",[EzShengYuType.DanGeWuShen] = "孕周内1人无生育保险",[EzShengYuType.ShuangFang] = "孕周内2人有生育保险",[EzShengYuType.JiangGeWuShen] = "孕周内2人无生育保险 ",[EzShengYuType.WaijieSanFang] = "外阶段1人或以上有生育保险",[EzShengYuType.WaiJieWuShen] = "外阶段孕产人员无生育保险"
            };

            ShengYuSurgeryTypeMap = new Dictionary<string, string>()
            {
                [""] = "",[EzShengYuChanCiType.YiDi] = "孕周内1次迟产",[EzShengYuChanCiType.ErCi] = "孕周内2次分娩",[EzShengYuChanCiType.SanCi] = "孕周内3次分娩",[EzShengYuChanCiType.DuoCi] = "孕周内3次以上分娩",[EzShengYuChanCiType.WaiJie] = "外阶段1次及以上分娩",[EzShengYuChanCiType.WaiJieWuShen] = "外阶段孕产发生人员无生育保险"
            };

            // LoadBaseDict reads from the local cache, so it runs only after this wait completes.
            await HisLocalCacheUtil.WaitCacheLoaded();
            ParticipantCodeList = HisLocalCacheUtil.LoadBaseDict(CachedBaseType.ContactsType).ToDictionary(k => k.Id, v => v.Name);

            // Fills the Domain's own lookup maps for cost type, sex, occupation, marital status,
            // nationality, ethnic group and ID type.
            this.Domain.PatientCostTypeMapInit();
            this.Domain.SexMapInit();
            this.Domain.OccupationMapInit();
            this.Domain.MaritalStatusMapInit();
            this.Domain.NationalityMapInit();
            this.Domain.EthnicGroupMapInit();
            this.Domain.IdNoTypeMapInit();
        }

        /// <summary>
        /// The record passed to SetData, held as given. SaveData builds a new object and does not
        /// read it.
        /// </summary>
        public object OldPatientInfo { get; private set; }
        /// <summary>
        /// Admission time as it was loaded. Later edits to RuYuanDateTime do not change it.
        /// </summary>
        public DateTime OldRuYuanDateTime { get; private set; }

        [Validate]
        public string PatientCostType
        {
            get { return this.GetString("PatientCostType"); }
            set
            {
                this.SetValue(value, "PatientCostType");

                this.Validate(() => !string.IsNullOrEmpty(value), "病人类型不能为空", "PatientCostType");

                // The value is stored and validated before IsZiFei is derived, so an empty cost
                // type is still passed to IsZiFei.
                IsZiFei = YBCommUtil.IsZiFei(value);
            }
        }

        public decimal Advances
        {
            get { return this.GetDecimal("Advances"); }
            set { this.SetValue(value, "Advances"); }
        }

        [Validate]
        public DateTime? RuYuanDateTime
        {
            get { return (DateTime?)this.GetValue("RuYuanDateTime"); }
            set
            {
                this.SetValue(value, "RuYuanDateTime");

                Validate(() => value.HasValue, "入院日期不能为空", "RuYuanDateTime");
            }
        }

        [Validate]
        public string PatientName
        {
            get { return this.GetString("PatientName"); }
            set
            {
                this.SetValue(value, "PatientName");

                this.Validate(() => !string.IsNullOrEmpty(value), "病人姓名不能为空", "PatientName");
            }
        }

        public string ZhuYuanNo
        {
            get { return this.GetString("ZhuYuanNo"); }
            set { this.SetValue(value, "ZhuYuanNo"); }
        }

        public string ZyCode
        {
            get { return this.GetString("ZyCode"); }
            set { this.SetValue(value, "ZyCode"); }
        }

        [Validate]
        public string Sex
        {
            get { return this.GetString("Sex"); }
            set
            {
                this.SetValue(value, "Sex");

                this.Validate(() => !string.IsNullOrEmpty(value), "病人性别不能为空", "Sex");
            }
        }

        [Validate]
        public int Age
        {
            get { return this.GetInt("Age"); }
            set
            {
                this.SetValue(value, "Age");

                // IsBaby is read as it stands when Age is assigned, so a baby may have Age 0.
                // BuildAge sets IsBaby before Age for that reason of order.
                this.Validate(() => this.IsBaby || value > 0, "病人年龄不能为空", "Age");
            }
        }

        public int AgeMonths
        {
            get { return this.GetInt("AgeMonths"); }
            set
            {
                this.SetValue(value, "AgeMonths");

                // The accepted range is 0 to 12 inclusive. As with AgeDays (0 to 31), the check is
                // skipped entirely when IsBaby is true.
                this.Validate(() => this.IsBaby || (value >= 0 && value < 13), "月龄：0-12", "AgeMonths");
            }
        }

        public int AgeDays
        {
            get { return this.GetInt("AgeDays"); }
            set
            {
                this.SetValue(value, "AgeDays");

                this.Validate(() => this.IsBaby || (value >= 0 && value < 32), "天龄：0-31", "AgeDays");
            }
        }

        [Validate]
        public DateTime? BirthDay
        {
            get { return (DateTime?)this.GetValue("BirthDay"); }
            set
            {
                this.SetValue(value, "BirthDay");

                this.Validate(() => value.HasValue, "出生日期格式不正确", "BirthDay");

                // Runs after the value is stored, so BuildAge sees the new date. It also needs
                // RuYuanDateTime; if either date is missing, it zeroes all three age fields.
                BuildAge();
            }
        }

        [Validate]
        public DateTime? BabyBirthDay
        {
            get { return (DateTime?)this.GetValue("BabyBirthDay"); }
            set
            {
                this.SetValue(value, "BabyBirthDay");

                // Required only for babies. For other patients a null date passes.
                this.Validate(() => !this.IsBaby || value.HasValue, "出生日期格式不正确", "BabyBirthDay");
            }
        }

        public bool IsBaby
        {
            get { return this.GetBool("IsBaby"); }
            set { this.SetValue(value, "IsBaby"); }
        }

        public string Parents
        {
            get { return this.GetString("Parents"); }
            set { this.SetValue(value, "Parents"); }
        }

        [Validate]
        public float Weight
        {
            get { return this.GetFloat("Weight"); }
            set
            {
                this.SetValue(value, "Weight");

                // Reduces to: not a baby, or a weight above zero. A weight of 0 fails only when
                // IsBaby is true.
                this.Validate(() => (!this.IsBaby) || (this.IsBaby && value > 0), "请正确输入体重", "Weight");
            }
        }

        [Validate]
        public string IDNumber
        {
            get { return this.GetString("IDNumber"); }
            set
            {
                this.SetValue(value, "IDNumber");

                // On a successful check, this assigns BirthDay, which triggers BuildAge, and then
                // assigns Sex. Both overwrite any values set earlier.
                var identity = HisUtils.CheckIdentityCardNumber(value);
                if (identity.IsSuccess)
                {
                    //验证成功

                    //出生日期
                    BirthDay = DateTime.Parse(identity.BirthDate);

                    //性别
                    Sex = identity.SexCode;
                }

                // Reads IdNoType as it is currently held. The ID is mandatory and must pass the
                // check only when IdNoType is "1"; a blank or whitespace value passes under any
                // type.
                bool valid = !"1".Equals(IdNoType) || identity.IsSuccess || string.IsNullOrEmpty(value?.Trim());
                this.Validate(() => valid, "请填写身份证号", "IDNumber");
            }
        }

        public string Address
        {
            get { return this.GetString("Address"); }
            set { this.SetValue(value, "Address"); }
        }

        public string OccupationId
        {
            get { return this.GetString("OccupationId"); }
            set { this.SetValue(value, "OccupationId"); }
        }

        public string EmployerOrganizationAddress
        {
            get { return this.GetString("EmployerOrganizationAddress"); }
            set { this.SetValue(value, "EmployerOrganizationAddress"); }
        }

        [Validate]
        public string ParticipantName
        {
            get { return this.GetString("ParticipantName"); }
            set
            {
                this.SetValue(value, "ParticipantName");

                // Contact name is required only when Age is 14 or less. Age is read at the moment
                // this setter runs, so a later change to Age does not revalidate it.
                this.Validate(() => this.Age > 14 || !string.IsNullOrWhiteSpace(value), "联系人姓名不能为空", "ParticipantName");
            }
        }

        [Validate]
        public string ParticipantTelecom
        {
            get { return this.GetString("ParticipantTelecom"); }
            set
            {
                this.SetValue(value, "ParticipantTelecom");

                // Same age rule as ParticipantName: the contact phone is required only when Age is
                // 14 or less.
                this.Validate(() => this.Age > 14 || !string.IsNullOrWhiteSpace(value), "请填写联系人电话", "ParticipantTelecom");
            }
        }

        public string Remark
        {
            get { return this.GetString("Remark"); }
            set { this.SetValue(value, "Remark"); }
        }

        public string YiBaoNo
        {
            get { return this.GetString("YiBaoNo"); }
            set { this.SetValue(value, "YiBaoNo"); }
        }

        [Validate]
        public string Nationality
        {
            get { return this.GetString("Nationality"); }
            set
            {
                this.SetValue(value, "Nationality");

                this.Validate(() => !string.IsNullOrEmpty(value), "请选择国籍", "Nationality");
            }
        }

        [Validate]
        public string EthnicGroupCode
        {
            get { return this.GetString("EthnicGroupCode"); }
            set
            {
                this.SetValue(value, "EthnicGroupCode");

                this.Validate(() => !string.IsNullOrEmpty(value), "民族不能为空", "EthnicGroupCode");
            }
        }

        [Validate]
        public string MaritalStatus
        {
            get { return this.GetString("MaritalStatus"); }
            set
            {
                this.SetValue(value, "MaritalStatus");


                this.Validate(() => !string.IsNullOrEmpty(value), "婚姻状态不能为空", "MaritalStatus");
            }
        }

        public string NativePlace
        {
            get { return this.GetString("NativePlace"); }
            set { this.SetValue(value, "NativePlace"); }
        }

        public string ParticipantAddress
        {
            get { return this.GetString("ParticipantAddress"); }
            set { this.SetValue(value, "ParticipantAddress"); }
        }

        public string Telecom
        {
            get { return this.GetString("Telecom"); }
            set { this.SetValue(value, "Telecom"); }
        }

        public string PostalCode
        {
            get { return this.GetString("PostalCode"); }
            set { this.SetValue(value, "PostalCode"); }
        }

        public string NativePlaceAddress
        {
            get { return this.GetString("NativePlaceAddress"); }
            set { this.SetValue(value, "NativePlaceAddress"); }
        }

        public string NativePlaceTelecom
        {
            get { return this.GetString("NativePlaceTelecom"); }
            set { this.SetValue(value, "NativePlaceTelecom"); }
        }

        public string NativePostalCode
        {
            get { return this.GetString("NativePostalCode"); }
            set { this.SetValue(value, "NativePostalCode"); }
        }

        public string WorkTelecom
        {
            get { return this.GetString("WorkTelecom"); }
            set { this.SetValue(value, "WorkTelecom"); }
        }

        public string EmployerOrganizationPostalCode
        {
            get { return this.GetString("EmployerOrganizationPostalCode"); }
            set { this.SetValue(value, "EmployerOrganizationPostalCode"); }
        }

        public bool CanEditRuYuanDateTime
        {
            get { return this.GetBool("CanEditRuYuanDateTime"); }
            set { this.SetValue(value, "CanEditRuYuanDateTime"); }
        }

        public bool IsPuerperal
        {
            get { return this.GetBool("IsPuerperal"); }
            set { this.SetValue(value, "IsPuerperal"); }
        }
        public Dictionary<string, string> ShengYuMap
        {
            get { return (Dictionary<string, string>)this.GetValue("ShengYuMap"); }
            set { this.SetValue(value, "ShengYuMap"); }
        }

        public string ShengYuType
        {
            get { return this.GetString("ShengYuType"); }
            set { this.SetValue(value, "ShengYuType"); }
        }

        public Dictionary<string, string> ParticipantCodeList
        {
            get { return (Dictionary<string, string>)this.GetValue("ParticipantCodeList"); }
            set { this.SetValue(value, "ParticipantCodeList"); }
        }

        public string ParticipantCode
        {
            get { return this.GetString("ParticipantCode"); }
            set { this.SetValue(value, "ParticipantCode"); }
        }

        public string SurgeryCode
        {
            get { return this.GetString("SurgeryCode"); }
            set { this.SetValue(value, "SurgeryCode"); }
        }

        public string SurgeryName
        {
            get { return this.GetString("SurgeryName"); }
            set { this.SetValue(value, "SurgeryName"); }
        }

        public Dictionary<string, string> ShengYuSurgeryTypeMap
        {
            get { return (Dictionary<string, string>)this.GetValue("ShengYuSurgeryTypeMap"); }
            set { this.SetValue(value, "ShengYuSurgeryTypeMap"); }
        }

        public string ShengYuSurgeryType
        {
            get { return this.GetString("ShengYuSurgeryType"); }
            set { this.SetValue(value, "ShengYuSurgeryType"); }
        }

        public bool IsWanYu
        {
            get { return this.GetBool("IsWanYu"); }
            set { this.SetValue(value, "IsWanYu"); }
        }

        public bool IsShengYuZaoChan
        {
            get { return this.GetBool("IsShengYuZaoChan"); }
            set { this.SetValue(value, "IsShengYuZaoChan"); }
        }

        public string ShengYuNo
        {
            get { return this.GetString("ShengYuNo"); }
            set { this.SetValue(value, "ShengYuNo"); }
        }

        public int ShengYuWeeks
        {
            get { return this.GetInt("ShengYuWeeks"); }
            set { this.SetValue(value, "ShengYuWeeks"); }
        }

        public int ShengYuCount
        {
            get { return this.GetInt("ShengYuCount"); }
            set { this.SetValue(value, "ShengYuCount"); }
        }

        public int ShengYuBabies
        {
            get { return this.GetInt("ShengYuBabies"); }
            set { this.SetValue(value, "ShengYuBabies"); }
        }

        public decimal MaxLimit
        {
            get { return this.GetDecimal("MaxLimit"); }
            set { this.SetValue(value, "MaxLimit"); }
        }

        public bool IsCharger
        {
            get { return this.GetBool("IsCharger"); }
            set { this.SetValue(value, "IsCharger"); }
        }

        public DateTime? RegisterTime
        {
            get { return (DateTime?)this.GetValue("RegisterTime"); }
            set { this.SetValue(value, "RegisterTime"); }
        }

        public string IdNoType
        {
            get { return this.GetString("IdNoType"); }
            set { this.SetValue(value, "IdNoType"); }
        }

        public YBContextVM YBPanelVM { get; private set; }

        /// <summary>
        /// patient.EnterTime must have a value, or .Value throws InvalidOperationException.
        /// MedicalTypeCode must also be present, because int.Parse at the end of this method throws
        /// on a null or non-numeric cost type.
        /// </summary>
        public void SetData(ZyRegisterInfoModel patient)
        {
            this.OldPatientInfo = patient;
            this.OldRuYuanDateTime = patient.EnterTime.Value;

            this.PatientCostType = patient.MedicalTypeCode?.ToString();
            this.YiBaoNo = patient.YiLiaoIdNo;
            this.Advances = patient.Deposit.GetValueOrDefault();
            this.PatientName = patient.Name;
            this.RegisterTime = patient.RegisterTime;
            // RuYuanDateTime is assigned before BirthDay, so the BirthDay setter can calculate an
            // age from both dates.
            this.RuYuanDateTime = patient.EnterTime;
            this.ZhuYuanNo = patient.RegisterId;
            this.ZyCode = patient.ZyCode;
            this.BirthDay = patient.Birthday;
            // A valid ID number here replaces the BirthDay just assigned and sets Sex. Sex is
            // assigned again from the record on the next line but one, so the stored sex wins.
            this.IDNumber = patient.IdNo;
            this.BabyBirthDay = patient.ChildBirthTime;
            this.Sex = patient.Sex;
            // Stored age text overrides the values BuildAge calculated, but only for parts that
            // parse. Example: "3岁5月" gives ["3","5",""], so Age and AgeMonths are replaced and
            // AgeDays keeps the calculated value. An empty age string gives three nulls, and
            // TryParse fails on all of them.
            var age = ConvertToAge(patient.Age);
            int r;

            if (int.TryParse(age[0], out r))
                this.Age = r;
            if (int.TryParse(age[1], out r))
                this.AgeMonths = r;
            if (int.TryParse(age[2], out r))
                this.AgeDays = r;
            this.NativePlace = patient.NativePlace;
            // Empty stored values fall back to fixed defaults for occupation, nationality and
            // ethnic group. Marital status falls back to "", which fails its validation.
            this.OccupationId = !string.IsNullOrEmpty(patient.Occupation) ? patient.Occupation : "1-10";
            this.Nationality = !string.IsNullOrEmpty(patient.Nationality) ? patient.Nationality : "CN";
            this.EthnicGroupCode = !string.IsNullOrEmpty(patient.EthnicGroup) ? patient.EthnicGroup : "1";
            this.MaritalStatus = !string.IsNullOrEmpty(patient.Marital) ? patient.Marital : "";
            this.ParticipantName = patient.Contacts;
            // The contact phone falls back to the patient's Telephone when ContactsTel is empty.
            this.ParticipantTelecom = !string.IsNullOrEmpty(patient.ContactsTel) ? patient.ContactsTel : patient.Telephone;
            this.ParticipantAddress = patient.ContactsAddress;
            this.Address = patient.Address;
            this.Telecom = patient.Tel;
            this.PostalCode = patient.Postcode;
            this.NativePlaceAddress = patient.HkAddress;
            this.NativePlaceTelecom = patient.HkTel;
            this.NativePostalCode = patient.HkPostcode;
            this.EmployerOrganizationAddress = patient.EmpName;
            this.WorkTelecom = patient.EmpTel;
            this.EmployerOrganizationPostalCode = patient.EmpPostcode;
            // Overwrites any IsBaby value BuildAge set while the BirthDay and IDNumber setters
            // ran. Age, AgeMonths and AgeDays were validated earlier, against the earlier IsBaby.
            this.IsBaby = patient.IsBaby.GetValueOrDefault();
            this.Parents = patient.ParentName;

            // float.Parse uses the current culture here, while SaveData writes Weight with the
            // invariant culture. A non-numeric stored weight throws FormatException.
            this.Weight = !string.IsNullOrEmpty(patient.Weight) ? float.Parse(patient.Weight) : 0;
            this.Remark = patient.Remark;
            this.IsPuerperal = patient.IsPuerpera.GetValueOrDefault();
            this.ShengYuNo = patient.ShengYuNo;
            this.ShengYuType = patient.ShengYuType;
            this.ShengYuSurgeryType = patient.ShengYuSurgeryType;
            this.IsWanYu = patient.IsWanYu.GetValueOrDefault();
            this.ShengYuWeeks = patient.ShengYuWeeks.GetValueOrDefault();
            this.ShengYuCount = patient.ShengYuCount.GetValueOrDefault();
            this.ShengYuBabies = patient.ShengYuBabies.GetValueOrDefault();
            this.IsShengYuZaoChan = patient.IsShengYuZaoChan.GetValueOrDefault();
            this.MaxLimit = patient.MaxLimit.GetValueOrDefault();
            this.IdNoType = patient.IdNoType;
            this.ParticipantCode = patient.ContactsType;
            this.SurgeryCode = patient.SurgeryCode;
            this.SurgeryName = patient.SurgeryName;

            // The insurance panel is created for the single cost type just loaded.
            var ids = new List<int> {
                int.Parse(this.PatientCostType)
            };

            // Invoke runs synchronously on the UI thread, so YBPanel and YBPanelVM are updated by
            // the time SetData returns. The old panel is removed before the new one is added, so
            // the grid holds exactly one.
            Application.Current.Dispatcher.Invoke(new Action(delegate
            {
                YBContextPanel p = YBService.CreateYbContextPanel(ids, null);
                this.YBPanelVM = p.Model;
                this.YBPanel.Children.Clear();
                this.YBPanel.Children.Add(p);
            })
                );
        }

        /// <summary>
        /// Builds a new record from the current property values and does not touch OldPatientInfo.
        /// RuYuanDateTime must have a value, and PatientCostType must be numeric; otherwise .Value
        /// or int.Parse throws.
        /// </summary>
        public ZyRegisterInfoModel SaveData()
        {
            var p = new ZyRegisterInfoModel();

            p.EnterTime = RuYuanDateTime;
            // One admission value fills three record fields. RuYuanDate takes the unwrapped date,
            // while EnterTime and RuKeDate take it as nullable.
            p.RuYuanDate = RuYuanDateTime.Value;
            p.RuKeDate = RuYuanDateTime;
            p.MedicalTypeCode = int.Parse(PatientCostType);
            p.Advances = Advances;
            p.RegisterTime = RegisterTime;
            p.Name = PatientName;
            // Both index codes come from PatientName, and 9 is passed to each generator.
            p.PyCode = PyWbCode.getPyCode(PatientName, 9);
            p.WbCode = PyWbCode.getWbCode(PatientName, 9);
            p.Sex = Sex;
            p.Age = Age.ToString();
            p.AgeMonth = AgeMonths;
            p.AgeDay = AgeDays;
            // BirthDay is written to both BirthDate and Birthday.
            p.BirthDate = BirthDay;
            p.Birthday = BirthDay;
            p.ChildBirthTime = BabyBirthDay;
            p.IsBaby = IsBaby;
            p.ParentName = Parents;
            // Invariant culture keeps the decimal separator a period, whatever the machine locale.
            p.Weight = Weight.ToString(CultureInfo.InvariantCulture);
            p.IdNo = IDNumber;
            p.Address = Address;
            p.Profession = OccupationId;
            p.EmpName = EmployerOrganizationAddress;
            p.EmpTel = WorkTelecom;
            p.EmpPostcode = EmployerOrganizationPostalCode;
            p.Contacts = ParticipantName;
            p.ContactsTel = ParticipantTelecom;
            p.ContactsAddress = ParticipantAddress;
            p.Remark = Remark;
            p.YiLiaoIdNo = YiBaoNo;
            p.Nationality = Nationality;
            p.EthnicGroup = EthnicGroupCode;
            p.Marital = MaritalStatus;
            p.NativePlace = NativePlace;
            // Telecom is saved as Telephone, while SetData loads Telecom from patient.Tel.
            p.Telephone = Telecom;
            p.Postcode = PostalCode;
            p.HkAddress = NativePlaceAddress;
            p.HkTel = NativePlaceTelecom;
            p.HkPostcode = NativePostalCode;
            p.RegisterId = ZhuYuanNo;
            p.IsPuerpera = IsPuerperal;
            p.ShengYuNo = ShengYuNo;
            p.ShengYuType = ShengYuType;
            p.ShengYuSurgeryType = ShengYuSurgeryType;
            p.IsWanYu = IsWanYu;
            p.ShengYuWeeks = ShengYuWeeks;
            p.ShengYuCount = ShengYuCount;
            p.ShengYuBabies = ShengYuBabies;
            p.IsShengYuZaoChan = IsShengYuZaoChan;
            p.MaxLimit = MaxLimit;
            p.IdNoType = IdNoType;
            p.ContactsType = ParticipantCode;
            p.SurgeryCode = SurgeryCode;
            p.SurgeryName = SurgeryName;
            return p;
        }

        /// <summary>
        /// Splits the gap between BirthDay and RuYuanDateTime into years, months and days by
        /// borrowing from the admission date. Example: admission 2024-03-05, birth 2020-05-20. The
        /// day difference is 5 - 20 = -15; stepping back to February 2024 adds 29, so days = 14.
        /// The month difference is 2 - 5 = -3; adding 12 gives 9 and the year drops to 2023. The
        /// years are 2023 - 2020 = 3, so the result is 3 years, 9 months, 14 days.
        /// </summary>
        private void BuildAge()
        {
            // The flag is raised around these writes. None of the three age setters calls
            // BuildAge, so the writes go straight through.
            if (!BirthDay.HasValue || !RuYuanDateTime.HasValue)
            {
                _updateByAge = true;
                AgeDays = 0;
                AgeMonths = 0;
                Age = 0;
                _updateByAge = false;
                return;
            }

            if (_updateByAge)
            {
                return;
            }

            DateTime d1 = RuYuanDateTime.Value;
            DateTime d2 = BirthDay.Value;

            int d = d1.Day - d2.Day;

            // Each loop step moves d1 back one month and adds that month's length, until the day
            // difference is no longer negative. One step is usually enough, but a short month may
            // need another.
            while (d < 0)
            {
                d1 = d1.AddMonths(-1);
                d += DateTime.DaysInMonth(d1.Year, d1.Month);
            }
            int m = d1.Month - d2.Month;
            // Borrowing twelve months costs one year from d1 before the year difference is taken.
            if (m < 0)
            {
                m = m + 12;
                d1 = d1.AddYears(-1);
            }
            int y = d1.Year - d2.Year;

            _updateByAge = true;
            // A gap under one year marks the patient as a baby and sets Age to 0. IsBaby is set
            // before Age, so Age validation accepts the zero.
            if (y <= 0)
            {
                IsBaby = true;
                Age = 0;
            }
            else
            {
                Age = y;
            }
            // For a baby, a whole number of months with no spare days reports one day instead of
            // zero. Example: born 2024-01-05 and admitted 2024-03-05 gives 0 years, 2 months, 1
            // day.
            AgeDays = (d == 0 && IsBaby) ? 1 : d;
            AgeMonths = m;
            _updateByAge = false;
        }

        /// <summary>
        /// Splits stored age text into [years, months, days] using the 岁, 月 and 天 markers. Text
        /// without 岁 counts only as a bare integer of years. Examples: "5岁12天" gives ["5","","12"];
        /// "7" gives ["7","",""]; "abc" gives ["0","",""].
        /// </summary>
        public static string[] ConvertToAge(string nl)
        {
            string[] strReturn = new string[3];
            if (string.IsNullOrEmpty(nl))
            {
                // Null or empty input returns three nulls before the normalisation steps below, so
                // the year slot is not set to "0".
                return strReturn;
            }


            if (nl.Contains("岁"))
            {

                strReturn[0] = nl.Substring(0, nl.IndexOf("岁"));
                if (nl.Contains("月"))
                {
                    // Months are the text between 岁 and 月. Days are taken after 月 only when 月 is
                    // present; otherwise the branch below takes them after 岁.
                    strReturn[1] = nl.Substring(nl.IndexOf("岁") + 1, nl.IndexOf("月") - nl.IndexOf("岁") - 1);
                    if (nl.Contains("天"))
                    {
                        strReturn[2] = nl.Substring(nl.IndexOf("月") + 1, nl.IndexOf("天") - nl.IndexOf("月") - 1);
                    }
                }
                else if (nl.Contains("天"))
                {
                    strReturn[2] = nl.Substring(nl.IndexOf("岁") + 1, nl.IndexOf("天") - nl.IndexOf("岁") - 1);
                }

            }
            else
            {
                // Without 岁, only a bare integer is kept as years. Text such as "5月" fails
                // TryParse and falls through to year "0".
                int year = 0;
                if (int.TryParse(nl, out year))
                {
                    strReturn[0] = year + "";
                }
            }

            // After these steps the year slot always holds an integer string, and the month and
            // day slots hold an integer string or "".
            int t = 0;
            if (!int.TryParse(strReturn[0], out t)) strReturn[0] = "0";

            if (!int.TryParse(strReturn[1], out t)) strReturn[1] = "";

            if (!int.TryParse(strReturn[2], out t)) strReturn[2] = "";
            return strReturn;
        }
    }
}
