/*
 * Wraps the string-keyed value store inherited from DictionaryModel in typed, JSON-serializable
 * properties for one registration record, with fields such as name, sex, birth date, doctor,
 * department, fees, codes and flags. Every getter reads one entry of that store and every setter
 * writes one, so the class has no fields of its own and code that works on the base dictionary
 * sees the same values. Text properties go through GetString, while numeric, date and most bool
 * properties cast the raw GetValue result to a nullable type. Date properties and some bool
 * properties attach custom Newtonsoft converters, which shape only the JSON form, not the stored
 * value.
 */
using System;
using Newtonsoft.Json;
using RenneZa.Common.Converter;
using RenneZa.Common.Model;

namespace RenneZa.His.Models.Db
{
    /// <summary>
    /// A property's getter and setter must name the same key, because a mismatch would store a
    /// value that the property can never read back. No name is given in any JsonProperty attribute,
    /// so Newtonsoft uses the C# property name as the JSON name, and renaming a property changes
    /// the JSON it reads and writes.
    /// </summary>
    public class MzRegisterInfo : DictionaryModel
    {
        [JsonProperty]
        public string RegisterId
        {
            // String properties read through GetString with the uppercase key literal that the
            // setter also uses.
            get { return GetString( "REGISTER_ID"); }
            set { SetValue(value, "REGISTER_ID"); }
        }

        [JsonProperty]
        public String Name
        {
            get { return GetString("NAME"); }
            set { SetValue(value, "NAME"); }
        }

        [JsonProperty]
        public String Sex
        {
            get { return GetString("SEX"); }
            set { SetValue(value, "SEX"); }
        }

        /// <summary>
        /// JavaDateTimeConvert is applied only during JSON reading and writing; in memory the value
        /// stays a nullable DateTime under BIRTH_DATE.
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? BirthDate
        {
            // The getter casts the raw stored object rather than converting it, so it returns null
            // for a null entry but needs anything else stored under this key to already be a
            // DateTime.
            get { return (DateTime?)GetValue("BIRTH_DATE"); }
            set { SetValue(value, "BIRTH_DATE"); }
        }

        [JsonProperty]
        public String PyCode
        {
            get { return GetString("PY_CODE"); }
            set { SetValue(value, "PY_CODE"); }
        }

        [JsonProperty]
        public String WbCode
        {
            get { return GetString("WB_CODE"); }
            set { SetValue(value, "WB_CODE"); }
        }

        [JsonProperty]
        public String Address
        {
            get { return GetString("ADDRESS"); }
            set { SetValue(value, "ADDRESS"); }
        }

        [JsonProperty]
        public String Phone
        {
            get { return GetString("PHONE"); }
            set { SetValue(value, "PHONE"); }
        }

        [JsonProperty]
        public String LinkMan
        {
            get { return GetString("LINK_MAN"); }
            set { SetValue(value, "LINK_MAN"); }
        }

        [JsonProperty]
        public String CardId
        {
            get { return GetString("CARD_ID"); }
            set { SetValue(value, "CARD_ID"); }
        }

        [JsonProperty]
        public String YbCard
        {
            get { return GetString("YB_CARD"); }
            set { SetValue(value, "YB_CARD"); }
        }

        [JsonProperty]
        public String PersonCode
        {
            get { return GetString("PERSON_CODE"); }
            set { SetValue(value, "PERSON_CODE"); }
        }

        [JsonProperty]
        public int? MedicalTypeCode
        {
            // The cast to int? performs no numeric conversion: if GetValue returns the value as an
            // object, an entry stored as a long or decimal rather than an int makes this getter
            // throw InvalidCastException instead of returning a number.
            get { return (int?)GetValue("MEDICAL_TYPE_CODE"); }
            set { SetValue(value, "MEDICAL_TYPE_CODE"); }
        }

        [JsonProperty]
        public String RegKind
        {
            get { return GetString("REG_KIND"); }
            set { SetValue(value, "REG_KIND"); }
        }

        [JsonProperty]
        public int? RegStatus
        {
            get { return (int?)GetValue("REG_STATUS"); }
            set { SetValue(value, "REG_STATUS"); }
        }

        [JsonProperty]
        public decimal? RegFare
        {
            // The same direct-cast rule holds for decimal?: a boxed double or int stored under
            // REG_FARE would fail here, so writers should go through this setter or store a
            // decimal.
            get { return (decimal?)GetValue("REG_FARE"); }
            set { SetValue(value, "REG_FARE"); }
        }

        /// <summary>
        /// JavaBoolConvert affects only the JSON form; the stored entry is whatever bool? the
        /// setter receives, and the getter casts it back directly.
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaBoolConvert))]
        public bool? IsRevisit
        {
            get { return (bool?)GetValue("IS_REVISIT"); }
            set { SetValue(value, "IS_REVISIT"); }
        }

        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? RecDate
        {
            get { return (DateTime?)GetValue("REC_DATE"); }
            set { SetValue(value, "REC_DATE"); }
        }

        [JsonProperty]
        public long? DoctorId
        {
            // The id properties here and below are long? and cast the same way, so an int stored
            // under one of these keys would not read back through the property.
            get { return (long?)GetValue("DOCTOR_ID"); }
            set { SetValue(value, "DOCTOR_ID"); }
        }

        [JsonProperty]
        public String DoctorName
        {
            get { return GetString("DOCTOR_NAME"); }
            set { SetValue(value, "DOCTOR_NAME"); }
        }

        [JsonProperty]
        public long? DeptId
        {
            get { return (long?)GetValue("DEPT_ID"); }
            set { SetValue(value, "DEPT_ID"); }
        }

        [JsonProperty]
        public String DeptName
        {
            get { return GetString("DEPT_NAME"); }
            set { SetValue(value, "DEPT_NAME"); }
        }

        [JsonProperty]
        public long? OperatorId
        {
            get { return (long?)GetValue("OPERATOR_ID"); }
            set { SetValue(value, "OPERATOR_ID"); }
        }

        [JsonProperty]
        public String OperatorName
        {
            get { return GetString("OPERATOR_NAME"); }
            set { SetValue(value, "OPERATOR_NAME"); }
        }

        [JsonProperty]
        public String IcdCode
        {
            get { return GetString("ICD_CODE"); }
            set { SetValue(value, "ICD_CODE"); }
        }

        [JsonProperty]
        public String IcdName
        {
            get { return GetString("ICD_NAME"); }
            set { SetValue(value, "ICD_NAME"); }
        }

        [JsonProperty]
        public String CfCode
        {
            get { return GetString("CF_CODE"); }
            set { SetValue(value, "CF_CODE"); }
        }

        /// <summary>
        /// Status and RegStatus are stored under separate keys and this class never copies one into
        /// the other, so each must be set on its own.
        /// </summary>
        [JsonProperty]
        public int? Status
        {
            get { return (int?)GetValue("STATUS"); }
            set { SetValue(value, "STATUS"); }
        }

        [JsonProperty]
        public String HospitalCode
        {
            get { return GetString("HOSPITAL_CODE"); }
            set { SetValue(value, "HOSPITAL_CODE"); }
        }

        [JsonProperty]
        public int? RjId
        {
            get { return (int?)GetValue("RJ_ID"); }
            set { SetValue(value, "RJ_ID"); }
        }

        [JsonProperty]
        public int? IdentifyType
        {
            get { return (int?)GetValue("IDENTIFY_TYPE"); }
            set { SetValue(value, "IDENTIFY_TYPE"); }
        }

        [JsonProperty]
        public String IdentifyCode
        {
            get { return GetString("IDENTIFY_CODE"); }
            set { SetValue(value, "IDENTIFY_CODE"); }
        }

        [JsonProperty]
        public decimal? Balance
        {
            get { return (decimal?)GetValue("BALANCE"); }
            set { SetValue(value, "BALANCE"); }
        }

        [JsonProperty]
        public int? Ismac
        {
            get { return (int?)GetValue("ISMAC"); }
            set { SetValue(value, "ISMAC"); }
        }

        /// <summary>
        /// Age is held as text under its own key; this class does not compute it from BirthDate,
        /// and AgeUnit is likewise set separately.
        /// </summary>
        [JsonProperty]
        public String Age
        {
            get { return GetString("AGE"); }
            set { SetValue(value, "AGE"); }
        }

        [JsonProperty]
        public decimal? CashFare
        {
            get { return (decimal?)GetValue("CASH_FARE"); }
            set { SetValue(value, "CASH_FARE"); }
        }

        [JsonProperty]
        public String YbNhData
        {
            get { return GetString("YB_NH_DATA"); }
            set { SetValue(value, "YB_NH_DATA"); }
        }

        [JsonProperty]
        public String GwInfo
        {
            get { return GetString("GW_INFO"); }
            set { SetValue(value, "GW_INFO"); }
        }

        [JsonProperty]
        public String Ydempi
        {
            get { return GetString("YDEMPI"); }
            set { SetValue(value, "YDEMPI"); }
        }

        [JsonProperty]
        public int? RegType
        {
            get { return (int?)GetValue("REG_TYPE"); }
            set { SetValue(value, "REG_TYPE"); }
        }

        [JsonProperty]
        public String AgeUnit
        {
            get { return GetString("AGE_UNIT"); }
            set { SetValue(value, "AGE_UNIT"); }
        }

        [JsonProperty]

        [JsonConverter(typeof(JavaBoolConvert))] 
        public bool? IsReferral
        {
            // The key string here is spelled IS_REFERARL and differs from the property name, so
            // code that reads or writes the dictionary directly must use this exact spelling to
            // reach the same entry.
            get { return (bool?)GetValue("IS_REFERARL"); }
            set { SetValue(value, "IS_REFERARL"); }
        }

        [JsonProperty]
        public string MzHm
        {
            get { return GetString("MZ_HM"); }
            set { SetValue(value, "MZ_HM"); }
        }

        [JsonProperty]
        public string MzQtDiag
        {
            get { return GetString("MZ_QT_DIAG"); }
            set { SetValue(value, "MZ_QT_DIAG"); }
        }

        [JsonProperty]
        public string MzQtDiagCode
        {
            get { return GetString("MZ_QT_DIAG_CODE"); }
            set { SetValue(value, "MZ_QT_DIAG_CODE"); }
        }

        [JsonProperty]
        public int? RegSource
        {
            get { return (int?)GetValue("REG_SOURCE"); }
            set { SetValue(value, "REG_SOURCE"); }
        }

        [JsonProperty]
        public string LinkRelationshipCode
        {
            get { return GetString("LINK_RELATIONSHIP_CODE"); }
            set { SetValue(value, "LINK_RELATIONSHIP_CODE"); }
        }

        [JsonProperty]
        public string CountryCode
        {
            get { return GetString("COUNTRY_CODE"); }
            set { SetValue(value, "COUNTRY_CODE"); }
        }

        [JsonProperty]
        public string NationCode
        {
            get { return GetString("NATION_CODE"); }
            set { SetValue(value, "NATION_CODE"); }
        }

        [JsonProperty]
        public string PatientProfession
        {
            get { return GetString("PATIENT_PROFESSION"); }
            set { SetValue(value, "PATIENT_PROFESSION"); }
        }

        [JsonProperty]
        public string JiGuan
        {
            get { return GetString("JI_GUAN"); }
            set { SetValue(value, "JI_GUAN"); }
        }

        [JsonProperty]
        public string IsMarry
        {
            get { return GetString("IS_MARRY"); }
            set { SetValue(value, "IS_MARRY"); }
        }

        [JsonProperty]
        public string WorkUnit
        {
            get { return GetString("WORK_UNIT"); }
            set { SetValue(value, "WORK_UNIT"); }
        }

        [JsonProperty]
        public int? GhNum
        {
            get { return (int?)GetValue("GH_NUM"); }
            set { SetValue(value, "GH_NUM"); }
        }

        /// <summary>
        /// Unlike IsRevisit and IsReferral, this flag is a non-nullable bool read through GetBool
        /// instead of a cast, so it cannot carry a null through the property.
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaBoolConvert))]
        public bool IsTiaohao
        {
            get { return GetBool("IS_TIAOHAO"); }
            set { SetValue(value, "IS_TIAOHAO"); }
        }

        [JsonProperty]
        public int? GesoVal
        {
            get { return (int?)GetValue("GESO_VAL"); }
            set { SetValue(value, "GESO_VAL"); }
        }

        /// <summary>
        /// This property and those after it call the GetString and SetValue overloads without a key
        /// argument, so the key is chosen by that overload in the base class rather than written
        /// here; check how DictionaryModel picks it before renaming one of these properties.
        /// </summary>
        [JsonProperty]
        public string AppointmentTypeCode { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string Bah { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string BalanceNo { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string Blh { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string Czy { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string Hzh { get => GetString(); set => SetValue(value); }

        /// <summary>
        /// IdentifyTypeCode is a string, while IdentifyType is an int?; they are separate
        /// properties and nothing in this class keeps them in step.
        /// </summary>
        [JsonProperty]
        public string IdentifyTypeCode { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string InvoiceNo { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string Ksdm { get => GetString(); set => SetValue(value); }

        /// <summary>
        /// OprId and OprName are strings and sit beside the long? OperatorId and the string
        /// OperatorName; setting one pair leaves the other pair as it was.
        /// </summary>
        [JsonProperty]
        public string OprId { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string OprName { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string RegNo { get => GetString(); set => SetValue(value); }

        /// <summary>
        /// SexCode is separate from the Sex property above, and setting one does not update the
        /// other.
        /// </summary>
        [JsonProperty]
        public string SexCode { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string StateCode { get => GetString(); set => SetValue(value); }

        /// <summary>
        /// Like the other parameterless-overload properties, this one returns whatever GetString
        /// yields for its key, and it is serialized under its C# name.
        /// </summary>
        [JsonProperty]
        public string YbDkType { get => GetString(); set => SetValue(value); }
    }
}
