/*
 * Describes a relationship between two tables for the SQL builder: the left and right tables, the
 * column pairs that link them and extra query conditions. Each value is kept in the base class's
 * store under its property name. Setting Left or Right also writes LeftTable or RightTable as
 * "Database.Name", which are the strings carrying the tables in JSON, and a null table clears that
 * string to null.
 */
#region

using System.Collections.Generic;
using Newtonsoft.Json;
using BribeFen.Model;
using BribeFen.TDataWork.Model;

#endregion

namespace BribeFen.TSqlBuilder
{
    public class TDbDataFieldTableER : TModelBase
    {
        /// <summary>
        /// Both lists start empty so callers can add to them or iterate them without a null check.
        /// </summary>
        public TDbDataFieldTableER()
        {
            ColumnList = new List<TTableER>();
            QueryConditions = new List<TQueryCondition>();
        }

        [JsonProperty("left_table")]
        public string LeftTable
        {
            get { return GetString("LeftTable"); }
            set { SetValue(value, "LeftTable"); }
        }

        public TDbDataFieldTable Left
        {
            get { return (TDbDataFieldTable)GetValue("Left"); }
            set
            {
                // The object is stored before the name string is derived from it, so both stay in
                // step after every assignment.
                SetValue(value, "Left");
                if (value == null)
                {
                    LeftTable = null;
                    return;
                }
                // A table with Database "sales" and Name "orders" gives LeftTable "sales.orders".
                LeftTable = value.Database + "." + value.Name;
            }
        }

        [JsonProperty("right_table")]
        public string RightTable
        {
            get { return GetString("RightTable"); }
            set { SetValue(value, "RightTable"); }
        }

        public TDbDataFieldTable Right
        {
            get { return (TDbDataFieldTable)GetValue("Right"); }
            set
            {
                SetValue(value, "Right");
                if (value == null)
                {
                    RightTable = null;
                    return;
                }
                // Same "Database.Name" form as LeftTable, so both sides can be matched against the
                // same table-name keys.
                RightTable = value.Database + "." + value.Name;
            }
        }

        [JsonProperty("er_columns")]
        public List<TTableER> ColumnList
        {
            get { return (List<TTableER>)GetValue("ColumnList"); }
            set { SetValue(value, "ColumnList"); }
        }

        [JsonProperty("er_query_conditions")]
        public List<TQueryCondition> QueryConditions
        {
            get { return (List<TQueryCondition>)GetValue("QueryConditions"); }
            set { SetValue(value, "QueryConditions"); }
        }
    }
}
