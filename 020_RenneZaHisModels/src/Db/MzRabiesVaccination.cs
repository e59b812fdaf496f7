/*
 * Holds one outpatient rabies vaccination record as a dictionary-backed model. Each property has
 * no field of its own and reads and writes a named entry in the
 * RenneZa.Common.Model.DictionaryModel base store, through SetValue and the typed getters. The
 * record covers the exposure and wound details, the vaccine and immunoglobulin makers, five dose
 * slots and create/update audit values. Json.NET serializes each property marked with
 * JsonProperty, and the date properties pass through JavaDateTimeConvert. A setter and its getter
 * must name the same key, or the property would read back an entry it never wrote.
 */
using Newtonsoft.Json;
using System;
using RenneZa.Common.Converter;

namespace RenneZa.His.Models.Db
{
    /***
     *   1.模型默认继承WuDi.Common.Model.DictionaryModel类
     * 描述:门诊狂犬疫苗实体
     * 主键:ID
    */
    public class MzRabiesVaccination : RenneZa.Common.Model.DictionaryModel
    {
        /// <summary>
        /// ID
        /// </summary>
        [JsonProperty]
        public long Id
        {
            // SetValue takes the value first and the key second; the key here is "ID" in capitals,
            // while Json.NET writes this property under its own name "Id", so the JSON name and
            // the store key differ.
            set { SetValue( value, "ID"); }
            // Reads the same "ID" entry through GetLong; the key string must stay identical to the
            // one in the setter.
            get { return this.GetLong("ID"); }
        }

        /// <summary>
        /// 院区编码
        /// </summary>
        [JsonProperty]
        public string HospCode
        {
            set { SetValue( value, "HospCode"); }
            get { return this.GetString("HospCode"); }
        }

        /// <summary>
        /// 病人标识
        /// </summary>
        [JsonProperty]
        public string PatientId
        {
            // The store key is "PatientID" with a capital D, not the property name, so any code
            // that reads the store by key must use that spelling.
            set { SetValue( value, "PatientID"); }
            get { return this.GetString("PatientID"); }
        }

        /// <summary>
        /// 暴露时间
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime ExposedTime
        {
            // ExposedTime is the only non-nullable date in the record, and the value is stored as
            // a plain DateTime.
            set { SetValue( value, "ExposedTime"); }
            // Uses the typed GetDateTime getter, unlike the nullable dates below, which use
            // GetValue with a cast.
            get { return this.GetDateTime("ExposedTime"); }
        }

        /// <summary>
        /// 受伤部位
        /// </summary>
        [JsonProperty]
        public string InjuredPart
        {
            set { SetValue( value, "InjuredPart"); }
            get { return this.GetString("InjuredPart"); }
        }

        /// <summary>
        /// 详细地址
        /// </summary>
        [JsonProperty]
        public string Address
        {
            set { SetValue( value, "Address"); }
            get { return this.GetString("Address"); }
        }

        /// <summary>
        /// 受伤类别
        /// </summary>
        [JsonProperty]
        public string InjuredType
        {
            set { SetValue( value, "InjuredType"); }
            get { return this.GetString("InjuredType"); }
        }

        /// <summary>
        /// 伤口情况
        /// </summary>
        [JsonProperty]
        public string WoundStatus
        {
            set { SetValue( value, "WoundStatus"); }
            get { return this.GetString("WoundStatus"); }
        }

        /// <summary>
        /// 受伤程度
        /// </summary>
        [JsonProperty]
        public string InjuredLevel
        {
            set { SetValue( value, "InjuredLevel"); }
            get { return this.GetString("InjuredLevel"); }
        }

        /// <summary>
        /// 动物
        /// </summary>
        [JsonProperty]
        public string Animal
        {
            set { SetValue( value, "Animal"); }
            // Animal, like the other wound fields, is kept as a free string, and nothing in this
            // class checks or limits its value.
            get { return this.GetString("Animal"); }
        }

        /// <summary>
        /// 伤口处理
        /// </summary>
        [JsonProperty]
        public string WoundAttended
        {
            set { SetValue( value, "WoundAttended"); }
            get { return this.GetString("WoundAttended"); }
        }

        /// <summary>
        /// 疫苗厂家
        /// </summary>
        [JsonProperty]
        public string RabiesVaccineManufacturer
        {
            set { SetValue( value, "RabiesVaccineManufacturer"); }
            get { return this.GetString("RabiesVaccineManufacturer"); }
        }

        /// <summary>
        /// 免疫球蛋白生产厂家
        /// </summary>
        [JsonProperty]
        public string ImmunoglobulinManufacturer
        {
            set { SetValue( value, "ImmunoglobulinManufacturer"); }
            get { return this.GetString("ImmunoglobulinManufacturer"); }
        }

        /// <summary>
        /// 免疫球蛋白针剂批号
        /// </summary>
        [JsonProperty]
        public string ImmunoglobulinNo
        {
            set { SetValue( value, "ImmunoglobulinNo"); }
            get { return this.GetString("ImmunoglobulinNo"); }
        }

        /// <summary>
        /// 犬疫苗支剂量
        /// </summary>
        [JsonProperty]
        public string ImmunoglobulinDose
        {
            set { SetValue( value, "ImmunoglobulinDose"); }
            // The property name and the store key are the same here, "ImmunoglobulinDose", so JSON
            // and store names match.
            get { return this.GetString("ImmunoglobulinDose"); }
        }

        /// <summary>
        /// 第一针计划时间
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? VaccinateBookingTime1
        {
            // Doses 1 to 5 follow one pattern: VaccinateBookingTimeN is the planned time,
            // VaccinateTimeN the time given, and VaccinateNoN the batch. A new slot needs its key
            // written in both setter and getter.
            set { SetValue( value, "VaccinateBookingTime1"); }
            // The cast unboxes whatever GetValue returns: null gives null, and a boxed DateTime
            // gives that time. A boxed value of any other type, such as a date string, makes the
            // cast throw InvalidCastException.
            get { return (DateTime?)GetValue("VaccinateBookingTime1"); }
        }

        /// <summary>
        /// 接种时间
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? VaccinateTime1
        {
            set { SetValue( value, "VaccinateTime1"); }
            // The actual time is kept apart from the planned time, so a dose can be booked with
            // this entry still null.
            get { return (DateTime?)GetValue("VaccinateTime1"); }
        }

        /// <summary>
        /// 接种批次
        /// </summary>
        [JsonProperty]
        public string VaccinateNo1
        {
            set { SetValue( value, "VaccinateNo1"); }
            // The batch is held as a string, so any leading zeros or letters in a batch number are
            // kept as they are.
            get { return this.GetString("VaccinateNo1"); }
        }

        /// <summary>
        /// 第二针计划时间
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? VaccinateBookingTime2
        {
            set { SetValue( value, "VaccinateBookingTime2"); }
            // Same unboxing rule as dose 1: this entry must hold a DateTime or null.
            get { return (DateTime?)GetValue("VaccinateBookingTime2"); }
        }

        /// <summary>
        /// 接种时间
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? VaccinateTime2
        {
            set { SetValue( value, "VaccinateTime2"); }
            get { return (DateTime?)GetValue("VaccinateTime2"); }
        }

        /// <summary>
        /// 接种批次
        /// </summary>
        [JsonProperty]
        public string VaccinateNo2
        {
            set { SetValue( value, "VaccinateNo2"); }
            get { return this.GetString("VaccinateNo2"); }
        }

        /// <summary>
        /// 第三针计划时间
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? VaccinateBookingTime3
        {
            set { SetValue( value, "VaccinateBookingTime3"); }
            // Same unboxing rule as the other slots: the third planned time must be stored as a
            // DateTime or null.
            get { return (DateTime?)GetValue("VaccinateBookingTime3"); }
        }

        /// <summary>
        /// 接种时间
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? VaccinateTime3
        {
            set { SetValue( value, "VaccinateTime3"); }
            // Follows the same cast as the other actual times, so writing it through the setter
            // keeps the stored type a DateTime.
            get { return (DateTime?)GetValue("VaccinateTime3"); }
        }

        /// <summary>
        /// 接种批次
        /// </summary>
        [JsonProperty]
        public string VaccinateNo3
        {
            set { SetValue( value, "VaccinateNo3"); }
            get { return this.GetString("VaccinateNo3"); }
        }

        /// <summary>
        /// 第四针计划时间
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? VaccinateBookingTime4
        {
            set { SetValue( value, "VaccinateBookingTime4"); }
            // Same pattern for the fourth planned time, read back with the nullable cast.
            get { return (DateTime?)GetValue("VaccinateBookingTime4"); }
        }

        /// <summary>
        /// 接种时间
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? VaccinateTime4
        {
            set { SetValue( value, "VaccinateTime4"); }
            get { return (DateTime?)GetValue("VaccinateTime4"); }
        }

        /// <summary>
        /// 接种批次
        /// </summary>
        [JsonProperty]
        public string VaccinateNo4
        {
            set { SetValue( value, "VaccinateNo4"); }
            get { return this.GetString("VaccinateNo4"); }
        }

        /// <summary>
        /// 第五针计划时间
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? VaccinateBookingTime5
        {
            set { SetValue( value, "VaccinateBookingTime5"); }
            // Slot 5 is the last one; the record has no field for a sixth dose.
            get { return (DateTime?)GetValue("VaccinateBookingTime5"); }
        }

        /// <summary>
        /// 接种时间
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? VaccinateTime5
        {
            set { SetValue( value, "VaccinateTime5"); }
            // The fifth actual time is read with the same nullable cast, so null means no time is
            // stored.
            get { return (DateTime?)GetValue("VaccinateTime5"); }
        }

        /// <summary>
        /// 接种批次
        /// </summary>
        [JsonProperty]
        public string VaccinateNo5
        {
            set { SetValue( value, "VaccinateNo5"); }
            get { return this.GetString("VaccinateNo5"); }
        }

        /// <summary>
        /// 创建时间
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? CreateTime
        {
            // CreateTime is nullable, so a record that has not been saved can carry no creation
            // time.
            set { SetValue( value, "CreateTime"); }
            get { return (DateTime?)GetValue("CreateTime"); }
        }

        /// <summary>
        /// 创建人
        /// </summary>
        [JsonProperty]
        public long? CreateUserId
        {
            set { SetValue( value, "CreateUserId"); }
            // (long?) unboxing accepts only a boxed long or null. A boxed int, for example, throws
            // InvalidCastException, even though int converts to long in ordinary code.
            get { return (long?)GetValue("CreateUserId"); }
        }

        /// <summary>
        /// 修改时间
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? UpdateTime
        {
            set { SetValue( value, "UpdateTime"); }
            // UpdateTime follows the same DateTime-or-null rule as CreateTime and is serialized
            // through JavaDateTimeConvert.
            get { return (DateTime?)GetValue("UpdateTime"); }
        }

        /// <summary>
        /// 修改人
        /// </summary>
        [JsonProperty]
        public long? UpdateUserId
        {
            set { SetValue( value, "UpdateUserId"); }
            // Same long-or-null rule as CreateUserId; the setter stores the long? it is given, so
            // values set through this property read back without a cast error.
            get { return (long?)GetValue("UpdateUserId"); }
        }
    }
}
