/*
 * Holds one saved query-builder project and turns it into a SELECT statement. A project has output
 * fields, a left table, inner- and left-joined tables, join relations and WHERE conditions. Tables
 * are kept in two forms: object lists used while editing, and "Database.Table" name sets that go
 * to JSON. SaveData turns the objects into names, and ReloadData resolves the names back against a
 * database list, so SaveData must run before saving and ReloadData after loading. BuildSql assigns
 * one-letter aliases shared through its context, then writes the SELECT, FROM, JOIN and WHERE
 * parts in that order.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using BribeFen.TDataWork.Model;
using BribeFen.Utils;

namespace BribeFen.TSqlBuilder
{
    public class TSqlBuilderProject : Model.TModelBase
    {
        /// <summary>
        /// Filter for the open and save dialogs, in "description|pattern" form, limited to .tbpj
        /// files.
        /// </summary>
        public static readonly string FileFilter = "TSQL Builder project file (*.tbpj)|*.tbpj";

        /// <summary>
        /// Starts every collection empty so ReloadData, SaveData and BuildSql can enumerate them
        /// without null checks. The two string assignments at the end each run FilterData, so
        /// ShowDataFieldList is filled by the end of construction.
        /// </summary>
        public TSqlBuilderProject()
        {
            DataFieldList = new List<TDbDataFieldBinding>();
            TableERList = new List<TDbDataFieldTableER>();
            RightTables = new List<TDbDataFieldTable>();
            InnerTables = new List<TDbDataFieldTable>();
            Tables = new List<TDbDataFieldTable>();
            QueryConditions = new List<TQueryCondition>();
            InnerTableNames = new HashSet<string>();
            RightTableNames = new HashSet<string>();
            DataFieldKey = "";
            NullableType = "";
        }

        [JsonProperty("name")]
        public string Name
        {
            get => GetString(nameof(Name));
            set => SetValue(value, nameof(Name));
        }

        [JsonProperty("code")]
        public string Code
        {
            get => GetString(nameof(Code));
            set => SetValue(value, nameof(Code));
        }

        [JsonProperty("tag")]
        public string Tag
        {
            get => GetString(nameof(Tag));
            set => SetValue(value, nameof(Tag));
        }

        [JsonProperty("data_fields")]
        public List<TDbDataFieldBinding> DataFieldList
        {
            get => (List<TDbDataFieldBinding>)GetValue(nameof(DataFieldList));
            set
            {
                SetValue(value, nameof(DataFieldList));
                // Assigning the key to itself leaves it unchanged; it only runs FilterData through
                // the setter so ShowDataFieldList follows the new list.
                DataFieldKey = DataFieldKey;
            }
        }

        /// <summary>
        /// Left table as "Database.Table", written by SaveData and read by ReloadData. BuildSql
        /// uses it as the FROM target and as its alias key.
        /// </summary>
        [JsonProperty("left_table")]
        public string LeftTableName { get; set; }

        public TDbDataFieldTable LeftTable
        {
            get => (TDbDataFieldTable)GetValue(nameof(LeftTable));
            set => SetValue(value, nameof(LeftTable));
        }

        /// <summary>
        /// Keys of the inner-joined tables in "Database.Table" form. Because this is a set, a table
        /// listed twice is joined only once.
        /// </summary>
        [JsonProperty("inner_tables")]
        public HashSet<string> InnerTableNames { get; set; }

        public List<TDbDataFieldTable> InnerTables
        {
            get => (List<TDbDataFieldTable>)GetValue(nameof(InnerTables));
            set => SetValue(value, nameof(InnerTables));
        }

        [JsonProperty("right_tables")]
        public HashSet<string> RightTableNames { get; set; }

        public List<TDbDataFieldTable> RightTables
        {
            get => (List<TDbDataFieldTable>)GetValue(nameof(RightTables));
            set => SetValue(value, nameof(RightTables));
        }

        [JsonProperty("table_er_list")]
        public List<TDbDataFieldTableER> TableERList
        {
            get => (List<TDbDataFieldTableER>)GetValue(nameof(TableERList));
            set => SetValue(value, nameof(TableERList));
        }

        /// <summary>
        /// All resolved tables in the order left, inner, right, as ReloadData builds them. That
        /// order decides which alias letter each table gets in BuildSql, and relations look up
        /// their table objects here.
        /// </summary>
        public List<TDbDataFieldTable> Tables
        {
            get => (List<TDbDataFieldTable>)GetValue(nameof(Tables));
            set => SetValue(value, nameof(Tables));
        }

        [JsonProperty("query_conditions")]
        public List<TQueryCondition> QueryConditions
        {
            get => (List<TQueryCondition>)GetValue(nameof(QueryConditions));
            set => SetValue(value, nameof(QueryConditions));
        }

        public string Sql
        {
            get => GetString(nameof(Sql));
            set => SetValue(value, nameof(Sql));
        }

        [JsonProperty("case_sensitive")]
        public bool CaseSensitive
        {
            get => GetBool(nameof(CaseSensitive));
            set => SetValue(value, nameof(CaseSensitive));
        }

        /// <summary>
        /// Search text for the field list; every change re-runs FilterData.
        /// </summary>
        public string DataFieldKey
        {
            get => GetString(nameof(DataFieldKey));
            set
            {
                SetValue(value, nameof(DataFieldKey));
                FilterData();
            }
        }

        /// <summary>
        /// Filtered view of DataFieldList. Its last step is FindAll, which returns a new list, so
        /// removing items from it leaves DataFieldList unchanged.
        /// </summary>
        public List<TDbDataFieldBinding> ShowDataFieldList
        {
            get => (List<TDbDataFieldBinding>)GetValue(nameof(ShowDataFieldList));
            set => SetValue(value, nameof(ShowDataFieldList));
        }

        /// <summary>
        /// When non-empty, BuildSql returns this text unchanged and skips generation.
        /// </summary>
        [JsonProperty("custom_sql")]
        public string CustomSql
        {
            get => GetString(nameof(CustomSql));
            set => SetValue(value, nameof(CustomSql));
        }

        /// <summary>
        /// "NOTNULL" keeps non-nullable fields, "NULLABLE" keeps nullable ones, and any other value
        /// keeps both.
        /// </summary>
        public string NullableType
        {
            get => GetString(nameof(NullableType));
            set
            {
                SetValue(value, nameof(NullableType));
                FilterData();
            }
        }

        /// <summary>
        /// When its Code is set, the key is compared with that one property of each field instead
        /// of searching the name, code and tag text.
        /// </summary>
        public TDataField SearchField
        {
            get => (TDataField)GetValue(nameof(SearchField));
            set
            {
                SetValue(value, nameof(SearchField));
                FilterData();
            }
        }

        /// <summary>
        /// Rebuilds ShowDataFieldList from DataFieldList in two passes: nullability first, then the
        /// key. With no search field, the key matches case-insensitively as a substring of Code,
        /// Name or Tag; for example, key "id" keeps a field with Code "USER_ID". An empty key
        /// therefore keeps every field that has at least one of those three values.
        /// </summary>
        private void FilterData()
        {
            ShowDataFieldList = DataFieldList;
            switch (NullableType)
            {
                case "NOTNULL":
                    ShowDataFieldList = ShowDataFieldList?.FindAll(df => !df.IsNullable);
                    break;
                case "NULLABLE":
                    ShowDataFieldList = ShowDataFieldList?.FindAll(df => df.IsNullable);
                    break;
            }
            ShowDataFieldList = ShowDataFieldList?.FindAll(df =>
            {
                if (string.IsNullOrEmpty(SearchField?.Code))
                {
                    var k = DataFieldKey ?? "";
                    return df.Code?.ToUpper().Contains(k.ToUpper()) == true || df.Name?.ToUpper().Contains(k.ToUpper()) == true || df.Tag?.ToUpper().Contains(k.ToUpper()) == true;
                }
                else
                {
                    // The value is read by the property name held in SearchField.Code and must
                    // equal the key exactly, case included. A field with no value matches only an
                    // empty key.
                    var v = df.GetValue(SearchField.Code)?.ToString() ?? "";
                    var k = DataFieldKey ?? "";
                    return v.Equals(k);
                }
            });
        }

        /// <summary>
        /// Turns the edited table objects into the "Database.Table" keys that are saved. Null
        /// entries are skipped and the sets drop duplicates. BuildSql calls this first so its FROM
        /// and JOIN text uses the current tables.
        /// </summary>
        public void SaveData()
        {
            LeftTableName = LeftTable == null ? null : LeftTable.Database + "." + LeftTable.Name;
            RightTableNames = new HashSet<string>(RightTables.Where(t => t != null).Select(t => t.Database + "." + t.Name));
            InnerTableNames = new HashSet<string>(InnerTables.Where(t => t != null).Select(t => t.Database + "." + t.Name));
        }

        /// <summary>
        /// Reverses SaveData. Each key is split on '.'; the first part picks a database by exact
        /// name and the second part picks a table inside it, and each table found is copied into
        /// the project. Keys whose database or table is missing are skipped, so the table lists can
        /// come out shorter than the name sets. Afterwards relations and condition trees are
        /// relinked to the new copies.
        /// </summary>
        public void ReloadData(List<TDatabase> databases)
        {
            var ts = new List<TDbDataFieldTable>();
            if (!string.IsNullOrEmpty(LeftTableName))
            {
                // Only the first two parts are used; "shop.orders" gives database "shop" and table
                // "orders".
                var split = LeftTableName.Split('.');
                var db = databases.Find(d => d.Name.Equals(split[0]));
                if (db != null)
                {
                    var tb = db.Tables.Find(t => t.Name.Equals(split[1]));
                    // The JSON round trip gives the project its own copy of the schema table, so
                    // edits never reach the shared TDatabase. If no table has that name, tb is
                    // null, the copy is null too, and nothing goes into Tables.
                    LeftTable = JsonConvert.DeserializeObject<TDbDataFieldTable>(JsonConvert.SerializeObject(tb));
                    if (LeftTable != null) { ts.Add(LeftTable); }
                }
            }

            // A new list each time, so tables from an earlier reload are not kept.
            InnerTables = new List<TDbDataFieldTable>();
            foreach (var ti in InnerTableNames)
            {
                var split = ti.Split('.');
                var db = databases.Find(d => d.Name.Equals(split[0]));
                if (db != null)
                {
                    var tb = db.Tables.Find(t => t.Name.Equals(split[1]));
                    var ta = JsonConvert.DeserializeObject<TDbDataFieldTable>(JsonConvert.SerializeObject(tb));
                    if (ta == null) { continue; }
                    InnerTables.Add(ta);
                    ts.Add(ta);
                }
            }

            RightTables = new List<TDbDataFieldTable>();
            foreach (var ti in RightTableNames)
            {
                var split = ti.Split('.');
                var db = databases.Find(d => d.Name.Equals(split[0]));
                if (db != null)
                {
                    var tb = db.Tables.Find(t => t.Name.Equals(split[1]));
                    var ta = JsonConvert.DeserializeObject<TDbDataFieldTable>(JsonConvert.SerializeObject(tb));
                    if (ta == null) { continue; }
                    RightTables.Add(ta);
                    ts.Add(ta);
                }
            }

            Tables = ts;

            // Each relation's sides are found in Tables by database and table name, so they point
            // at the same copies that the joins use.
            foreach (var er in TableERList)
            {
                if (!string.IsNullOrEmpty(er.LeftTable))
                {
                    var split = er.LeftTable.Split('.');
                    // Left and Right stay null when no loaded table matches.
                    er.Left = Tables.Find(tb => tb != null && tb.Database.Equals(split[0]) && tb.Name.Equals(split[1]));
                }

                if (!string.IsNullOrEmpty(er.RightTable))
                {
                    var split = er.RightTable.Split('.');
                    er.Right = Tables.Find(tb => tb != null && tb.Database.Equals(split[0]) && tb.Name.Equals(split[1]));
                }
            }

            foreach (var condition in QueryConditions)
            {
                ReloadCondition(condition);
            }
        }

        /// <summary>
        /// Walks the condition tree depth first and sets each child's Parent to the node that
        /// contains it. Top-level conditions keep whatever Parent they already have.
        /// </summary>
        private void ReloadCondition(TQueryCondition condition)
        {
            foreach (TQueryCondition child in condition.Children)
            {
                child.Parent = condition;
                ReloadCondition(child);
            }
        }

        /// <summary>
        /// Returns CustomSql when it is set. Otherwise it returns "" and leaves Sql unchanged
        /// unless there is at least one output field, one resolved table and a left table. The
        /// generated text is also stored in Sql.
        /// </summary>
        public string BuildSql(TDbDataFieldSqlBuilderContext context)
        {
            SaveData();
            if (!string.IsNullOrEmpty(CustomSql))
            {
                Sql = CustomSql;
                return CustomSql;
            }

            if (DataFieldList == null || DataFieldList.Count == 0 || Tables.Count == 0 || LeftTable == null)
            {
                return "";
            }
            // The context, now carrying this project, is handed to each field's
            // TableColumnSelector below.
            context.Project = this;

            // An alias map already on the context is reused and extended, so tables it names keep
            // their letters. Letters count up from 'a' and skip any already used. For example,
            // with an existing map {"db.x":"a"} and tables db.x, db.y, db.z: db.x keeps a, db.y
            // gets b, and db.z gets c.
            var maps = context.AliasMap ?? new Dictionary<string, string>();
            var alias = 'a';
            foreach (var table in Tables.Where(t => t != null))
            {
                string table_key = table.Database + "." + table.Name;
                if (!maps.ContainsKey(table_key))
                {
                    while (maps.ContainsValue(alias.ToString()))
                    {
                        alias++;
                    }
                    maps[table_key] = alias.ToString();
                }
            }
            context.AliasMap = maps;

            var sql = "SELECT\n";
            foreach (var df in DataFieldList)
            {
                var text = "";
                if (df.TableColumnSelector != null)
                {
                    var column_text = df.TableColumnSelector.BuildSelectSql(df, context);

                    // For a TDbProjectSelector the selector text is a format string. {0}, {1}, …
                    // are replaced by the aliased columns of TableColumnBindings in binding order,
                    // so "{0} > {1}" with two bindings becomes something like "a.qty > b.limit".
                    if (df.TableColumnSelector is TDbProjectSelector)
                    {
                        var columns = new List<object>();
                        foreach (var binding in df.TableColumnBindings)
                        {
                            var k = maps[binding.Database + "." + binding.TableName];
                            columns.Add(k + "." + binding.TableColumn);
                        }
                        if (!string.IsNullOrEmpty(sql) && columns.Count > 0)
                        {
                            column_text = string.Format(column_text, columns.ToArray());
                        }
                    }

                    // The selector text is a condition, so CASE WHEN turns it into a '1' or '0'
                    // column.
                    text = "    CASE WHEN " + column_text + " THEN '1' ELSE '0' END";
                }
                else if (df.TableColumnBindings.Count > 0)
                {
                    // Only the first binding feeds the column, written as alias.column.
                    var binding = df.TableColumnBindings[0];
                    text = maps[binding.Database + "." + binding.TableName] + "." + binding.TableColumn;
                }
                else
                {
                    // With no source column, the default value becomes a string literal with
                    // single quotes doubled. A null default gives ''.
                    text = $"    '{Convert.ToString(df.DefaultValue)?.Replace("'", "''")}'";
                }
                // With CaseSensitive set, the output name is wrapped in backticks; otherwise it is
                // written bare.
                var code = CaseSensitive ? "`" + df.Code + "`" : df.Code;
                sql += $"{text} {code},\n";
            }
            // Cuts the final ",\n" so the last select item has no comma; "a.id id,\n" ends as
            // "a.id id\n".
            sql = sql.Substring(0, sql.Length - 2) + "\n";
            sql += "FROM " + LeftTableName + " " + maps[LeftTableName] + "\n";
            foreach (var inner in InnerTableNames)
            {
                // Uses the first relation that names this table on either side; a table with no
                // relation is left out of the SQL entirely. The ON clause lists the relation's
                // column pairs joined by AND, and each right column passes through
                // FillColumnCompareType with both column types.
                var er = TableERList.Find(t => t.RightTable.Equals(inner) || t.LeftTable.Equals(inner));
                if (er != null)
                {
                    sql += "    INNER JOIN " + inner + " " + maps[inner] + "\n       ON ";
                    for (var i = 0; i < er.ColumnList.Count; i++)
                    {
                        var column = er.ColumnList[i];
                        if (i > 0)
                        {
                            sql += "      AND ";
                        }
                        var right = maps[er.RightTable] + "." + column.RightColumn;
                        right = " " + TQueryCondition.FillColumnCompareType(right, column.LeftColumnType, column.RightColumnType) + " ";
                        sql += maps[er.LeftTable] + "." + column.LeftColumn + " = " + right + " ";
                    }

                    if (er.QueryConditions != null)
                    {
                        for (var j = 0; j < er.QueryConditions.Count; j++)
                        {
                            var q = er.QueryConditions[j];
                            // The flag is true only for the first extra condition, and only when
                            // no column pair came before it, i.e. when it opens the ON clause.
                            sql += q.BuildConditionSql(maps, er.ColumnList.Count == 0 && j == 0);
                        }
                    }
                    sql += "\n";
                }
            }
            // Built the same way as the inner joins but with LEFT JOIN. Every inner join is
            // written before any left join, each group in its set's enumeration order.
            foreach (var right in RightTableNames)
            {
                var er = TableERList.Find(t => t.RightTable.Equals(right) || t.LeftTable.Equals(right));
                if (er != null)
                {
                    sql += "    LEFT JOIN " + right + " " + maps[right] + "\n       ON ";
                    for (var i = 0; i < er.ColumnList.Count; i++)
                    {
                        var column = er.ColumnList[i];
                        if (i > 0)
                        {
                            sql += "      AND ";
                        }
                        var c_right = maps[er.RightTable] + "." + column.RightColumn;
                        c_right = " " + TQueryCondition.FillColumnCompareType(c_right, column.LeftColumnType, column.RightColumnType) + " ";
                        sql += maps[er.LeftTable] + "." + column.LeftColumn + " = " + c_right + " ";
                    }

                    if (er.QueryConditions != null)
                    {
                        for (var j = 0; j < er.QueryConditions.Count; j++)
                        {
                            var q = er.QueryConditions[j];
                            sql += q.BuildConditionSql(maps, er.ColumnList.Count == 0 && j == 0);
                        }
                    }
                    sql += "\n";
                }
            }

            // Top-level conditions follow WHERE, and only the first one is built with the flag set
            // to true.
            if (QueryConditions.Count > 0)
            {
                sql += "WHERE ";
                for (var i = 0; i < QueryConditions.Count; i++)
                {
                    var q = QueryConditions[i];
                    sql += " " + q.BuildConditionSql(maps, i == 0) + "\n";
                }
            }

            Sql = sql;
            return sql;
        }

        /// <summary>
        /// Collects parameters from the WHERE conditions first, then from each relation's join
        /// conditions. The list is flat and not de-duplicated, so a parameter used in two places
        /// appears twice.
        /// </summary>
        public List<TParamsField> FindAllQueryParams()
        {
            var paramsFields = new List<TParamsField>();
            foreach (var q in QueryConditions)
            {
                FindAllConditionParams(q, paramsFields);
            }
            foreach (var er in TableERList)
            {
                if (er.QueryConditions == null || er.QueryConditions.Count == 0) { continue; }
                foreach (var q in er.QueryConditions)
                {
                    FindAllConditionParams(q, paramsFields);
                }
            }
            return paramsFields;
        }

        /// <summary>
        /// Only leaf conditions contribute: a node with children recurses and then returns,
        /// ignoring its own Params. A leaf adds each param that has a Code and whose ParamType is
        /// not "NONE".
        /// </summary>
        private void FindAllConditionParams(TQueryCondition condition, List<TParamsField> paramsFields)
        {
            if (condition.Children.Count > 0)
            {
                foreach (TQueryCondition child in condition.Children)
                {
                    FindAllConditionParams(child, paramsFields);
                }
                return;
            }

            if (condition.Params?.Count > 0)
            {
                paramsFields.AddRange(condition.Params.FindAll(c => !string.IsNullOrEmpty(c.Code) && !"NONE".Equals(c.ParamType)));
            }
        }

        /// <summary>
        /// Reads the file as a JSON array and returns one project per element, in file order.
        /// Before binding, the stored "sql" entry and several data-field keys are removed so those
        /// members are not filled from the file. Each project is then resolved with ReloadData.
        /// Without a database list it gets an empty one, which leaves its tables unresolved, so
        /// BuildSql returns "" unless CustomSql is set.
        /// </summary>
        public static List<TSqlBuilderProject> FromFile(string file, List<TDatabase> databases = null)
        {
            string json = ProjectUtil.ReadFile(file, null, null);
            List<TSqlBuilderProject> ps = new List<TSqlBuilderProject>();
            JArray arr = JsonConvert.DeserializeObject<JArray>(json);
            for (int i = 0; i < arr.Count; i++)
            {
                JObject conf = (JObject)arr[i];
                conf.Remove("sql");

                JArray dfs = conf.Value<JArray>("data_fields") ?? new JArray();
                for (int j = 0; j < dfs.Count; j++)
                {
                    var df = (JObject)dfs[j];
                    df.Remove("table_column_selector");
                    df.Remove("table_column_bindings");
                    df.Remove("param_bindings");
                    df.Remove("param_selector");
                    df.Remove("data_verifying");
                    df.Remove("click_call");
                }
                var project = conf.ToObject<TSqlBuilderProject>();
                if (project != null)
                {
                    project.ReloadData(databases ?? new List<TDatabase>());
                    ps.Add(project);
                }
            }
            return ps;
        }
    }
}
