/*
 * Wraps one OleDbConnection behind BaseDb. It runs non-queries, fills DataTables, and returns rows
 * as dynamic objects through ToDynamicList. BeginTrans stores the transaction and sets
 * inTransaction. Each command built before CommitTrans or RollbackTrans clears the flag is given
 * that transaction. The connection must be opened before BeginTrans or ExeSql.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Runtime.CompilerServices;
using RenneZa.DataBase.Base;


namespace RenneZa.DataBase.OleDb {
    public class OleDbOperator : BaseDb{
        private OleDbConnection conn;
        private OleDbTransaction trans;
        private bool inTransaction;
        public override IDbConnection Connection => conn;
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        public OleDbOperator(string strConnection){
            conn = new OleDbConnection(strConnection);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void Open(){
            // The state is compared by name, so Closed, Broken or any state not named Open
            // triggers conn.Open().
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
        public override void CommitTrans()
        {
            trans.Commit();
            inTransaction = false;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void RollbackTrans()
        {
            trans.Rollback();
            inTransaction = false;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override int ExeSql(string strOle, Dictionary<string, object> map = null)
        {
            OleDbCommand cmd = new OleDbCommand();
            cmd.Connection = conn;
            if (inTransaction)
            {
                cmd.Transaction = trans;
            }
            cmd.CommandText = strOle;
            // A null map means no parameters. OLE DB binds parameters by position, so the
            // dictionary's enumeration order must match the order of the ? markers in the text.
            foreach (var item in map?? new Dictionary<string, object>())
            {
                cmd.Parameters.AddWithValue(item.Key, item.Value);
            }
            return cmd.ExecuteNonQuery();
        }
        //DataSet
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override DataTable ExeSqlForDataSet(string QueryString)
        {
            OleDbCommand cmd = new OleDbCommand();
            cmd.Connection = conn;
            cmd.CommandText = QueryString;
            cmd.CommandType = CommandType.Text;
            if (inTransaction)
            {
                cmd.Transaction = trans;
            }
            DataTable table = new DataTable();
            OleDbDataAdapter adapter = new OleDbDataAdapter { SelectCommand = cmd };
            // Fill opens the connection itself when it is closed and restores the closed state
            // afterwards.
            adapter.Fill(table);
            return table;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override List<dynamic> ExeSqlForDynamic(string queryString, Dictionary<string, object> map = null){
            OleDbCommand cmd = new OleDbCommand();
            cmd.Connection = conn;
            cmd.CommandText = queryString;
            cmd.CommandType = CommandType.Text;

            foreach (var item in map ?? new Dictionary<string, object>())
            {
                cmd.Parameters.AddWithValue(item.Key, item.Value);
            }

            // Here the transaction is attached after the parameters. The order does not matter as
            // long as both are set before Fill runs.
            if (inTransaction)
            {
                cmd.Transaction = trans;
            }
            DataTable table = new DataTable();
            OleDbDataAdapter adapter = new OleDbDataAdapter { SelectCommand = cmd };
            adapter.Fill(table);
            return table.ToDynamicList();
        }
    }
}
