/*
 * Wraps one SqlConnection behind BaseDb. BeginTrans keeps the transaction in trans and sets
 * inTransaction. Until CommitTrans or RollbackTrans clears the flag, ExeSql and ExeSqlForDataSet
 * attach trans to the commands they build. Open must precede BeginTrans and ExeSql.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Runtime.CompilerServices;
using RenneZa.DataBase.Base;

namespace RenneZa.DataBase.SqlDb{
    public class SqlDbOperator : BaseDb{
        private SqlConnection conn;
        private SqlTransaction trans;
        private bool inTransaction;
        public override IDbConnection Connection => conn;
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        public SqlDbOperator(string strConnection){
            conn = new SqlConnection(strConnection);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void Open(){
            // The state is compared by name, so any state not named Open triggers conn.Open().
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
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = conn;
            // SqlClient rejects a command on a connection with a pending local transaction unless
            // its Transaction is set. The flag therefore makes every statement join the open
            // transaction.
            if (inTransaction)
            {
                cmd.Transaction = trans;
            }
            cmd.CommandText = strSql;
            // A null map yields no parameters. Keys are bound by name to the markers in strSql, so
            // each key must match the name used there.
            foreach (var item in map?? new Dictionary<string,object>())
            {
                cmd.Parameters.AddWithValue(item.Key, item.Value);
            }
            return cmd.ExecuteNonQuery();
        }
        //DataTable
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override DataTable ExeSqlForDataSet(string QueryString)
        {
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = conn;
            if (inTransaction)
            {
                cmd.Transaction = trans;
            }
            DataTable table = new DataTable();
            SqlDataAdapter adapter = new SqlDataAdapter();
            cmd.CommandText = QueryString;
            adapter.SelectCommand = cmd;
            // Fill opens a closed connection itself and closes it again, so queries also work
            // without Open.
            adapter.Fill(table);
            return table;
        }
    }
}
