/*
 * Adds four values to the handover patient record, each kept in the inherited dictionary under its
 * own property name.
 */
using Newtonsoft.Json;

namespace RenneZa.Emr.Models.Model
{
    public class ZyHandoverPatientModel : Db.ZyHandoverPatient
    {
        public string OpInfo { get => GetString("OpInfo"); set => SetValue(value, "OpInfo"); }
        /// <summary>
        /// The cast works only if the stored value is a boxed int or null; any other boxed type,
        /// such as a long, throws when read.
        /// </summary>
        [JsonProperty]
        public int? Age { get => (int?)GetValue("Age"); set => SetValue(value, "Age"); }
        [JsonProperty]
        public string Name { get => GetString("Name"); set => SetValue(value, "Name"); }
        [JsonProperty]
        public string Sex { get => GetString("Sex"); set => SetValue(value, "Sex"); }

    }
}
