// A stand-in for Dapper.Contrib (not served here): the table-name attribute that maps an entity
// class to its table.
using System;

namespace Dapper.Contrib.Extensions
{
    [AttributeUsage(AttributeTargets.Class)]
    public class TableAttribute : Attribute
    {
        public TableAttribute(string tableName)
        {
            Name = tableName;
        }

        /// <summary>The table the class maps to.</summary>
        public string Name { get; set; }
    }
}
