/*
 * Adds two string values to the surgery record, each kept in the inherited dictionary under its
 * own property name.
 */
using Newtonsoft.Json;

namespace RenneZa.Emr.Models.Model
{
    public class PatientSurgeryRecModel : Db.PatientSurgeryRec
    {
        [JsonProperty]
        public string YbCode { get => GetString("YbCode"); set => SetValue(value, "YbCode"); }
        [JsonProperty]
        public string YbName { get => GetString("YbName"); set => SetValue(value, "YbName"); }
    }
}
