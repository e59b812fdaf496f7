using RenneZa.Common.Converter;
using RenneZa.Common.Model;
using Newtonsoft.Json;
using System;
using Newtonsoft.Json.Converters;

namespace RenneZa.His.Models.Db
{       
    ///<summary>
    ///院感传染病登记表
    ///</summary>
    public class GyInfectiousDisease : DictionaryModel
    {
        /// <summary>
        /// SELECT * FROM GY_INFECTIOUS_DISEASE WHERE Id = @Id
        /// </summary>
        [JsonProperty]
        public string Id
        {
            // The getter and setter address the stored value by the same literal, "ID". Both
            // literals must stay identical, or writes land under one key while reads come from
            // another. JsonProperty gives no name, so the JSON name is the property name: this
            // field serialises as "Id", not "ID".
            get { return base.GetString("ID"); }
            // Setters pass the value before the key, the reverse of the getters' single key
            // argument. Keep that order when adding columns.
            set { SetValue(value, "ID"); }	
        }	
        
        /// <summary>
        /// SELECT * FROM GY_INFECTIOUS_DISEASE WHERE HospCode = @HospCode
        /// </summary>
        [JsonProperty]
        public long HospCode
        {
            // This is the only column read through GetLong. It therefore serialises as a JSON
            // number, while the other code fields are strings that serialise quoted. Changing the
            // property type means changing the accessor as well.
            get { return base.GetLong("HOSP_CODE"); }
            set { SetValue(value, "HOSP_CODE"); }	
        }	
        
        /// <summary>
        /// SELECT * FROM GY_INFECTIOUS_DISEASE WHERE HisCode = @HisCode
        /// </summary>
        [JsonProperty]
        public string HisCode
        {
            get { return base.GetString("HIS_CODE"); }
            set { SetValue(value, "HIS_CODE"); }	
        }	
        
        /// <summary>
        /// SELECT * FROM GY_INFECTIOUS_DISEASE WHERE Name = @Name
        /// </summary>
        [JsonProperty]
        public string Name
        {
            get { return base.GetString("NAME"); }
            set { SetValue(value, "NAME"); }	
        }	
        
        /// <summary>
        /// SELECT * FROM GY_INFECTIOUS_DISEASE WHERE Sex = @Sex
        /// </summary>
        [JsonProperty]
        public string Sex
        {
            get { return base.GetString("SEX"); }
            set { SetValue(value, "SEX"); }	
        }	
        
        /// <summary>
        /// SELECT * FROM GY_INFECTIOUS_DISEASE WHERE Birthday = @Birthday
        /// </summary>
        [JsonProperty, JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? Birthday
        {
            // Unboxing to DateTime? accepts only a boxed DateTime or null, so a date stored under
            // "BIRTHDAY" as a string throws InvalidCastException. The JavaDateTimeConvert
            // attribute on this property is shared by all six date properties, nullable or not, so
            // any change to that converter changes the JSON of every one of them.
            get { return(DateTime?)GetValue("BIRTHDAY"); }
            set { SetValue(value, "BIRTHDAY"); }	
        }	
        
        /// <summary>
        /// SELECT * FROM GY_INFECTIOUS_DISEASE WHERE Age = @Age
        /// </summary>
        [JsonProperty]
        public int? Age
        {
            // The cast unboxes whatever GetValue holds, so "AGE" must hold a boxed int or null. A
            // long, decimal or DBNull stored under that key throws InvalidCastException here
            // instead of being converted.
            get { return(int?)GetValue("AGE"); }
            set { SetValue(value, "AGE"); }	
        }	
        
        /// <summary>
        /// SELECT * FROM GY_INFECTIOUS_DISEASE WHERE Work = @Work
        /// </summary>
        [JsonProperty]
        public string Work
        {
            get { return base.GetString("WORK"); }
            set { SetValue(value, "WORK"); }	
        }	
        
        /// <summary>
        /// SELECT * FROM GY_INFECTIOUS_DISEASE WHERE Contact = @Contact
        /// </summary>
        [JsonProperty]
        public string Contact
        {
            get { return base.GetString("CONTACT"); }
            set { SetValue(value, "CONTACT"); }	
        }	
        
        /// <summary>
        /// SELECT * FROM GY_INFECTIOUS_DISEASE WHERE Location = @Location
        /// </summary>
        [JsonProperty]
        public int? Location
        {
            // Same unboxing rule as Age: "LOCATION" must hold an int or null, never another
            // numeric type.
            get { return(int?)GetValue("LOCATION"); }
            set { SetValue(value, "LOCATION"); }	
        }	
        
        /// <summary>
        /// SELECT * FROM GY_INFECTIOUS_DISEASE WHERE Province = @Province
        /// </summary>
        [JsonProperty]
        public string Province
        {
            get { return base.GetString("PROVINCE"); }
            set { SetValue(value, "PROVINCE"); }	
        }	
        
        /// <summary>
        /// SELECT * FROM GY_INFECTIOUS_DISEASE WHERE City = @City
        /// </summary>
        [JsonProperty]
        public string City
        {
            get { return base.GetString("CITY"); }
            set { SetValue(value, "CITY"); }	
        }	
        
        /// <summary>
        /// SELECT * FROM GY_INFECTIOUS_DISEASE WHERE County = @County
        /// </summary>
        [JsonProperty]
        public string County
        {
            get { return base.GetString("COUNTY"); }
            set { SetValue(value, "COUNTY"); }	
        }	
        
        /// <summary>
        /// SELECT * FROM GY_INFECTIOUS_DISEASE WHERE Town = @Town
        /// </summary>
        [JsonProperty]
        public string Town
        {
            get { return base.GetString("TOWN"); }
            set { SetValue(value, "TOWN"); }	
        }	
        
        /// <summary>
        /// SELECT * FROM GY_INFECTIOUS_DISEASE WHERE Village = @Village
        /// </summary>
        [JsonProperty]
        public string Village
        {
            get { return base.GetString("VILLAGE"); }
            set { SetValue(value, "VILLAGE"); }	
        }
        
        /// <summary>
        /// SELECT * FROM GY_INFECTIOUS_DISEASE WHERE HomeNo = @HomeNo
        /// </summary>
        [JsonProperty]
        public string HomeNo
        {
            get { return base.GetString("HOME_NO"); }
            set { SetValue(value, "HOME_NO"); }	
        }	
        
        /// <summary>
        /// SELECT * FROM GY_INFECTIOUS_DISEASE WHERE Classify = @Classify
        /// </summary>
        [JsonProperty]
        public string Classify
        {
            get { return base.GetString("CLASSIFY"); }
            set { SetValue(value, "CLASSIFY"); }	
        }	
        
        /// <summary>
        /// SELECT * FROM GY_INFECTIOUS_DISEASE WHERE BeginDate = @BeginDate
        /// </summary>
        [JsonProperty, JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime BeginDate
        {
            // The property type is non-nullable DateTime and it reads through GetDateTime rather
            // than unboxing, so it can never return null. Whatever is returned for an unset
            // "BEGIN_DATE" is decided by GetDateTime.
            get { return base.GetDateTime("BEGIN_DATE"); }
            set { SetValue(value, "BEGIN_DATE"); }	
        }	
        
        /// <summary>
        /// SELECT * FROM GY_INFECTIOUS_DISEASE WHERE DiagnosisNoseDate = @DiagnosisNoseDate
        /// </summary>
        [JsonProperty, JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime DiagnosisNoseDate
        {
            // Non-nullable like BeginDate, so an unset diagnosis date cannot surface as null
            // through this getter.
            get { return base.GetDateTime("DIAGNOSIS_NOSE_DATE"); }
            set { SetValue(value, "DIAGNOSIS_NOSE_DATE"); }	
        }
        
        /// <summary>
        /// SELECT * FROM GY_INFECTIOUS_DISEASE WHERE DeadDate = @DeadDate
        /// </summary>
        [JsonProperty, JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? DeadDate
        {
            // Unlike BeginDate and DiagnosisNoseDate, this getter can yield null, so a record
            // without a death date serialises a null value. Because it unboxes, only a DateTime or
            // null may be stored under "DEAD_DATE".
            get { return(DateTime?)GetValue("DEAD_DATE"); }
            set { SetValue(value, "DEAD_DATE"); }	
        }	
        
        /// <summary>
        /// SELECT * FROM GY_INFECTIOUS_DISEASE WHERE A = @A
        /// </summary>
        [JsonProperty]
        public string A
        {
            get { return base.GetString("A"); }
            set { SetValue(value, "A"); }	
        }	
        
        /// <summary>
        /// SELECT * FROM GY_INFECTIOUS_DISEASE WHERE B = @B
        /// </summary>
        [JsonProperty]
        public string B
        {
            get { return base.GetString("B"); }
            set { SetValue(value, "B"); }	
        }	
        
        /// <summary>
        /// SELECT * FROM GY_INFECTIOUS_DISEASE WHERE C = @C
        /// </summary>
        [JsonProperty]
        public string C
        {
            get { return base.GetString("C"); }
            set { SetValue(value, "C"); }	
        }	
        
        /// <summary>
        /// SELECT * FROM GY_INFECTIOUS_DISEASE WHERE Other = @Other
        /// </summary>
        [JsonProperty]
        public string Other
        {
            get { return base.GetString("OTHER"); }
            set { SetValue(value, "OTHER"); }	
        }	
        
        /// <summary>
        /// SELECT * FROM GY_INFECTIOUS_DISEASE WHERE CorrectName = @CorrectName
        /// </summary>
        [JsonProperty]
        public string CorrectName
        {
            get { return base.GetString("CORRECT_NAME"); }
            set { SetValue(value, "CORRECT_NAME"); }	
        }	
        
        /// <summary>
        /// SELECT * FROM GY_INFECTIOUS_DISEASE WHERE Reason = @Reason
        /// </summary>
        [JsonProperty]
        public string Reason
        {
            get { return base.GetString("REASON"); }
            set { SetValue(value, "REASON"); }	
        }	
        
        /// <summary>
        /// SELECT * FROM GY_INFECTIOUS_DISEASE WHERE HospName = @HospName
        /// </summary>
        [JsonProperty]
        public string HospName
        {
            get { return base.GetString("HOSP_NAME"); }
            set { SetValue(value, "HOSP_NAME"); }	
        }	
        
        /// <summary>
        /// SELECT * FROM GY_INFECTIOUS_DISEASE WHERE HospContact = @HospContact
        /// </summary>
        [JsonProperty]
        public string HospContact
        {
            get { return base.GetString("HOSP_CONTACT"); }
            set { SetValue(value, "HOSP_CONTACT"); }	
        }	
        
        /// <summary>
        /// SELECT * FROM GY_INFECTIOUS_DISEASE WHERE DoctorId = @DoctorId
        /// </summary>
        [JsonProperty]
        public string DoctorId
        {
            get { return base.GetString("DOCTOR_ID"); }
            set { SetValue(value, "DOCTOR_ID"); }	
        }	
        
        /// <summary>
        /// SELECT * FROM GY_INFECTIOUS_DISEASE WHERE Doctor = @Doctor
        /// </summary>
        [JsonProperty]
        public string Doctor
        {
            get { return base.GetString("DOCTOR"); }
            set { SetValue(value, "DOCTOR"); }	
        }	
        
        /// <summary>
        /// SELECT * FROM GY_INFECTIOUS_DISEASE WHERE RecDate = @RecDate
        /// </summary>
        [JsonProperty, JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime RecDate
        {
            // Non-nullable like BeginDate; the value returned for an unset "REC_DATE" comes from
            // GetDateTime.
            get { return base.GetDateTime("REC_DATE"); }
            set { SetValue(value, "REC_DATE"); }	
        }	
        
        /// <summary>
        /// SELECT * FROM GY_INFECTIOUS_DISEASE WHERE DiagnosisNoseType = @DiagnosisNoseType
        /// </summary>
        [JsonProperty]
        public string DiagnosisNoseType
        {
            get { return base.GetString("DIAGNOSIS_NOSE_TYPE"); }
            set { SetValue(value, "DIAGNOSIS_NOSE_TYPE"); }	
        }	
        
        /// <summary>
        /// SELECT * FROM GY_INFECTIOUS_DISEASE WHERE Remark = @Remark
        /// </summary>
        [JsonProperty]
        public string Remark
        {
            get { return base.GetString("REMARK"); }
            set { SetValue(value, "REMARK"); }	
        }	
        
        /// <summary>
        /// SELECT * FROM GY_INFECTIOUS_DISEASE WHERE Source = @Source
        /// </summary>
        [JsonProperty]
        public string Source
        {
            get { return base.GetString("SOURCE"); }
            set { SetValue(value, "SOURCE"); }	
        }	
        
        /// <summary>
        /// SELECT * FROM GY_INFECTIOUS_DISEASE WHERE Code = @Code
        /// </summary>
        [JsonProperty]
        public string Code
        {
            get { return base.GetString("CODE"); }
            set { SetValue(value, "CODE"); }	
        }	
        
        /// <summary>
        /// SELECT * FROM GY_INFECTIOUS_DISEASE WHERE Type = @Type
        /// </summary>
        [JsonProperty]
        public int? Type
        {
            // "TYPE" follows the same rule. A boxed short or long throws here rather than widening
            // to int.
            get { return(int?)GetValue("TYPE"); }
            set { SetValue(value, "TYPE"); }	
        }	
        
        /// <summary>
        /// SELECT * FROM GY_INFECTIOUS_DISEASE WHERE Parent = @Parent
        /// </summary>
        [JsonProperty]
        public string Parent
        {
            get { return base.GetString("PARENT"); }
            set { SetValue(value, "PARENT"); }	
        }	
        
        /// <summary>
        /// SELECT * FROM GY_INFECTIOUS_DISEASE WHERE IdNo = @IdNo
        /// </summary>
        [JsonProperty]
        public string IdNo
        {
            get { return base.GetString("ID_NO"); }
            set { SetValue(value, "ID_NO"); }	
        }	
        
        /// <summary>
        /// SELECT * FROM GY_INFECTIOUS_DISEASE WHERE UpdateTime = @UpdateTime
        /// </summary>
        [JsonProperty, JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? UpdateTime
        {
            // Same DateTime-or-null unboxing rule as DeadDate.
            get { return(DateTime?)GetValue("UPDATE_TIME"); }
            set { SetValue(value, "UPDATE_TIME"); }	
        }
        
		 /// <summary>
        /// SELECT * FROM GY_INFECTIOUS_DISEASE WHERE ClassifyOther = @ClassifyOther
        /// </summary>
        [JsonProperty]
        public string ClassifyOther
        {
            get { return base.GetString("CLASSIFY_OTHER"); }
            set { SetValue(value, "CLASSIFY_OTHER"); }	
        }	
        
		 /// <summary>
        /// SELECT * FROM GY_INFECTIOUS_DISEASE WHERE AgeUnit = @AgeUnit
        /// </summary>
        [JsonProperty]
        public string AgeUnit
        {
            get { return base.GetString("AGE_UNIT"); }
            set { SetValue(value, "AGE_UNIT"); }	
        }	       
    }
}
