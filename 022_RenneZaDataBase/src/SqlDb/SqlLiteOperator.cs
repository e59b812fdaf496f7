/*
 * Runs SQL against a SQLite database file, creating its folder and file on construction when they
 * do not exist. One SQLiteCommand is created with the connection and reused by every method.
 * Transactions are therefore plain BEGIN, COMMIT and ROLLBACK statements on that command, and
 * later statements on the same connection fall inside them. Parameters from ExeSql,
 * ExeSqlForDynamic and ExeSqlForDynamicByParams all go into that shared command's collection. Open
 * must be called before BeginTrans and ExeSql.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SQLite;
using System.IO;
using System.Runtime.CompilerServices;
using RenneZa.DataBase.Base;


namespace RenneZa.DataBase.SqlDb{
    public class SqlLiteOperator : ParamsBaseDB{
        private readonly SQLiteConnection conn;
        private readonly SQLiteCommand cmd;
        public override IDbConnection Connection => conn;
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        public SqlLiteOperator(string db, bool staticFile = false){
            string BaseDirectory = AppDomain.CurrentDomain.BaseDirectory;//获取应用程序启动目录
            string TextDirectory = BaseDirectory;//数据库目录
            // When staticFile is false, the file lives in a subfolder. For example, db "a.db"
            // resolves to a.db inside SqLite数据库 under the application base directory; when
            // staticFile is true it sits directly in the base directory.
            if (!staticFile)
            {
                TextDirectory = Path.Combine(BaseDirectory, "SqLite数据库");
            }
            if (!Directory.Exists(TextDirectory))
            {
                Directory.CreateDirectory(TextDirectory);
            }
            //创建数据库文件
            TextDirectory = Path.Combine(TextDirectory, db);
            if (!File.Exists(TextDirectory))
            {
                // CreateFile writes an empty database file, so the connection below has an
                // existing file to open.
                SQLiteConnection.CreateFile(TextDirectory);
            }
            conn = new SQLiteConnection($"Data Source={ TextDirectory }");
            cmd = new SQLiteCommand {Connection = conn};
            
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
            // No transaction object exists here, so the transaction is simply the state the
            // connection enters after this statement. ExeSql on the same cmd runs inside it until
            // commit or rollback.
            cmd.CommandText = "BEGIN TRANSACTION";
            cmd.ExecuteNonQuery();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void CommitTrans(){
            cmd.CommandText = "commit";
            cmd.ExecuteNonQuery();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void RollbackTrans(){
            cmd.CommandText = "rollback";
            cmd.ExecuteNonQuery();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override int ExeSql(string strSql, Dictionary<string, object> map = null)
        {
            cmd.CommandText = strSql;
            foreach (var item in map ?? new Dictionary<string, object>())
            {
                cmd.Parameters.AddWithValue(item.Key, item.Value);
            }
            return cmd.ExecuteNonQuery();
        }
        //DataSet
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override DataTable ExeSqlForDataSet(string QueryString)
        {
            cmd.CommandText = QueryString;
            // The adapter opens the connection for Fill if it is closed and closes it afterwards.
            SQLiteDataAdapter da = new SQLiteDataAdapter(cmd);
            DataTable ds = new DataTable();
            da.Fill(ds);
            return ds;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override List<dynamic> ExeSqlForDynamic(string queryString, Dictionary<string, object> map = null){
            cmd.CommandText = queryString;
            foreach (var item in map ?? new Dictionary<string, object>())
            {
                cmd.Parameters.AddWithValue(item.Key, item.Value);
            }
            SQLiteDataAdapter da = new SQLiteDataAdapter(cmd);
            DataTable dt = new DataTable();
            da.Fill(dt);
            return dt.ToDynamicList();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override List<dynamic> ExeSqlForDynamicByParams(string sql,params object[] param){
            sql = sql ?? "";
            string paramName = null;
            object paramVal = null;
            // Each {} placeholder is replaced in turn by @v0, @v1 and so on, and each gets a
            // parameter of that name. For example, "a={} and b={}" with ("x") becomes "a=@v0 and
            // b=@v1", with @v0 and @v1 both "x", because a missing argument keeps the previous
            // value.
            int nextIndex = sql.IndexOf("{}");
            if (nextIndex > -1)
            {
                // When there are placeholders but no arguments, every @v parameter gets an empty
                // string.
                if (param == null || param.Length == 0)
                {
                    paramVal = "";
                }
            }
            for (int i = 0; nextIndex > -1; i++)
            {
                paramName = "@v" + i.ToString();
                paramVal = param != null && param.Length > i ? param[i] : paramVal;
                sql = sql.Remove(nextIndex, 2).Insert(nextIndex, "@v" + i);
                cmd.Parameters.Add(new SQLiteParameter(paramName, paramVal));
                nextIndex = sql.IndexOf("{}");
            }

            // Each argument is also added as @p0, @p1 and so on, so SQL written with @p markers
            // can use the same arguments.
            for (int i = 0; i < param?.Length; i++)
                cmd.Parameters.Add(new SQLiteParameter("@p" + i.ToString(), param[i]));

            cmd.CommandText = sql;
            SQLiteDataAdapter da = new SQLiteDataAdapter(cmd);
            DataTable dt = new DataTable();
            da.Fill(dt);
            return dt.ToDynamicList();
        }
    }
}
