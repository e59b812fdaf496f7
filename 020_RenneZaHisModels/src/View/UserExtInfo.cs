/*
 * Carries a user's extra staff details, such as post, department, doctor and nurse flags and
 * account codes, for JSON exchange; each property is serialized under its own C# name.
 */
using Newtonsoft.Json;

namespace RenneZa.His.Models.View
{
    public class UserExtInfo
    {
        [JsonProperty]
        public string PostName { get; set; }

        [JsonProperty]
        public string DepartmentName { get; set; }

        [JsonProperty]
        public string DepartmentId { get; set; }

        /// <summary>
        /// Nullable, so a missing or null value in the input leaves it null rather than zero.
        /// </summary>
        [JsonProperty]
        public long? DoctorId { get; set; }

        [JsonProperty]
        public string DoctorFlag { get; set; }

        [JsonProperty]
        public string NurseFlag { get; set; }

        [JsonProperty]
        public string FpUser { get; set; }

        [JsonProperty]
        public string FpPassword { get; set; }

        [JsonProperty]
        public string FpTzh { get; set; }

        [JsonProperty]
        public string GWAccount { get; set; }

        [JsonProperty]
        public string UserYbCode { get; set; }

        [JsonProperty]
        public string JobNumber { get; set; }
    }
}
