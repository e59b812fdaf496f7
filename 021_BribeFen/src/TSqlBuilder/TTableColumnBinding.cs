/*
 * Names one source column as database, table name and column, kept in the keyed model store;
 * TStringFormatColumnSelector joins Database and TableName with a dot to find the table alias and
 * then appends TableColumn.
 */
using Newtonsoft.Json;
using BribeFen.TDataWork.Model;

namespace BribeFen.TSqlBuilder
{
    public class TTableColumnBinding : TDataWorkObjectBase
    {
        [JsonProperty("database")]
        public string Database
        {
            get => GetString(nameof(Database));
            set => SetValue(value, nameof(Database));
        }

        [JsonProperty("name")]
        public string TableName
        {
            get => GetString(nameof(TableName));
            set => SetValue(value, nameof(TableName));
        }

        [JsonProperty("column")]
        public string TableColumn
        {
            get => GetString(nameof(TableColumn));
            set => SetValue(value, nameof(TableColumn));
        }
    }
}
