/*
 * Wraps one OdbcConnection behind the BaseDb interface. BeginTrans stores the transaction in trans
 * and sets inTransaction. Until CommitTrans or RollbackTrans clears the flag, every command built
 * by ExeSql or ExeSqlForDataSet is attached to that transaction. Open must be called before
 * BeginTrans and ExeSql, since both need an open connection.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Odbc;
using System.Runtime.CompilerServices;
using RenneZa.DataBase.Base;

namespace RenneZa.DataBase.OdbcDb {
    public class OdbcDbOperator : BaseDb{
        private OdbcConnection conn;
        private OdbcTransaction trans;
        private bool inTransaction;
        public override IDbConnection Connection => conn;
        [MethodImpl(MethodImplOptions.NoInlining)]
        public OdbcDbOperator(string strConnection){
            conn = new OdbcConnection(strConnection);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void Open(){
            // The state is compared by its name, so any state other than Open, including Broken,
            // leads to a new Open call.
            if (conn.State.ToString().ToUpper() != "OPEN"){
                conn.Open();
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void Close(){
            if (conn.State.ToString().ToUpper() == "OPEN"){
                conn.Close();
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void BeginTrans(){
            trans = conn.BeginTransaction();
            inTransaction = true;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void CommitTrans(){
            trans.Commit();
            inTransaction = false;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void RollbackTrans(){
            trans.Rollback();
            inTransaction = false;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override int ExeSql(string strSql, Dictionary<string, object> map = null)
        {
            OdbcCommand cmd = new OdbcCommand();
            cmd.Connection = conn;
            // Attaching trans only while the flag is set puts the statement inside the running
            // transaction. After a commit or rollback, commands run outside one.
            if (inTransaction)
            {
                cmd.Transaction = trans;
            }
            cmd.CommandText = strSql;
            // A null map becomes an empty one, so the loop adds nothing. ODBC binds parameters by
            // position to ? markers, so entries bind in the dictionary's enumeration order.
            foreach (var item in map?? new Dictionary<string, object>())
            {
                cmd.Parameters.AddWithValue(item.Key, item.Value);
            }
            return cmd.ExecuteNonQuery();
        }
        //DataTable
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override DataTable ExeSqlForDataSet(string QueryString)
        {
            OdbcCommand cmd = new OdbcCommand();
            cmd.Connection = conn;
            if (inTransaction)
            {
                cmd.Transaction = trans;
            }
            DataTable table = new DataTable();
            OdbcDataAdapter adapter = new OdbcDataAdapter();
            cmd.CommandText = QueryString;
            adapter.SelectCommand = cmd;
            // Fill opens a closed connection itself and closes it again afterwards, so this works
            // whether or not Open was called.
            adapter.Fill(table);
            return table;
        }
    }
}
