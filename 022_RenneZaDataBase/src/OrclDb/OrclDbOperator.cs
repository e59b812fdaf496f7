/*
 * Wraps one OracleConnection from the managed Oracle client behind BaseDb. While inTransaction is
 * set after BeginTrans, each command created by ExeSql or ExeSqlForDataSet is attached to trans.
 * CommitTrans and RollbackTrans end the transaction and clear the flag. Open must come before
 * BeginTrans and ExeSql.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Oracle.ManagedDataAccess.Client;
using System.Runtime.CompilerServices;
using RenneZa.DataBase.Base;

namespace  RenneZa.DataBase.OrclDb {
    public class OrclDbOperator : BaseDb{
        private OracleConnection conn;
        private OracleTransaction trans;
        private bool inTransaction;
        public override IDbConnection Connection => conn;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public OrclDbOperator(string strConnection){
            conn = new OracleConnection(strConnection);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void Open(){
            // The state is compared by name, so any state other than Open leads to conn.Open().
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
        public override int ExeSql(string strOle, Dictionary<string, object> map = null)
        {
            OracleCommand cmd = new OracleCommand();
            cmd.Connection = conn;
            // Attaching trans only while the flag is set puts this statement in the open
            // transaction. Once a commit or rollback clears the flag, commands run outside any
            // transaction.
            if (inTransaction)
            {
                cmd.Transaction = trans;
            }
            cmd.CommandText = strOle;
            // BindByName makes the client match parameters to :name markers by name. Without it
            // they bind by position, and the map's order would have to follow the SQL text.
            cmd.BindByName = true;
            foreach (var item in map?? new Dictionary<string, object>())
            {
                // A null map is replaced by an empty one, so the command runs without parameters.
                cmd.Parameters.Add(item.Key,item.Value);
            }
            return cmd.ExecuteNonQuery();
        }
        //DataSet
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override DataTable ExeSqlForDataSet(string QueryString)
        {
            OracleCommand cmd = new OracleCommand();
            cmd.Connection = conn;
            if (inTransaction)
            {
                cmd.Transaction = trans;
            }
            DataTable table = new DataTable();
            OracleDataAdapter adapter = new OracleDataAdapter();
            cmd.CommandText = QueryString;
            adapter.SelectCommand = cmd;
            // Fill opens a closed connection for the call and closes it afterwards.
            adapter.Fill(table);
            return table;
        }
    }
}
