/*
 * Static helpers for a local SQLite cache. Each method opens its own SqlLiteOperator on DbName(),
 * or on a given file, runs its statements and closes the connection in a finally block, so no
 * connection outlives a call. Rows are written by InsertDatas, which calls InsertCacheDatas up to
 * three times; each attempt builds one parameterized insert per row and wraps the whole batch in a
 * single transaction. Queries return rows as a List<object> from ExeSqlForDynamic and log failures
 * instead of throwing. A table named by rowName holds a URL record that is replaced in a
 * transaction or cleared.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Text;
using RenneZa.DataBase.Base;
using RenneZa.DataBase.SqlDb;


namespace RenneZa.DB.SQLite
{
    public partial class LocalDbCacheHelper
    {
        //删除缓存表并重新建表
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void DropCacheToNew(object item)
        {
            BaseDb db = new SqlLiteOperator(DbName());
            // item is bound dynamically, so TableName and CreateSql are only resolved when they
            // are read inside the try block.
            dynamic table = item;
            try
            {
                db.Open();
                // The DROP runs first; if it throws, for example because the table does not exist,
                // control jumps to catch and CreateSql is never executed.
                db.ExeSql(string.Format("DROP TABLE {0}", (object)table.TableName), null);
                db.ExeSql(table.CreateSql);

            }
            catch (Exception e)
            {

            }
            finally
            {
                db.Close();
            }
        }



        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Clean(string cleanKey = "", bool cleanLazy = false)
        {
            BaseDb db = new SqlLiteOperator(DbName());
            try
            {
                db.Open();
                // Rows are deleted only when cleanKey is a key of cacheMap, or, with cleanLazy
                // set, of emptyDataLoadMap; a key in both runs the delete twice, and the second
                // delete finds the table already empty.
                if (cacheMap.ContainsKey(cleanKey))
                {
                    db.ExeSql("delete from [" + cleanKey + "]", null);
                }
                if (cleanLazy && emptyDataLoadMap.ContainsKey(cleanKey))
                {
                    db.ExeSql("delete from [" + cleanKey + "]", null);
                }

            }
            catch (Exception e)
            {
                log.Error("delete from [" + cleanKey + "]" + e.Message);

            }
            finally
            {
                db.Close();
            }

        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void InsertDatas(String tableName, List<object> datas, bool isNewTask = false)
        {
            // Returns before any connection is opened, so an empty batch never reaches the
            // database.
            if (datas == null || datas.Count == 0)
            {
                log.Error("[" + tableName + "] no new data added into local cache ");
                return;
            }

            // Up to three attempts. A failed attempt has already been rolled back, so each retry
            // starts from a table without that batch's rows.
            bool success = InsertCacheDatas(tableName, datas);
            if (!success)
            {
                success = InsertCacheDatas(tableName, datas);
            }
            if (!success)
            {
                success = InsertCacheDatas(tableName, datas);
            }
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool InsertCacheDatas(String tableName, List<object> datas)
        {
            
            // If opening fails, false is returned before any transaction exists, which lets
            // InsertDatas retry.
            BaseDb db = null;
            try
            {
                db = new SqlLiteOperator(DbName());
                db.Open();
            }
            catch(Exception e)
            {
                log.Error(e.Message);
                return false;
            }
         
            try
            {
                // Every row of the batch shares this transaction, so rows are committed together
                // or rolled back together.
                db.BeginTrans();
                int successCount = 0;
                DateTime begin = DateTime.Now;
                foreach (var item in datas)
                {
                    try
                    {
                        StringBuilder header = new StringBuilder();
                        StringBuilder tail = new StringBuilder();

                        Dictionary<string, object> param = new Dictionary<string, object>();

                        // Each item must be an IDictionary<string, object>; keys become column
                        // names and parameter names. For example, {Id:5, Name:"a", Age:3} into
                        // table T yields "insert into T(Name) values (@Name)" extended to "insert
                        // into T(Name,Age) values (@Name,@Age)" with param {Name:"a", Age:3}.
                        foreach (var pair in (IDictionary<string, object>)item)
                        {
                            //过滤Id，数据库中的Id应为自增
                            if ("Id".Equals(pair.Key))
                            {
                                continue;
                            }
                            // An empty builder marks the first kept column: it gets the statement
                            // prefix, and every later column gets a leading comma. tail follows
                            // the same rule.
                            if (header.Length == 0)
                            {
                                header.Append("insert into ");
                                header.Append(tableName);
                                header.Append("(");
                            }
                            else
                            {
                                header.Append(",");
                            }
                            header.Append(pair.Key);
                            if (tail.Length == 0)
                            {
                                tail.Append(" values (");
                            }
                            else
                            {
                                tail.Append(",");
                            }
                            tail.Append("@");
                            tail.Append(pair.Key);
                            param.Add(pair.Key, pair.Value);
                        }
                        header.Append(") ");
                        tail.Append(")");
                        db.ExeSql(header.ToString() + tail.ToString(), param);

                       
                        successCount++;

                    }
                    catch (Exception e)
                    {
                        log.Error("[" + tableName + "]插入数据失败,ExceptionInfo :" + e.Message);
                        log.Error("[" + tableName + "]插入数据失败,ExceptionInfo :" + e.StackTrace);
                    }

                }
                // The batch is committed if at least one row succeeded. Otherwise the throw
                // reaches the outer catch, which rolls back and returns false, so InsertDatas
                // tries again.
                if (successCount > 0)
                {
                    db.CommitTrans();
                }
                else
                {
                    throw new Exception("rolling back trans");
                }
                DateTime end = DateTime.Now;
                // begin was taken after BeginTrans, so the logged cost covers the row loop and the
                // commit.
                log.Info(string.Format("[{0}] insert rows count: [{1}],totalCount :[{2}] , totalCost:{3}ms", tableName, successCount, datas.Count,(end-begin).TotalMilliseconds));
            }
            catch (Exception e)
            {
                // Also reached when CommitTrans itself throws, so a failed commit is rolled back
                // and reported as false.
                db.RollbackTrans();
                log.Error("[" + tableName + "]插入数据失败,ExceptionInfo :" + e.Message);
                log.Error("[" + tableName + "]插入数据失败,ExceptionInfo :" + e.StackTrace);
                return false;
            }
            finally
            {
                try
                {
                    // Errors from Close are swallowed, so they cannot replace the true or false
                    // result decided above.
                    db.Close();
                }
                catch(Exception e)
                {
                }
                
            }
            return true;
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int ExecutSql(string sql, Dictionary<string, object> map = null)
        {
            // Stays 0 when opening or executing throws; otherwise it is the value returned by
            // ExeSql.
            int res = 0;
            BaseDb db = new SqlLiteOperator(DbName());
            try
            {
                db.Open();

                res = db.ExeSql(sql, map);
            }
            catch (Exception e)
            {
                log.Info(e.Message + e.InnerException?.ToString());
            }
            finally
            {

                db.Close();

            }

            return res;
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<object> QueryTableDatas(string tableName, Dictionary<string, object> whereMap = null, string order = "",string dbFileName="")
        {
            // A non-blank dbFileName selects that file and passes true as the second constructor
            // argument; otherwise the default DbName() file is used.
            bool isAssignDB = !string.IsNullOrWhiteSpace(dbFileName);
            BaseDb db = new SqlLiteOperator(isAssignDB? dbFileName:DbName(),isAssignDB);
            List<object> res = null;
            try
            {
                db.Open();

                string sql = "select * from " + tableName;


                StringBuilder sb = new StringBuilder();
                // Each condition becomes " Key =@Key and". Trimming three characters drops the
                // final "and". With {A:1, B:2} and order "X", the query becomes "select * from T
                // where  A =@A and B =@B   order by  X ".
                foreach (var item in whereMap == null ? new Dictionary<string, object>() : whereMap)
                {
                    sb.Append(" " + item.Key + " =@" + item.Key + " and");
                }
                if (sb.Length > 0)
                {
                    sb.Length -= 3;
                    // order is added only inside this branch, so with no conditions the query is
                    // the bare "select * from" the table.
                    sql = string.Format("{0} where {1} {2} {3} ", sql, sb, string.IsNullOrEmpty(order) ? "" : " order by ", order);

                }

                res = db.ExeSqlForDynamic(sql, whereMap);
             
            }
            catch (Exception e)
            {
                log.Info($"{tableName}:{e.Message + e.InnerException?.ToString()}");
            }
            finally
            {
                db.Close();
            }
            // Null when the query fails, because res is only assigned after a successful
            // ExeSqlForDynamic.
            return res;

        }



        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<object> QueryDatas(string sql, Dictionary<string, object> map,string dbFileName="")
        {
            bool isAssignDB = !string.IsNullOrWhiteSpace(dbFileName);
            BaseDb db = new SqlLiteOperator(isAssignDB ? dbFileName : DbName(), isAssignDB);
            // Starts as an empty list, so a failed open or query returns an empty list rather than
            // null.
            List<object> res = new List<object>();
            try
            {
                db.Open();
                res = db.ExeSqlForDynamic(sql, map);

            }
            catch (Exception e)
            {
                log.Info(e.Message + e.InnerException?.ToString());
            }
            finally
            {
                db.Close();
            }
            return res;
        }



        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<object> QueryDataByParams(string sqlId,params object[] param)
        {
            // Passes "" as dbFileName, so the default database is used; param is forwarded as the
            // positional parameter array.
            return QueryDatas(sqlId, "",  param);

        }




        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<object> QueryDatas(string sqlId,string dbFileName="", params object[] param)
        {
            bool isAssignDB = !string.IsNullOrWhiteSpace(dbFileName);
            var db = new SqlLiteOperator(isAssignDB ? dbFileName : DbName(), isAssignDB);
            List<object> res = new List<object>();
            try
            {
                db.Open();
                // The SQL text comes from FindExecuteSqlById(sqlId), and param supplies its values
                // positionally through ExeSqlForDynamicByParams.
                res = db.ExeSqlForDynamicByParams(FindExecuteSqlById(sqlId), param);

            }
            catch (Exception e)
            {
                log.Info(e.Message + e.InnerException?.ToString());
            }
            finally
            {
                db.Close();
            }
            return res;
        }


       


        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool RecordLoadErrorData(string rowName,string url,bool nextDate)
        {
           
            BaseDb db = new SqlLiteOperator(DbName());

            var res = false;
            try
            {
                db.Open();
                // The delete and the insert share one transaction, so the table ends holding
                // exactly one row with this url, or is left as it was when either step fails.
                db.BeginTrans();
                db.ExeSql("delete from  '" + rowName + "'", null);
                db.ExeSql("insert into  '" + rowName + "' (url) values(@url) ", new Dictionary<string, object> { { "url", url } });
                db.CommitTrans();
                res = true;
             
            }
            catch (Exception e)
            {
                db.RollbackTrans();
                log.Error(e.StackTrace);
            }
            finally
            {
                db.Close();
            }
            return res;
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool DeleteLoadErrorRecord(String rowName,bool nextDate = false)
        {
           
            BaseDb db = new SqlLiteOperator(DbName());

            bool res = false;
            try
            {
                db.Open();
                // Clears every row of the rowName table without a transaction; res becomes true
                // only if the delete did not throw.
                db.ExeSql("delete from  '" + rowName + "'" , null);

                res = true;
            }
            catch (Exception e)
            {
                log.Error(e.StackTrace);
            }
            finally
            {
                db.Close();
            }
            return res;
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<object> LoadErrorDatas(bool nextDate = false)
        {
           
            BaseDb db = new SqlLiteOperator(DbName());
            List < object > res = new List<object>();
            try
            {
                db.Open();
                // Reads the fixed table LowName. Any failure leaves res as the empty list and is
                // not logged.
                res =  db.ExeSqlForDynamic("SELECT * FROM LowName", null);

            
            }
            catch (Exception e)
            {
            }
            finally
            {
                db.Close();
            }
            return res;
        }


    }
}
