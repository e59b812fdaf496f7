using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Text;

namespace RenneZa.DB.SQLite
{
    /// <summary>
    /// Runs statements on the open connection of the command it is given. The command is reused
    /// for every call, so calls on one helper must not overlap.
    /// </summary>
    public class SQLiteHelper
    {
        private readonly SQLiteCommand cmd;

        public SQLiteHelper(SQLiteCommand command)
        {
            cmd = command;
        }

        /// <summary>
        /// Starts a transaction; the statements that follow run in it until Commit or Rollback.
        /// </summary>
        public void BeginTransaction()
        {
            cmd.Transaction = cmd.Connection.BeginTransaction();
        }

        public void Commit()
        {
            SQLiteTransaction tran = cmd.Transaction;
            cmd.Transaction = null;
            tran.Commit();
        }

        /// <summary>
        /// Undoes the open transaction. Without one it does nothing, so callers may call it from
        /// a catch whatever step failed.
        /// </summary>
        public void Rollback()
        {
            SQLiteTransaction tran = cmd.Transaction;
            cmd.Transaction = null;
            tran?.Rollback();
        }

        public int Execute(string sql)
        {
            cmd.CommandText = sql;
            cmd.Parameters.Clear();
            return cmd.ExecuteNonQuery();
        }

        /// <summary>
        /// First column of the first row, converted to T; default(T) when there is no row or the
        /// value is NULL.
        /// </summary>
        public T ExecuteScalar<T>(string sql)
        {
            cmd.CommandText = sql;
            cmd.Parameters.Clear();
            object value = cmd.ExecuteScalar();
            if (value == null || value is DBNull)
            {
                return default(T);
            }
            return (T)Convert.ChangeType(value, Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T));
        }

        /// <summary>
        /// Inserts one row; each entry is a column, and its value goes in as a parameter.
        /// </summary>
        public int Insert(string tableName, Dictionary<string, object> dic)
        {
            StringBuilder cols = new StringBuilder();
            StringBuilder vals = new StringBuilder();
            cmd.Parameters.Clear();
            int i = 0;
            foreach (var pair in dic)
            {
                if (i > 0)
                {
                    cols.Append(",");
                    vals.Append(",");
                }
                cols.Append("[").Append(pair.Key).Append("]");
                vals.Append("@p").Append(i);
                cmd.Parameters.AddWithValue("@p" + i, pair.Value ?? DBNull.Value);
                i++;
            }
            cmd.CommandText = "INSERT INTO [" + tableName + "] (" + cols + ") VALUES (" + vals + ")";
            int res = cmd.ExecuteNonQuery();
            cmd.Parameters.Clear();
            return res;
        }
    }
}
