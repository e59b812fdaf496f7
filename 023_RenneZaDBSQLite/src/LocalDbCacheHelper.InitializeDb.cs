/*
 * Prepares the local SQLite database from a list of dynamic table descriptors. Each descriptor
 * whose AllowLocal matches a string-table entry goes to schema setup: it is either registered in
 * cacheMap, or has its table created, dropped and recreated, or checked, or is set up and
 * registered in emptyDataLoadMap. Every other descriptor becomes a row that InsertDatas writes
 * under "LocalDB" after the loop. Errors are rolled back and logged, and the finally block closes
 * the connection.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using log4net;
using RenneZa.DataBase.Base;
using RenneZa.DataBase.SqlDb;
using Renneza.Service.Client.Data;
using System.Runtime.CompilerServices;

namespace RenneZa.DB.SQLite
{
    public partial class LocalDbCacheHelper
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void InitializeDb(List<object> initDatas ,bool isOutLine = false)
        {
            // The static state is set before the database opens, so it is updated even when
            // opening fails.
            DBInitDatas = initDatas;
            IsAllowLocalOutLine = isOutLine;
            BaseDb db = new SqlLiteOperator(DbName(), false);
            try
            {
                db.Open();
                // The flag makes the two maps clear at most once per call, and only when some
                // descriptor matches. If none match, earlier entries stay.
                bool IsClear = false;
                List<object> localDbDatas = new List<object>();
                foreach (dynamic otemp in initDatas)
                {
                    if (StringTable.StringTable.ol99ukmDA(2378).Equals(otemp.AllowLocal.ToString()))
                    {
                        if (!IsClear)
                        {
                            IsClear = true;
                            cacheMap.Clear();
                            emptyDataLoadMap.Clear();
                        }

                        if (StringTable.StringTable.ol99ukmDA(2422).Equals(otemp.DbTableType.ToString())
                            || StringTable.StringTable.ol99ukmDA(2378).Equals(otemp.DbTableType.ToString()))
                        {
                            // A descriptor with a non-empty value under this key is only
                            // registered in cacheMap, and its schema is left untouched.
                            if (!string.IsNullOrEmpty(DataUtil.DynamicValueByKey(otemp, StringTable.StringTable.ol99ukmDA(2518))))
                            {
                                cacheMap.Add(otemp.TableName, otemp.DtoType);
                                continue;
                            }

                            // Every table except one name from the string table goes through the
                            // sqlite_master existence check or a drop and recreate.
                            if (!StringTable.StringTable.ol99ukmDA(2562).Equals(otemp.TableName))
                            {
                                string ptTempSql = "select count(1) from sqlite_master where type='table' and name='{0}'";
                                // Tables in NotDropTables keep their rows and are created only
                                // when the count is 0. All others are dropped and recreated on
                                // every call, which loses their data.
                                if (NotDropTables.Contains(otemp.TableName))
                                {
                                    var sql = string.Format(ptTempSql, otemp.TableName);
                                    if (Convert.ToInt64(db.ExeSqlForDataSet(sql).Rows[0][0]) == 0)
                                    {
                                        db.ExecuteCreateSql(otemp.Type);
                                    }
                                }
                                else
                                {
                                    var sql = string.Format(@"DROP TABLE IF EXISTS {0};", otemp.TableName);
                                    db.ExeSql(sql, null);
                                    db.ExecuteCreateSql(otemp.Type);
                                }
                            }
                            else
                            {
                                // This special table is created only when the query from the
                                // string table returns no rows.
                                var sql = StringTable.StringTable.ol99ukmDA(2844);
                                if (db.ExeSqlForDataSet(sql).Rows.Count == 0)
                                {
                                    db.ExecuteCreateSql(otemp.Type);
                                }
                            }
                        }
                        else if (StringTable.StringTable.ol99ukmDA(3002).Equals(otemp.DbTableType.ToString()))
                        {
                            int count = 0;
                            // If the query or int.Parse throws, count stays 0, so the table is
                            // created and the follow-up statement runs. A null result falls back
                            // to parsing a string-table value.
                            try
                            {
                                count = int.Parse(db.ExeSqlForDataSet(string.Format(StringTable.StringTable.ol99ukmDA(3008), otemp.TableName))?.Rows?[0][0].ToString() ?? StringTable.StringTable.ol99ukmDA(2422));
                            }
                            catch (Exception)
                            {
                            }

                            if (count == 0)
                            {
                                db.ExecuteCreateSql(otemp.Type);
                                db.ExeSql(string.Format(StringTable.StringTable.ol99ukmDA(3086), otemp.TableName), null);
                            }

                            // The table is registered whether or not it was just created.
                            emptyDataLoadMap.Add(otemp.TableName, otemp.DtoType);
                        }
                    }
                    else
                    {
                        // ExpandoObject lets InsertDatas read these fields by name. Type is stored
                        // as a string, and Attr1 to Attr5 are read through DynamicValueByKey.
                        dynamic localData = new ExpandoObject();
                        localData.TableName = otemp.TableName;
                        localData.Type = otemp.Type.ToString();
                        localData.Attr1 = DataUtil.DynamicValueByKey(otemp, StringTable.StringTable.ol99ukmDA(3204));
                        localData.Attr2 = DataUtil.DynamicValueByKey(otemp, StringTable.StringTable.ol99ukmDA(3228));
                        localData.Attr3 = DataUtil.DynamicValueByKey(otemp, StringTable.StringTable.ol99ukmDA(3252));
                        localData.Attr4 = DataUtil.DynamicValueByKey(otemp, StringTable.StringTable.ol99ukmDA(3276));
                        localData.Attr5 = DataUtil.DynamicValueByKey(otemp, StringTable.StringTable.ol99ukmDA(3300));
                        localDbDatas.Add(localData);
                    }
                }

                InsertDatas("LocalDB", localDbDatas, true);
            }
            catch (Exception e)
            {
                // The exception is swallowed, and only the stack trace is logged, so callers get
                // no sign of failure.
                db.RollbackTrans();
                log.Error($"LoadDBInitData:" + e.StackTrace);
            }
            finally
            {
                db.Close();
            }
        }
    }
}
