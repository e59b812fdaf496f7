/*
 * Holds one electronic invoice record in the key-value store inherited from DictionaryModel: each
 * property reads through a typed getter and writes through SetValue, under a string key equal to
 * the property's name. Newtonsoft.Json serializes each property marked with JsonProperty, and
 * RecordTime goes through JavaDateTimeConvert instead of the default date handling.
 */
using Newtonsoft.Json;
using System;
using RenneZa.Common.Converter;
using RenneZa.Common.Model;

namespace RenneZa.His.Models.Db
{
	public class MzElectronicInvoice : DictionaryModel
	{
		/// <summary>
		/// The key literal, not the property name, decides where a value is stored, so renaming a
		/// property keeps its data, while editing a key string stops reads from finding entries
		/// saved under the old key.
		/// </summary>
		[JsonProperty]
		public string Id
		{
			get
			{
				return GetString("Id");
			}
			set
			{
				SetValue(value, "Id");
			}
		}

		[JsonProperty]
		public string JsId
		{
			get
			{
				return GetString("JsId");
			}
			set
			{
				SetValue(value, "JsId");
			}
		}

		[JsonProperty]
		public string HospitalCode
		{
			get
			{
				return GetString("HospitalCode");
			}
			set
			{
				SetValue(value, "HospitalCode");
			}
		}

		[JsonProperty]
		public string BatchCode
		{
			get
			{
				return GetString("BatchCode");
			}
			set
			{
				SetValue(value, "BatchCode");
			}
		}

		[JsonProperty]
		public string No
		{
			get
			{
				return GetString("No");
			}
			set
			{
				SetValue(value, "No");
			}
		}

		[JsonProperty]
		public string CheckCode
		{
			get
			{
				return GetString("CheckCode");
			}
			set
			{
				SetValue(value, "CheckCode");
			}
		}

		[JsonProperty]
		public string CreateTime
		{
			get
			{
				return GetString("CreateTime");
			}
			set
			{
				SetValue(value, "CreateTime");
			}
		}

		[JsonProperty]
		public string QrCodePath
		{
			get
			{
				return GetString("QrCodePath");
			}
			set
			{
				SetValue(value, "QrCodePath");
			}
		}

		[JsonProperty]
		public string PictureUrl
		{
			get
			{
				return GetString("PictureUrl");
			}
			set
			{
				SetValue(value, "PictureUrl");
			}
		}

		[JsonProperty]
		public string PictureNetUrl
		{
			get
			{
				return GetString("PictureNetUrl");
			}
			set
			{
				SetValue(value, "PictureNetUrl");
			}
		}

		/// <summary>
		/// Non-nullable, so the value comes from GetDateTime rather than from casting the raw
		/// stored value as PrintNum does.
		/// </summary>
		[JsonConverter(typeof(JavaDateTimeConvert))]
		[JsonProperty]
		public DateTime RecordTime
		{
			get
			{
				return GetDateTime("RecordTime");
			}
			set
			{
				SetValue(value, "RecordTime");
			}
		}

		[JsonProperty]
		public string CreateUser
		{
			get
			{
				return GetString("CreateUser");
			}
			set
			{
				SetValue(value, "CreateUser");
			}
		}

		[JsonProperty]
		public int Status
		{
			get
			{
				return GetInt("Status");
			}
			set
			{
				SetValue(value, "Status");
			}
		}

		[JsonProperty]
		public string QrCode
		{
			get
			{
				return GetString("QrCode");
			}
			set
			{
				SetValue(value, "QrCode");
			}
		}

		/// <summary>
		/// The raw stored value is cast to long?, so the entry must hold a value that casts to
		/// long? for the read to succeed.
		/// </summary>
		[JsonProperty]
		public long? PrintNum
		{
			get
			{
				return (long?)GetValue("PrintNum");
			}
			set
			{
				SetValue(value, "PrintNum");
			}
		}

		/// <summary>
		/// Adds no state of its own: every property above stores into the dictionary kept by the
		/// base class.
		/// </summary>
		public MzElectronicInvoice()
			: base()
		{
		}
	}
}
