/*
 * Provides a database-backed AgreementCommon. The constructor picks a BaseDb operator from the
 * connection string and tests the connection with one open and close, so construction fails on a
 * bad connection. Start then runs a background thread that, once a minute until Stop, opens the
 * connection, calls ReadReceived with null arguments, reports any error through OnReceiveDatas and
 * closes again.
 */
using System;
using RenneZa.DataBase;
using RenneZa.DataBase.Base;
using RenneZa.DataBase.FireBirdDb;
using RenneZa.DataBase.OleDb;
using RenneZa.DataBase.OrclDb;
using RenneZa.DataBase.SqlDb;

namespace RenneZa.Lis.Agreement.Db
{
    /// <summary>
    /// 数据库方式实现AgreementCommon类。
    /// 继承 AgreementCommon基类，并同时开启了本地数据库访问服务。
    /// </summary>
    public abstract class DbServiceBase : AgreementCommon
    {

        /// <summary>
        /// 数据库连接字符串,用来初始化数据库
        /// </summary>
        public string DB_Connect_String { get;private set; }

        /// <summary>
        /// 是否停止标志
        /// </summary>
        private bool blnStopFlag = false;

        public DbServiceBase(string connectStr)
        {
            this.DB_Connect_String = connectStr;

            // Provider detection is a case-sensitive substring test with SQL Server as the
            // default. For example, a string containing Microsoft.ACE.OLEDB.12.0 selects Access,
            // and one with neither marker uses SqlDbOperator.
            DbType dbType = DbType.SqlServer;

            if (connectStr.Contains("Microsoft.ACE.OLEDB"))
            {
                dbType = DbType.Access;
            }
            else if (connectStr.Contains("firebi"))
            {
                dbType = DbType.FireBird;
            }

            switch (dbType)
            {
                case DbType.Oracle:
                    this.BaseDbOpt = new OrclDbOperator(this.DB_Connect_String);
                    break;
                case DbType.FireBird:
                    this.BaseDbOpt = new FireBirdDbOperator(this.DB_Connect_String);
                    break;
                case DbType.Access:
                    this.BaseDbOpt = new OleDbOperator(this.DB_Connect_String);
                    break;
                case DbType.SqlServer:
                    this.BaseDbOpt = new SqlDbOperator(this.DB_Connect_String);
                    break;
            }

            // Opening and closing once here surfaces a bad connection string at construction; the
            // error is reported and rethrown, so no object is produced.
            try
            {
                this.BaseDbOpt.Open();
                this.BaseDbOpt.Close();
            }
            catch (Exception ex)
            {
                OnReceiveDatas(@"数据库访问失败,请检查数据库连接字符串。" + this.DB_Connect_String, "数据库连接失败检查");
                Console.WriteLine(ex.Message);
                throw;
            }
        }

        /// <summary>
        /// 获取或设置 数据库基本操作类
        /// </summary>
        public BaseDb BaseDbOpt { get; set; }

        #region 重写AgreementCommon基类开启数据库服务方法
        /// <summary>
        /// 开启数据库数据服务
        /// </summary>
        public override void Start()
        {
            blnStopFlag = false;
            // The flag is reset first so that a service stopped earlier runs again; each call
            // starts a new thread.
            System.Threading.Thread thr = new System.Threading.Thread(ReadProcess);
            thr.Start();
        }

        /// <summary>
        /// 开启数据数据服务子线程
        /// </summary>
        private void ReadProcess()
        {
            while (!blnStopFlag)
            {
                try
                {
                    this.BaseDbOpt.Open();
                    ReadReceived(null, null);
                }
                catch (Exception e)
                {
                    Console.WriteLine(e.StackTrace);
                    OnReceiveDatas(@"数据库访问失败" + e.Message, @"DB_SERVICE");
                }
                finally
                {
                    // The close runs whether ReadReceived succeeded or threw, so each pass ends
                    // with the connection closed.
                    this.BaseDbOpt.Close();
                }
                System.Threading.Thread.Sleep(60000);
            }
        }
        #endregion

        #region 关闭数据服务方法
        public override void Stop()
        {
            // A pass already in progress finishes, and the thread ends once the 60-second sleep
            // that follows it is over.
            blnStopFlag = true;
        }
        #endregion
    }


}
