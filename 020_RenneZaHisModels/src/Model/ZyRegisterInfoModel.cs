/*
 * Extends the inpatient registration record with many more values, each exposed as a property that
 * stores and reads its value through the inherited SetValue and getter family, keyed by its own
 * name via nameof. Nullable properties read back through GetValue with a cast, and non-nullable
 * ones through typed getters such as GetString, GetInt, GetLong, GetDecimal, GetBool and
 * GetDateTime. Every DateTime property is serialized through JavaDateTimeConvert, and every bool
 * property except IsZyhOnlyOnce goes through JavaBoolConvert. The PatientId setter also writes Id,
 * so the order in which the two are assigned decides the final Id. The last two properties are
 * plain auto-properties kept outside the shared store.
 */
using Newtonsoft.Json;
using System;
using RenneZa.Common.Converter;
using RenneZa.His.Models.Db;

namespace RenneZa.His.Models.Model
{
	/// <summary>
	/// Each key is produced by nameof, so renaming a property also changes the key its value is
	/// stored under. Any code that reads the same value by a literal string would then need the
	/// same new name. Every property carries JsonProperty, so Newtonsoft includes all of them even
	/// under opt-in member serialization.
	/// </summary>
	public class ZyRegisterInfoModel : ZyRegisterInfo
	{
		/// <summary>
		/// If GetValue returns a boxed object, the cast to decimal? succeeds only when the stored
		/// value is null or a boxed decimal. This setter only ever stores a decimal or null, so a
		/// value written here reads back unchanged, and assigning null reads back as null.
		/// </summary>
		[JsonProperty]
		public decimal? Advances
		{
			get { return (decimal?)GetValue(nameof(Advances)); }
			set { SetValue(value, nameof(Advances)); }
		}
		/// <summary>
		/// String properties read through GetString instead of casting GetValue, so no unboxing
		/// cast is involved in the getter.
		/// </summary>
		[JsonProperty]
		public string GzHealthCodeId
		{
			get { return GetString(nameof(GzHealthCodeId)); }
			set { SetValue(value, nameof(GzHealthCodeId)); }
		}
		[JsonProperty]
		public string InvoiceApplyId
		{
			get { return GetString(nameof(InvoiceApplyId)); }
			set { SetValue(value, nameof(InvoiceApplyId)); }
		}
		[JsonProperty]
		public string ChuYuanZhenDuan
		{
			get { return GetString(nameof(ChuYuanZhenDuan)); }
			set { SetValue(value, nameof(ChuYuanZhenDuan)); }
		}
		/// <summary>
		/// 变更床位时 记录改变前床位
		/// </summary>
		[JsonProperty]
		public long? BedId
		{
			get { return (long?)GetValue(nameof(BedId)); }
			set { SetValue(value, nameof(BedId)); }
		}


		/// <summary>
		/// Stored as a nullable int, so leaving it unset is distinct from assigning 0. This setter
		/// applies no range check before SetValue.
		/// </summary>
		[JsonProperty]
		public int? DeptOpRecType
		{
			get { return (int?)GetValue(nameof(DeptOpRecType)); }
			set { SetValue(value, nameof(DeptOpRecType)); }
		}

		[JsonProperty]
		public string EnterDeptName
		{
			get { return GetString(nameof(EnterDeptName)); }
			set { SetValue(value, nameof(EnterDeptName)); }
		}

		[JsonProperty]
		public string CurBingQing
		{
			get { return GetString(nameof(CurBingQing)); }
			set { SetValue(value, nameof(CurBingQing)); }
		}

		/// <summary>
		/// Unlike the other bool properties below, this one has no JavaBoolConvert attribute, so
		/// Newtonsoft reads and writes it with its default boolean handling. It is also
		/// non-nullable and is read through GetBool.
		/// </summary>
		[JsonProperty]
		public bool IsZyhOnlyOnce
		{
			get { return GetBool(nameof(IsZyhOnlyOnce)); }
			set { SetValue(value, nameof(IsZyhOnlyOnce)); }
		}

		[JsonProperty]
		public string LeaveDeptName
		{
			get { return GetString(nameof(LeaveDeptName)); }
			set { SetValue(value, nameof(LeaveDeptName)); }
		}

		/// <summary>
		/// Non-nullable and read through GetDecimal, so it is always written to JSON as a number.
		/// Advances, by contrast, can come out as null.
		/// </summary>
		[JsonProperty]
		public decimal NoPayMoney
		{
			get { return GetDecimal(nameof(NoPayMoney)); }
			set { SetValue(value, nameof(NoPayMoney)); }
		}

		/// <summary>
		/// Read through the same GetDecimal path as NoPayMoney. This class derives neither value
		/// from the other; each holds only what was last assigned to it.
		/// </summary>
		[JsonProperty]
		public decimal Balance
		{
			get { return GetDecimal(nameof(Balance)); }
			set { SetValue(value, nameof(Balance)); }
		}

		/// <summary>
		/// Nullable, so the getter's cast requires the stored value to be a long or null. Assigning
		/// an int through this setter is widened to long before it is stored, so it still reads
		/// back correctly.
		/// </summary>
		[JsonProperty]
		public long? ZyDoctorIdLong
		{
			get { return (long?)GetValue(nameof(ZyDoctorIdLong)); }
			set { SetValue(value, nameof(ZyDoctorIdLong)); }
		}

		/// <summary>
		/// The new modifier hides the base class's Id rather than overriding it. Code that holds
		/// the object through a ZyRegisterInfo-typed reference binds to the base member, not to
		/// this one. This version reads through GetLong under the key "Id", and it is the property
		/// the PatientId setter writes.
		/// </summary>
		[JsonProperty]
		public new long Id
		{
			get { return GetLong(nameof(Id)); }
			set { SetValue(value, nameof(Id)); }
		}

		[JsonProperty]
		public string HospCode
		{
			get { return GetString(nameof(HospCode)); }
			set { SetValue(value, nameof(HospCode)); }
		}

		[JsonProperty]
		public string CaseCode
		{
			get { return GetString(nameof(CaseCode)); }
			set { SetValue(value, nameof(CaseCode)); }
		}

		[JsonProperty]
		public string PatientCode
		{
			get { return GetString(nameof(PatientCode)); }
			set { SetValue(value, nameof(PatientCode)); }
		}

		/// <summary>
		/// Non-nullable int read through GetInt. The setter stores any int as given, including zero
		/// or negative values.
		/// </summary>
		[JsonProperty]
		public int ZyTimes
		{
			get { return GetInt(nameof(ZyTimes)); }
			set { SetValue(value, nameof(ZyTimes)); }
		}
		[JsonProperty]
		public string BedCode
		{
			get { return GetString(nameof(BedCode)); }
			set { SetValue(value, nameof(BedCode)); }
		}

		[JsonProperty]
		public string WbCode
		{
			get { return GetString(nameof(WbCode)); }
			set { SetValue(value, nameof(WbCode)); }
		}

		/// <summary>
		/// The JsonConverter attribute replaces Newtonsoft's default date handling with
		/// JavaDateTimeConvert for this property, both when writing JSON and when reading it. Being
		/// nullable, the property is cast from GetValue rather than read through GetDateTime.
		/// </summary>
		[JsonProperty, JsonConverter(typeof(JavaDateTimeConvert))]
		public DateTime? BirthDate
		{
			get { return (DateTime?)GetValue(nameof(BirthDate)); }
			set { SetValue(value, nameof(BirthDate)); }
		}
		[JsonProperty]
		public string BirthPlace
		{
			get { return GetString(nameof(BirthPlace)); }
			set { SetValue(value, nameof(BirthPlace)); }
		}
		[JsonProperty]
		public string EthnicGroup
		{
			get { return GetString(nameof(EthnicGroup)); }
			set { SetValue(value, nameof(EthnicGroup)); }
		}
		[JsonProperty]
		public string Nationality
		{
			get { return GetString(nameof(Nationality)); }
			set { SetValue(value, nameof(Nationality)); }
		}
		/// <summary>
		/// Held as free text. Nothing in this class ties it to HealthCardId or any other identifier
		/// field.
		/// </summary>
		[JsonProperty]
		public string IdType
		{
			get { return GetString(nameof(IdType)); }
			set { SetValue(value, nameof(IdType)); }
		}

		[JsonProperty]
		public string Occupation
		{
			get { return GetString(nameof(Occupation)); }
			set { SetValue(value, nameof(Occupation)); }
		}

		[JsonProperty]
		public string Marital
		{
			get { return GetString(nameof(Marital)); }
			set { SetValue(value, nameof(Marital)); }
		}

		[JsonProperty]
		public string EmpTel
		{
			get { return GetString(nameof(EmpTel)); }
			set { SetValue(value, nameof(EmpTel)); }
		}
		[JsonProperty]
		public string EmpPostcode
		{
			get { return GetString(nameof(EmpPostcode)); }
			set { SetValue(value, nameof(EmpPostcode)); }
		}
		[JsonProperty]
		public string ContactsType
		{
			get { return GetString(nameof(ContactsType)); }
			set { SetValue(value, nameof(ContactsType)); }
		}
		[JsonProperty]
		public string ContactsAddress
		{
			get { return GetString(nameof(ContactsAddress)); }
			set { SetValue(value, nameof(ContactsAddress)); }
		}

		[JsonProperty]
		public string ContactsTel
		{
			get { return GetString(nameof(ContactsTel)); }
			set { SetValue(value, nameof(ContactsTel)); }
		}

		[JsonProperty]
		public string HkAddress
		{
			get { return GetString(nameof(HkAddress)); }
			set { SetValue(value, nameof(HkAddress)); }
		}
		[JsonProperty]
		public string HkPostcode
		{
			get { return GetString(nameof(HkPostcode)); }
			set { SetValue(value, nameof(HkPostcode)); }
		}
		[JsonProperty]
		public string HkTel
		{
			get { return GetString(nameof(HkTel)); }
			set { SetValue(value, nameof(HkTel)); }
		}

		/// <summary>
		/// Non-nullable and read through GetDateTime, while ChuYuanDate below is nullable. Both use
		/// the same converter, so changing this property to DateTime? would also mean switching its
		/// getter to the cast form used there.
		/// </summary>
		[JsonProperty, JsonConverter(typeof(JavaDateTimeConvert))]
		public DateTime RuYuanDate
		{
			get { return GetDateTime(nameof(RuYuanDate)); }
			set { SetValue(value, nameof(RuYuanDate)); }
		}

		[JsonProperty]
		public string RuYuanType
		{
			get { return GetString(nameof(RuYuanType)); }
			set { SetValue(value, nameof(RuYuanType)); }
		}

		/// <summary>
		/// Non-nullable long, unlike the nullable doctor ids further down, so an unset value cannot
		/// be told apart from whatever GetLong yields.
		/// </summary>
		[JsonProperty]
		public long DeptId
		{
			get { return GetLong(nameof(DeptId)); }
			set { SetValue(value, nameof(DeptId)); }
		}


		/// <summary>
		/// Nullable, so a record can carry null here while RuYuanDate always holds a value. Reading
		/// it back needs the stored value to be a DateTime or null.
		/// </summary>
		[JsonProperty, JsonConverter(typeof(JavaDateTimeConvert))]
		public DateTime? ChuYuanDate
		{
			get { return (DateTime?)GetValue(nameof(ChuYuanDate)); }
			set { SetValue(value, nameof(ChuYuanDate)); }
		}

		[JsonProperty]
		public string ChuYuanType
		{
			get { return GetString(nameof(ChuYuanType)); }
			set { SetValue(value, nameof(ChuYuanType)); }
		}
		[JsonProperty]
		public string Deadreson
		{
			get { return GetString(nameof(Deadreson)); }
			set { SetValue(value, nameof(Deadreson)); }
		}
		/// <summary>
		/// The doctor id properties from here through SxDoctorId are all nullable longs read
		/// through the same cast. Assigning null stores null rather than removing the entry, as far
		/// as this setter is concerned.
		/// </summary>
		[JsonProperty]
		public long? KzrDoctorId
		{
			get { return (long?)GetValue(nameof(KzrDoctorId)); }
			set { SetValue(value, nameof(KzrDoctorId)); }
		}


		[JsonProperty]
		public long? ZrDoctorId
		{
			get { return (long?)GetValue(nameof(ZrDoctorId)); }
			set { SetValue(value, nameof(ZrDoctorId)); }
		}

		[JsonProperty]
		public long? ZzDoctorId
		{
			get { return (long?)GetValue(nameof(ZzDoctorId)); }
			set { SetValue(value, nameof(ZzDoctorId)); }
		}

		[JsonProperty]
		public long? SxDoctorId
		{
			get { return (long?)GetValue(nameof(SxDoctorId)); }
			set { SetValue(value, nameof(SxDoctorId)); }
		}


		/// <summary>
		/// A single string rather than a list. Any splitting into separate ids has to happen
		/// wherever it is read.
		/// </summary>
		[JsonProperty]
		public string NurseIds
		{
			get { return GetString(nameof(NurseIds)); }
			set { SetValue(value, nameof(NurseIds)); }
		}

		/// <summary>
		/// Stored as a plain int with no validation in the setter. The meaning of each code is not
		/// defined in this class.
		/// </summary>
		[JsonProperty]
		public int Status
		{
			get { return GetInt(nameof(Status)); }
			set { SetValue(value, nameof(Status)); }
		}
		[JsonProperty]
		public int CaseStatus
		{
			get { return GetInt(nameof(CaseStatus)); }
			set { SetValue(value, nameof(CaseStatus)); }
		}

		[JsonProperty]
		public string OpUserName
		{
			get { return GetString(nameof(OpUserName)); }
			set { SetValue(value, nameof(OpUserName)); }
		}

		/// <summary>
		/// Non-nullable DateTime serialized through JavaDateTimeConvert. Nothing in this class sets
		/// it automatically when other properties change.
		/// </summary>
		[JsonProperty, JsonConverter(typeof(JavaDateTimeConvert))]
		public DateTime UpdateTime
		{
			get { return GetDateTime(nameof(UpdateTime)); }
			set { SetValue(value, nameof(UpdateTime)); }
		}

		/// <summary>
		/// Nullable bool passed through JavaBoolConvert, so the JSON side can represent three
		/// states: true, false and null.
		/// </summary>
		[JsonProperty, JsonConverter(typeof(JavaBoolConvert))]
		public bool? IsPuerpera
		{
			get { return (bool?)GetValue(nameof(IsPuerpera)); }
			set { SetValue(value, nameof(IsPuerpera)); }
		}

		[JsonProperty]
		public string HisId
		{
			get { return GetString(nameof(HisId)); }
			set { SetValue(value, nameof(HisId)); }
		}
		/// <summary>
		/// AgeMonth and AgeDay are separate nullable ints. Neither is derived from BirthDate, so
		/// they keep whatever value was assigned even if BirthDate changes.
		/// </summary>
		[JsonProperty]
		public int? AgeMonth
		{
			get { return (int?)GetValue(nameof(AgeMonth)); }
			set { SetValue(value, nameof(AgeMonth)); }
		}

		[JsonProperty]
		public int? AgeDay
		{
			get { return (int?)GetValue(nameof(AgeDay)); }
			set { SetValue(value, nameof(AgeDay)); }
		}

		[JsonProperty, JsonConverter(typeof(JavaBoolConvert))]
		public bool? IfJrlj
		{
			get { return (bool?)GetValue(nameof(IfJrlj)); }
			set { SetValue(value, nameof(IfJrlj)); }
		}
		[JsonProperty]
		public string Ljtcyy
		{
			get { return GetString(nameof(Ljtcyy)); }
			set { SetValue(value, nameof(Ljtcyy)); }
		}
		/// <summary>
		/// Despite the Is prefix, this is an int with no bool converter, so it serializes as a
		/// number.
		/// </summary>
		[JsonProperty]
		public int IsClinicalManage
		{
			get { return GetInt(nameof(IsClinicalManage)); }
			set { SetValue(value, nameof(IsClinicalManage)); }
		}

		/// <summary>
		/// Non-nullable bool with JavaBoolConvert, read through GetBool. The nullable flags
		/// elsewhere in the class use the GetValue cast instead.
		/// </summary>
		[JsonProperty, JsonConverter(typeof(JavaBoolConvert))]
		public bool IsZyzj
		{
			get { return GetBool(nameof(IsZyzj)); }
			set { SetValue(value, nameof(IsZyzj)); }
		}

		[JsonProperty, JsonConverter(typeof(JavaBoolConvert))]
		public bool IsZyzlsb
		{
			get { return GetBool(nameof(IsZyzlsb)); }
			set { SetValue(value, nameof(IsZyzlsb)); }
		}
		[JsonProperty, JsonConverter(typeof(JavaBoolConvert))]
		public bool IsZyzljs
		{
			get { return GetBool(nameof(IsZyzljs)); }
			set { SetValue(value, nameof(IsZyzljs)); }
		}
		[JsonProperty, JsonConverter(typeof(JavaBoolConvert))]
		public bool IsBzsh
		{
			get { return GetBool(nameof(IsBzsh)); }
			set { SetValue(value, nameof(IsBzsh)); }
		}

		/// <summary>
		/// Setting this property also keeps Id in step with it. For example, assigning 1001 stores
		/// 1001 under "PatientId" and then sets Id to 1001. During JSON deserialization Newtonsoft
		/// assigns properties in document order, so an "Id" field that appears after "PatientId"
		/// overrides this copy, while one that appears before it is overwritten.
		/// </summary>
		[JsonProperty]
		public long? PatientId
		{
			get { return (long?)GetValue(nameof(PatientId)); }
			set
			{
				// The value is stored first, so the getter returns the new value even when no copy
				// to Id is made.
				SetValue(value, nameof(PatientId));
				// When null is assigned, null is stored for PatientId but Id is left untouched.
				// For example, after PatientId = 5 and then PatientId = null, Id is still 5.
				if (value.HasValue)
				{
					// This goes through this class's hiding Id setter, so the key written is "Id"
					// via SetValue. The base class's Id member is not touched here.
					Id = value.Value;
				}
			}
		}

		[JsonProperty]
		public string DamgIntxExtRea
		{
			get { return GetString(nameof(DamgIntxExtRea)); }
			set { SetValue(value, nameof(DamgIntxExtRea)); }
		}

		[JsonProperty]
		public string AllergyMedicine
		{
			get { return GetString(nameof(AllergyMedicine)); }
			set { SetValue(value, nameof(AllergyMedicine)); }
		}

		/// <summary>
		/// Hbsag, HcyAb, HivAb and BloodGroup are kept as strings. Any coding of their results is
		/// left to the callers.
		/// </summary>
		[JsonProperty]
		public string Hbsag
		{
			get { return GetString(nameof(Hbsag)); }
			set { SetValue(value, nameof(Hbsag)); }
		}
		[JsonProperty]
		public string HcyAb
		{
			get { return GetString(nameof(HcyAb)); }
			set { SetValue(value, nameof(HcyAb)); }
		}
		[JsonProperty]
		public string HivAb
		{
			get { return GetString(nameof(HivAb)); }
			set { SetValue(value, nameof(HivAb)); }
		}
		[JsonProperty]
		public string BloodGroup
		{
			get { return GetString(nameof(BloodGroup)); }
			set { SetValue(value, nameof(BloodGroup)); }
		}

		[JsonProperty]
		public string MzDoctor
		{
			get { return GetString(nameof(MzDoctor)); }
			set { SetValue(value, nameof(MzDoctor)); }
		}

		/// <summary>
		/// The diagnosis text here and its MjzDiagCh and MjzDiagCode companions are three
		/// independent keys. Setting one does not update the others.
		/// </summary>
		[JsonProperty]
		public string MjzDiag
		{
			get { return GetString(nameof(MjzDiag)); }
			set { SetValue(value, nameof(MjzDiag)); }
		}

		[JsonProperty]
		public string MjzDiagCh
		{
			get { return GetString(nameof(MjzDiagCh)); }
			set { SetValue(value, nameof(MjzDiagCh)); }
		}

		[JsonProperty]
		public string RuYuanDiag
		{
			get { return GetString(nameof(RuYuanDiag)); }
			set { SetValue(value, nameof(RuYuanDiag)); }
		}

		[JsonProperty]
		public string RuYuanStatus
		{
			get { return GetString(nameof(RuYuanStatus)); }
			set { SetValue(value, nameof(RuYuanStatus)); }
		}

		[JsonProperty]
		public string RuYuanDiagCh
		{
			get { return GetString(nameof(RuYuanDiagCh)); }
			set { SetValue(value, nameof(RuYuanDiagCh)); }
		}

		/// <summary>
		/// Nullable date through JavaDateTimeConvert, handled the same way as ChuYuanDate.
		/// </summary>
		[JsonProperty, JsonConverter(typeof(JavaDateTimeConvert))]
		public DateTime? InqzDate
		{
			get { return (DateTime?)GetValue(nameof(InqzDate)); }
			set { SetValue(value, nameof(InqzDate)); }
		}

		[JsonProperty]
		public string DeptName
		{
			get { return GetString(nameof(DeptName)); }
			set { SetValue(value, nameof(DeptName)); }
		}

		[JsonProperty]
		public string YbNo
		{
			get { return GetString(nameof(YbNo)); }
			set { SetValue(value, nameof(YbNo)); }
		}

		[JsonProperty]
		public string OtherYbNo
		{
			get { return GetString(nameof(OtherYbNo)); }
			set { SetValue(value, nameof(OtherYbNo)); }
		}

		/// <summary>
		/// Non-nullable and read through GetDateTime, like RuYuanDate, so it serializes with a
		/// value even when never assigned.
		/// </summary>
		[JsonProperty, JsonConverter(typeof(JavaDateTimeConvert))]
		public DateTime BsDate
		{
			get { return GetDateTime(nameof(BsDate)); }
			set { SetValue(value, nameof(BsDate)); }
		}

		[JsonProperty]
		public string Kkcd
		{
			get { return GetString(nameof(Kkcd)); }
			set { SetValue(value, nameof(Kkcd)); }
		}
		[JsonProperty]
		public string Bsspeak
		{
			get { return GetString(nameof(Bsspeak)); }
			set { SetValue(value, nameof(Bsspeak)); }
		}

		[JsonProperty]
		public string ChuYuanDept
		{
			get { return GetString(nameof(ChuYuanDept)); }
			set { SetValue(value, nameof(ChuYuanDept)); }
		}
		[JsonProperty]
		public string BingLiDiag
		{
			get { return GetString(nameof(BingLiDiag)); }
			set { SetValue(value, nameof(BingLiDiag)); }
		}

		/// <summary>
		/// QjNum and SuccNum are stored independently. No check here keeps SuccNum at or below
		/// QjNum.
		/// </summary>
		[JsonProperty]
		public int? QjNum
		{
			get { return (int?)GetValue(nameof(QjNum)); }
			set { SetValue(value, nameof(QjNum)); }
		}
		[JsonProperty]
		public int? SuccNum
		{
			get { return (int?)GetValue(nameof(SuccNum)); }
			set { SetValue(value, nameof(SuccNum)); }
		}
		/// <summary>
		/// Non-nullable bool with JavaBoolConvert. LimitSz below is a separate string that does not
		/// depend on this flag.
		/// </summary>
		[JsonProperty, JsonConverter(typeof(JavaBoolConvert))]
		public bool IfSz
		{
			get { return GetBool(nameof(IfSz)); }
			set { SetValue(value, nameof(IfSz)); }
		}

		[JsonProperty]
		public string LimitSz
		{
			get { return GetString(nameof(LimitSz)); }
			set { SetValue(value, nameof(LimitSz)); }
		}
		[JsonProperty]
		public int? Autopsy
		{
			get { return (int?)GetValue(nameof(Autopsy)); }
			set { SetValue(value, nameof(Autopsy)); }
		}
		[JsonProperty, JsonConverter(typeof(JavaBoolConvert))]
		public int? IfSjbl
		{
			get { return (int?)GetValue(nameof(IfSjbl)); }
			set { SetValue(value, nameof(IfSjbl)); }
		}
		[JsonProperty]
		public string DocQuality
		{
			get { return GetString(nameof(DocQuality)); }
			set { SetValue(value, nameof(DocQuality)); }
		}

		[JsonProperty]
		public string HealthCardId
		{
			get { return GetString(nameof(HealthCardId)); }
			set { SetValue(value, nameof(HealthCardId)); }
		}

		[JsonProperty]
		public string BabyAge
		{
			get { return GetString(nameof(BabyAge)); }
			set { SetValue(value, nameof(BabyAge)); }
		}

		/// <summary>
		/// BabyBirthWeight and BabyWeight are nullable ints with no range check, so negative values
		/// pass through unchanged.
		/// </summary>
		[JsonProperty]
		public int? BabyBirthWeight
		{
			get { return (int?)GetValue(nameof(BabyBirthWeight)); }
			set { SetValue(value, nameof(BabyBirthWeight)); }
		}

		[JsonProperty]
		public int? BabyWeight
		{
			get { return (int?)GetValue(nameof(BabyWeight)); }
			set { SetValue(value, nameof(BabyWeight)); }
		}

		[JsonProperty]
		public string NativePlace
		{
			get { return GetString(nameof(NativePlace)); }
			set { SetValue(value, nameof(NativePlace)); }
		}

		[JsonProperty]
		public string Tel
		{
			get { return GetString(nameof(Tel)); }
			set { SetValue(value, nameof(Tel)); }
		}
		[JsonProperty]
		public string Postcode
		{
			get { return GetString(nameof(Postcode)); }
			set { SetValue(value, nameof(Postcode)); }
		}

		[JsonProperty]
		public string MjzDiagCode
		{
			get { return GetString(nameof(MjzDiagCode)); }
			set { SetValue(value, nameof(MjzDiagCode)); }
		}

		[JsonProperty]
		public string BingLiDiagCode
		{
			get { return GetString(nameof(BingLiDiagCode)); }
			set { SetValue(value, nameof(BingLiDiagCode)); }
		}

		[JsonProperty]
		public string DamgIntxExtReaDiag
		{
			get { return GetString(nameof(DamgIntxExtReaDiag)); }
			set { SetValue(value, nameof(DamgIntxExtReaDiag)); }
		}

		[JsonProperty]
		public string BingLiCode
		{
			get { return GetString(nameof(BingLiCode)); }
			set { SetValue(value, nameof(BingLiCode)); }
		}

		[JsonProperty, JsonConverter(typeof(JavaBoolConvert))]
		public bool? IsAllergy
		{
			get { return (bool?)GetValue(nameof(IsAllergy)); }
			set { SetValue(value, nameof(IsAllergy)); }
		}

		[JsonProperty]
		public string ReceiveHospital
		{
			get { return GetString(nameof(ReceiveHospital)); }
			set { SetValue(value, nameof(ReceiveHospital)); }
		}

		/// <summary>
		/// The nullable flag and the DaysRinpPup31 string after it are stored separately. Clearing
		/// the flag does not clear the string.
		/// </summary>
		[JsonProperty, JsonConverter(typeof(JavaBoolConvert))]
		public bool? DaysRinpFlag31
		{
			get { return (bool?)GetValue(nameof(DaysRinpFlag31)); }
			set { SetValue(value, nameof(DaysRinpFlag31)); }
		}

		[JsonProperty]
		public string DaysRinpPup31
		{
			get { return GetString(nameof(DaysRinpPup31)); }
			set { SetValue(value, nameof(DaysRinpPup31)); }
		}


		[JsonProperty]
		public string RyqhmTime
		{
			get { return GetString(nameof(RyqhmTime)); }
			set { SetValue(value, nameof(RyqhmTime)); }
		}

		[JsonProperty]
		public string RyhhmTime
		{
			get { return GetString(nameof(RyhhmTime)); }
			set { SetValue(value, nameof(RyhhmTime)); }
		}

		[JsonProperty]
		public string Fhmzzy
		{
			get { return GetString(nameof(Fhmzzy)); }
			set { SetValue(value, nameof(Fhmzzy)); }
		}

		[JsonProperty]
		public string Fhinout
		{
			get { return GetString(nameof(Fhinout)); }
			set { SetValue(value, nameof(Fhinout)); }
		}

		[JsonProperty]
		public string FhBeforeAfter
		{
			get { return GetString(nameof(FhBeforeAfter)); }
			set { SetValue(value, nameof(FhBeforeAfter)); }
		}

		[JsonProperty]
		public string Fhlcbl
		{
			get { return GetString(nameof(Fhlcbl)); }
			set { SetValue(value, nameof(Fhlcbl)); }
		}

		[JsonProperty]
		public string Fhfsbl
		{
			get { return GetString(nameof(Fhfsbl)); }
			set { SetValue(value, nameof(Fhfsbl)); }
		}

		[JsonProperty]
		public string JxDoctor
		{
			get { return GetString(nameof(JxDoctor)); }
			set { SetValue(value, nameof(JxDoctor)); }
		}

		[JsonProperty]
		public string Rh
		{
			get { return GetString(nameof(Rh)); }
			set { SetValue(value, nameof(Rh)); }
		}

		/// <summary>
		/// The Sxpz values from here to Sxpzother are nullable doubles. The getter cast needs a
		/// stored double or null, which is what these setters write.
		/// </summary>
		[JsonProperty]
		public double? Sxpzred
		{
			get { return (double?)GetValue(nameof(Sxpzred)); }
			set { SetValue(value, nameof(Sxpzred)); }
		}

		[JsonProperty]
		public double? SxpzsmAll
		{
			get { return (double?)GetValue(nameof(SxpzsmAll)); }
			set { SetValue(value, nameof(SxpzsmAll)); }
		}

		[JsonProperty]
		public double? SxpzBlood
		{
			get { return (double?)GetValue(nameof(SxpzBlood)); }
			set { SetValue(value, nameof(SxpzBlood)); }
		}

		[JsonProperty]
		public double? SxpzallBlood
		{
			get { return (double?)GetValue(nameof(SxpzallBlood)); }
			set { SetValue(value, nameof(SxpzallBlood)); }
		}

		[JsonProperty]
		public double? Sxpzother
		{
			get { return (double?)GetValue(nameof(Sxpzother)); }
			set { SetValue(value, nameof(Sxpzother)); }
		}

		/// <summary>
		/// Nullable bool through JavaBoolConvert, like the other optional flags in this class.
		/// </summary>
		[JsonProperty, JsonConverter(typeof(JavaBoolConvert))]
		public bool? Ryqjwyzl
		{
			get { return (bool?)GetValue(nameof(Ryqjwyzl)); }
			set { SetValue(value, nameof(Ryqjwyzl)); }
		}

		[JsonProperty]
		public string ZhiLiaoType
		{
			get { return GetString(nameof(ZhiLiaoType)); }
			set { SetValue(value, nameof(ZhiLiaoType)); }
		}

		[JsonProperty]
		public string Zzzyzj
		{
			get { return GetString(nameof(Zzzyzj)); }
			set { SetValue(value, nameof(Zzzyzj)); }
		}

		[JsonProperty, JsonConverter(typeof(JavaBoolConvert))]
		public bool? Blight
		{
			get { return (bool?)GetValue(nameof(Blight)); }
			set { SetValue(value, nameof(Blight)); }
		}

		[JsonProperty]
		public string Consultation
		{
			get { return GetString(nameof(Consultation)); }
			set { SetValue(value, nameof(Consultation)); }
		}

		[JsonProperty]
		public string TranDiagnosisNose
		{
			get { return GetString(nameof(TranDiagnosisNose)); }
			set { SetValue(value, nameof(TranDiagnosisNose)); }
		}

		[JsonProperty]
		public string FhmzzyZy
		{
			get { return GetString(nameof(FhmzzyZy)); }
			set { SetValue(value, nameof(FhmzzyZy)); }
		}

		[JsonProperty]
		public string FhinoutZy
		{
			get { return GetString(nameof(FhinoutZy)); }
			set { SetValue(value, nameof(FhinoutZy)); }
		}

		/// <summary>
		/// IfAdvantage and IfDifficulty are nullable flags using JavaBoolConvert, whereas IfIcu
		/// below is a plain string with no converter.
		/// </summary>
		[JsonProperty, JsonConverter(typeof(JavaBoolConvert))]
		public bool? IfAdvantage
		{
			get { return (bool?)GetValue(nameof(IfAdvantage)); }
			set { SetValue(value, nameof(IfAdvantage)); }
		}

		[JsonProperty, JsonConverter(typeof(JavaBoolConvert))]
		public bool? IfDifficulty
		{
			get { return (bool?)GetValue(nameof(IfDifficulty)); }
			set { SetValue(value, nameof(IfDifficulty)); }
		}

		[JsonProperty]
		public string IfIcu
		{
			get { return GetString(nameof(IfIcu)); }
			set { SetValue(value, nameof(IfIcu)); }
		}

		[JsonProperty]
		public string Salvemethod
		{
			get { return GetString(nameof(Salvemethod)); }
			set { SetValue(value, nameof(Salvemethod)); }
		}

		[JsonProperty, JsonConverter(typeof(JavaBoolConvert))]
		public bool? IfWz
		{
			get { return (bool?)GetValue(nameof(IfWz)); }
			set { SetValue(value, nameof(IfWz)); }
		}

		[JsonProperty, JsonConverter(typeof(JavaBoolConvert))]
		public bool? IfJz
		{
			get { return (bool?)GetValue(nameof(IfJz)); }
			set { SetValue(value, nameof(IfJz)); }
		}

		[JsonProperty, JsonConverter(typeof(JavaBoolConvert))]
		public bool? IfYnqk
		{
			get { return (bool?)GetValue(nameof(IfYnqk)); }
			set { SetValue(value, nameof(IfYnqk)); }
		}

		/// <summary>
		/// Nullable double with no bounds applied in the setter.
		/// </summary>
		[JsonProperty]
		public double? Blscore
		{
			get { return (double?)GetValue(nameof(Blscore)); }
			set { SetValue(value, nameof(Blscore)); }
		}

		/// <summary>
		/// QcDoctorId is a nullable long id, while QcNurse and Coder after it are strings. QcDate
		/// holds the related nullable date.
		/// </summary>
		[JsonProperty]
		public long? QcDoctorId
		{
			get { return (long?)GetValue(nameof(QcDoctorId)); }
			set { SetValue(value, nameof(QcDoctorId)); }
		}

		[JsonProperty]
		public string QcNurse
		{
			get { return GetString(nameof(QcNurse)); }
			set { SetValue(value, nameof(QcNurse)); }
		}

		[JsonProperty]
		public string Coder
		{
			get { return GetString(nameof(Coder)); }
			set { SetValue(value, nameof(Coder)); }
		}

		[JsonProperty, JsonConverter(typeof(JavaDateTimeConvert))]
		public DateTime? QcDate
		{
			get { return (DateTime?)GetValue(nameof(QcDate)); }
			set { SetValue(value, nameof(QcDate)); }
		}

		[JsonProperty]
		public string CureType
		{
			get { return GetString(nameof(CureType)); }
			set { SetValue(value, nameof(CureType)); }
		}

		/// <summary>
		/// RuYuanBedId and ChuYuanBedId are strings, unlike the nullable long BedId above. No
		/// conversion between the two forms happens in this class.
		/// </summary>
		[JsonProperty]
		public string RuYuanBedId
		{
			get { return GetString(nameof(RuYuanBedId)); }
			set { SetValue(value, nameof(RuYuanBedId)); }
		}

		[JsonProperty]
		public string ChuYuanBedId
		{
			get { return GetString(nameof(ChuYuanBedId)); }
			set { SetValue(value, nameof(ChuYuanBedId)); }
		}

		[JsonProperty]
		public string MjzDiagCodeCh
		{
			get { return GetString(nameof(MjzDiagCodeCh)); }
			set { SetValue(value, nameof(MjzDiagCodeCh)); }
		}

		/// <summary>
		/// The codes from HiPaymtd onward are held as raw strings, and this class does not check
		/// them against any list.
		/// </summary>
		[JsonProperty]
		public string HiPaymtd
		{
			get { return GetString(nameof(HiPaymtd)); }
			set { SetValue(value, nameof(HiPaymtd)); }
		}

		[JsonProperty]
		public string IptMedType
		{
			get { return GetString(nameof(IptMedType)); }
			set { SetValue(value, nameof(IptMedType)); }
		}

		[JsonProperty]
		public string NwbAdmType
		{
			get { return GetString(nameof(NwbAdmType)); }
			set { SetValue(value, nameof(NwbAdmType)); }
		}

		[JsonProperty]
		public string BldCat
		{
			get { return GetString(nameof(BldCat)); }
			set { SetValue(value, nameof(BldCat)); }
		}

		/// <summary>
		/// BldAmt is a nullable long, while BldCat and BldUnt are separate strings. The amount
		/// carries no unit of its own.
		/// </summary>
		[JsonProperty]
		public long? BldAmt
		{
			get { return (long?)GetValue(nameof(BldAmt)); }
			set { SetValue(value, nameof(BldAmt)); }
		}

		[JsonProperty]
		public string BldUnt
		{
			get { return GetString(nameof(BldUnt)); }
			set { SetValue(value, nameof(BldUnt)); }
		}

		[JsonProperty]
		public string AcpOptinsCode
		{
			get { return GetString(nameof(AcpOptinsCode)); }
			set { SetValue(value, nameof(AcpOptinsCode)); }
		}

		[JsonProperty]
		public string VentUsedDura
		{
			get { return GetString(nameof(VentUsedDura)); }
			set { SetValue(value, nameof(VentUsedDura)); }
		}

		/// <summary>
		/// The four HuliLv counters are independent nullable ints, with no total derived from them
		/// here.
		/// </summary>
		[JsonProperty]
		public int? HuliLv1
		{
			get { return (int?)GetValue(nameof(HuliLv1)); }
			set { SetValue(value, nameof(HuliLv1)); }
		}

		[JsonProperty]
		public int? HuliLv2
		{
			get { return (int?)GetValue(nameof(HuliLv2)); }
			set { SetValue(value, nameof(HuliLv2)); }
		}

		[JsonProperty]
		public int? HuliLv3
		{
			get { return (int?)GetValue(nameof(HuliLv3)); }
			set { SetValue(value, nameof(HuliLv3)); }
		}

		[JsonProperty]
		public int? HuliLv0
		{
			get { return (int?)GetValue(nameof(HuliLv0)); }
			set { SetValue(value, nameof(HuliLv0)); }
		}

		[JsonProperty]
		public string YbCostDetailNo
		{
			get { return GetString(nameof(YbCostDetailNo)); }
			set { SetValue(value, nameof(YbCostDetailNo)); }
		}

		/// <summary>
		/// InBingfangId and OutBingfangId are strings stored separately from the department ids and
		/// names above.
		/// </summary>
		[JsonProperty]
		public string InBingfangId
		{
			get { return GetString(nameof(InBingfangId)); }
			set { SetValue(value, nameof(InBingfangId)); }
		}
		[JsonProperty]
		public string OutBingfangId
		{
			get { return GetString(nameof(OutBingfangId)); }
			set { SetValue(value, nameof(OutBingfangId)); }
		}
		[JsonProperty]
		public string SpPsnType
		{
			get { return GetString(nameof(SpPsnType)); }
			set { SetValue(value, nameof(SpPsnType)); }
		}
		/// <summary>
		/// 参保地医保区划
		/// </summary>
		[JsonProperty]
		public string InsuplcAdmdvs { get; set; }
		/// <summary>
		/// InsuplcAdmdvs and AreaType are auto-properties and are never passed to SetValue, unlike
		/// every other property in this class. Their values therefore live only in the object's own
		/// fields. JsonProperty still includes both in serialization.
		/// </summary>
		[JsonProperty]
		public int? AreaType { get; set; }
	}
}
