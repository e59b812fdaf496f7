// A stand-in for SqlSugar, an ORM that is not served here for net48: only the members the program
// calls. The SQL runs on the project's ADO.NET operators (RenneZa.DataBase).
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Threading.Tasks;
using RenneZa.DataBase.Base;
using RenneZa.DataBase.SqlDb;

namespace SqlSugar
{
    public enum DbType
    {
        SqlServer,
        Sqlite
    }

    public class ConnectionConfig
    {
        public DbType DbType { get; set; }
        public string ConnectionString { get; set; }

        /// <summary>Opens the connection for each call and closes it after, outside a transaction.</summary>
        public bool IsAutoCloseConnection { get; set; }
    }

    /// <summary>
    /// The client: maps a class to its table (SugarTable, SugarColumn) and runs parameterised
    /// statements on a SQL Server or SQLite operator.
    /// </summary>
    public class SqlSugarClient : IDisposable
    {
        private readonly ConnectionConfig config;
        private readonly BaseDb db;
        private bool inTran;
        private int paramNo;

        public SqlSugarClient(ConnectionConfig config)
        {
            this.config = config ?? throw new ArgumentNullException(nameof(config));
            if (config.DbType == DbType.Sqlite)
            {
                var file = new SQLiteConnectionStringBuilder(config.ConnectionString).DataSource;
                db = new SqlLiteOperator(System.IO.Path.GetFullPath(file), true);
            }
            else
            {
                db = new SqlDbOperator(config.ConnectionString);
            }
        }

        public ConnectionConfig CurrentConnectionConfig => config;

        public Queryable<T> Queryable<T>() => new Queryable<T>(this);

        public Insertable<T> Insertable<T>(List<T> items) => new Insertable<T>(this, items);

        public Insertable<T> Insertable<T>(T item) => new Insertable<T>(this, new List<T> { item });

        public Updateable<T> Updateable<T>(List<T> items) => new Updateable<T>(this, items);

        public void BeginTran()
        {
            db.Open();
            db.BeginTrans();
            inTran = true;
        }

        public void CommitTran()
        {
            inTran = false;
            db.CommitTrans();
            AutoClose();
        }

        public void RollbackTran()
        {
            if (!inTran) return;
            inTran = false;
            db.RollbackTrans();
            AutoClose();
        }

        public void Dispose()
        {
            db.Close();
        }

        /// <summary>A parameter name not used before on this client (the operators keep old ones).</summary>
        internal string NextParam() => "@p" + (paramNo++);

        internal T Run<T>(Func<BaseDb, T> work)
        {
            db.Open();
            try
            {
                return work(db);
            }
            finally
            {
                AutoClose();
            }
        }

        private void AutoClose()
        {
            if (config.IsAutoCloseConnection && !inTran) db.Close();
        }

        internal static string TableName(Type type) => type.GetCustomAttribute<SugarTableAttribute>()?.TableName ?? type.Name;

        internal static IEnumerable<PropertyInfo> Columns(Type type) =>
            type.GetProperties(BindingFlags.Public | BindingFlags.Instance).Where(p => p.CanRead && p.CanWrite && p.GetIndexParameters().Length == 0);
    }

    public class Queryable<T>
    {
        private readonly SqlSugarClient client;

        internal Queryable(SqlSugarClient client)
        {
            this.client = client;
        }

        /// <summary>Whether a row matches: column/value comparisons joined by &amp;&amp; and ||.</summary>
        public bool Any(Expression<Func<T, bool>> where)
        {
            var map = new Dictionary<string, object>();
            string sql = "SELECT COUNT(1) AS CNT FROM " + SqlSugarClient.TableName(typeof(T)) + " WHERE " + Where(where.Body, map);
            return client.Run(db =>
            {
                var rows = db.ExeSqlForDynamic(sql, map);
                return Convert.ToInt64(((IDictionary<string, object>)(object)rows[0])["CNT"]) > 0;
            });
        }

        private string Where(Expression e, Dictionary<string, object> map)
        {
            switch (e)
            {
                case BinaryExpression b when b.NodeType == ExpressionType.AndAlso || b.NodeType == ExpressionType.OrElse:
                    return "(" + Where(b.Left, map) + (b.NodeType == ExpressionType.AndAlso ? " AND " : " OR ") + Where(b.Right, map) + ")";
                case BinaryExpression b when b.NodeType == ExpressionType.Equal || b.NodeType == ExpressionType.NotEqual:
                    return Compare(b.Left, b.Right, b.NodeType == ExpressionType.Equal, map);
                case MethodCallExpression m when m.Method.Name == "Equals" && m.Object == null && m.Arguments.Count == 2:
                    return Compare(m.Arguments[0], m.Arguments[1], true, map);
                case MethodCallExpression m when m.Method.Name == "Equals" && m.Object != null && m.Arguments.Count == 1:
                    return Compare(m.Object, m.Arguments[0], true, map);
                default:
                    throw new NotSupportedException("SqlSugar stand-in: condition not supported: " + e);
            }
        }

        private string Compare(Expression left, Expression right, bool equal, Dictionary<string, object> map)
        {
            if (!IsColumn(left)) (left, right) = (right, left);
            if (!IsColumn(left)) throw new NotSupportedException("SqlSugar stand-in: no column in " + left + " / " + right);
            string column = ((MemberExpression)Strip(left)).Member.Name;
            object value = Expression.Lambda(Expression.Convert(right, typeof(object))).Compile().DynamicInvoke();
            if (value == null) return column + (equal ? " IS NULL" : " IS NOT NULL");
            string name = client.NextParam();
            map[name] = value;
            return column + (equal ? " = " : " <> ") + name;
        }

        private static Expression Strip(Expression e) => e is UnaryExpression u && u.NodeType == ExpressionType.Convert ? u.Operand : e;

        private static bool IsColumn(Expression e) => Strip(e) is MemberExpression m && m.Expression is ParameterExpression;
    }

    public class Insertable<T>
    {
        private readonly SqlSugarClient client;
        private readonly List<T> items;

        internal Insertable(SqlSugarClient client, List<T> items)
        {
            this.client = client;
            this.items = items ?? new List<T>();
        }

        /// <summary>Inserts every item (identity columns left to the database); gives the rows written.</summary>
        public int ExecuteCommand()
        {
            var columns = SqlSugarClient.Columns(typeof(T)).Where(p => p.GetCustomAttribute<SugarColumnAttribute>()?.IsIdentity != true).ToList();
            string table = SqlSugarClient.TableName(typeof(T));
            return client.Run(db =>
            {
                int count = 0;
                foreach (var item in items)
                {
                    var map = new Dictionary<string, object>();
                    var names = new List<string>();
                    foreach (var p in columns)
                    {
                        string name = client.NextParam();
                        names.Add(name);
                        map[name] = p.GetValue(item) ?? DBNull.Value;
                    }
                    count += db.ExeSql("INSERT INTO " + table + " (" + string.Join(",", columns.Select(c => c.Name)) + ") VALUES (" + string.Join(",", names) + ")", map);
                }
                return count;
            });
        }
    }

    public class Updateable<T>
    {
        private readonly SqlSugarClient client;
        private readonly List<T> items;

        internal Updateable(SqlSugarClient client, List<T> items)
        {
            this.client = client;
            this.items = items ?? new List<T>();
        }

        /// <summary>
        /// Updates every item by its primary key: the SugarColumn(IsPrimaryKey) properties, else (SQLite) the table's
        /// own key; on SQLite only the properties that are columns of the table are written. Gives the rows written.
        /// </summary>
        public Task<int> ExecuteCommandAsync() => Task.Run(() => ExecuteCommand());

        private int ExecuteCommand()
        {
            string table = SqlSugarClient.TableName(typeof(T));
            return client.Run(db =>
            {
                var columns = SqlSugarClient.Columns(typeof(T)).ToList();
                var keys = columns.Where(p => p.GetCustomAttribute<SugarColumnAttribute>()?.IsPrimaryKey == true).Select(p => p.Name).ToList();
                if (client.CurrentConnectionConfig.DbType == DbType.Sqlite)
                {
                    var info = db.ExeSqlForDynamic("PRAGMA table_info(" + table + ")").Cast<IDictionary<string, object>>().ToList();
                    columns = columns.Where(p => info.Any(c => string.Equals(c["name"]?.ToString(), p.Name, StringComparison.OrdinalIgnoreCase))).ToList();
                    if (keys.Count == 0)
                    {
                        keys = info.Where(c => Convert.ToInt64(c["pk"]) > 0).Select(c => c["name"].ToString()).ToList();
                    }
                }
                var keyColumns = columns.Where(p => keys.Contains(p.Name, StringComparer.OrdinalIgnoreCase)).ToList();
                if (keyColumns.Count == 0 || keyColumns.Count != keys.Count)
                {
                    throw new NotSupportedException("SqlSugar stand-in: no primary key to update " + table + " by");
                }
                var setColumns = columns.Except(keyColumns).ToList();
                int count = 0;
                foreach (var item in items)
                {
                    var map = new Dictionary<string, object>();
                    string Param(PropertyInfo p)
                    {
                        string name = client.NextParam();
                        map[name] = p.GetValue(item) ?? DBNull.Value;
                        return p.Name + " = " + name;
                    }
                    string set = string.Join(",", setColumns.Select(Param));
                    string where = string.Join(" AND ", keyColumns.Select(Param));
                    count += db.ExeSql("UPDATE " + table + " SET " + set + " WHERE " + where, map);
                }
                return count;
            });
        }
    }
}
