/*
 * Builds the SELECT for a column by delegating to another project: it finds the entry in the
 * context's ExtraProjects whose Code equals DictProjectCode and returns that project's SQL, built
 * with the same context.
 */
using Newtonsoft.Json;
using BribeFen.TDataWork.Model;

namespace BribeFen.TSqlBuilder
{
    public class TDbProjectSelector : TTableColumnSelector
    {
        [JsonProperty("dict_project_code")]
        public string DictProjectCode { get { return GetString("DictProjectCode"); } set { SetValue(value, "DictProjectCode"); } }

        public override string BuildSelectSql(TDbDataField targetField /*not use*/, object contextObj)
        {
            var context = contextObj as TDbDataFieldSqlBuilderContext;
            // A context of any other type, or no matching code, gives null; Find returns the first
            // match, so with duplicate codes the earliest project wins, and the code comparison is
            // case-sensitive.
            var project = context?.ExtraProjects.Find(p => p.Code.Equals(DictProjectCode));
            return project?.BuildSql(context);
        }
    }
}
