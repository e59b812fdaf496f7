using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Dynamic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RenneZa.Common.Fragments;
using Renneza.Service.Client;

namespace RenneZa.His.ZhuYuan.Fragments.DoctorsAdvice
{
    /// <summary>
    /// Parameters of the server's stored-procedure service (/app/sql/query): the login context, the
    /// procedure text and the names of the result tables wanted back.
    /// </summary>
    internal class PARM_ExcuteSql
    {
        public string LoginDeptId { get; set; }
        public string LoginDeptName { get; set; }
        public long LoginDoctorId { get; set; }
        public DateTime LoginTime { get; set; }
        public int MostLongSqlOperationSeconds { get; set; }
        public string[] NeedResultSetTableName { get; set; }
        public string MoreRowsSql { get; set; }
        public string LogTitle { get; set; }
    }

    /// <summary>
    /// A service answer with its data: the result tables by name for the procedure service.
    /// </summary>
    internal class ApiWrapperBase<T>
    {
        public T Data { get; set; }

        public TData GetData<TData>() => (TData)(object)Data;
    }

    /// <summary>
    /// Result of a procedure run through WdSqlClient: code 1 is success, the message tells the failure.
    /// </summary>
    internal class ApiDataResult
    {
        public object ResultCode { get; set; }
        public string ResultMsg { get; set; }
    }

    /// <summary>
    /// Runs one procedure text on the server's stored-procedure service.
    /// </summary>
    internal static class WdSqlClient
    {
        public static async Task<ApiDataResult> Query(string sql)
        {
            try
            {
                await ServiceRequestV2.Post("/app/sql/query").Add("MoreRowsSql", sql).RequestAsync();
                return new ApiDataResult { ResultCode = 1, ResultMsg = "" };
            }
            catch (Exception ex)
            {
                return new ApiDataResult { ResultCode = 0, ResultMsg = ex.Message };
            }
        }

        /// <summary>
        /// The service's result tables: a JSON object of table name to its rows.
        /// </summary>
        internal static DataSet ToDataSet(object data)
        {
            var token = data as JToken ?? (data == null ? null : JToken.FromObject(data));
            if (token == null || token.Type != JTokenType.Object)
            {
                return new DataSet();
            }
            return token.ToObject<DataSet>();
        }
    }

    /// <summary>
    /// Waits for a task with the page's loading indicator shown.
    /// </summary>
    internal static class Board<T>
    {
        public static async Task<T> Waiting(Fragment fragment, Task<T> task, Window owner)
        {
            fragment?.Loading?.Show();
            try
            {
                return await task;
            }
            finally
            {
                fragment?.Loading?.Hide();
            }
        }
    }

    /// <summary>
    /// Text helpers of the station menu's procedure calls.
    /// </summary>
    internal static class WdStringUtils
    {
        /// <summary>
        /// The value's text, or the default when it is null or empty (DBNull included).
        /// </summary>
        public static string StringDefault(object value, string defaultValue)
        {
            var text = value == null || value is DBNull ? null : value.ToString();
            return string.IsNullOrEmpty(text) ? defaultValue : text;
        }
    }

    internal static class WdTreeUtils
    {
        /// <summary>
        /// The rows' values joined by commas, in row order, e.g. "1,2,3" (a procedure's list parameter).
        /// </summary>
        public static string GetPromptList(IList rows, Func<ExpandoObject, string> value)
        {
            return rows == null ? "" : string.Join(",", rows.OfType<ExpandoObject>().Select(value));
        }
    }

    internal static class ObjectValueExtensions
    {
        /// <summary>
        /// True for null, DBNull and a value whose text is empty.
        /// </summary>
        public static bool IsNullOrEmpty(this object value)
        {
            return value == null || value is DBNull || string.IsNullOrEmpty(value.ToString());
        }
    }
}
