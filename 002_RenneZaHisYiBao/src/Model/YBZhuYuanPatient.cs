/*
 * Holds one patient's record as plain mutable state, with no logic of its own. Every value sits in
 * a private field behind a get/set property that stores and returns it unchanged, so it does no
 * validation, conversion or change notification. Callers fill the object field by field and read
 * it back later. It has one public field, YBPropertyMap, and two auto-properties, Details and
 * ZhuYuanStatus. After construction Details is the only collection that is not null, so any code
 * that reads the other lists or the map must check for null or assign them first.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Windows.Markup;

namespace RenneZa.His.YiBao.Model
{
    /// <summary>
    /// Derives from YBObject and adds only storage. No setter here rejects null, empty or
    /// out-of-range values, and no field is kept in step with another. A caller that sets one value
    /// must update any related values itself.
    /// </summary>
    public class YBZhuYuanPatient : YBObject
    {
        /// <summary>
        /// The string fields from here on start as null, not as an empty string. Code that formats
        /// or compares them has to handle null.
        /// </summary>
        private string _PatientCostType;
        /// <summary>
        /// Advances is a decimal and starts at 0, so an unset amount cannot be told apart from a
        /// real zero.
        /// </summary>
        private decimal _Advances;
        private string _BuChangType;
        private string _ShangHaiType;
        /// <summary>
        /// The backing field for RuYuanDateTime; the property name differs from the field name.
        /// Being nullable, it stays null until a caller sets it.
        /// </summary>
        private DateTime? _RuYuanTime;
        private string _PatientName;
        private string _ZhuYuanNo;
        private string _Sex;
        /// <summary>
        /// Age, AgeMonths and AgeDays are three independent ints starting at 0. Nothing here
        /// derives them from BirthDay or keeps them consistent with it or with each other.
        /// </summary>
        private int _Age;
        private int _AgeMonths;
        private int _AgeDays;
        private DateTime? _BirthDay;
        /// <summary>
        /// IsBaby starts false. Nothing here ties it to Parents, BabyBirthDay or the age fields.
        /// </summary>
        private bool _IsBaby;
        private string _Parents;
        /// <summary>
        /// Weight is a float, unlike the decimal money fields, so values such as 3.1 are held only
        /// approximately.
        /// </summary>
        private float _Weight;
        private string _IDNumber;
        private string _Address;
        private string _Occupation;
        private string _OccupationId;
        private string _EmployerOrganizationAddress;
        private string _ParticipantName;
        private string _ParticipantTelecom;
        private string _RuYuanKeShi;
        private string _RuYuanKeShiName;
        private string _RuYuanZhenDuan;
        private string _RuYuanZhenDuanCode;
        private string _OtherZhenDuan;
        private string _OtherZhenDuanId;
        private string _RuYuanType;
        private string _RuYuanStatus;
        private string _ZhuYuanSurgery;
        private string _ZhuYuanSurgeryId;
        private bool _IsPestilence;
        private bool _IsZhuanZhen;
        private string _MenZhenDoctor;
        private string _MenZhenDoctorId;
        private string _GuanChuangNurse;
        private string _GuanChuangNurseId;
        private string _Remark;
        private string _YiBaoNo;
        private string _MenZhenDoctorParams;
        private bool _IsFuZhenYuYue;
        private string _BingLiNo;
        private string _BedNo;
        private string _InsureType;
        private string _YiBaoId;
        private string _YiBaoPatientId;
        private string _ChuYuanStatus;
        /// <summary>
        /// Unlike _RuYuanTime, this date is not nullable, so an unset ChuYuanDate reads as
        /// DateTime.MinValue rather than null. Callers must compare against that value to detect
        /// "not set".
        /// </summary>
        private DateTime _ChuYuanDate;
        /// <summary>
        /// Cost and Cost2 are separate decimals starting at 0. Neither is computed from Details or
        /// from the other.
        /// </summary>
        private decimal _Cost;
        private decimal _Cost2;
        private string _ChuYuanZhenDuan;
        private string _ChuYuanZhenDuanCode;
        private string _ZhuYuanDoctorId;
        private string _ZhuYuanDoctor;
        private string _YiLiaoType;
        /// <summary>
        /// IsJieSuaned, YBJieSuanId, JieSuanId and Jsxx01 are stored separately. Setting one does
        /// not update or check the others.
        /// </summary>
        private bool _IsJieSuaned;
        private string _YBJieSuanId;

        /// <summary>
        /// A public field, not a property, so code that works only with properties does not see it.
        /// It is null after construction, so indexing it before a caller assigns a dictionary
        /// throws NullReferenceException.
        /// </summary>
        public Dictionary<string, YBPropertyGroup<YBProperty>> YBPropertyMap;

        /// <summary>
        /// Null until assigned, unlike Details, which starts as an empty list. Enumerating
        /// DiagnosisList on a fresh object throws.
        /// </summary>
        private List<YBDiagnosis> _DiagnosisList;

        private string _PatientId;
        /// <summary>
        /// Like _DiagnosisList, this list starts null rather than empty.
        /// </summary>
        private List<YBSurgery> _SurgerysList;

        private string _BingZhongType;

        private string _BingZhongName;

        private string _BingZhongCode;

        private string _BingQing;

        private string _ShengYuType;

        private string _ShengYuSurgeryType;

        private bool _IsWanYu;

        private bool _IsShengYuZaoChan;

        private string _ShengYuNo;

        /// <summary>
        /// ShengYuWeeks, ShengYuCount and ShengYuBabies start at 0 and accept any int, negatives
        /// included.
        /// </summary>
        private int _ShengYuWeeks;

        private int _ShengYuCount;

        private int _ShengYuBabies;

        /// <summary>
        /// A string form kept apart from _RuYuanDiagnosisList. Changing one does not change the
        /// other.
        /// </summary>
        private string _RuYuanZhenDuanList;

        private DateTime? _BabyBirthDay;

        private string _ChuYuanKeShi;

        private string _ChuYuanKeShiName;

        /// <summary>
        /// MaxLimit starts at 0. Nothing here checks Cost or Cost2 against it.
        /// </summary>
        private decimal _MaxLimit;

        private string _YBCenterCode;

        private string _InsuplcAdmdvs;

        /// <summary>
        /// AreaType is an int defaulting to 0. This class gives no meaning to any of its values.
        /// </summary>
        private int _AreaType;

        private string _PsnType;

        /// <summary>
        /// Also null until assigned, like the other diagnosis list.
        /// </summary>
        private List<YBDiagnosis> _RuYuanDiagnosisList;

        /// <summary>
        /// These two counters start at 0 and accept any int. This class never increments them or
        /// derives them from Details.
        /// </summary>
        private int _minpacunt_drug_trac_cnt;

        private int _mcs_trac_cnt;

        private string _ZyCode;

        private bool _IsGongJi;

        /// <summary>
        /// Fully qualified because its type comes from the RenneZa.His.Models.Db namespace, which
        /// has no using directive here. It starts null.
        /// </summary>
        private RenneZa.His.Models.Db.YbZyJsxx01 _Jsxx01;

        /// <summary>
        /// Nullable, so null marks "no value", while YBJieSuanId holds a separate string.
        /// </summary>
        private long? _JieSuanId;

        public string PatientCostType
        {
            get { return _PatientCostType; }
            set { _PatientCostType = value; }
        }

        public decimal Advances
        {
            get { return _Advances; }
            set { _Advances = value; }
        }

        public string BuChangType
        {
            get { return _BuChangType; }
            set { _BuChangType = value; }
        }

        public string ShangHaiType
        {
            get { return _ShangHaiType; }
            set { _ShangHaiType = value; }
        }

        /// <summary>
        /// Reads and writes _RuYuanTime, so a search for a field named after this property finds
        /// nothing.
        /// </summary>
        public DateTime? RuYuanDateTime
        {
            get { return _RuYuanTime; }
            set { _RuYuanTime = value; }
        }

        public string PatientName
        {
            get { return _PatientName; }
            set { _PatientName = value; }
        }

        public string ZhuYuanNo
        {
            get { return _ZhuYuanNo; }
            set { _ZhuYuanNo = value; }
        }

        public string Sex
        {
            get { return _Sex; }
            set { _Sex = value; }
        }

        /// <summary>
        /// Returns only the whole-number part the caller stored. AgeMonths and AgeDays are not
        /// folded into it.
        /// </summary>
        public int Age
        {
            get { return _Age; }
            set { _Age = value; }
        }

        public int AgeMonths
        {
            get { return _AgeMonths; }
            set { _AgeMonths = value; }
        }

        public int AgeDays
        {
            get { return _AgeDays; }
            set { _AgeDays = value; }
        }

        /// <summary>
        /// Null when unset. No age value is recalculated when it changes.
        /// </summary>
        public DateTime? BirthDay
        {
            get { return _BirthDay; }
            set { _BirthDay = value; }
        }

        public bool IsBaby
        {
            get { return _IsBaby; }
            set { _IsBaby = value; }
        }

        public string Parents
        {
            get { return _Parents; }
            set { _Parents = value; }
        }

        /// <summary>
        /// The float is returned as stored, with no rounding or unit conversion.
        /// </summary>
        public float Weight
        {
            get { return _Weight; }
            set { _Weight = value; }
        }

        public string IDNumber
        {
            get { return _IDNumber; }
            set { _IDNumber = value; }
        }

        public string Address
        {
            get { return _Address; }
            set { _Address = value; }
        }

        public string Occupation
        {
            get { return _Occupation; }
            set { _Occupation = value; }
        }

        public string OccupationId
        {
            get { return _OccupationId; }
            set { _OccupationId = value; }
        }

        public string EmployerOrganizationAddress
        {
            get { return _EmployerOrganizationAddress; }
            set { _EmployerOrganizationAddress = value; }
        }

        public string ParticipantName
        {
            get { return _ParticipantName; }
            set { _ParticipantName = value; }
        }

        public string ParticipantTelecom
        {
            get { return _ParticipantTelecom; }
            set { _ParticipantTelecom = value; }
        }

        public string RuYuanKeShi
        {
            get { return _RuYuanKeShi; }
            set { _RuYuanKeShi = value; }
        }

        public string RuYuanKeShiName
        {
            get { return _RuYuanKeShiName; }
            set { _RuYuanKeShiName = value; }
        }

        public string RuYuanZhenDuan
        {
            get { return _RuYuanZhenDuan; }
            set { _RuYuanZhenDuan = value; }
        }

        public string RuYuanZhenDuanCode
        {
            get { return _RuYuanZhenDuanCode; }
            set { _RuYuanZhenDuanCode = value; }
        }

        public string OtherZhenDuan
        {
            get { return _OtherZhenDuan; }
            set { _OtherZhenDuan = value; }
        }

        public string OtherZhenDuanId
        {
            get { return _OtherZhenDuanId; }
            set { _OtherZhenDuanId = value; }
        }

        public string RuYuanType
        {
            get { return _RuYuanType; }
            set { _RuYuanType = value; }
        }

        public string RuYuanStatus
        {
            get { return _RuYuanStatus; }
            set { _RuYuanStatus = value; }
        }

        public string ZhuYuanSurgery
        {
            get { return _ZhuYuanSurgery; }
            set { _ZhuYuanSurgery = value; }
        }

        public string ZhuYuanSurgeryId
        {
            get { return _ZhuYuanSurgeryId; }
            set { _ZhuYuanSurgeryId = value; }
        }

        public bool IsPestilence
        {
            get { return _IsPestilence; }
            set { _IsPestilence = value; }
        }

        public bool IsZhuanZhen
        {
            get { return _IsZhuanZhen; }
            set { _IsZhuanZhen = value; }
        }

        public string MenZhenDoctor
        {
            get { return _MenZhenDoctor; }
            set { _MenZhenDoctor = value; }
        }

        public string MenZhenDoctorId
        {
            get { return _MenZhenDoctorId; }
            set { _MenZhenDoctorId = value; }
        }

        public string GuanChuangNurse
        {
            get { return _GuanChuangNurse; }
            set { _GuanChuangNurse = value; }
        }

        public string GuanChuangNurseId
        {
            get { return _GuanChuangNurseId; }
            set { _GuanChuangNurseId = value; }
        }

        public string Remark
        {
            get { return _Remark; }
            set { _Remark = value; }
        }

        public string YiBaoNo
        {
            get { return _YiBaoNo; }
            set { _YiBaoNo = value; }
        }

        public string MenZhenDoctorParams
        {
            get { return _MenZhenDoctorParams; }
            set { _MenZhenDoctorParams = value; }
        }

        public bool IsFuZhenYuYue
        {
            get { return _IsFuZhenYuYue; }
            set { _IsFuZhenYuYue = value; }
        }

        public string BingLiNo
        {
            get { return _BingLiNo; }
            set { _BingLiNo = value; }
        }

        public string BedNo
        {
            get { return _BedNo; }
            set { _BedNo = value; }
        }

        public string InsureType
        {
            get { return _InsureType; }
            set { _InsureType = value; }
        }

        public string YiBaoId
        {
            get { return _YiBaoId; }
            set { _YiBaoId = value; }
        }

        public string YiBaoPatientId
        {
            get { return _YiBaoPatientId; }
            set { _YiBaoPatientId = value; }
        }

        public string ChuYuanStatus
        {
            get { return _ChuYuanStatus; }
            set { _ChuYuanStatus = value; }
        }

        /// <summary>
        /// A fresh object reads DateTime.MinValue here, not null. Code that needs "not yet set" has
        /// to test for that value.
        /// </summary>
        public DateTime ChuYuanDate
        {
            get { return _ChuYuanDate; }
            set { _ChuYuanDate = value; }
        }

        /// <summary>
        /// The setter stores any decimal, negatives included. Nothing here totals Details into it.
        /// </summary>
        public decimal Cost
        {
            get { return _Cost; }
            set { _Cost = value; }
        }

        public decimal Cost2
        {
            get { return _Cost2; }
            set { _Cost2 = value; }
        }

        public string ChuYuanZhenDuan
        {
            get { return _ChuYuanZhenDuan; }
            set { _ChuYuanZhenDuan = value; }
        }

        public string ChuYuanZhenDuanCode
        {
            get { return _ChuYuanZhenDuanCode; }
            set { _ChuYuanZhenDuanCode = value; }
        }

        public string ZhuYuanDoctorId
        {
            get { return _ZhuYuanDoctorId; }
            set { _ZhuYuanDoctorId = value; }
        }

        public string ZhuYuanDoctor
        {
            get { return _ZhuYuanDoctor; }
            set { _ZhuYuanDoctor = value; }
        }

        public string YiLiaoType
        {
            get { return _YiLiaoType; }
            set { _YiLiaoType = value; }
        }

        /// <summary>
        /// A plain flag. Setting it true does not require YBJieSuanId or JieSuanId to be filled,
        /// and setting it false does not clear them.
        /// </summary>
        public bool IsJieSuaned
        {
            get { return _IsJieSuaned; }
            set { _IsJieSuaned = value; }
        }

        public string YBJieSuanId
        {
            get { return _YBJieSuanId; }
            set { _YBJieSuanId = value; }
        }

        /// <summary>
        /// The getter hands out the stored list itself, not a copy, so edits a caller makes to the
        /// returned list change this object's list.
        /// </summary>
        public List<YBDiagnosis> DiagnosisList
        {
            get { return _DiagnosisList; }
            set { _DiagnosisList = value; }
        }

        /// <summary>
        /// 费用明细: the stay's cost lines handed to the insurance commands; empty until a caller
        /// fills it.
        /// </summary>
        public List<YBZhuYuanCostDetailItem> Details { get; set; } = new List<YBZhuYuanCostDetailItem>();

        public string PatientId
        {
            get { return _PatientId; }
            set { _PatientId = value; }
        }

        /// <summary>
        /// Returns the same list reference it was given, and null until a caller sets it.
        /// </summary>
        public List<YBSurgery> SurgerysList
        {
            get { return _SurgerysList; }
            set { _SurgerysList = value; }
        }

        public string BingZhongType
        {
            get { return _BingZhongType; }
            set { _BingZhongType = value; }
        }

        public string BingZhongName
        {
            get { return _BingZhongName; }
            set { _BingZhongName = value; }
        }

        public string BingZhongCode
        {
            get { return _BingZhongCode; }
            set { _BingZhongCode = value; }
        }

        public string BingQing
        {
            get { return _BingQing; }
            set { _BingQing = value; }
        }

        public string ShengYuType
        {
            get { return _ShengYuType; }
            set { _ShengYuType = value; }
        }

        public string ShengYuSurgeryType
        {
            get { return _ShengYuSurgeryType; }
            set { _ShengYuSurgeryType = value; }
        }

        public bool IsWanYu
        {
            get { return _IsWanYu; }
            set { _IsWanYu = value; }
        }

        public bool IsShengYuZaoChan
        {
            get { return _IsShengYuZaoChan; }
            set { _IsShengYuZaoChan = value; }
        }

        public string ShengYuNo
        {
            get { return _ShengYuNo; }
            set { _ShengYuNo = value; }
        }

        public int ShengYuWeeks
        {
            get { return _ShengYuWeeks; }
            set { _ShengYuWeeks = value; }
        }

        public int ShengYuCount
        {
            get { return _ShengYuCount; }
            set { _ShengYuCount = value; }
        }

        public int ShengYuBabies
        {
            get { return _ShengYuBabies; }
            set { _ShengYuBabies = value; }
        }

        /// <summary>
        /// A plain string that the RuYuanDiagnosisList setter does not rebuild. Keeping the two
        /// consistent is up to the caller.
        /// </summary>
        public string RuYuanZhenDuanList
        {
            get { return _RuYuanZhenDuanList; }
            set { _RuYuanZhenDuanList = value; }
        }

        public DateTime? BabyBirthDay
        {
            get { return _BabyBirthDay; }
            set { _BabyBirthDay = value; }
        }

        public string ChuYuanKeShi
        {
            get { return _ChuYuanKeShi; }
            set { _ChuYuanKeShi = value; }
        }

        public string ChuYuanKeShiName
        {
            get { return _ChuYuanKeShiName; }
            set { _ChuYuanKeShiName = value; }
        }

        /// <summary>
        /// Stored as given. Reading it does not compare it against Cost or Cost2.
        /// </summary>
        public decimal MaxLimit
        {
            get { return _MaxLimit; }
            set { _MaxLimit = value; }
        }

        public string YBCenterCode
        {
            get { return _YBCenterCode; }
            set { _YBCenterCode = value; }
        }

        public string InsuplcAdmdvs
        {
            get { return _InsuplcAdmdvs; }
            set { _InsuplcAdmdvs = value; }
        }

        /// <summary>
        /// 住院状态
        /// </summary>
        public int ZhuYuanStatus { get; set; }

        /// <summary>
        /// Returns 0 on a fresh object. That is an ordinary int value, not a marker for "not set".
        /// </summary>
        public int AreaType
        {
            get { return _AreaType; }
            set { _AreaType = value; }
        }

        public string PsnType
        {
            get { return _PsnType; }
            set { _PsnType = value; }
        }

        /// <summary>
        /// Same reference semantics as DiagnosisList. Starts null.
        /// </summary>
        public List<YBDiagnosis> RuYuanDiagnosisList
        {
            get { return _RuYuanDiagnosisList; }
            set { _RuYuanDiagnosisList = value; }
        }

        /// <summary>
        /// Lower-case, underscore-separated name kept as is. The getter returns whatever count was
        /// last set, 0 by default.
        /// </summary>
        public int minpacunt_drug_trac_cnt
        {
            get { return _minpacunt_drug_trac_cnt; }
            set { _minpacunt_drug_trac_cnt = value; }
        }

        /// <summary>
        /// Same behaviour as minpacunt_drug_trac_cnt, as an independent counter.
        /// </summary>
        public int mcs_trac_cnt
        {
            get { return _mcs_trac_cnt; }
            set { _mcs_trac_cnt = value; }
        }

        public string ZyCode
        {
            get { return _ZyCode; }
            set { _ZyCode = value; }
        }

        public bool IsGongJi
        {
            get { return _IsGongJi; }
            set { _IsGongJi = value; }
        }

        /// <summary>
        /// Returns the stored object reference unchanged, null until assigned.
        /// </summary>
        public RenneZa.His.Models.Db.YbZyJsxx01 Jsxx01
        {
            get { return _Jsxx01; }
            set { _Jsxx01 = value; }
        }

        /// <summary>
        /// Null means no value was set, which a plain long could not express.
        /// </summary>
        public long? JieSuanId
        {
            get { return _JieSuanId; }
            set { _JieSuanId = value; }
        }

        /// <summary>
        /// Does nothing, so each member keeps its language default or initializer. Strings, lists,
        /// nullable dates, Jsxx01 and YBPropertyMap are null, numbers are 0, bools are false and
        /// ChuYuanDate is DateTime.MinValue. Details alone holds a new empty list.
        /// </summary>
        public YBZhuYuanPatient()
        {
        }
    }
}
