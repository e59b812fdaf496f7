/*
 * Maps an option row onto DictionaryModel's key store with the same get/set pattern as the other
 * entities, each property reading and writing one key.
 */
using Newtonsoft.Json;
using System.Text;
using RenneZa.Common.Model;

namespace RenneZa.Emr.Models.Db
{
    public partial class DictDeComplexOption : DictionaryModel
    {
        [JsonProperty]
        public long DeId
        {
            // DeId uses the DE_ID key rather than ID, so the row's own Id and DeId are separate
            // stored values.
            get { return base.GetLong(DictDeComplexOption.DE_ID); }
            set
            {
                SetValue(value, DictDeComplexOption.DE_ID);
            }
        }
        [JsonProperty]
        public int Id
        {
            // Id is read as an int through GetInt, narrower than the long ids of DictDeCaseTmpl
            // and DictDeComplex.
            get { return base.GetInt(DictionaryModel.ID); }
            set
            {
                SetValue(value, DictionaryModel.ID);
            }
        }
        [JsonProperty]
        public string Name
        {
            get { return base.GetString(DictionaryModel.NAME); }
            set
            {
                SetValue(value, DictionaryModel.NAME);
            }
        }
        [JsonProperty]
        public string PyCode
        {
            get { return base.GetString(DictionaryModel.PYCODE); }
            set
            {
                SetValue(value, DictionaryModel.PYCODE);
            }
        }
        [JsonProperty]
        public string WbCode
        {
            get { return base.GetString(DictionaryModel.WBCODE); }
            set
            {
                SetValue(value, DictionaryModel.WBCODE);
            }
        }
        [JsonProperty]
        public string HospCode
        {
            get { return base.GetString(DictionaryModel.HOSP_CODE); }
            set
            {
                SetValue(value, DictionaryModel.HOSP_CODE);
            }
        }
        [JsonProperty]
        public int? Idx
        {
            // Idx is nullable here and read by casting GetValue, so a null stored order comes back
            // as null rather than as a number.
            get { return (int?)GetValue(DictionaryModel.IDX); }
            set
            {
                SetValue(value, DictionaryModel.IDX);
            }
        }
    }
}
