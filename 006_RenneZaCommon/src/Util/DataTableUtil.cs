/*
 * Moves tabular data between DataTable rows and objects. Each row becomes an ExpandoObject with
 * one member per column name, and a list of objects becomes a table whose columns come from the
 * public properties of its first element. The DataRow[] overload copies the rows into a new table
 * and then reuses the DataTable overload.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;

namespace RenneZa.Common.Util
{
    /// <summary>
    /// DataTable 公共类
    /// </summary>
    public class DataTableUtil
    {
        /// <summary>
        /// DataTable转换为List (该方法可以自动根据数据列的情况自动匹配对象属性进行对应，只是用于数据列和对象属性名一致的情况)
        /// </summary>
        /// <param name="dt">DataTable</param>
        /// <returns></returns>
        public static List<dynamic> ConverterToList(DataTable dt)
        {
            // Only a null table throws; an empty table gives an empty list.
            if (dt == null)
            {
                throw new ArgumentNullException("dt");
            }

            List<dynamic> list = new List<dynamic>();
            // Every column of every row becomes a member, and a database null is stored as
            // DBNull.Value, not null.
            foreach (DataRow dr in dt.Rows)
            {
                IDictionary<string, object> eobj = new System.Dynamic.ExpandoObject();
                foreach (DataColumn dc in dt.Columns)
                {
                    eobj.Add(dc.ColumnName, dr[dc.ColumnName]);
                }
                list.Add((System.Dynamic.ExpandoObject)eobj);
            }
            return list;
        }

        /// <summary>
        /// 将DataRow[]转换为List (该方法可以自动根据数据列的情况自动匹配对象属性进行对应，只是用于数据列和对象属性名一致的情况)
        /// </summary>
        /// <param name="rows">DataRow[]</param>
        /// <returns></returns>
        public static List<dynamic> ConverterToList(DataRow[] rows)
        {
            // An empty array throws here, while an empty table passed to the other overload gives
            // an empty list.
            if (rows == null || rows.Length == 0)
            {
                throw new ArgumentNullException("dt");
            }

            // CopyToDataTable takes the schema of the new table from the first row's table.
            DataTable dt = rows.CopyToDataTable();

            return ConverterToList(dt);
        }

        /// <summary>
        /// 将集合类转换成DataTable
        /// </summary>
        /// <param name="list">集合</param>
        /// <returns></returns>
        public static DataTable ListToDataTable(IList list)
        {
            DataTable result = new DataTable();
            // An empty list returns a table with no columns and no rows, and a null list throws.
            if (list.Count > 0)
            {
                // Columns come from the first element's runtime type, so every later element must
                // expose the same properties or GetValue fails.
                PropertyInfo[] propertys = list[0].GetType().GetProperties();
                foreach (PropertyInfo pi in propertys)
                {
                    Type colType = pi.PropertyType;
                    // DataColumn cannot take Nullable<T>, so an int? property becomes an int
                    // column and its nulls are stored as DBNull below.
                    if ((colType.IsGenericType) && (colType.GetGenericTypeDefinition() == typeof(Nullable<>)))
                    {
                        colType = colType.GetGenericArguments()[0];
                    }

                    result.Columns.Add(new DataColumn(pi.Name, colType));
                }

                for (int i = 0; i < list.Count; i++)
                {
                    ArrayList tempList = new ArrayList();
                    foreach (PropertyInfo pi in propertys)
                    {
                        object obj = pi.GetValue(list[i], null);
                        tempList.Add(obj == null ? DBNull.Value : obj);
                    }
                    object[] array = tempList.ToArray();
                    // Passing true accepts changes, so the loaded rows are marked Unchanged rather
                    // than Added.
                    result.LoadDataRow(array, true);
                }
            }
            return result;
        }
    }
}
