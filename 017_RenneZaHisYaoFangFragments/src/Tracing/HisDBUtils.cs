using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Linq;
using RenneZa.Common.Constant;
using RenneZa.His.Common;
using RenneZa.His.Common.Util;

namespace RenneZa.His.YaoFang.Fragments
{
    /// <summary>
    /// The pharmacy's direct SQL Server access (the YF_ZY_* tables and procedures), on the
    /// connection string the local configuration holds under <see cref="DbConn.His"/>. Every value
    /// goes in as a parameter.
    /// </summary>
    public static class HisDBUtils
    {
        public static string ConnectionString => HisConfiguration.GetConfig(DbConn.His, "");

        private static SqlConnection Open()
        {
            string cs = ConnectionString;
            if (string.IsNullOrWhiteSpace(cs))
            {
                throw new Exception($"未配置HIS数据库连接({DbConn.His})");
            }
            var conn = new SqlConnection(cs);
            conn.Open();
            return conn;
        }

        private static SqlCommand Command(SqlConnection conn, string text, CommandType type, Dictionary<string, object> parameters, SqlTransaction transaction = null)
        {
            var cmd = new SqlCommand(text, conn, transaction) { CommandType = type };
            foreach (var p in parameters ?? new Dictionary<string, object>())
            {
                // Callers name parameters with or without the "@".
                string name = p.Key.StartsWith("@") ? p.Key : "@" + p.Key;
                cmd.Parameters.AddWithValue(name, p.Value is JsonValue v ? v.ToString() : p.Value ?? DBNull.Value);
            }
            return cmd;
        }

        public static async Task<DataTable> GetDatatableAsync(string sql, Dictionary<string, object> parameters)
        {
            using (var conn = Open())
            using (var cmd = Command(conn, sql, CommandType.Text, parameters))
            using (var reader = await cmd.ExecuteReaderAsync())
            {
                var table = new DataTable();
                table.Load(reader);
                return table;
            }
        }

        /// <summary>
        /// Runs the procedure (inside the transaction when one is given) and returns the first
        /// column of its first row as text, or "" when it returns no rows.
        /// </summary>
        public static string ExecuteStoredProcedure(string name, Dictionary<string, object> parameters, SqlTransaction transaction = null)
        {
            if (transaction != null)
            {
                using (var cmd = Command(transaction.Connection, name, CommandType.StoredProcedure, parameters, transaction))
                {
                    return Convert.ToString(cmd.ExecuteScalar()) ?? "";
                }
            }
            using (var conn = Open())
            using (var cmd = Command(conn, name, CommandType.StoredProcedure, parameters))
            {
                return Convert.ToString(cmd.ExecuteScalar()) ?? "";
            }
        }

        public static object ExecuteScalar(string sql, CommandType type, Dictionary<string, object> parameters)
        {
            using (var conn = Open())
            using (var cmd = Command(conn, sql, type, parameters))
            {
                object value = cmd.ExecuteScalar();
                return value == DBNull.Value ? null : value;
            }
        }

        public static int ExecuteNonQuery(string sql, CommandType type, Dictionary<string, object> parameters, SqlTransaction transaction = null)
        {
            if (transaction != null)
            {
                using (var cmd = Command(transaction.Connection, sql, type, parameters, transaction))
                {
                    return cmd.ExecuteNonQuery();
                }
            }
            using (var conn = Open())
            using (var cmd = Command(conn, sql, type, parameters))
            {
                return cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// A transaction on a connection of its own. Commit through <see cref="CommitTransaction"/>;
        /// disposing it uncommitted rolls it back.
        /// </summary>
        public static SqlTransaction GetTransaction() => Open().BeginTransaction();

        /// <summary>
        /// Commits and closes the transaction's connection.
        /// </summary>
        public static void CommitTransaction(SqlTransaction transaction)
        {
            var conn = transaction.Connection;
            transaction.Commit();
            conn?.Close();
        }
    }

    /// <summary>
    /// XML arguments of the pharmacy's stored procedures.
    /// </summary>
    public static class KDBUtils
    {
        /// <summary>
        /// One &lt;item key=".."&gt;value&lt;/item&gt; per entry under &lt;root&gt;, e.g. {F: "A|B"}
        /// gives &lt;root&gt;&lt;item key="F"&gt;A|B&lt;/item&gt;&lt;/root&gt;.
        /// </summary>
        public static string FormateXML(Dictionary<string, string> values)
        {
            return new XElement("root", values.Select(kv => new XElement("item", new XAttribute("key", kv.Key ?? ""), kv.Value ?? ""))).ToString(SaveOptions.DisableFormatting);
        }
    }

    /// <summary>
    /// Fields of the local cache's rows.
    /// </summary>
    public static class DbUtils
    {
        public static object GetDbValue(object row, string column) => row.GetConvert(column);
    }
}
