using System;
using System.Collections;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Threading.Tasks;
using RenneZa.DataBase.Base;
using RenneZa.DataBase.SqlDb;
using Renneza.Service.Client;

namespace RenneZa.DB.SQLite
{
    public partial class LocalDbCacheHelper
    {
        private static string outLineLinkCode = "";
        private static string outLineLinkHisCode = "";

        /// <summary>
        /// Code of the link the offline cache was loaded under; empty until set.
        /// </summary>
        public static string OutLineLinkCode
        {
            get { return outLineLinkCode; }
            set { outLineLinkCode = value; }
        }

        /// <summary>
        /// Hospital code of the link the offline cache was loaded under; empty until set.
        /// </summary>
        public static string OutLineLinkHisCode
        {
            get { return outLineLinkHisCode; }
            set { outLineLinkHisCode = value; }
        }

        /// <summary>
        /// True when the default cache database holds a table of this name.
        /// </summary>
        public static bool TableExist(string tableName)
        {
            var list = QueryDatas("select count(1) as num from sqlite_master where type='table' and name=@name", new Dictionary<string, object> { { "name", tableName } }, "");
            return list.Count > 0 && Convert.ToInt64(((IDictionary<string, object>)list[0])["num"]) > 0;
        }

        /// <summary>
        /// Rebuilds one cached table from its definition (TableName and the create text in Type,
        /// as InitializeDb takes them), so a fresh download starts on an empty table. A null
        /// definition does nothing.
        /// </summary>
        public static void InitQuery(object initData)
        {
            if (initData == null)
            {
                return;
            }
            dynamic table = initData;
            BaseDb db = new SqlLiteOperator(DbName());
            try
            {
                db.Open();
                db.ExeSql(string.Format("DROP TABLE IF EXISTS {0};", (object)table.TableName), null);
                db.ExecuteCreateSql(table.Type);
            }
            catch (Exception e)
            {
                log.Error("InitQuery:" + e.Message);
            }
            finally
            {
                db.Close();
            }
        }

        /// <summary>
        /// Downloads every row of a cached table from the server under the key the table was
        /// registered with, replaces the local rows with them and returns them as the server sent
        /// them. Tables of EmptyDataLoadMap are asked for without the hospital code.
        /// </summary>
        public static async Task<List<object>> InitTableFromSqlLiteApi(string tableName)
        {
            bool isPrivatePreKey = !cacheMap.ContainsKey(tableName);
            object preKey = isPrivatePreKey ? (emptyDataLoadMap.ContainsKey(tableName) ? emptyDataLoadMap[tableName] : null) : cacheMap[tableName];
            if (string.IsNullOrEmpty(preKey?.ToString()))
            {
                throw new Exception("请在程序启动时进行缓存控制的初始化");
            }
            ServiceRequestV2 request = ServiceRequestV2.Get("QUERY_DATA_V2_BYENTITY_ASYNC" + preKey);
            if (!isPrivatePreKey)
            {
                request.Arg("hospital_code", ServiceRequestV2.HEADER_HOSPITAL_CODE);
            }
            List<Hashtable> rows = await request.RequestList<Hashtable>("result") ?? new List<Hashtable>();
            List<object> datas = new List<object>();
            foreach (Hashtable row in rows)
            {
                IDictionary<string, object> data = new ExpandoObject();
                foreach (DictionaryEntry entry in row)
                {
                    data[entry.Key.ToString()] = entry.Value;
                }
                datas.Add(data);
            }
            Clean(tableName, true);
            InsertDatas(tableName, datas, true);
            return rows.Cast<object>().ToList();
        }
    }
}
