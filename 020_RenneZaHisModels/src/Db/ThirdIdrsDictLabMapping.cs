/*
 * Keeps one row that sets a HIS code and name beside a second code and name, with a hospital code.
 * The entries live in the DictionaryModel store under fixed upper-case keys. FromCode is the one
 * property that names no key.
 */
using RenneZa.Common.Model;
using RenneZa.Common.Converter;
using Newtonsoft.Json;

namespace RenneZa.His.Models.Db
{
	public class ThirdIdrsDictLabMapping: DictionaryModel
    {
        #region Model
        [JsonProperty]
		public string HisCode
		{
			set{ SetValue(value,"HIS_CODE"); }
			get{return GetString("HIS_CODE");}
		}
        [JsonProperty]
		public string HisName
		{
			set{ SetValue(value,"HIS_NAME"); }
			get{return GetString("HIS_NAME");}
		}
        [JsonProperty]
		public string Code
		{
			set{ SetValue(value,"CODE"); }
			get{return GetString("CODE");}
		}
        [JsonProperty]
		public string Name
		{
			set{ SetValue(value,"NAME"); }
			get{return GetString("NAME");}
		}
        [JsonProperty]
		public string HospitalCode
		{
			set{ SetValue(value,"HOSPITAL_CODE"); }
			get{return GetString("HOSPITAL_CODE");}
		}
		public ThirdIdrsDictLabMapping()
		{}

		#endregion Model

	    /// <summary>
	    /// The key is not passed here, so the overloads inside DictionaryModel decide which entry
	    /// GetString() and SetValue(value) use. The property also sits outside the Model region.
	    /// </summary>
	    [JsonProperty]
	    public string FromCode { get => GetString(); set => SetValue(value); }
	}
}
