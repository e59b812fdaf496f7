/*
 * Turns each DataRow of a DataTable into an ExpandoObject keyed by column name, optionally
 * dropping the listed columns or keeping only them. The OleDb and SQLite operators call it with no
 * filter to return query results as dynamic lists.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Data;

namespace RenneZa.DataBase{
    public static class DataTableToDynamic{
        /// <summary>
        /// DataTable 转动态列表
        /// </summary>
        /// <param name="table"></param>
        /// <param name="reverse">过滤字段后是正向还是反向，默认反向</param>
        /// <param name="FilterField"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<dynamic> ToDynamicList(this DataTable table,bool reverse = true, params string[] FilterField){
            List<dynamic> dynamicDt = new List<dynamic>();
            foreach (DataRow row in table.Rows){
                dynamic dj = new ExpandoObject();
                // Casting to IDictionary lets members be added by runtime column name, which
                // dynamic member syntax cannot do.
                var dic = (IDictionary<string, object>)dj;
                foreach (DataColumn column in table.Columns){
                    // With no names given, every column is copied. For example, columns Id, Name
                    // and Pwd with FilterField ["Pwd"] yield {Id, Name} when reverse is true and
                    // {Pwd} when it is false.
                    if (FilterField.Length>0){//过滤字段
                        if (reverse){//反向过滤
                            if (!FilterField.Contains(column.ColumnName))
                                dic[column.ColumnName] = row[column];
                        }
                        else{
                            if (FilterField.Contains(column.ColumnName))
                                dic[column.ColumnName] = row[column];
                        }
                    }else{
                        dic[column.ColumnName] = row[column];
                    }
                }
                dynamicDt.Add(dj);
            }
            return dynamicDt;
        }
    }
}
