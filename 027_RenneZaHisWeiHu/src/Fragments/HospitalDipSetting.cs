/*
 * Hospital settings record serialized with Json.NET. Most string properties keep their values in
 * the DictionaryModel storage through GetString and SetValue, and re-check on every set that the
 * value is not blank. ReqAddr is stored the same way without a check. AppId and IsAdd are plain
 * auto-properties.
 */
using Newtonsoft.Json;
using RenneZa.Common.Model;

namespace RenneZa.His.WeiHu.Fragments
{
	public class HospitalDipSetting : DictionaryModel
	{
		[Validate]
		[JsonProperty]
		public string HospitalCode
		{
			get => GetString();
			// The value is stored first and then checked. The lambda is true only when the value
			// has a non-whitespace character, so null, "" and "  " all fail the check.
			set { SetValue(value); Validate(() => !string.IsNullOrWhiteSpace(value)); }
		}

		[Validate]
		[JsonProperty]
		public string HospitalType
		{
			get => GetString();
			set { SetValue(value); Validate(() => !string.IsNullOrWhiteSpace(value)); }
		}

		[Validate]
		[JsonProperty]
		public string ClinetIp
		{
			get => GetString();
			set { SetValue(value); Validate(() => !string.IsNullOrWhiteSpace(value)); }
		}

		[JsonProperty]
		[Validate]
		public string Code
		{
			get => GetString();
			set { SetValue(value); Validate(() => !string.IsNullOrWhiteSpace(value)); }
		}

		[JsonProperty]
		[Validate]
		public string Name
		{
			get => GetString();
			set { SetValue(value); Validate(() => !string.IsNullOrWhiteSpace(value)); }
		}

		[Validate]
		[JsonProperty]
		public string Linker
		{
			get => GetString();
			set { SetValue(value); Validate(() => !string.IsNullOrWhiteSpace(value)); }
		}

		[JsonProperty]
		[Validate]
		public string Address
		{
			get => GetString();
			set { SetValue(value); Validate(() => !string.IsNullOrWhiteSpace(value)); }
		}

		[JsonProperty]
		[Validate]
		public string Phone
		{
			get => GetString();
			set { SetValue(value); Validate(() => !string.IsNullOrWhiteSpace(value)); }
		}

		/// <summary>
		/// 医保中心编码
		/// </summary>
		[Validate]
		[JsonProperty]
		public string RegCode
		{
			get => GetString();
			set { SetValue(value); Validate(() => !string.IsNullOrWhiteSpace(value)); }
		}

		/// <summary>
		/// 请求地址
		/// </summary>
		[JsonProperty]
		public string ReqAddr
		{
			get => GetString();
			// Unlike the properties above, there is no Validate call, so an empty request address
			// is accepted.
			set { SetValue(value); }
		}


		/// <summary>
		/// api授权码
		/// </summary>
		[JsonProperty]
		public string AppId { get; set; }

		/// <summary>
		/// The only property without JsonProperty.
		/// </summary>
		public bool IsAdd { get; set; }
	}
}
