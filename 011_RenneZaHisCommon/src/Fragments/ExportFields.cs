/*
 * Describes one export field mapping as a dictionary-backed model. Each property reads and writes
 * the base store under its own upper-case key. The JsonProperty attributes mark the four values
 * for Json.NET serialization.
 */
using Newtonsoft.Json;
using RenneZa.Api.V2;
using RenneZa.Common;
using RenneZa.Common.Model;
using RenneZa.His.Models;

namespace RenneZa.His.Common.Fragments
{
    public class ExportFields : DictionaryModel
    {
        [JsonProperty]
        public int Sort
        {
            get
            {
                // Whatever GetInt yields for SORT is passed through as is; no range or order check
                // is made here.
                return GetInt("SORT");
            }
            set
            {
                SetValue(value, "SORT");
            }
        }


        [JsonProperty]
        public string ExportField
        {
            get
            {
                return GetString("EXPORT_FIELD");
            }
            set
            {
                SetValue(value, "EXPORT_FIELD");
            }
        }

        [JsonProperty]
        public string SourceField
        {
            get
            {
                return GetString("SOURCE_FIELD");
            }
            set
            {
                SetValue(value, "SOURCE_FIELD");
            }
        }
        [JsonProperty]
        public string SearchCondition
        {
            get
            {
                return GetString("SEARCH_CONDITION");
            }
            set
            {
                // The condition is stored as plain text; nothing here parses or checks it.
                SetValue(value, "SEARCH_CONDITION");
            }
        }
        public ExportFields() : base()
        {

        }
    }
}
