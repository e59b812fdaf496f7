using System.Collections.Generic;
using System.Linq;
using RenneZa.DataBase.OdbcDb;

namespace RenneZa.His.YaoKu.Fragments
{
    public partial class YaoPinRuKuFragment
    {
        /// <summary>The drug store's own database (ODBC data source "hiskj"), read and written with the page's given SQL.</summary>
        private readonly HiskjDb hiskjDb = new HiskjDb("DSN=hiskj");
        /// <summary>The stock-in type a new line was added under (global parameter DrugAdditionStockType).</summary>
        private string stockType;
    }

    /// <summary>
    /// Raw SQL on the program's ODBC operator: each "?" takes the next value, in order. The connection is
    /// opened for each statement and closed after it.
    /// </summary>
    internal class HiskjDb
    {
        private readonly OdbcDbOperator db;

        internal HiskjDb(string connection)
        {
            db = new OdbcDbOperator(connection);
        }

        internal int Execute(string sql, params object[] values)
        {
            db.Open();
            try
            {
                return db.ExeSql(sql, values.Select((v, i) => new KeyValuePair<string, object>("p" + i, v)).ToDictionary(p => p.Key, p => p.Value));
            }
            finally
            {
                db.Close();
            }
        }

        internal object ExecuteScalar(string sql)
        {
            db.Open();
            try
            {
                var table = db.ExeSqlForDataSet(sql);
                return table.Rows.Count > 0 ? table.Rows[0][0] : null;
            }
            finally
            {
                db.Close();
            }
        }
    }
}
