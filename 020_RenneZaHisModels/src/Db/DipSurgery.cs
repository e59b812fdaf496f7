/*
 * Maps one surgery row of the DIP case front page onto the dictionary held by DictionaryModel,
 * with each property reading and writing a single column-named key. Values are typed only when
 * read, through the base class's GetString, GetLong or GetValue<T> accessors. Json.NET serializes
 * the properties marked with JsonProperty.
 */
using System;
using Newtonsoft.Json;
using RenneZa.Common.Converter;
using RenneZa.Common.Model;

namespace RenneZa.His.Models.Db
 {
    /// <summary>
    /// 【DIP病案首页手术表】
    /// </summary>
    public class DipSurgery:DictionaryModel
    {
        /// <summary>
        /// 患者ID
        /// </summary>
		[JsonProperty]
        public Int64 PatientId {
			// Convert.ToInt64 turns whatever GetLong yields into the non-nullable Int64 this
			// property exposes. The setter must write under the same PATIENT_ID key, or the getter
			// will not see the value.
			get { return Convert.ToInt64(GetLong("PATIENT_ID")); }
			set { SetValue(value,"PATIENT_ID"); }
		}

        /// <summary>
        /// 【手术类型:1择期手术，2急诊手术】
        /// </summary>
		[JsonProperty]
        public String Type {
			get { return GetString("TYPE"); }
			set { SetValue(value,"TYPE"); }
		}

        /// <summary>
        /// 【手术操作名称_医保】
        /// </summary>
		[JsonProperty]
        public String SsjczmcYb {
			get { return GetString("SSJCZMC_YB"); }
			set { SetValue(value,"SSJCZMC_YB"); }
		}

        /// <summary>
        /// 【手术操作编码_医保】
        /// </summary>
		[JsonProperty]
        public String SsjczbmYb {
			get { return GetString("SSJCZBM_YB"); }
			set { SetValue(value,"SSJCZBM_YB"); }
		}

        /// <summary>
        /// 手术操作日期
        /// </summary>
		[JsonProperty][JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? Ssjczrq {
			// The date goes through JavaDateTimeConvert for JSON. It is read back from the
			// dictionary as DateTime?, so the property type leaves room for a missing date.
			get { return GetValue<DateTime?>("SSJCZRQ"); }
			set { SetValue(value,"SSJCZRQ"); }
		}

        /// <summary>
        /// 【麻醉方法】
        /// </summary>
		[JsonProperty]
        public String Mzfs {
			get { return GetString("MZFS"); }
			set { SetValue(value,"MZFS"); }
		}

        /// <summary>
        /// 【手术医师姓名】
        /// </summary>
		[JsonProperty]
        public String Szys {
			get { return GetString("SZYS"); }
			set { SetValue(value,"SZYS"); }
		}

        /// <summary>
        /// 【手术医师编码】
        /// </summary>
		[JsonProperty]
        public String Szysbm {
			get { return GetString("SZYSBM"); }
			set { SetValue(value,"SZYSBM"); }
		}

        /// <summary>
        /// 【麻醉医师姓名】
        /// </summary>
		[JsonProperty]
        public String Mzys {
			get { return GetString("MZYS"); }
			set { SetValue(value,"MZYS"); }
		}

        /// <summary>
        /// 【麻醉医师编码】
        /// </summary>
		[JsonProperty]
        public String Mzysbm {
			get { return GetString("MZYSBM"); }
			set { SetValue(value,"MZYSBM"); }
		}

        /// <summary>
        /// A parameterless constructor lets the object be created empty, for example by Json.NET
        /// during deserialization, before the properties fill the dictionary.
        /// </summary>
        public DipSurgery()
        {
        }
    }
}
