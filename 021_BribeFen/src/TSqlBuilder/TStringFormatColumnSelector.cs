/*
 * Builds a select expression by filling a string.Format pattern with quoted alias.column
 * references, one per table column binding of the target field, in binding order.
 */
using System.Linq;
using Newtonsoft.Json;

namespace BribeFen.TSqlBuilder
{
    public class TStringFormatColumnSelector : TTableColumnSelector
    {
        [JsonProperty("format")]
        public string Format
        {
            get => GetString(nameof(Format));
            set => SetValue(value, nameof(Format));
        }

        public override string BuildSelectSql(TDbDataField targetField, object contextObj)
        {
            var context = contextObj as TDbDataFieldSqlBuilderContext;
            var args = targetField.TableColumnBindings.Select(
                tcb =>
                {
                    // The alias is looked up by "database.table"; binding db1, orders, amount with
                    // alias t0 gives the argument t0.amount wrapped in one pair of double quotes.
                    var tableKey = tcb.Database + "." + tcb.TableName;
                    return "\"" + context?.AliasMap[tableKey] + "." + tcb.TableColumn + "\"";
                }).ToArray();
            // A placeholder index beyond the number of bindings makes string.Format throw
            // FormatException.
            return string.Format(Format, args);
        }
    }
}
