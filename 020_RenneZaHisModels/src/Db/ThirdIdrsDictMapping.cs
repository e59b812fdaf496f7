/*
 * Keeps one row that pairs a HIS dictionary id and code with a dictionary id, code and name. The
 * entries are held under fixed keys in the DictionaryModel store. Unlike the other mapping rows,
 * it has no HOSPITAL_CODE key.
 */
using RenneZa.Common.Model;
using RenneZa.Common.Converter;
using Newtonsoft.Json;

namespace RenneZa.His.Models.Db
{
	public class ThirdIdrsDictMapping: DictionaryModel
    {
        #region Model
        /// <summary>
        /// The ids are typed as strings like the codes, so no numeric conversion takes place when
        /// they are read.
        /// </summary>
        [JsonProperty]
		public string HisDictId
		{
			set{ SetValue(value,"HIS_DICT_ID"); }
			get{return GetString("HIS_DICT_ID");}
		}
        [JsonProperty]
		public string HisDictCode
		{
			set{ SetValue(value,"HIS_DICT_CODE"); }
			get{return GetString("HIS_DICT_CODE");}
		}
        [JsonProperty]
		public string DictId
		{
			set{ SetValue(value,"DICT_ID"); }
			get{return GetString("DICT_ID");}
		}
        [JsonProperty]
		public string DictCode
		{
			set{ SetValue(value,"DICT_CODE"); }
			get{return GetString("DICT_CODE");}
		}
        [JsonProperty]
		public string DictName
		{
			set{ SetValue(value,"DICT_NAME"); }
			get{return GetString("DICT_NAME");}
		}
		public ThirdIdrsDictMapping()
		{}

		#endregion Model

	}
}
