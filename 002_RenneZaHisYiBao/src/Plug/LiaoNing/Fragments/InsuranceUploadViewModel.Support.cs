using System.Collections.Generic;

namespace RenneZa.His.YiBao.Plug.LiaoNing.Fragments
{
    public partial class InsuranceUploadViewModel
    {
        /// <summary>
        /// Fills the rescue-information record from a billed row through the parameter's field map
        /// (field → column). A column written "a#b" names two columns: the first one's value, or the
        /// second's when the first is empty; any other column is copied as it stands; a missing
        /// value becomes "". Keys holding "project_code"/"istrauma_flag" are the map's own settings
        /// and are skipped.
        /// </summary>
        private void BuildData(Dictionary<string, string> fields, dynamic row, Dictionary<string, dynamic> data)
        {
            foreach (var field in fields)
            {
                if (string.IsNullOrEmpty(field.Value) || field.Key.Contains("project_code") || field.Key.Contains("istrauma_flag"))
                {
                    continue;
                }
                string[] columns = field.Value.Split('#');
                if (columns.Length == 2)
                {
                    string first = row[columns[0]] + "";
                    data[field.Key] = !string.IsNullOrEmpty(first) ? first : (row[columns[1]] + "");
                }
                else
                {
                    data[field.Key] = row[field.Value] ?? "";
                }
            }
        }
    }
}
