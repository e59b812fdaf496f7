/*
 * Models one node of a query-condition tree and turns it into a SQL fragment. A node with Children
 * writes its Condition connector and then its children's fragments inside parentheses. A leaf
 * writes a comparison from a left column, an optional right column and parameter names, with each
 * table name replaced by its alias from the map. Setting the table and column objects keeps the
 * serialized name and type strings in step. FillColumnCompareType casts the right operand when the
 * two column types differ.
 */
#region

using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using BribeFen.Model;
using BribeFen.TDataWork.Model;

#endregion

namespace BribeFen.TSqlBuilder
{
    public class TQueryCondition : TModelBase
    {
        /// <summary>
        /// Operators that BuildConditionSql accepts; any other non-empty Op makes it throw, and
        /// only some of these get special wording while the rest are placed between the operands
        /// unchanged.
        /// </summary>
        public static readonly List<string> OpTypes = new List<string>
        {
            "=", "<>", ">", ">=", "<", "<=", "between", "is", "is not", "like", "not like", "not between"
        };

        /// <summary>
        /// Empty lists let BuildConditionSql read Children.Count and loop over Params without null
        /// checks.
        /// </summary>
        public TQueryCondition()
        {
            Children = new List<TQueryCondition>();
            Params = new List<TParamsField>();
        }

        /// <summary>
        /// Connector written in front of this node's fragment; BuildConditionSql leaves it out for
        /// the first child of a group.
        /// </summary>
        [JsonProperty("condition")]
        public string Condition
        { get { return GetString("Condition"); } set { SetValue(value, "Condition"); } }

        [JsonProperty("left")]
        public string LeftName
        { get { return GetString("LeftName"); } set { SetValue(value, "LeftName"); } }

        [JsonProperty("left-column")]
        public string LeftColumn
        { get { return GetString("LeftColumn"); } set { SetValue(value, "LeftColumn"); } }

        [JsonProperty("left-column-type")]
        public string LeftColumnType
        { get { return GetString("LeftColumnType"); } set { SetValue(value, "LeftColumnType"); } }

        [JsonProperty("op")]
        public string Op
        { get { return GetString("Op"); } set { SetValue(value, "Op"); } }

        public string ParamType
        { get { return GetString("ParamType"); } set { SetValue(value, "ParamType"); } }

        public string ParamName
        { get { return GetString("ParamName"); } set { SetValue(value, "ParamName"); } }

        [JsonProperty("right")]
        public string RightName
        { get { return GetString("RightName"); } set { SetValue(value, "RightName"); } }

        [JsonProperty("right-column")]
        public string RightColumn
        { get { return GetString("RightColumn"); } set { SetValue(value, "RightColumn"); } }

        [JsonProperty("right-column-type")]
        public string RightColumnType
        { get { return GetString("RightColumnType"); } set { SetValue(value, "RightColumnType"); } }

        public string ParamType2
        { get { return GetString("ParamType2"); } set { SetValue(value, "ParamType2"); } }

        public string ParamName2
        { get { return GetString("ParamName2"); } set { SetValue(value, "ParamName2"); } }

        public string ParamType3
        { get { return GetString("ParamType3"); } set { SetValue(value, "ParamType3"); } }

        public string ParamName3
        { get { return GetString("ParamName3"); } set { SetValue(value, "ParamName3"); } }

        [JsonProperty("children")]
        public List<TQueryCondition> Children { get { return (List<TQueryCondition>)GetValue("Children" ); } set { SetValue(value, "Children"); } }
        [JsonProperty("params")]
        public List<TParamsField> Params { get { return (List<TParamsField>)GetValue("Params"); } set { SetValue(value, "Params"); } }

        public TQueryCondition Parent { get; set; }

        /// <summary>
        /// Setting the column also copies its Type into LeftColumnType, the type BuildConditionSql
        /// compares against RightColumnType; null clears it.
        /// </summary>
        public TTableColumn ColumnLeft
        {
            get { return (TTableColumn)GetValue("ColumnLeft"); }
            set
            {
                SetValue(value, "ColumnLeft");
                LeftColumnType = value?.Type;
            }
        }

        public TTableColumn ColumnRight
        {
            get { return (TTableColumn)GetValue("ColumnRight"); }
            set { SetValue(value, "ColumnRight"); RightColumnType = value?.Type; }
        }

        public TDbDataFieldTable TableLeft
        {
            get { return (TDbDataFieldTable)GetValue("TableLeft"); }
            set
            {
                // A null table sets LeftName to an empty string; otherwise it becomes
                // "Database.Name", the key BuildConditionSql looks up in aliasMap.
                SetValue(value, "TableLeft"); if (value == null) { LeftName = ""; return; }
                LeftName = value.Database + "." + value.Name;
            }
        }

        public TDbDataFieldTable TableRight
        {
            get { return (TDbDataFieldTable)GetValue("TableRight"); }
            set
            {
                SetValue(value, "TableRight");
                if (value == null) { RightName = ""; return; }
                RightName = value.Database + "." + value.Name;
            }
        }

        /// <summary>
        /// Recursive: each child's fragment is appended in order, and only the first child is told
        /// to drop its connector, so a group reads " and (a= b or c= d)" rather than starting with
        /// a connector after "(".
        /// </summary>
        public string BuildConditionSql(Dictionary<string, string> aliasMap, bool ignoreCondition = false)
        {
            var sql = "";
            var condition = ignoreCondition ? "" : Condition;
            if (Children.Count > 0)
            {
                // The group's own connector is empty when this group is itself a first child.
                sql += " " + condition + " (";
                for (var i = 0; i < Children.Count; i++)
                {
                    sql += Children[i].BuildConditionSql(aliasMap, i == 0);
                }
                sql += ")";
            }
            else
            {
                // Operands are collected in order: left column, right column, then each parameter
                // that has a Code; padding to three means every format below can index up to {2}.
                var columns = new List<object>();
                string columnType = "";
                if (!string.IsNullOrEmpty(LeftColumn))
                {
                    // The dictionary indexer throws KeyNotFoundException when LeftName has no
                    // alias.
                    var tc = aliasMap[LeftName] + "." + LeftColumn;
                    columns.Add(tc);
                    columnType = LeftColumnType;
                    if (!string.IsNullOrEmpty(RightColumn))
                    {
                        var rg = aliasMap[RightName] + "." + RightColumn;
                        // The right operand is wrapped in spaces and cast to the left type if the
                        // types differ: left SIGNED and right CHAR give " cast(t2.code as SIGNED)
                        // ".
                        rg = " " + FillColumnCompareType(rg, columnType, RightColumnType) + " ";
                        columns.Add(rg);
                    }
                }
                else if (!string.IsNullOrEmpty(RightColumn))
                {
                    // With no left column, the right column becomes the first operand and is never
                    // cast.
                    columnType = RightColumnType;
                    var tc = aliasMap[RightName] + "." + RightColumn;
                    columns.Add(tc);
                }
                foreach (var fP in Params)
                {
                    // Parameters without a Code are skipped, so they take no operand slot.
                    if (string.IsNullOrEmpty(fP.Code)) continue;
                    columns.Add(fP.BuildParamName());
                }
                while (columns.Count < 3) columns.Add("");
                // The connector is added only when non-empty, and a space always comes before the
                // comparison.
                sql += (string.IsNullOrEmpty(condition) ? "" : " " + condition) + " ";
                switch (Op)
                {
                    case "between":
                        // columns[1] and columns[2] are the bounds, for example two parameters
                        // after a left column, or a right column and one parameter.
                        sql += string.Format("{0} between {1} and {2}", columns[0], columns[1], columns[2]);
                        break;
                    case "not between":
                        sql += string.Format("{0} not between {1} and {2}", columns[0], columns[1], columns[2]);
                        break;
                    case "is":
                        // The is and is not cases use only the first operand and always test
                        // against null, whatever follows.
                        sql += string.Format("{0} is null", columns[0]);
                        break;
                    case "is not":
                        sql += string.Format("{0} is not null", columns[0]);
                        break;
                    case "like":
                        sql += string.Format("{0} like {1}", columns[0], columns[1]);
                        break;
                    case "not like":
                        sql += string.Format("{0} not like {1}", columns[0], columns[1]);
                        break;
                    default:
                        // Listed operators such as "=" and "<>" land here, and so do an empty or
                        // null Op; with no operator the first two operands are simply joined.
                        if (!string.IsNullOrEmpty(Op) && !OpTypes.Contains(Op))
                            throw new InvalidOperationException("Unsupported operator: " + Op);
                        // No spaces are added around the operator, so column t1.a and a parameter
                        // operand P with ">=" give "t1.a>=P".
                        sql += string.Format("{0}{1}{2}", columns[0], Op, columns[1]);
                        break;
                }
            }

            return sql;
        }

        /// <summary>
        /// Wraps the column only when the two types differ and the left type is exactly "SIGNED" or
        /// "CHAR" (case-sensitive). For example, ("t1.code", "SIGNED", "CHAR") gives
        /// "cast(t1.code as SIGNED)". Two null types count as equal.
        /// </summary>
        public static string FillColumnCompareType(string forColumn, string leftColumnType, string rightColumnType)
        {

            // object.Equals treats a null and a non-null type as different, yet a null left type
            // still gets no cast because neither branch matches it.
            if (!Equals(leftColumnType, rightColumnType))
            {
                if ("SIGNED".Equals(leftColumnType))
                {
                    forColumn = "cast(" + forColumn + " as SIGNED)";
                }
                else if ("CHAR".Equals(leftColumnType))
                {
                    forColumn = "cast(" + forColumn + " as CHAR)";
                }
            }
            return forColumn;
        }
    }
}
