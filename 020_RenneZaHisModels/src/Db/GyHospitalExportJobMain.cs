/*
 * Holds a main export record in the same dictionary-backed style: each property reads and writes
 * an entry of the inherited DictionaryModel store under a key from ol99ukmDA, and every property
 * is marked for JSON. It repeats many members of GyHospitalExportJob with the same lookup
 * arguments and adds ApplyUserName, Department, Tel and Deadline. Here CreateDate and Status are
 * nullable and read by casting GetValue, while BeginDate and EndDate stay non-nullable through
 * GetDateTime.
 */
using System;
using Newtonsoft.Json;
using RenneZa.Common.Converter;
using RenneZa.Common.Model;

namespace RenneZa.His.Models.Db
{
	public class GyHospitalExportJobMain : DictionaryModel
	{
		/// <summary>
		/// Non-nullable long via GetLong. Id, HospitalCode and ExportBatch pass the same arguments
		/// as their counterparts in GyHospitalExportJob.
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
		/// Unlike the job class, this getter unboxes the raw entry. A stored DateTime or null
		/// works, but any other stored type, such as a string, throws InvalidCastException.
		/// </summary>
		[JsonProperty, JsonConverter(typeof(JavaDateTimeConvert))]
		public DateTime? CreateDate
		{
			get
			{
				return (DateTime?)GetValue(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(2234));
			}
			set
			{
				SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(2234));
			}
		}

		/// <summary>
		/// This is int? here, against int through GetInt in GyHospitalExportJob, and the entry must
		/// hold a boxed int or null for this cast to succeed.
		/// </summary>
		[JsonProperty]
		public int? Status
		{
			get
			{
				return (int?)GetValue(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(9112));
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

		/// <summary>
		/// BeginDate and EndDate remain non-nullable, so these two properties cannot express a
		/// missing bound as null.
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

		/// <summary>
		/// ApplyUserName, Department and Tel appear only on this class and are plain strings, with
		/// no format checks here.
		/// </summary>
		[JsonProperty]
		public string ApplyUserName
		{
			get
			{
				return GetString(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(25468));
			}
			set
			{
				SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(25468));
			}
		}

		[JsonProperty]
		public string Department
		{
			get
			{
				return GetString(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(25498));
			}
			set
			{
				SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(25498));
			}
		}

		[JsonProperty]
		public string Tel
		{
			get
			{
				return GetString(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(10036));
			}
			set
			{
				SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(10036));
			}
		}

		/// <summary>
		/// Nullable and serialized through JavaDateTimeConvert like the other dates; setting null
		/// boxes to null, so the getter returns null again.
		/// </summary>
		[JsonProperty, JsonConverter(typeof(JavaDateTimeConvert))]
		public DateTime? Deadline
		{
			get
			{
				return (DateTime?)GetValue(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(25522));
			}
			set
			{
				SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(25522));
			}
		}

		/// <summary>
		/// A plain string entry that reuses argument 25402 from GyHospitalExportJob.FileContent, so
		/// both classes look it up with the same argument.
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
	}
}
