/*
 * Sends SQL to a remote persistence service by HTTP POST and turns the JSON reply into a DataTable
 * or a single value. Both methods first copy the named-parameter dictionary, rewriting each
 * DateTime as a "Date(n)" string built from a long timestamp. They then post sql, data and params
 * without camel-casing the keys. Find builds its columns from the first non-null row and then
 * fills every row, while ExecuteScalar returns the reply's "Data" value as is. The class keeps no
 * fields, so calls share no state.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Renneza.Service.Client;

namespace RenneZa.His.Common.Helper
{
    public class DataAccessor
    {
        /// <summary>
        /// 查询数据库,无支持事务的查询方法。请调请勿使用SugarDao的查询方法
        /// </summary>
        /// <param name="sql"></param>
        /// <param name="param"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        public DataTable Find(string sql, object[] param = null, Dictionary<string, object> data = null)
        {
            // A null dictionary becomes empty, so the loop below always runs safely and the
            // service always receives a data object.
            data = data ?? new Dictionary<string, object>();
            //预处理时间变量
            var temp = new Dictionary<string, object>();
            foreach (var item in data)
            {
                // Only boxed DateTime values are rewritten, so a value {"d": a DateTime} is sent
                // as "Date(<timestamp>)" and every other value is passed through unchanged.
                if (item.Value is DateTime)
                {
                    //转为long
                    temp[item.Key] = $"Date({RenneZa.Common.Util.DateTimeUtil.DateTimeToLongTimeStamp(item.Value as DateTime?)})";
                }
                else
                    temp[item.Key] = item.Value;
            }

            // Reads "Data" as a list of row dictionaries, and ret can be null because of the
            // null-conditional below.
            var ret = ServiceRequestV2.Post("api/persistent/find")
                .Json()
                .IgnoreTimeCheck()
                .Add("sql", sql, useCamelCase: false)
                .Add("data", temp, useCamelCase: false)
                .Add("params", param, useCamelCase: false)
                .Request().ResponseEntity.List<Dictionary<string, object>>("Data");
            // Columns come from this first non-null row only.
            var first = ret?.Find(t => t != null);
            if (first != null)
            {
                //可能为null的值转换为字符串，解决datatable.result 中值Null错误
                var tb = new DataTable();
                foreach (var item in first)
                {
                    // typeof(void) is used here only as a marker meaning no numeric type was
                    // found.
                    Type ct = typeof(void);
                    if (item.Value != null)
                    {
                        var type = item.Value.GetType();

                        // Double, int, float, Decimal and BigInteger values give a Decimal column,
                        // while null or other values give a default string column. For example,
                        // {"AGE": 35, "NAME": null} yields AGE as Decimal and NAME as string.
                        if (type == typeof(Double) || type == typeof(int) || type == typeof(float) || type == typeof(Decimal) || type.ToString().IndexOf("(System.Numerics.BigInteger)") > 0)
                        {
                            ct = typeof(Decimal);
                        }
                    }
                    if (ct == typeof(Decimal))
                        tb.Columns.Add(item.Key, ct);
                    else
                        tb.Columns.Add(item.Key);
                }
                ret.ForEach(item =>
                {
                    var row = tb.NewRow();
                    foreach (var ele in item)
                    {
                        // A DataRow cannot hold null, so nulls are stored as DBNull.Value.
                        row[ele.Key] = ele.Value == null ? DBNull.Value : ele.Value;
                    }
                    tb.Rows.Add(row);
                });
                return tb;
            }
            else if (ret != null)
            {
                // A list exists but every row in it is null, so the result is a table with no
                // columns.
                return new DataTable();
            }
            // Null means the reply gave no list at all.
            return null;
        }

        /// <summary>
        /// 查询单行单列。与ADO.NET 中IDbCommand.ExecuteScalar() 方法对应。无支持事务的查询方法。请调请勿使用SugarDao的查询方法
        /// </summary>
        /// <param name="sql"></param>
        /// <param name="param"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        public object ExecuteScalar(string sql, object[] param = null, Dictionary<string, object> data = null)
        {
            data = data ?? new Dictionary<string, object>();
            //预处理时间变量
            var temp = new Dictionary<string, object>();
            foreach (var item in data)
            {
                if (item.Value is DateTime)
                {
                    //转为long
                    temp[item.Key] = $"Date({RenneZa.Common.Util.DateTimeUtil.DateTimeToLongTimeStamp(item.Value as DateTime?)})";
                }
                else
                    temp[item.Key] = item.Value;
            }

            // Unlike Find, this request does not call IgnoreTimeCheck.
            var ret = ServiceRequestV2.Post("api/persistent/scalar")
                .Json()
                .Add("sql", sql, useCamelCase: false)
                .Add("params", param, useCamelCase: false)
                .Add("data", temp, useCamelCase: false)
                .Request().ResponseEntity.One<object>("Data");
            return ret;
        }
    }
}
