/*
 * Holds one procurement plan record as typed properties over the DictionaryModel key-value store.
 * Each property reads and writes its value through the base-class helpers. Every property is
 * marked for Newtonsoft.Json serialization, and the three date properties go through
 * JavaDateTimeConvert.
 */
using Newtonsoft.Json;
using System;
using RenneZa.Common.Model;
using RenneZa.Common.Converter;

namespace RenneZa.His.Models.Db
{
	/// <summary>
	/// 采购计划
	/// </summary>
	public class YkProcurePlane : DictionaryModel
	{
		/// <summary>
		/// The string literal is the storage key, not the property name, so renaming the property
		/// leaves the key unchanged. Editing the literal changes which stored value is read and
		/// written.
		/// </summary>
		[JsonProperty]
        public long Id
		{
            get { return GetLong("Id"); }
            set { SetValue(value, "Id"); }
		}
		[JsonProperty]
        public string HospitalCode
		{
            get { return GetString("HospitalCode"); }
            set { SetValue(value, "HospitalCode"); }
		}
		[JsonProperty]
        public string PlaneCode
		{
            get { return GetString("PlaneCode"); }
            set { SetValue(value, "PlaneCode"); }
		}
		[JsonProperty]
		[JsonConverter(typeof(JavaDateTimeConvert))]
		public DateTime OperateDate
		{
			// DateTime.Now is evaluated on every read and passed to GetDateTime along with the
			// key. How it is used is decided by the base class.
			get { return GetDateTime(DateTime.Now,"OperateDate"); }
			set { SetValue(value, "OperateDate"); }
		}
		[JsonProperty]
        public string Remark
		{
            get { return GetString("Remark"); }
            set { SetValue(value, "Remark"); }
		}
		[JsonProperty]
        public decimal Money
		{
            get { return GetDecimal("Money"); }
            set { SetValue(value, "Money"); }
		}
		[JsonProperty]
        public int Status
		{
            get { return GetInt("Status"); }
            set { SetValue(value, "Status"); }
		}
		[JsonProperty]
        public string AuthorId
		{
            get { return GetString("AuthorId"); }
            set { SetValue(value, "AuthorId"); }
		}
		[JsonProperty]
        public string AuditorId
		{
            get { return GetString("AuditorId"); }
            set { SetValue(value, "AuditorId"); }
		}
		[JsonProperty]
        public string SupplierCode
		{
            get { return GetString("SupplierCode"); }
            set { SetValue(value, "SupplierCode"); }
		}
		[JsonProperty]
        public string SupplierName
		{
            get { return GetString("SupplierName"); }
            set { SetValue(value, "SupplierName"); }
		}
		[JsonProperty]
		[JsonConverter(typeof(JavaDateTimeConvert))]
		public DateTime? AuditeDate
		{
			// The unboxing cast succeeds only if the stored object is a boxed DateTime or null.
			// Any other stored type throws InvalidCastException on read.
			get { return (DateTime?)GetValue("AuditeDate"); }
			set { SetValue(value, "AuditeDate"); }
		}
		[JsonProperty]
		[JsonConverter(typeof(JavaDateTimeConvert))]
		public DateTime CreateDate
		{
			get { return GetDateTime(DateTime.Now,"CreateDate"); }
			set { SetValue(value, "CreateDate"); }
		}

	    /// <summary>
	    /// These four properties pass no key argument, so the key they use is chosen inside the
	    /// base-class helpers and is not visible here. Check those helpers before renaming any of
	    /// these properties.
	    /// </summary>
	    [JsonProperty]
	    public string DocumentNumber { get => GetString(); set => SetValue(value); }

	    [JsonProperty]
	    public string GoodsNumber { get => GetString(); set => SetValue(value); }

	    [JsonProperty]
	    public string Manufacturer { get => GetString(); set => SetValue(value); }

	    [JsonProperty]
	    public string SupervisorId { get => GetString(); set => SetValue(value); }
	}
}
