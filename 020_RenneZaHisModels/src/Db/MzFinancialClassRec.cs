/*
 * Holds a per-category fee breakdown tied to a hospital code, prescription number and invoice
 * number, kept in the key-value store inherited from DictionaryModel. Each property reads and
 * writes the entry whose key equals its own name. Apart from the strings, reads cast GetValue's
 * raw result to a nullable type, which leaves room for an absent amount instead of forcing a
 * default. Newtonsoft.Json serializes each marked property, and IsReg and RecDate go through the
 * named converters.
 */
using Newtonsoft.Json;
using System;
using RenneZa.Common.Converter;
using RenneZa.Common.Model;

namespace RenneZa.His.Models.Db
{
	public class MzFinancialClassRec : DictionaryModel
	{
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
		public string PrescriptNo
		{
			get
			{
				return GetString("PrescriptNo");
			}
			set
			{
				SetValue(value, "PrescriptNo");
			}
		}

		/// <summary>
		/// JavaBoolConvert replaces the default JSON handling for this flag, while in memory it is
		/// read back by casting to bool?.
		/// </summary>
		[JsonProperty]
		[JsonConverter(typeof(JavaBoolConvert))]
		public bool? IsReg
		{
			get
			{
				return (bool?)GetValue("IsReg");
			}
			set
			{
				SetValue(value, "IsReg");
			}
		}

		/// <summary>
		/// Each fee amount is a nullable decimal read by a cast, so whatever SetValue or
		/// deserialization put under the key must cast to decimal? for the getter to succeed.
		/// </summary>
		[JsonProperty]
		public decimal? TotalFee
		{
			get
			{
				return (decimal?)GetValue("TotalFee");
			}
			set
			{
				SetValue(value, "TotalFee");
			}
		}

		[JsonProperty]
		public decimal? RegisterFee
		{
			get
			{
				return (decimal?)GetValue("RegisterFee");
			}
			set
			{
				SetValue(value, "RegisterFee");
			}
		}

		[JsonProperty]
		public decimal? DiagnosisFee
		{
			get
			{
				return (decimal?)GetValue("DiagnosisFee");
			}
			set
			{
				SetValue(value, "DiagnosisFee");
			}
		}

		[JsonProperty]
		public decimal? InspectFee
		{
			get
			{
				return (decimal?)GetValue("InspectFee");
			}
			set
			{
				SetValue(value, "InspectFee");
			}
		}

		[JsonProperty]
		public decimal? AssayFee
		{
			get
			{
				return (decimal?)GetValue("AssayFee");
			}
			set
			{
				SetValue(value, "AssayFee");
			}
		}

		[JsonProperty]
		public decimal? TreatmentFee
		{
			get
			{
				return (decimal?)GetValue("TreatmentFee");
			}
			set
			{
				SetValue(value, "TreatmentFee");
			}
		}

		[JsonProperty]
		public decimal? OperationFee
		{
			get
			{
				return (decimal?)GetValue("OperationFee");
			}
			set
			{
				SetValue(value, "OperationFee");
			}
		}

		[JsonProperty]
		public decimal? BerthFee
		{
			get
			{
				return (decimal?)GetValue("BerthFee");
			}
			set
			{
				SetValue(value, "BerthFee");
			}
		}

		[JsonProperty]
		public decimal? NursingFee
		{
			get
			{
				return (decimal?)GetValue("NursingFee");
			}
			set
			{
				SetValue(value, "NursingFee");
			}
		}

		[JsonProperty]
		public decimal? MaterialFee
		{
			get
			{
				return (decimal?)GetValue("MaterialFee");
			}
			set
			{
				SetValue(value, "MaterialFee");
			}
		}

		[JsonProperty]
		public decimal? WestDrugFee
		{
			get
			{
				return (decimal?)GetValue("WestDrugFee");
			}
			set
			{
				SetValue(value, "WestDrugFee");
			}
		}

		[JsonProperty]
		public decimal? ChineseDrugFee
		{
			get
			{
				return (decimal?)GetValue("ChineseDrugFee");
			}
			set
			{
				SetValue(value, "ChineseDrugFee");
			}
		}

		[JsonProperty]
		public decimal? PatentDrugFee
		{
			get
			{
				return (decimal?)GetValue("PatentDrugFee");
			}
			set
			{
				SetValue(value, "PatentDrugFee");
			}
		}

		/// <summary>
		/// Unlike the decimal fees, this and BloodFee are typed long?, so only whole numbers pass
		/// through these accessors.
		/// </summary>
		[JsonProperty]
		public long? MutualGrants
		{
			get
			{
				return (long?)GetValue("MutualGrants");
			}
			set
			{
				SetValue(value, "MutualGrants");
			}
		}

		[JsonProperty]
		public decimal? OtherFee
		{
			get
			{
				return (decimal?)GetValue("OtherFee");
			}
			set
			{
				SetValue(value, "OtherFee");
			}
		}

		[JsonProperty]
		public long? BloodFee
		{
			get
			{
				return (long?)GetValue("BloodFee");
			}
			set
			{
				SetValue(value, "BloodFee");
			}
		}

		[JsonProperty]
		public long? OperatorId
		{
			get
			{
				return (long?)GetValue("OperatorId");
			}
			set
			{
				SetValue(value, "OperatorId");
			}
		}

		/// <summary>
		/// Nullable, unlike RecordTime on the invoice model, and converted by JavaDateTimeConvert
		/// when serialized.
		/// </summary>
		[JsonConverter(typeof(JavaDateTimeConvert))]
		[JsonProperty]
		public DateTime? RecDate
		{
			get
			{
				return (DateTime?)GetValue("RecDate");
			}
			set
			{
				SetValue(value, "RecDate");
			}
		}

		/// <summary>
		/// Status here is int? read by a cast, while the invoice model's Status reads through
		/// GetInt as a plain int, so code that copies one into the other has to handle null.
		/// </summary>
		[JsonProperty]
		public int? Status
		{
			get
			{
				return (int?)GetValue("Status");
			}
			set
			{
				SetValue(value, "Status");
			}
		}

		[JsonProperty]
		public string InvoiceNo
		{
			get
			{
				return GetString("InvoiceNo");
			}
			set
			{
				SetValue(value, "InvoiceNo");
			}
		}

		/// <summary>
		/// Adds no state of its own: every property above stores into the dictionary kept by the
		/// base class.
		/// </summary>
		public MzFinancialClassRec()
			: base()
		{
		}
	}
}
