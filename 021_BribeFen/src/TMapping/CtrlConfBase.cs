/*
 * Control configuration models whose values are kept through the inherited GetValue and SetValue
 * accessors and mapped to JSON by Newtonsoft attributes. CtrlConfBase holds the control type,
 * alignment and size; SearchBoxCtrlConf adds search service, column display, binding and cache
 * settings.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using BribeFen.Model;

namespace BribeFen.TMapping
{
	public class CtrlConfBase : TModelBase
	{
		/// <summary>
		/// A bare JsonProperty uses the property name itself, here "Type", as the JSON key.
		/// </summary>
		[JsonProperty]
		public string Type { get { return GetString(); } set { SetValue(value); } }

		[JsonProperty("ha")]
		public string HorizontalAlignment { get { return GetString(); } set { SetValue(value); } }
		[JsonProperty("va")]
		public string VerticalAlignment { get { return GetString(); } set { SetValue(value); } }
		/// <summary>
		/// The getter casts the stored object, so it must hold a double or null; any other boxed
		/// type, such as an int, throws InvalidCastException.
		/// </summary>
		[JsonProperty("width")]
		public double? Width { get { return (double?)GetValue(); } set { SetValue(value); } }
		[JsonProperty("height")]
		public double? Height { get { return (double?)GetValue(); } set { SetValue(value); } }
	}
	public class SearchBoxCtrlConf : CtrlConfBase
	{
		[JsonProperty]
		public string ServiceId { get { return GetString(); } set { SetValue(value); } }
		[JsonProperty]
		public string ServiceName { get { return GetString(); } set { SetValue(value); } }

		[JsonProperty]
		public string ColumnsStyle { get { return GetString(); } set { SetValue(value); } }

		[JsonProperty]
		public string MaxShowColumnNum { get { return GetString(); } set { SetValue(value); } }

		[JsonProperty]
		public string RequestParamsStr { get { return GetString(); } set { SetValue(value); } }
		[JsonProperty]
		public string TextField { get { return GetString(); } set { SetValue(value); } }
		[JsonProperty]
		public string ValueFiled { get { return GetString(); } set { SetValue(value); } }
		[JsonProperty]
		public string ValueBinding { get { return GetString(); } set { SetValue(value); } }
		[JsonProperty]
		public string TextBinding { get { return GetString(); } set { SetValue(value); } }
		[JsonProperty]
		public bool? IsCache { get { return (bool?)GetValue(); } set { SetValue(value); } }
		[JsonProperty]
		public string ItemSourceCache { get { return GetString(); } set { SetValue(value); } }
		/// <summary>
		/// Cast the same way: the stored value must be a Dictionary&lt;string, string&gt; or null.
		/// </summary>
		[JsonProperty]
		public Dictionary<string, string> DataBindingMap { get { return (Dictionary<string, string>)GetValue(); } set { SetValue(value); } }



	}
}
