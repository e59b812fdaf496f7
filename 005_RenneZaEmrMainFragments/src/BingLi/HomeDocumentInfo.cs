/*
 * A view model for the editable fields of a patient's inpatient case summary. SetData copies
 * values out of a PatientCaseModel's Info, CaseInfo and ZhuYuanInfo parts into properties, and
 * SaveData writes them back into a model of the same shape. Most properties keep their values in
 * the ViewModelModule base under the key passed to SetValue. Properties marked [Validate] run a
 * check inside their setter, and setting the admission or discharge time recomputes ZhuYuanDays
 * through UpdateZhuYuanDays. LastYiZhuDate is a plain field that the discharge-time check reads,
 * so it must be set before EffectiveTimeHigh is assigned.
 */
using System;
using RenneZa.Common;
using RenneZa.Common.Model;
using RenneZa.Common.Model.View;
using RenneZa.Emr.Models.Db;
using RenneZa.Emr.Models.Model;

namespace RenneZa.Emr.Main.Fragments.BingLi
{
	public class HomeDocumentInfo : ViewModelModule
	{
		/// <summary>
		/// Holds the model object last passed to SetData; it can only be assigned from inside this
		/// class.
		/// </summary>
		private object _info;

		/// <summary>
		/// Kept outside the base store and never set by SetData; only the EffectiveTimeHigh check
		/// reads it, so changing it later does not re-run that check.
		/// </summary>
		private DateTime? _lastYiZhuDate;

		public object Info
		{
			get
			{
				return _info;
			}
			private set
			{
				_info = value;
			}
		}

		public DateTime? LastYiZhuDate
		{
			get
			{
				return _lastYiZhuDate;
			}
			set
			{
				_lastYiZhuDate = value;
			}
		}

		public string HealthCardId
		{
			get
			{
				return GetString("HealthCardId");
			}
			set
			{
				SetValue(value, "HealthCardId");
			}
		}

		[Validate]
		public int ZhuYuanCount
		{
			get
			{
				return GetInt("ZhuYuanCount");
			}
			set
			{
				SetValue(value, "ZhuYuanCount");
				// Validate runs after SetValue, so a failing value is still stored; only counts
				// above zero pass, e.g. 0 fails.
				Validate(() => value > 0, "住院次数错误", "ZhuYuanCount");
			}
		}

		public string ZhuYuanCode
		{
			get
			{
				return GetString("ZhuYuanCode");
			}
			set
			{
				SetValue(value, "ZhuYuanCode");
			}
		}

		[Validate]
		public string PayCode
		{
			get
			{
				return GetString("PayCode");
			}
			set
			{
				SetValue(value, "PayCode");
				// Null and empty both fail the check.
				Validate(() => !string.IsNullOrEmpty(value), "医疗费用支付方式错误", "PayCode");
			}
		}

		public string PayNumber
		{
			get
			{
				return GetString("PayNumber");
			}
			set
			{
				SetValue(value, "PayNumber");
			}
		}

		[Validate]
		public DateTime? EffectiveTimeLow
		{
			get
			{
				return (DateTime?)GetValue("EffectiveTimeLow");
			}
			set
			{
				SetValue(value, "EffectiveTimeLow");
				// A null admission time fails the check and leaves ZhuYuanDays as it was; a real
				// value recomputes days up to the discharge time, or up to the current time while
				// no discharge time is set.
				Validate(() => value.HasValue, "入院日期异常", "EffectiveTimeLow");
				if (value.HasValue)
				{
					UpdateZhuYuanDays(value.Value, EffectiveTimeHigh ?? DateTime.Now);
				}
			}
		}

		public string RuYuanType
		{
			get
			{
				return GetString("RuYuanType");
			}
			set
			{
				SetValue(value, "RuYuanType");
			}
		}

		[Validate]
		public long? RuYuanKeBie
		{
			get
			{
				return (long?)GetValue("RuYuanKeBie");
			}
			set
			{
				SetValue(value, "RuYuanKeBie");
				// Only null fails here; SaveData also skips writing a zero id back to the model.
				Validate(() => value.HasValue, "请选择入院科别", "RuYuanKeBie");
			}
		}

		public string RuYuanBingFang
		{
			get
			{
				return GetString("RuYuanBingFang");
			}
			set
			{
				SetValue(value, "RuYuanBingFang");
			}
		}

		public string ZhuanKeKeBie
		{
			get
			{
				return GetString("ZhuanKeKeBie");
			}
			set
			{
				SetValue(value, "ZhuanKeKeBie");
			}
		}

		[Validate]
		public DateTime? EffectiveTimeHigh
		{
			get
			{
				return (DateTime?)GetValue("EffectiveTimeHigh");
			}
			set
			{
				SetValue(value, "EffectiveTimeHigh");
				// A null discharge time passes. Otherwise it must be strictly later than admission
				// and not earlier than LastYiZhuDate when that is known. Because a lifted
				// comparison with a null admission time is false, any discharge time fails while
				// admission is null. Example: admission at 10:00 and discharge at 09:00 the same
				// day fails.
				Validate(() => !value.HasValue || (value > EffectiveTimeLow && (!LastYiZhuDate.HasValue || value >= LastYiZhuDate)), "出院时间异常", "EffectiveTimeHigh");
				// Days are recomputed only when both ends are set, so clearing the discharge time
				// leaves the last computed count in place.
				if (value.HasValue && EffectiveTimeLow.HasValue)
				{
					UpdateZhuYuanDays(EffectiveTimeLow.Value, EffectiveTimeHigh.Value);
				}
			}
		}

		public string ChuYuanKeBie
		{
			get
			{
				return GetString("ChuYuanKeBie");
			}
			set
			{
				SetValue(value, "ChuYuanKeBie");
			}
		}

		public string ChuYuanKeBieName
		{
			get
			{
				return GetString("ChuYuanKeBieName");
			}
			set
			{
				SetValue(value, "ChuYuanKeBieName");
			}
		}

		public string ChuYuanBingFang
		{
			get
			{
				return GetString("ChuYuanBingFang");
			}
			set
			{
				SetValue(value, "ChuYuanBingFang");
			}
		}

		/// <summary>
		/// Normally written by UpdateZhuYuanDays; a value set directly is overwritten the next time
		/// either date is set.
		/// </summary>
		public int ZhuYuanDays
		{
			get
			{
				return GetInt("ZhuYuanDays");
			}
			set
			{
				SetValue(value, "ZhuYuanDays");
			}
		}

		public string ZhiLiaoType
		{
			get
			{
				return GetString("ZhiLiaoType");
			}
			set
			{
				SetValue(value, "ZhiLiaoType");
			}
		}

		public string MenJiZhenZhenDuan
		{
			get
			{
				return GetString("MenJiZhenZhenDuan");
			}
			set
			{
				SetValue(value, "MenJiZhenZhenDuan");
			}
		}

		[Validate]
		public string MenJiZhenZhenDuanCode
		{
			get
			{
				return GetString("MenJiZhenZhenDuanCode");
			}
			set
			{
				SetValue(value, "MenJiZhenZhenDuanCode");
				// A code is required only when the diagnosis text is non-empty. The check runs
				// only when the code is set, so it reads whatever text is stored at that moment;
				// SetData assigns the text first for this reason.
				Validate(() => string.IsNullOrEmpty(MenJiZhenZhenDuan) || !string.IsNullOrEmpty(value), "请选择门急诊诊断编码", "MenJiZhenZhenDuanCode");
			}
		}

		public string MenJiZhenZhenDuanCh
		{
			get
			{
				return GetString("MenJiZhenZhenDuanCh");
			}
			set
			{
				SetValue(value, "MenJiZhenZhenDuanCh");
			}
		}

		[Validate]
		public string MenJiZhenZhenDuanChCode
		{
			get
			{
				return GetString("MenJiZhenZhenDuanChCode");
			}
			set
			{
				SetValue(value, "MenJiZhenZhenDuanChCode");
				// Same rule as MenJiZhenZhenDuanCode, paired with MenJiZhenZhenDuanCh.
				Validate(() => string.IsNullOrEmpty(MenJiZhenZhenDuanCh) || !string.IsNullOrEmpty(value), "请选择门急诊诊断编码", "MenJiZhenZhenDuanChCode");
			}
		}

		public string TraumaOrPoisoning
		{
			get
			{
				return GetString("TraumaOrPoisoning");
			}
			set
			{
				SetValue(value, "TraumaOrPoisoning");
			}
		}

		public string TraumaOrPoisoningCode
		{
			get
			{
				return GetString("TraumaOrPoisoningCode");
			}
			set
			{
				SetValue(value, "TraumaOrPoisoningCode");
			}
		}

		public string BingLiZhenDuan
		{
			get
			{
				return GetString("BingLiZhenDuan");
			}
			set
			{
				SetValue(value, "BingLiZhenDuan");
			}
		}

		public string BingLiZhenDuanCode
		{
			get
			{
				return GetString("BingLiZhenDuanCode");
			}
			set
			{
				SetValue(value, "BingLiZhenDuanCode");
			}
		}

		public string BingLiZhenDuanNumber
		{
			get
			{
				return GetString("BingLiZhenDuanNumber");
			}
			set
			{
				SetValue(value, "BingLiZhenDuanNumber");
			}
		}

		public bool IsAllergy
		{
			get
			{
				return GetBool("IsAllergy");
			}
			set
			{
				SetValue(value, "IsAllergy");
			}
		}

		public string AllergyMedicine
		{
			get
			{
				return GetString("AllergyMedicine");
			}
			set
			{
				SetValue(value, "AllergyMedicine");
			}
		}

		public string BloodGroup
		{
			get
			{
				return GetString("BloodGroup");
			}
			set
			{
				SetValue(value, "BloodGroup");
			}
		}

		public string RH
		{
			get
			{
				return GetString("RH");
			}
			set
			{
				SetValue(value, "RH");
			}
		}

		/// <summary>
		/// SaveData treats -1 as no value and stores null in its place.
		/// </summary>
		public int? Autopsy
		{
			get
			{
				return (int?)GetValue("Autopsy");
			}
			set
			{
				SetValue(value, "Autopsy");
			}
		}

		public int ShiShiLinChuangLuJing
		{
			get
			{
				return GetInt("ShiShiLinChuangLuJing");
			}
			set
			{
				SetValue(value, "ShiShiLinChuangLuJing");
			}
		}

		public bool UseYiLiaoJiGouZhiJiCh
		{
			get
			{
				return GetBool("UseYiLiaoJiGouZhiJiCh");
			}
			set
			{
				SetValue(value, "UseYiLiaoJiGouZhiJiCh");
			}
		}

		public bool UseYiLiaoSheBeiCh
		{
			get
			{
				return GetBool("UseYiLiaoSheBeiCh");
			}
			set
			{
				SetValue(value, "UseYiLiaoSheBeiCh");
			}
		}

		public bool UseZhenLiaoJiShuCh
		{
			get
			{
				return GetBool("UseZhenLiaoJiShuCh");
			}
			set
			{
				SetValue(value, "UseZhenLiaoJiShuCh");
			}
		}

		public bool IsBianZhengShiHu
		{
			get
			{
				return GetBool("IsBianZhengShiHu");
			}
			set
			{
				SetValue(value, "IsBianZhengShiHu");
			}
		}

		public long? KeZhuRen
		{
			get
			{
				return (long?)GetValue("KeZhuRen");
			}
			set
			{
				SetValue(value, "KeZhuRen");
			}
		}

		public long? ZhuRen
		{
			get
			{
				return (long?)GetValue("ZhuRen");
			}
			set
			{
				SetValue(value, "ZhuRen");
			}
		}

		public long? ZhuZiDoctor
		{
			get
			{
				return (long?)GetValue("ZhuZiDoctor");
			}
			set
			{
				SetValue(value, "ZhuZiDoctor");
			}
		}

		public string ZhuYuanDoctor
		{
			get
			{
				return GetString("ZhuYuanDoctor");
			}
			set
			{
				SetValue(value, "ZhuYuanDoctor");
			}
		}

		[Validate]
		public long? ZhuYuanDoctorId
		{
			get
			{
				return (long?)GetValue("ZhuYuanDoctorId");
			}
			set
			{
				SetValue(value, "ZhuYuanDoctorId");
				// Both null and 0 fail.
				Validate(() => value.HasValue && value != 0L, "主治医生错误", "ZhuYuanDoctorId");
			}
		}

		public string ZeRenNurse
		{
			get
			{
				return GetString("ZeRenNurse");
			}
			set
			{
				SetValue(value, "ZeRenNurse");
			}
		}

		public string AdvancedStudyDoctor
		{
			get
			{
				return GetString("AdvancedStudyDoctor");
			}
			set
			{
				SetValue(value, "AdvancedStudyDoctor");
			}
		}

		public long? TraineeDoctor
		{
			get
			{
				return (long?)GetValue("TraineeDoctor");
			}
			set
			{
				SetValue(value, "TraineeDoctor");
			}
		}

		public string Coder
		{
			get
			{
				return GetString("Coder");
			}
			set
			{
				SetValue(value, "Coder");
			}
		}

		public string CoderId
		{
			get
			{
				return GetString("CoderId");
			}
			set
			{
				SetValue(value, "CoderId");
			}
		}

		public string DocQuality
		{
			get
			{
				return GetString("DocQuality");
			}
			set
			{
				SetValue(value, "DocQuality");
			}
		}

		public long? DocQualityControlDoctor
		{
			get
			{
				return (long?)GetValue("DocQualityControlDoctor");
			}
			set
			{
				SetValue(value, "DocQualityControlDoctor");
			}
		}

		public string DocQualityControlNurse
		{
			get
			{
				return GetString("DocQualityControlNurse");
			}
			set
			{
				SetValue(value, "DocQualityControlNurse");
			}
		}

		public DateTime? DocQualityDate
		{
			get
			{
				return (DateTime?)GetValue("DocQualityDate");
			}
			set
			{
				SetValue(value, "DocQualityDate");
			}
		}

		public string LeaveHospitalType
		{
			get
			{
				return GetString("LeaveHospitalType");
			}
			set
			{
				SetValue(value, "LeaveHospitalType");
			}
		}

		public bool IsComeBack
		{
			get
			{
				return GetBool("IsComeBack");
			}
			set
			{
				SetValue(value, "IsComeBack");
			}
		}

		public string ComeBackFor
		{
			get
			{
				return GetString("ComeBackFor");
			}
			set
			{
				SetValue(value, "ComeBackFor");
			}
		}

		public string UnconsciousTimeOfBeforeIn
		{
			get
			{
				return GetString("UnconsciousTimeOfBeforeIn");
			}
			set
			{
				SetValue(value, "UnconsciousTimeOfBeforeIn");
			}
		}

		public string UnconsciousTimeOfAfterIn
		{
			get
			{
				return GetString("UnconsciousTimeOfAfterIn");
			}
			set
			{
				SetValue(value, "UnconsciousTimeOfAfterIn");
			}
		}

		public string ReceiveHospital
		{
			get
			{
				return GetString("ReceiveHospital");
			}
			set
			{
				SetValue(value, "ReceiveHospital");
			}
		}

		/// <summary>
		/// Counts calendar days by comparing only the date parts, with a floor of one. Example:
		/// admitted at 23:00 on one day and discharged at 01:00 two days later gives 2. A same-day
		/// stay gives 0 and becomes 1, and an end before the begin also becomes 1.
		/// </summary>
		private void UpdateZhuYuanDays(DateTime begin, DateTime end)
		{
			ZhuYuanDays = (end.Date - begin.Date).Days;
			ZhuYuanDays = ((ZhuYuanDays <= 0) ? 1 : ZhuYuanDays);
		}

		/// <summary>
		/// Reads model.Info, model.CaseInfo and model.ZhuYuanInfo without null checks.
		/// EffectiveTimeLow is assigned before EffectiveTimeHigh so the discharge check compares
		/// against the newly loaded admission time. Each [Validate] setter records its own result
		/// as the fields load.
		/// </summary>
		public void SetData(PatientCaseModel model)
		{
			Info = model;
			PatientInfo info = model.Info;
			PatientCaseInfo caseInfo = model.CaseInfo;
			HealthCardId = caseInfo.HealthCardId;
			ZhuYuanCount = info.ZyTimes;
			ZhuYuanCode = info.CaseCode;
			PayCode = info.PayType;
			PayNumber = caseInfo.YbNo;
			EffectiveTimeLow = info.RuYuanDate;
			RuYuanType = info.RuYuanType;
			RuYuanKeBie = info.DeptId;
			EffectiveTimeHigh = info.ChuYuanDate;
			// Requires a loaded admission time, because .Value throws InvalidOperationException on
			// null. The setters above may have skipped the day count, e.g. when the discharge time
			// is null. This call sets it either way, counting up to the current time while the
			// discharge time is null.
			UpdateZhuYuanDays(EffectiveTimeLow.Value, EffectiveTimeHigh ?? DateTime.Now);
			ZhiLiaoType = caseInfo.ZhiLiaoType;
			RuYuanBingFang = caseInfo.InBingfangId;
			ChuYuanBingFang = caseInfo.OutBingfangId;
			MenJiZhenZhenDuan = caseInfo.MjzDiag;
			MenJiZhenZhenDuanCode = caseInfo.MjzDiagCode;
			MenJiZhenZhenDuanCh = caseInfo.MjzDiagCh;
			MenJiZhenZhenDuanChCode = caseInfo.MjzDiagCodeCh;
			TraumaOrPoisoning = caseInfo.DamgIntxExtRea;
			TraumaOrPoisoningCode = caseInfo.DamgIntxExtReaDiag;
			BingLiZhenDuan = caseInfo.BingLiDiag;
			BingLiZhenDuanCode = caseInfo.BingLiDiagCode;
			BingLiZhenDuanNumber = caseInfo.BingLiCode;
			// Nullable flags from the case record default to false; a null blood group becomes an
			// empty string.
			IsAllergy = caseInfo.IsAllergy ?? false;
			AllergyMedicine = caseInfo.AllergyMedicine;
			BloodGroup = (caseInfo.BloodGroup ?? "");
			RH = caseInfo.Rh;
			Autopsy = caseInfo.Autopsy;
			ShiShiLinChuangLuJing = info.IsClinicalManage;
			UseYiLiaoJiGouZhiJiCh = info.IsZyzj;
			UseYiLiaoSheBeiCh = info.IsZyzlsb;
			UseZhenLiaoJiShuCh = info.IsZyzljs;
			IsBianZhengShiHu = info.IsBzsh;
			KeZhuRen = info.KzrDoctorId;
			ZhuRen = info.ZrDoctorId;
			ZhuZiDoctor = info.ZzDoctorId;
			ZhuYuanDoctorId = info.ZyDoctorId;
			// The responsible nurse comes from the ZhuYuanInfo part, the third sub-object read
			// here.
			ZeRenNurse = model.ZhuYuanInfo.BedNurseId;
			AdvancedStudyDoctor = caseInfo.JxDoctor;
			TraineeDoctor = info.SxDoctorId;
			Coder = caseInfo.Coder;
			DocQuality = caseInfo.DocQuality;
			DocQualityControlDoctor = caseInfo.QcDoctorId;
			DocQualityControlNurse = caseInfo.QcNurse;
			DocQualityDate = caseInfo.QcDate;
			LeaveHospitalType = info.ChuYuanType;
			ReceiveHospital = caseInfo.ReceiveHospital;
			IsComeBack = (caseInfo.DaysRinpFlag31 ?? false);
			ComeBackFor = caseInfo.DaysRinpPup31;
			UnconsciousTimeOfBeforeIn = caseInfo.RyqhmTime;
			UnconsciousTimeOfAfterIn = caseInfo.RyhhmTime;
			// Called last, after every setter has run its check during loading.
			ClearError();
		}

		/// <summary>
		/// Writes the current property values into the given model without consulting validation
		/// state. The model's Info, CaseInfo and ZhuYuanInfo must be non-null.
		/// </summary>
		public void SaveData(PatientCaseModel model)
		{
			PatientInfo info = model.Info;
			PatientCaseInfo caseInfo = model.CaseInfo;
			model.ZhuYuanInfo.BedNurseId = ZeRenNurse;
			caseInfo.HealthCardId = HealthCardId;
			info.ZyTimes = ZhuYuanCount;
			info.CaseCode = ZhuYuanCode;
			info.PayType = PayCode;
			caseInfo.YbNo = PayNumber;
			// A null admission time leaves the model's existing date unchanged. Null or zero
			// department ids and doctor ids below are handled the same way.
			if (EffectiveTimeLow.HasValue)
			{
				info.RuYuanDate = EffectiveTimeLow.Value;
			}
			info.RuYuanType = RuYuanType;
			if (RuYuanKeBie.HasValue && RuYuanKeBie != 0L)
			{
				info.DeptId = RuYuanKeBie.Value;
			}
			// Unlike the admission time, the discharge time is copied as-is, so null clears it in
			// the model.
			info.ChuYuanDate = EffectiveTimeHigh;
			caseInfo.MjzDiag = MenJiZhenZhenDuan;
			// Null diagnosis codes are stored as empty strings, here and for MjzDiagCodeCh.
			caseInfo.MjzDiagCode = (MenJiZhenZhenDuanCode ?? "");
			caseInfo.DamgIntxExtRea = TraumaOrPoisoning;
			caseInfo.DamgIntxExtReaDiag = TraumaOrPoisoningCode;
			caseInfo.BingLiDiag = BingLiZhenDuan;
			caseInfo.BingLiDiagCode = BingLiZhenDuanCode;
			caseInfo.BingLiCode = BingLiZhenDuanNumber;
			caseInfo.IsAllergy = IsAllergy;
			caseInfo.AllergyMedicine = AllergyMedicine;
			caseInfo.BloodGroup = BloodGroup;
			caseInfo.Rh = RH;
			// Maps the -1 value to null; null and other values pass through unchanged.
			caseInfo.Autopsy = ((Autopsy != -1) ? Autopsy : null);
			// These three doctor ids are stored as 0 when unset, while TraineeDoctor below passes
			// null through.
			info.KzrDoctorId = (KeZhuRen ?? 0);
			info.ZrDoctorId = (ZhuRen ?? 0);
			info.ZzDoctorId = (ZhuZiDoctor ?? 0);
			if (ZhuYuanDoctorId.HasValue && ZhuYuanDoctorId != 0L)
			{
				info.ZyDoctorId =ZhuYuanDoctorId.Value;
			}
			caseInfo.JxDoctor = AdvancedStudyDoctor;
			info.SxDoctorId = TraineeDoctor;
			caseInfo.Coder = Coder;
			caseInfo.DocQuality = DocQuality;
			caseInfo.QcDoctorId = DocQualityControlDoctor;
			caseInfo.QcNurse = DocQualityControlNurse;
			caseInfo.QcDate = DocQualityDate;
			info.ChuYuanType = LeaveHospitalType;
			caseInfo.ReceiveHospital = ReceiveHospital;
			caseInfo.DaysRinpFlag31 = IsComeBack;
			caseInfo.DaysRinpPup31 = ComeBackFor;
			caseInfo.RyqhmTime = UnconsciousTimeOfBeforeIn;
			caseInfo.RyhhmTime = UnconsciousTimeOfAfterIn;
			caseInfo.ZhiLiaoType = ZhiLiaoType;
			caseInfo.InBingfangId = RuYuanBingFang;
			caseInfo.OutBingfangId = ChuYuanBingFang;
			// The discharge department name is written to ChuYuanDept; SetData does not load this
			// property.
			caseInfo.ChuYuanDept = ChuYuanKeBieName;
			caseInfo.MjzDiagCh = MenJiZhenZhenDuanCh;
			caseInfo.MjzDiagCodeCh = (MenJiZhenZhenDuanChCode ?? "");
			info.IsClinicalManage = ShiShiLinChuangLuJing;
			info.IsZyzj = UseYiLiaoJiGouZhiJiCh;
			info.IsZyzlsb = UseYiLiaoSheBeiCh;
			info.IsZyzljs = UseZhenLiaoJiShuCh;
			info.IsBzsh = IsBianZhengShiHu;
		}
	}
}
