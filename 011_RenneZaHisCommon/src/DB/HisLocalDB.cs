/*
 * Provides one process-wide SQLite connection, plus a helper that wraps a single command on it.
 * The connection is opened lazily on the first GetHelper call, against a .db file in the
 * application's base directory, and the file is created there if it does not exist yet. Close
 * shuts that connection, and it is meant to run before the program exits.
 */
using System;
using System.Data.SQLite;
using System.IO;
using RenneZa.DB.SQLite;

namespace RenneZa.His.Common.DB
{
   

    /// <summary>
    /// 医生站客户端本地数据库链接
    /// </summary>
    public class HisLocalDB
    {
        private static readonly string db;
        private static SQLiteHelper _helper;
        private static SQLiteConnection _conn;

        static HisLocalDB()
        {
            db = "RENNEZA.HIS.CLIENT.DB";
        }

        /// <summary>
        /// 获取语句执行助手，如果数据库文件不存在，将自动创建
        /// </summary>
        /// <param name="dbName"></param>
        /// <returns></returns>
        public static SQLiteHelper GetHelper(string dbName)
        {
            // Double-checked locking on the static name string opens the connection only once.
            // Only the first caller's dbName is used, and any later dbName is ignored.
            if (_helper == null)
            {
                lock (db)
                {
                    if (_helper == null)
                    {

                        string appPath = System.AppDomain.CurrentDomain.BaseDirectory;
                        // "*" selects the default name, and ".db" is always appended to form the
                        // file name.
                        if ("*".Equals(dbName)) dbName = "RENNEZA.HIS.CLIENT.DB";
                        string dbFile = System.IO.Path.Combine(appPath, dbName + ".db");
                        if (!File.Exists(dbFile))
                            SQLiteConnection.CreateFile(dbFile);

                        _conn = new SQLiteConnection(@"Data Source=" + dbFile);
                        _conn.Open();
                        _helper = new SQLiteHelper(new SQLiteCommand() { Connection = _conn });
                    }
                }
            }

            return _helper;
        }

        /// <summary>
        /// 关闭数据库连接
        /// 保证程序退出前执行此方法，以保存数据到数据库文件
        /// </summary>
        public static void Close()
        {
            // Close swallows any exception, and it leaves _helper set, so a later GetHelper
            // returns the same helper bound to this connection.
            try
            {
                if(_conn!=null)
                    _conn.Close();
            }
            catch{}
        }
    }
}
