/*
 * Exposes each column of an order-item backup row as a typed property over DictionaryModel
 * storage, with one lowercase key per property. Non-nullable properties go through the base
 * class's GetString, GetInt and GetLong helpers. Nullable ones cast the result of GetValue
 * directly, so those entries must hold either null or a value boxed as exactly the declared type.
 * Each setter passes its value to SetValue under the same key its getter reads, and the two
 * strings must stay identical or a written value will not be read back. Every property is marked
 * for Json.NET serialization, and only CreateDate uses JavaDateTimeConvert.
 */
using RenneZa.Common.Converter;
using RenneZa.Common.Model;
using Newtonsoft.Json;
using System;

namespace RenneZa.His.Models.Db
{
    /// <summary>
    /// 医嘱物品备份表： zyyzfarerecbk
    /// </summary>
	public class Zyyzfarerecbk: DictionaryModel
    {
		[JsonProperty]
		public string Choscode {
			get
			{
				return base.GetString("choscode");
			}
			set
			{
				SetValue(value, "choscode");
			}
		}
		[JsonProperty]
		public string Sickcode {
			get
			{
				return base.GetString("sickcode");
			}
			set
			{
				SetValue(value, "sickcode");
			}
		}
		/// <summary>
		/// Nullable here, whereas ZyYzOperateRec declares Virtue as a plain int read through
		/// GetInt.
		/// </summary>
		[JsonProperty]
		public int? Virtue {
			get
			{
				// A stored null yields a Virtue with no value; a boxed long or short throws
				// InvalidCastException, since unboxing needs the exact type.
				return (int?)base.GetValue("virtue");
			}
			set
			{
				SetValue(value, "virtue");
			}
		}
		[JsonProperty]
		public long Yzno {
			get
			{
				return base.GetLong("yzno");
			}
			set
			{
				SetValue(value, "yzno");
			}
		}
		[JsonProperty]
		public long Yzfareid {
			get
			{
				return base.GetLong("yzfareid");
			}
			set
			{
				SetValue(value, "yzfareid");
			}
		}
		[JsonProperty]
		public int Faretype {
			get
			{
				return base.GetInt("faretype");
			}
			set
			{
				SetValue(value, "faretype");
			}
		}
		[JsonProperty]
		public string Farecode {
			get
			{
				return base.GetString("farecode");
			}
			set
			{
				SetValue(value, "farecode");
			}
		}
		[JsonProperty]
		public int? Flag {
			get
			{
				return (int?)base.GetValue("flag");
			}
			set
			{
				SetValue(value, "flag");
			}
		}
		[JsonProperty]
		public string Fareitemname {
			get
			{
				return base.GetString("fareitemname");
			}
			set
			{
				SetValue(value, "fareitemname");
			}
		}
		[JsonProperty]
		public long Farekind {
			get
			{
				return base.GetLong("farekind");
			}
			set
			{
				SetValue(value, "farekind");
			}
		}
		[JsonProperty]
		public int? Quantity {
			get
			{
				return (int?)base.GetValue("quantity");
			}
			set
			{
				SetValue(value, "quantity");
			}
		}
		[JsonProperty]
		public decimal? Price {
			get
			{
				// Money fields are decimal?, so the entry must be a boxed decimal; a double
				// written by other code cannot be unboxed here and throws.
				return (decimal?)base.GetValue("price");
			}
			set
			{
				SetValue(value, "price");
			}
		}
		[JsonProperty]
		public string Spec {
			get
			{
				return base.GetString("spec");
			}
			set
			{
				SetValue(value, "spec");
			}
		}
		[JsonProperty]
		public string Jx {
			get
			{
				return base.GetString("jx");
			}
			set
			{
				SetValue(value, "jx");
			}
		}
		[JsonProperty]
		public long? Unitid {
			get
			{
				return (long?)base.GetValue("unitid");
			}
			set
			{
				SetValue(value, "unitid");
			}
		}
		[JsonProperty]
		public string Unitname {
			get
			{
				return base.GetString("unitname");
			}
			set
			{
				SetValue(value, "unitname");
			}
		}
		[JsonProperty]
		public decimal? Jlxs {
			get
			{
				return (decimal?)base.GetValue("jlxs");
			}
			set
			{
				SetValue(value, "jlxs");
			}
		}
		[JsonProperty]
		public decimal? DictJlxs {
			get
			{
				// Kept under its own key, separate from jlxs, so setting Jlxs leaves DictJlxs
				// unchanged.
				return (decimal?)base.GetValue("dictjlxs");
			}
			set
			{
				SetValue(value, "dictjlxs");
			}
		}
		[JsonProperty]
		public long? Mid {
			get
			{
				return (long?)base.GetValue("mid");
			}
			set
			{
				SetValue(value, "mid");
			}
		}
		[JsonProperty]
		public decimal? Ypprice {
			get
			{
				return (decimal?)base.GetValue("ypprice");
			}
			set
			{
				SetValue(value, "ypprice");
			}
		}
		[JsonProperty]
		public string Dbid {
			get
			{
				return base.GetString("dbid");
			}
			set
			{
				SetValue(value, "dbid");
			}
		}
		[JsonProperty]
		public string Dbnames {
			get
			{
				return base.GetString("dbnames");
			}
			set
			{
				SetValue(value, "dbnames");
			}
		}
		[JsonProperty]
		public int? Recvdeptid {
			get
			{
				return (int?)base.GetValue("recvdeptid");
			}
			set
			{
				SetValue(value, "recvdeptid");
			}
		}
		[JsonProperty]
		public int Pricetang {
			get
			{
				// Non-nullable and read through GetInt, unlike the neighbouring int? flags that
				// cast GetValue.
				return base.GetInt("pricetang");
			}
			set
			{
				SetValue(value, "pricetang");
			}
		}
		[JsonProperty]
		public int? Recvdeptflag {
			get
			{
				return (int?)base.GetValue("recvdeptflag");
			}
			set
			{
				SetValue(value, "recvdeptflag");
			}
		}
		[JsonProperty]
		public int? Ifseries {
			get
			{
				return (int?)base.GetValue("ifseries");
			}
			set
			{
				SetValue(value, "ifseries");
			}
		}
		[JsonProperty]
		public decimal? Surplusnum {
			get
			{
				// Quantity is int?, while this count and Msinglenum are decimal?, so fractional
				// amounts fit here but not in Quantity.
				return (decimal?)base.GetValue("surplusnum");
			}
			set
			{
				SetValue(value, "surplusnum");
			}
		}
		[JsonProperty]
		public string Measureunit {
			get
			{
				return base.GetString("measureunit");
			}
			set
			{
				SetValue(value, "measureunit");
			}
		}
		[JsonProperty]
		public decimal? Msinglenum {
			get
			{
				return (decimal?)base.GetValue("msinglenum");
			}
			set
			{
				SetValue(value, "msinglenum");
			}
		}
		[JsonProperty]
		public string Specialuses {
			get
			{
				return base.GetString("specialuses");
			}
			set
			{
				SetValue(value, "specialuses");
			}
		}
		[JsonProperty]
		public string Farely {
			get
			{
				return base.GetString("farely");
			}
			set
			{
				SetValue(value, "farely");
			}
		}
		[JsonProperty]
		public decimal? Exeprice {
			get
			{
				return (decimal?)base.GetValue("exeprice");
			}
			set
			{
				SetValue(value, "exeprice");
			}
		}
		/// <summary>
		/// JavaDateTimeConvert handles this property's JSON form; it is the only member in this
		/// class with a custom converter.
		/// </summary>
		[JsonProperty]
		[JsonConverter(typeof(JavaDateTimeConvert))]
		public DateTime? CreateDate {
			get
			{
				// Unlike the DateTime properties of ZyYzOperateRec, this one casts GetValue
				// instead of calling GetDateTime, so a stored null comes back as null.
				return (DateTime?)base.GetValue("createdate");
			}
			set
			{
				SetValue(value, "createdate");
			}
		}
    }
}
