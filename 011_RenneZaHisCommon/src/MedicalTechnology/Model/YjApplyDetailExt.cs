/*
 * Extends YjApplyDetail with three string properties that store their values through the base
 * GetString and SetValue under keys equal to their names. Each is marked [JsonProperty], so
 * Json.NET serializes it.
 */
using Newtonsoft.Json;
using RenneZa.His.Models.Db;

namespace RenneZa.His.Common.MedicalTechnology.Model
{
    public class YjApplyDetailExt : YjApplyDetail
    {
        [JsonProperty]
        public string DeviceFlag { get { return GetString("DeviceFlag"); } set { SetValue(value, "DeviceFlag"); } }
        [JsonProperty]
        public string InspectionPurpose { get { return GetString("InspectionPurpose"); } set { SetValue(value, "InspectionPurpose"); } }
        [JsonProperty]
        public string ExeDeptId { get { return GetString("ExeDeptId"); } set { SetValue(value, "ExeDeptId"); } }
    }
}
