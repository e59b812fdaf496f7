/*
 * Holds one childbirth registration record. Six identifier and audit fields are plain
 * auto-properties, and every other field is read and written through the inherited DictionaryModel
 * accessors under a key from StringTable.Get with a fixed number. Each keyed property uses one key
 * for both its getter and setter, so a value written through a property is read back through that
 * same property. Newtonsoft.Json handles every property marked JsonProperty, so serializing reads
 * from the keyed store and deserializing writes into it through the setters. The keyed DateTime
 * getters also pass GetDateTime a value computed from the current clock.
 */
using Newtonsoft.Json;
using System;
using RenneZa.Common.Model;

namespace RenneZa.Emr.Main.Model
{
	
	/// <summary>
	/// The keyed properties below have no fields of their own, so their state lives only in the
	/// DictionaryModel storage this class inherits.
	/// </summary>
	public class WomanChildBirth : DictionaryModel
	{

		/// <summary>
		/// Uuid through EditDate are auto-properties kept outside the keyed store. They involve no
		/// key lookup and read as null, or DateTime.MinValue for the dates, until assigned.
		/// </summary>
		[JsonProperty]
		public string Uuid
		{
			get;
			set;
		}

		[JsonProperty]
		public string HospitalCode
		{
			get;
			set;
		}

		[JsonProperty]
		public string PatientCode
		{
			get;
			set;
		}

		[JsonProperty]
		public string CreateUser
		{
			get;
			set;
		}

		/// <summary>
		/// Unlike the keyed dates further down, an unassigned CreateDate has no clock-relative
		/// value behind it and stays DateTime.MinValue.
		/// </summary>
		[JsonProperty]
		public DateTime CreateDate
		{
			get;
			set;
		}

		[JsonProperty]
		public DateTime EditDate
		{
			get;
			set;
		}

		[JsonProperty]
		public string Name
		{
			get
			{
				// The key string is fetched again on every get and set. If the getter and setter
				// were given different numbers, a written value would never be read back.
				return this.GetString(StringTable.Get(1004));
			}
			set
			{
				// SetValue takes the value first and the key second, while the getters take only
				// the key, or a DateTime and then the key.
				this.SetValue(value, StringTable.Get(1004));
			}
		}

		[JsonProperty]
		public string Sex
		{
			get
			{
				return this.GetString(StringTable.Get(2168));
			}
			set
			{
				this.SetValue(value, StringTable.Get(2168));
			}
		}

		[JsonProperty]
		public DateTime Birthday
		{
			get
			{
				// The first argument is recomputed on each read, so two reads at different moments
				// pass different values. For example, a read on any day passes that same day
				// twenty-five years earlier.
				return this.GetDateTime(DateTime.Now.AddYears(-25), StringTable.Get(2318));
			}
			set
			{
				this.SetValue(value, StringTable.Get(2318));
			}
		}

		[JsonProperty]
		public string Nation
		{
			get
			{
				return this.GetString(StringTable.Get(2338));
			}
			set
			{
				this.SetValue(value, StringTable.Get(2338));
			}
		}

		[JsonProperty]
		public string Nationality
		{
			get
			{
				return this.GetString(StringTable.Get(2354));
			}
			set
			{
				this.SetValue(value, StringTable.Get(2354));
			}
		}

		[JsonProperty]
		public string IdType
		{
			get
			{
				return this.GetString(StringTable.Get(2380));
			}
			set
			{
				this.SetValue(value, StringTable.Get(2380));
			}
		}

		[JsonProperty]
		public string IdNo
		{
			get
			{
				return this.GetString(StringTable.Get(2396));
			}
			set
			{
				this.SetValue(value, StringTable.Get(2396));
			}
		}

		[JsonProperty]
		public string Telphone
		{
			get
			{
				return this.GetString(StringTable.Get(2408));
			}
			set
			{
				this.SetValue(value, StringTable.Get(2408));
			}
		}

		[JsonProperty]
		public string HouseholdRegister
		{
			get
			{
				return this.GetString(StringTable.Get(2428));
			}
			set
			{
				this.SetValue(value, StringTable.Get(2428));
			}
		}

		[JsonProperty]
		public string HomeAddress
		{
			get
			{
				return this.GetString(StringTable.Get(2466));
			}
			set
			{
				this.SetValue(value, StringTable.Get(2466));
			}
		}

		[JsonProperty]
		public string HusbandName
		{
			get
			{
				return this.GetString(StringTable.Get(2492));
			}
			set
			{
				this.SetValue(value, StringTable.Get(2492));
			}
		}

		[JsonProperty]
		public string HusbandIdType
		{
			get
			{
				return this.GetString(StringTable.Get(2518));
			}
			set
			{
				this.SetValue(value, StringTable.Get(2518));
			}
		}

		[JsonProperty]
		public string HusbandIdNo
		{
			get
			{
				return this.GetString(StringTable.Get(2548));
			}
			set
			{
				this.SetValue(value, StringTable.Get(2548));
			}
		}

		[JsonProperty]
		public string HusbandTelphone
		{
			get
			{
				return this.GetString(StringTable.Get(2574));
			}
			set
			{
				this.SetValue(value, StringTable.Get(2574));
			}
		}

		[JsonProperty]
		public DateTime HusbandBirthday
		{
			get
			{
				// Passes the same twenty-five-year offset as Birthday, evaluated separately at the
				// time of this read.
				return this.GetDateTime(DateTime.Now.AddYears(-25), StringTable.Get(2608));
			}
			set
			{
				this.SetValue(value, StringTable.Get(2608));
			}
		}

		[JsonProperty]
		public string HusbandNation
		{
			get
			{
				return this.GetString(StringTable.Get(2642));
			}
			set
			{
				this.SetValue(value, StringTable.Get(2642));
			}
		}

		[JsonProperty]
		public string HusbandNationality
		{
			get
			{
				return this.GetString(StringTable.Get(2672));
			}
			set
			{
				this.SetValue(value, StringTable.Get(2672));
			}
		}

		[JsonProperty]
		public string RiskFlag
		{
			get
			{
				return this.GetString(StringTable.Get(2712));
			}
			set
			{
				this.SetValue(value, StringTable.Get(2712));
			}
		}

		[JsonProperty]
		public string RiskLevel
		{
			get
			{
				return this.GetString(StringTable.Get(2732));
			}
			set
			{
				this.SetValue(value, StringTable.Get(2732));
			}
		}

		[JsonProperty]
		public string RiskVioletFlag
		{
			get
			{
				return this.GetString(StringTable.Get(2754));
			}
			set
			{
				this.SetValue(value, StringTable.Get(2754));
			}
		}

		/// <summary>
		/// Counts and gestational values are held as strings, so any arithmetic on them needs the
		/// caller to parse them first.
		/// </summary>
		[JsonProperty]
		public string PregnancyCount
		{
			get
			{
				return this.GetString(StringTable.Get(2786));
			}
			set
			{
				this.SetValue(value, StringTable.Get(2786));
			}
		}

		[JsonProperty]
		public string BirthCount
		{
			get
			{
				return this.GetString(StringTable.Get(2818));
			}
			set
			{
				this.SetValue(value, StringTable.Get(2818));
			}
		}

		[JsonProperty]
		public string GestationalWeek
		{
			get
			{
				return this.GetString(StringTable.Get(2842));
			}
			set
			{
				this.SetValue(value, StringTable.Get(2842));
			}
		}

		[JsonProperty]
		public string GestationalDay
		{
			get
			{
				return this.GetString(StringTable.Get(2876));
			}
			set
			{
				this.SetValue(value, StringTable.Get(2876));
			}
		}

		[JsonProperty]
		public DateTime LastMenstruation
		{
			get
			{
				// Passes the moment nine months before now. For example, a read in October passes
				// a January date from the same year.
				return this.GetDateTime(DateTime.Now.AddMonths(-9), StringTable.Get(2908));
			}
			set
			{
				this.SetValue(value, StringTable.Get(2908));
			}
		}

		[JsonProperty]
		public string DeliveryPlaceType
		{
			get
			{
				return this.GetString(StringTable.Get(2944));
			}
			set
			{
				this.SetValue(value, StringTable.Get(2944));
			}
		}

		[JsonProperty]
		public string DeliveryMode
		{
			get
			{
				return this.GetString(StringTable.Get(2982));
			}
			set
			{
				this.SetValue(value, StringTable.Get(2982));
			}
		}

		[JsonProperty]
		public DateTime DeliveryDate
		{
			get
			{
				// Passes the current moment itself, with no offset, alongside the key.
				return this.GetDateTime(DateTime.Now, StringTable.Get(3010));
			}
			set
			{
				this.SetValue(value, StringTable.Get(3010));
			}
		}

		[JsonProperty]
		public string AnalgesicFlag
		{
			get
			{
				return this.GetString(StringTable.Get(3038));
			}
			set
			{
				this.SetValue(value, StringTable.Get(3038));
			}
		}

		[JsonProperty]
		public string CriticalFlag
		{
			get
			{
				return this.GetString(StringTable.Get(3068));
			}
			set
			{
				this.SetValue(value, StringTable.Get(3068));
			}
		}

		[JsonProperty]
		public string DeliveryBabyCount
		{
			get
			{
				// DeliveryBabyCount is also text, so a value of "2" arrives as a string, not a
				// number.
				return this.GetString(StringTable.Get(3096));
			}
			set
			{
				this.SetValue(value, StringTable.Get(3096));
			}
		}

		[JsonProperty]
		public string InpatientMedicalNo
		{
			get
			{
				return this.GetString(StringTable.Get(3134));
			}
			set
			{
				this.SetValue(value, StringTable.Get(3134));
			}
		}

		[JsonProperty]
		public string Midwife
		{
			get
			{
				return this.GetString(StringTable.Get(3174));
			}
			set
			{
				this.SetValue(value, StringTable.Get(3174));
			}
		}

		[JsonProperty]
		public string RequestError
		{
			get
			{
				// Stored and serialized like every other keyed field, so it travels with the
				// record when the record is converted to or from JSON.
				return this.GetString(StringTable.Get(2100));
			}
			set
			{
				this.SetValue(value, StringTable.Get(2100));
			}
		}

		[JsonProperty]
		public string DeliveryPlaceExtType
		{
			get
			{
				return this.GetString(StringTable.Get(3192));
			}
			set
			{
				this.SetValue(value, StringTable.Get(3192));
			}
		}

		[JsonProperty]
		public string HBSAG
		{
			get
			{
				return this.GetString(StringTable.Get(3236));
			}
			set
			{
				this.SetValue(value, StringTable.Get(3236));
			}
		}

		[JsonProperty]
		public string HIV
		{
			get
			{
				return this.GetString(StringTable.Get(3250));
			}
			set
			{
				this.SetValue(value, StringTable.Get(3250));
			}
		}

		[JsonProperty]
		public string TP
		{
			get
			{
				return this.GetString(StringTable.Get(3260));
			}
			set
			{
				this.SetValue(value, StringTable.Get(3260));
			}
		}

		[JsonProperty]
		public string DeliveryCode
		{
			get
			{
				// Uses the same GetString and SetValue pair as the other string fields, with its
				// own key number.
				return this.GetString(StringTable.Get(3268));
			}
			set
			{
				this.SetValue(value, StringTable.Get(3268));
			}
		}

		[JsonProperty]
		public DateTime FirstCreateDate
		{
			get
			{
				// Passes eight months before now. When read at the same instant as
				// LastMenstruation, this value is one month later than the value that getter
				// passes.
				return this.GetDateTime(DateTime.Now.AddMonths(-8), StringTable.Get(3296));
			}
			set
			{
				this.SetValue(value, StringTable.Get(3296));
			}
		}
	}
}
