/*
 * Keeps one row that sets a HIS code and name beside a second code, with a hospital code. Each
 * property is a thin accessor over a fixed key in the DictionaryModel store.
 */
using RenneZa.Common.Model;
using RenneZa.Common.Converter;
using Newtonsoft.Json;

namespace RenneZa.His.Models.Db
{
	public class ThirdIdrsDictDrugMapping: DictionaryModel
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
        /// <summary>
        /// Unlike the check and lab rows, no NAME key is defined, so only the HIS side carries a
        /// name.
        /// </summary>
        [JsonProperty]
		public string Code
		{
			set{ SetValue(value,"CODE"); }
			get{return GetString("CODE");}
		}
        [JsonProperty]
		public string HospitalCode
		{
			set{ SetValue(value,"HOSPITAL_CODE"); }
			get{return GetString("HOSPITAL_CODE");}
		}
		public ThirdIdrsDictDrugMapping()
		{}

		#endregion Model

	}
}
