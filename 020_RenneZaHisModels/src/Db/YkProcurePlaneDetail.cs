/*
 * Holds one line of a procurement plan as typed properties over the DictionaryModel key-value
 * store. Each property reads and writes the key named in its string literal, and all are marked
 * for Newtonsoft.Json serialization.
 */
using Newtonsoft.Json;
using System;
using RenneZa.Common.Model;
using RenneZa.Common.Converter;

namespace RenneZa.His.Models.Db
{
	/// <summary>
	/// 采购计划明细
	/// </summary>
	public class YkProcurePlaneDetail : DictionaryModel
	{
		[JsonProperty]
        public string HospitalCode
		{
            get { return GetString("HospitalCode"); }
            set { SetValue(value, "HospitalCode"); }
		}
		[JsonProperty]
        public string PlanCode
		{
            get { return GetString("PlanCode"); }
            set { SetValue(value, "PlanCode"); }
		}
		[JsonProperty]
        public string DrugCode
		{
            get { return GetString("DrugCode"); }
            set { SetValue(value, "DrugCode"); }
		}
		[JsonProperty]
        public int Quantity
		{
            get { return GetInt("Quantity"); }
            set { SetValue(value, "Quantity"); }
		}
		[JsonProperty]
        public decimal Price
		{
            get { return GetDecimal("Price"); }
            set { SetValue(value, "Price"); }
		}
		/// <summary>
		/// Money is stored on its own and is not computed here from Quantity and Price. Keeping the
		/// three consistent is left to whoever sets them.
		/// </summary>
		[JsonProperty]
        public decimal Money
		{
            get { return GetDecimal("Money"); }
            set { SetValue(value, "Money"); }
		}
		[JsonProperty]
        public long CreateUser
		{
            get { return GetLong("CreateUser"); }
            set { SetValue(value, "CreateUser"); }
		}
		[JsonProperty]
		[JsonConverter(typeof(JavaDateTimeConvert))]
		public DateTime CreateDate
		{
			// Unlike CreateDate in the plan class, only the key is passed here, with no
			// DateTime.Now argument.
			get { return GetDateTime("CreateDate"); }
			set { SetValue(value, "CreateDate"); }
		}
	}
}
