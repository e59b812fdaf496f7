using System.Collections.Generic;
using System.Data;
using System.Runtime.CompilerServices;
using FirebirdSql.Data.FirebirdClient;
using RenneZa.DataBase.Base;

namespace RenneZa.DataBase.FireBirdDb{
    /// <summary>
    /// Each instance owns one FbConnection. Open and Close only act when the state calls for it.
    /// </summary>
    public class FireBirdDbOperator : BaseDb{
        private FbConnection conn;
        private FbTransaction trans;
        private bool inTransaction;
        public override IDbConnection Connection => conn;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public FireBirdDbOperator(string strConnection){
            conn = new FbConnection(strConnection);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void Open(){
            if (conn.State != ConnectionState.Open){
                conn.Open();
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void Close(){
            if (conn.State == ConnectionState.Open){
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
        public override int ExeSql(string strSql, Dictionary<string, object> map = null){
            // Firebird needs every command on a connection with a pending transaction to carry it.
            FbCommand cmd = new FbCommand(strSql, conn, inTransaction ? trans : null);
            foreach (var item in map ?? new Dictionary<string, object>()){
                cmd.Parameters.AddWithValue(item.Key, item.Value);
            }
            return cmd.ExecuteNonQuery();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override DataTable ExeSqlForDataSet(string QueryString){
            FbCommand cmd = new FbCommand(QueryString, conn, inTransaction ? trans : null);
            DataTable table = new DataTable();
            new FbDataAdapter(cmd).Fill(table);
            return table;
        }
    }
}
