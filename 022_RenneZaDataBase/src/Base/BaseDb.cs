using System.Collections.Generic;
using System.Data;

namespace RenneZa.DataBase.Base{
    /// <summary>
    /// The one operator interface over every database kind: each operator owns its connection and
    /// transaction, callers Open before running commands and Close when done.
    /// </summary>
    public abstract class BaseDb{
        public abstract IDbConnection Connection { get; }
        public abstract void Open();
        public abstract void Close();
        public abstract void BeginTrans();
        public abstract void CommitTrans();
        public abstract void RollbackTrans();
        /// <summary>
        /// Runs a statement; each map entry becomes a parameter. Returns the affected row count.
        /// </summary>
        public abstract int ExeSql(string strSql, Dictionary<string, object> map = null);
        public abstract DataTable ExeSqlForDataSet(string QueryString);

        /// <summary>
        /// Runs a query with the map's entries as parameters and returns one dynamic object per
        /// row. This form runs on Connection outside any pending transaction; operators that keep
        /// a transaction for their queries override it.
        /// </summary>
        public virtual List<dynamic> ExeSqlForDynamic(string queryString, Dictionary<string, object> map = null){
            using (IDbCommand cmd = Connection.CreateCommand()){
                cmd.CommandText = queryString;
                foreach (var item in map ?? new Dictionary<string, object>()){
                    IDbDataParameter p = cmd.CreateParameter();
                    p.ParameterName = item.Key;
                    p.Value = item.Value;
                    cmd.Parameters.Add(p);
                }
                DataTable table = new DataTable();
                using (IDataReader reader = cmd.ExecuteReader()){
                    table.Load(reader);
                }
                return table.ToDynamicList();
            }
        }

        /// <summary>
        /// Runs the CREATE statement of a table definition, such as a cached table's Type text.
        /// </summary>
        public virtual int ExecuteCreateSql(string createSql){
            return ExeSql(createSql);
        }
    }
}
