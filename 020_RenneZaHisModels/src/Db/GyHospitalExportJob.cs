/*
 * Holds one export job record whose properties have no fields of their own: each reads and writes
 * an entry in the inherited DictionaryModel store, keyed by the result of ol99ukmDA on the integer
 * argument shown. Non-nullable members read through the typed getters GetLong, GetString, GetInt
 * and GetDateTime, while nullable members cast the raw GetValue result. The getter and setter of
 * each property pass the same argument, so a value set is read back from the same entry. Every
 * property carries JsonProperty, and the date members are routed through JavaDateTimeConvert.
 */
using System;
using Newtonsoft.Json;
using RenneZa.Common.Converter;
using RenneZa.Common.Model;

namespace RenneZa.His.Models.Db
{
	/// <summary>
	/// All state sits in the inherited store, so two properties only touch the same entry if they
	/// pass the same lookup argument, which none in this class do.
	/// </summary>
	public class GyHospitalExportJob : DictionaryModel
	{
		/// <summary>
		/// Typed as long, so unlike MainId or DownloadNum it has no way to report an absent value
		/// as null.
		/// </summary>
		[JsonProperty]
		public long Id
		{
			get
			{
				return GetLong(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(6456));
			}
			set
			{
				SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(6456));
			}
		}

		[JsonProperty]
		public string HospitalCode
		{
			get
			{
				return GetString(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(4414));
			}
			set
			{
				SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(4414));
			}
		}

		[JsonProperty]
		public long ExportBatch
		{
			get
			{
				return GetLong(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(25092));
			}
			set
			{
				SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(25092));
			}
		}

		[JsonProperty]
		public string ExportTableName
		{
			get
			{
				return GetString(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(25118));
			}
			set
			{
				SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(25118));
			}
		}

		/// <summary>
		/// BeginDate, EndDate and CreateDate are non-nullable and read through GetDateTime, whereas
		/// AuditDate and DownloadTime use nullable casts. All five are serialized with
		/// JavaDateTimeConvert rather than Newtonsoft's default date handling.
		/// </summary>
		[JsonProperty, JsonConverter(typeof(JavaDateTimeConvert))]
		public DateTime BeginDate
		{
			get
			{
				return GetDateTime(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(25152));
			}
			set
			{
				SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(25152));
			}
		}

		[JsonProperty, JsonConverter(typeof(JavaDateTimeConvert))]
		public DateTime EndDate
		{
			get
			{
				return GetDateTime(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(24810));
			}
			set
			{
				SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(24810));
			}
		}

		[JsonProperty, JsonConverter(typeof(JavaDateTimeConvert))]
		public DateTime CreateDate
		{
			get
			{
				return GetDateTime(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(2234));
			}
			set
			{
				SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(2234));
			}
		}

		/// <summary>
		/// SourceRows and ExportRows are strings, not numbers, so any arithmetic on them needs
		/// parsing first.
		/// </summary>
		[JsonProperty]
		public string SourceRows
		{
			get
			{
				return GetString(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(25174));
			}
			set
			{
				SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(25174));
			}
		}

		[JsonProperty]
		public string ExportRows
		{
			get
			{
				return GetString(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(25198));
			}
			set
			{
				SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(25198));
			}
		}

		/// <summary>
		/// Non-nullable and read through GetInt here, while GyHospitalExportJobMain declares Status
		/// as int? over the same argument 9112.
		/// </summary>
		[JsonProperty]
		public int Status
		{
			get
			{
				return GetInt(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(9112));
			}
			set
			{
				SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(9112));
			}
		}

		[JsonProperty]
		public string ZipPass
		{
			get
			{
				return GetString(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(25222));
			}
			set
			{
				SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(25222));
			}
		}

		/// <summary>
		/// The cast unboxes the raw stored object, so the entry must hold a boxed int or null. A
		/// stored 1 (int) gives 1 and a stored null gives null, but a stored 1L (long) throws
		/// InvalidCastException. Setting a null int? boxes to null, so a null written here reads
		/// back as null.
		/// </summary>
		[JsonProperty]
		public int? AuditStatus
		{
			get
			{
				return (int?)GetValue(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(25240));
			}
			set
			{
				SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(25240));
			}
		}

		[JsonProperty, JsonConverter(typeof(JavaDateTimeConvert))]
		public DateTime? AuditDate
		{
			get
			{
				return (DateTime?)GetValue(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(25266));
			}
			set
			{
				SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(25266));
			}
		}

		[JsonProperty, JsonConverter(typeof(JavaDateTimeConvert))]
		public DateTime? DownloadTime
		{
			get
			{
				return (DateTime?)GetValue(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(25288));
			}
			set
			{
				SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(25288));
			}
		}

		/// <summary>
		/// DownloadNum, UploadUser and MainId follow the same unboxing rule, but for long: the
		/// entry must be a boxed long or null, and a boxed int there makes the getter throw.
		/// </summary>
		[JsonProperty]
		public long? DownloadNum
		{
			get
			{
				return (long?)GetValue(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(25316));
			}
			set
			{
				SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(25316));
			}
		}

		[JsonProperty]
		public long? UploadUser
		{
			get
			{
				return (long?)GetValue(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(25342));
			}
			set
			{
				SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(25342));
			}
		}

		[JsonProperty]
		public string FileName
		{
			get
			{
				return GetString(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(25366));
			}
			set
			{
				SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(25366));
			}
		}

		[JsonProperty]
		public string Remark
		{
			get
			{
				return GetString(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(4298));
			}
			set
			{
				SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(4298));
			}
		}

		[JsonProperty]
		public long? MainId
		{
			get
			{
				return (long?)GetValue(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(25386));
			}
			set
			{
				SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(25386));
			}
		}

		/// <summary>
		/// Uses the same lookup argument 25402 as GyHospitalExportJobMain.FileContent, as do the
		/// other members the two classes share.
		/// </summary>
		[JsonProperty]
		public string FileContent
		{
			get
			{
				return GetString(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(25402));
			}
			set
			{
				SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(25402));
			}
		}

		[JsonProperty]
		public string Search
		{
			get
			{
				return GetString(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(25428));
			}
			set
			{
				SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(25428));
			}
		}

		/// <summary>
		/// Sql, Field and Search are plain strings that are stored and serialized as given, and
		/// this class adds no checks on their contents.
		/// </summary>
		[JsonProperty]
		public string Sql
		{
			get
			{
				return GetString(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(25444));
			}
			set
			{
				SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(25444));
			}
		}

		[JsonProperty]
		public string Field
		{
			get
			{
				return GetString(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(25454));
			}
			set
			{
				SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(25454));
			}
		}
	}
}
