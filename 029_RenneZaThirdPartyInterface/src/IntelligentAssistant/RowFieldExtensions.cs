using Newtonsoft.Json.Linq;
using RenneZa.His.Common;

namespace RenneZa.ThirdParty.Interface.IntelligentAssistant
{
    /// <summary>
    /// Reads one field of a reply row as text (OrganizeApplyUpload's order, diagnosis rows): a JSON
    /// row by key, a dictionary row or a plain object through GetProperty; null when there is none.
    /// </summary>
    internal static class RowFieldExtensions
    {
        public static string GetString(this object row, string name)
        {
            if (row is JObject json)
            {
                JToken value = json[name];
                return value == null || value.Type == JTokenType.Null ? null : value.ToString();
            }
            object field = row.GetProperty(name);
            return field?.ToString();
        }
    }
}
