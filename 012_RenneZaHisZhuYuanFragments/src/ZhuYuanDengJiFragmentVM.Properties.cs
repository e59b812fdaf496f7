/*
 * Holds the form state of the inpatient registration dialog as properties. Apart from two plain
 * fields, their values live in the base view model's store: they are read with GetInt, GetString,
 * GetBool, GetFloat or GetValue and written with SetValue, each under the property's own name.
 * Validated setters store the new value first and then call Validate with a check, a message and
 * the same name, so an invalid value is kept while its error is recorded. Some setters drive
 * others. An ID number that passes the identity check fills BirthDay and Sex, and BirthDay in turn
 * recomputes the age. Setting the admitting department rebuilds BedParams, and the user can refuse
 * to clear the follow-up booking flag.
 */
using System;
using System.Windows;

using RenneZa.His.Common;
using RenneZa.Common.Model;
using RenneZa.His.Models;
using RenneZa.His.YiBao.Fragments;

namespace RenneZa.His.ZhuYuan.Fragments
{
    public partial class ZhuYuanDengJiFragmentVM : RenneZa.Common.Fragments.ModalViewModel
    {
        #region 属性

        /// <summary>
        /// 年龄 月
        /// </summary>
        public int AgeMonths
        {
            get
            {
                return GetInt(nameof(AgeMonths));
            }
            set
            {
                SetValue(value, nameof(AgeMonths));
                // Only 1 through 11 pass, so 0 and 12 both fail; because the check runs after
                // SetValue, a rejected month is still stored and only flagged.
                Validate(() => value > 0 && value < 12, "月应当大于0", nameof(AgeMonths));
            }
        }

        /// <summary>
        /// 年龄 日
        /// </summary>
        public int AgeDays
        {
            get
            {
                return GetInt(nameof(AgeDays));
            }
            set
            {
                SetValue(value, nameof(AgeDays));
                // Both ends are inclusive, so 0 and 31 pass, while 32 or a negative day is stored
                // but flagged.
                Validate(() => value >= 0 && value <= 31, "日期应当在0-31之间", nameof(AgeDays));
            }
        }

        /// <summary>
        /// 生日
        /// </summary>
        [ValidateAttribute]
        public DateTime? BirthDay
        {
            get
            {
                return (DateTime?)GetValue(nameof(BirthDay));
            }
            set
            {
                SetValue(value, nameof(BirthDay));
                // A null date fails this check but is still stored, and BuildAge below is still
                // called with it.
                Validate(() => value.HasValue, "生日格式不正确", nameof(BirthDay));
                // Runs after the store so BuildAge sees the new birthday; assignments of BirthDay
                // made from IDNumber also arrive here.
                BuildAge();
            }
        }

        /// <summary>
        /// 是否婴儿
        /// </summary>
        public bool IsBaby
        {
            get
            {
                return GetBool(nameof(IsBaby));
            }
            set
            {
                SetValue(value, nameof(IsBaby));
            }
        }

        /// <summary>
        /// 婴儿生日
        /// </summary>
        [ValidateAttribute]
        public DateTime? BabyBirthDay
        {
            get
            {
                return (DateTime?)GetValue(nameof(BabyBirthDay));
            }
            set
            {
                SetValue(value, nameof(BabyBirthDay));
                Validate(() =>
                {
                    return true;
                }, "婴儿生日格式不正确", nameof(BabyBirthDay));
            }
        }

        /// <summary>
        /// 家长
        /// </summary>
        public string Parents
        {
            get
            {
                return GetString(nameof(Parents));
            }
            set
            {
                SetValue(value, nameof(Parents));
            }
        }

        /// <summary>
        /// 体重
        /// </summary>
        [ValidateAttribute]
        public float Weight
        {
            get
            {
                return GetFloat(nameof(Weight));
            }
            set
            {
                SetValue(value, nameof(Weight));
                Validate(() =>
                {
                    // Both ends are inclusive: 0 and 10000 pass, while -0.5 or 10000.1 are stored
                    // but flagged.
                    return !(value < 0 || value > 10000f);
                }, "体型应当在0-10000m之间", nameof(Weight));
            }
        }

        /// <summary>
        /// 身份证号
        /// </summary>
        [ValidateAttribute]
        public string IDNumber
        {
            get
            {
                return GetString(nameof(IDNumber));
            }
            set
            {
                // Null stays null and surrounding spaces are dropped, so a whitespace-only entry
                // becomes empty and later counts as a blank number.
                string idNumber = value?.Trim();

                // The trimmed text is stored before any check, so a number that fails validation
                // still stays in the field.
                SetValue(idNumber, nameof(IDNumber));
                // The result carries IsSuccess plus the birth date text and sex code read from the
                // number; its IsSuccess also feeds the validity test below.
                var result = HisUtils.CheckIdentityCardNumber(idNumber);
                if (result.IsSuccess)
                {
                    // Assigning through the properties instead of SetValue runs their setters, so
                    // BirthDay revalidates and BuildAge recomputes the age from the parsed date;
                    // DateTime.Parse throws if the BirthDate text cannot be parsed.
                    BirthDay = DateTime.Parse(result.BirthDate);
                    Sex = result.SexCode;
                    // Reached only after a successful check, once birthday and sex have been set
                    // from the number.
                    OnParticipantNameChanged();
                }

                // Called on every assignment, whether or not the check succeeded, and before the
                // validation below is recorded.
                FetchHealthCode();

                // Computed once so the Validate lambda sees a fixed result. The number passes when
                // IdNoType differs from the compared literal, when the identity check succeeded,
                // or when the trimmed input is null or empty, so a blank field is not flagged
                // here.
                bool valid = !"TODO".Equals(IdNoType)
                    || (IsZiFei == false && result.IsSuccess == true)
                    || result.IsSuccess == true
                    || string.IsNullOrEmpty(idNumber);
                Validate(() =>
                {
                    return valid;
                }, "身份证号格式不正确", nameof(IDNumber));
            }
        }

        /// <summary>
        /// 地址
        /// </summary>
        public string Address
        {
            get
            {
                return GetString(nameof(Address));
            }
            set
            {
                SetValue(value, nameof(Address));
            }
        }

        /// <summary>
        /// 职业
        /// </summary>
        public string OccupationId
        {
            get
            {
                return GetString(nameof(OccupationId));
            }
            set
            {
                SetValue(value, nameof(OccupationId));
            }
        }

        /// <summary>
        /// 婚姻
        /// </summary>
        public string MaritalStatus
        {
            get
            {
                return GetString(nameof(MaritalStatus));
            }
            set
            {
                SetValue(value, nameof(MaritalStatus));
            }
        }

        /// <summary>
        /// 单位名称
        /// </summary>
        public string EmployerOrganizationAddress
        {
            get
            {
                return GetString(nameof(EmployerOrganizationAddress));
            }
            set
            {
                SetValue(value, nameof(EmployerOrganizationAddress));
            }
        }

        /// <summary>
        /// 联系人
        /// </summary>
        [ValidateAttribute]
        public string ParticipantName
        {
            get
            {
                return GetString(nameof(ParticipantName));
            }
            set
            {
                SetValue(value, nameof(ParticipantName));
                // Null or an empty string fails, but whitespace-only text passes because
                // IsNullOrEmpty does not trim; the same rule holds for the telephone, department,
                // admission type and admission status checks below.
                Validate(() =>
                {
                    return !string.IsNullOrEmpty(value);
                }, "联系人应当填写", nameof(ParticipantName));
            }
        }

        /// <summary>
        /// 联系电话
        /// </summary>
        [ValidateAttribute]
        public string ParticipantTelecom
        {
            get
            {
                return GetString(nameof(ParticipantTelecom));
            }
            set
            {
                SetValue(value, nameof(ParticipantTelecom));
                Validate(() =>
                {
                    return !string.IsNullOrEmpty(value);
                }, "联系电话应当填写", nameof(ParticipantTelecom));
            }
        }

        /// <summary>
        /// 入院科室
        /// </summary>
        [ValidateAttribute]
        public string RuYuanKeShi
        {
            get
            {
                return GetString(nameof(RuYuanKeShi));
            }
            set
            {
                SetValue(value, nameof(RuYuanKeShi));
                Validate(() =>
                {
                    return !string.IsNullOrEmpty(value);
                }, "入院科室应当填写", nameof(RuYuanKeShi));

                // Each department assignment rebuilds BedParams from the hospital code, the
                // department and ShareBed, joined by underscores and followed by ":0". For
                // example, code H01, department 0301 and a ShareBed whose text is 1 give
                // H01_0301_1:0, and a null department leaves an empty segment, H01__1:0. ShareBed
                // is read as it is at the moment of this call.
                BedParams = RenneZa.His.Common.His.his.HospitalCode + "_" + value + "_" + ShareBed + ":0";
            }
        }

        /// <summary>
        /// Display name kept beside the RuYuanKeShi code; it is stored without validation and plays
        /// no part in BedParams.
        /// </summary>
        public string RuYuanKeShiName
        {
            get
            {
                return GetString(nameof(RuYuanKeShiName));
            }
            set
            {
                SetValue(value, nameof(RuYuanKeShiName));
            }
        }

        /// <summary>
        /// 入院诊断
        /// </summary>
        public string RuYuanZhenDuan
        {
            get
            {
                return GetString(nameof(RuYuanZhenDuan));
            }
            set
            {
                SetValue(value, nameof(RuYuanZhenDuan));
            }
        }

        /// <summary>
        /// Code paired with the RuYuanZhenDuan text; neither setter validates or links the two.
        /// </summary>
        public string RuYuanZhenDuanCode
        {
            get
            {
                return GetString(nameof(RuYuanZhenDuanCode));
            }
            set
            {
                SetValue(value, nameof(RuYuanZhenDuanCode));
            }
        }

        /// <summary>
        /// 其他诊断
        /// </summary>
        public string OtherZhenDuan
        {
            get
            {
                return GetString(nameof(OtherZhenDuan));
            }
            set
            {
                SetValue(value, nameof(OtherZhenDuan));
            }
        }

        public string OtherZhenDuanId
        {
            get
            {
                return GetString(nameof(OtherZhenDuanId));
            }
            set
            {
                SetValue(value, nameof(OtherZhenDuanId));
            }
        }

        /// <summary>
        /// 入院方式
        /// </summary>
        [ValidateAttribute]
        public string RuYuanType
        {
            get
            {
                return GetString(nameof(RuYuanType));
            }
            set
            {
                SetValue(value, nameof(RuYuanType));
                Validate(() =>
                {
                    return !string.IsNullOrEmpty(value);
                }, "入院方式应当填写", nameof(RuYuanType));
            }
        }

        /// <summary>
        /// 入院状态
        /// </summary>
        [ValidateAttribute]
        public string RuYuanStatus
        {
            get
            {
                return GetString(nameof(RuYuanStatus));
            }
            set
            {
                SetValue(value, nameof(RuYuanStatus));
                Validate(() =>
                {
                    return !string.IsNullOrEmpty(value);
                }, "入院状态应当填写", nameof(RuYuanStatus));
            }
        }

        /// <summary>
        /// 手术列表
        /// </summary>
        public string ZhuYuanSurgery
        {
            get
            {
                return GetString(nameof(ZhuYuanSurgery));
            }
            set
            {
                SetValue(value, nameof(ZhuYuanSurgery));
            }
        }

        public string ZhuYuanSurgeryId
        {
            get
            {
                return GetString(nameof(ZhuYuanSurgeryId));
            }
            set
            {
                SetValue(value, nameof(ZhuYuanSurgeryId));
            }
        }

        public bool IsPestilence
        {
            get
            {
                return GetBool(nameof(IsPestilence));
            }
            set
            {
                SetValue(value, nameof(IsPestilence));
            }
        }

        public bool IsZhuanZhen
        {
            get
            {
                return GetBool(nameof(IsZhuanZhen));
            }
            set
            {
                SetValue(value, nameof(IsZhuanZhen));
            }
        }

        /// <summary>
        /// Stored independently of IsZhuanZhen; clearing that flag does not clear this number in
        /// either setter.
        /// </summary>
        public string ZhuanZhenNo
        {
            get
            {
                return GetString(nameof(ZhuanZhenNo));
            }
            set
            {
                SetValue(value, nameof(ZhuanZhenNo));
            }
        }

        public string MenZhenDoctor
        {
            get
            {
                return GetString(nameof(MenZhenDoctor));
            }
            set
            {
                SetValue(value, nameof(MenZhenDoctor));
            }
        }

        /// <summary>
        /// Nullable; unboxing through the cast means the stored object must be a long or null, and
        /// a boxed int stored under this name would throw on read.
        /// </summary>
        public long? MenZhenDoctorId
        {
            get
            {
                return (long?)GetValue(nameof(MenZhenDoctorId));
            }
            set
            {
                SetValue(value, nameof(MenZhenDoctorId));
            }
        }

        public string GuanChuangNurse
        {
            get
            {
                return GetString(nameof(GuanChuangNurse));
            }
            set
            {
                SetValue(value, nameof(GuanChuangNurse));
            }
        }

        public string GuanChuangNurseId
        {
            get
            {
                return GetString(nameof(GuanChuangNurseId));
            }
            set
            {
                SetValue(value, nameof(GuanChuangNurseId));
            }
        }

        public string Remark
        {
            get
            {
                return GetString(nameof(Remark));
            }
            set
            {
                SetValue(value, nameof(Remark));
            }
        }

        public string YiBaoNo
        {
            get
            {
                return GetString(nameof(YiBaoNo));
            }
            set
            {
                SetValue(value, nameof(YiBaoNo));
            }
        }

        public string MenZhenDoctorParams
        {
            get
            {
                return GetString(nameof(MenZhenDoctorParams));
            }
            set
            {
                SetValue(value, nameof(MenZhenDoctorParams));
            }
        }
        /// <summary>
        /// 是否复诊预约
        /// </summary>
        public bool IsFuZhenYuYue
        {
            get
            {
                return GetBool(nameof(IsFuZhenYuYue));
            }
            set
            {
                // Only a change to false while FuZhenYuYueEnable is set asks the user. Turning the
                // flag on, or clearing it when the booking is not enabled, stores straight away.
                // The prompt appears even when the stored value is already false.
                if (value == false && FuZhenYuYueEnable)
                {
                    var result = WdWinUtils.AskYesNo("取消后可能会导致住院医生无法接收到预约医生提醒，继续取消？", "取消复诊预约");
                    if (result != MessageBoxResult.Yes)
                    {
                        // Returning before SetValue keeps the earlier stored value whenever the
                        // answer is anything but Yes.
                        return;
                    }
                }
                // Reached when no prompt was needed or the user confirmed the cancellation.
                SetValue(value, nameof(IsFuZhenYuYue));
            }
        }



        /// <summary>
        /// Backing fields for DengJiSource and DengJiSourceCode. Unlike the other properties, these
        /// bypass GetValue and SetValue, so their setters only assign the field and run no
        /// validation.
        /// </summary>
        Int32 bfj;
        String bfk;
        /// <summary>
        /// 登记来源
        /// </summary> 
        public Int32 DengJiSource
        {
            get { return bfj; }
            set { bfj = value; }
        }

        /// <summary>
        /// 登记来源代码同四级代码相关 “区域内”转登为“A4101”，“区域间”转登为“A4102”
        /// </summary>
        public String DengJiSourceCode
        {
            get { return bfk; }
            set { bfk = value; }
        }

        #region 2021年4月开始采集字段

        /// <summary>
        /// Cast from the stored object, so a read throws InvalidCastException if anything other
        /// than a CostDomain or null was stored under this name.
        /// </summary>
        public RenneZa.His.ZhuYuan.Fragments.Cost.CostDomain Domain
        {
            get
            {
                return (RenneZa.His.ZhuYuan.Fragments.Cost.CostDomain)GetValue(nameof(Domain));
            }
            set
            {
                SetValue(value, nameof(Domain));
            }
        }

        /// <summary>
        /// 指定住院医生
        /// </summary>
        public string ZhuYuanDoctor
        {
            get
            {
                return GetString(nameof(ZhuYuanDoctor));
            }
            set
            {
                SetValue(value, nameof(ZhuYuanDoctor));
            }
        }

        /// <summary>
        /// 指定住院医生医院代码
        /// </summary>
        public string ZhuYuanDoctorId
        {
            // Kept as a string, unlike MenZhenDoctorId, which is a nullable long; no setter in
            // this group validates its value.
            get
            {
                return GetString(nameof(ZhuYuanDoctorId));
            }
            set
            {
                SetValue(value, nameof(ZhuYuanDoctorId));
            }
        }

        #endregion


        #endregion
    }
}
