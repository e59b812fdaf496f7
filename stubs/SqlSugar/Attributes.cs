// A stand-in for SqlSugar, an ORM that is not served here for net48: only the members the program
// calls.
using System;

namespace SqlSugar
{
    /// <summary>The table a class is stored in (the class name when absent).</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class SugarTableAttribute : Attribute
    {
        public SugarTableAttribute(string tableName)
        {
            TableName = tableName;
        }

        public string TableName { get; }
    }

    /// <summary>How a property maps to its column.</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class SugarColumnAttribute : Attribute
    {
        public bool IsPrimaryKey { get; set; }

        /// <summary>The database fills the column, so inserts leave it out.</summary>
        public bool IsIdentity { get; set; }
    }
}
