/*
 * Prepares ExpandoObject rows for client components. Each row is copied and given standard value
 * and display fields, WdKey and WdText by default, and an optional leading first entry can be
 * added. FindBuildItemByKey looks a row up by a key field. Rows are read and written through
 * IDictionary<string, object>, which ExpandoObject implements.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;

namespace Renneza.Service.Client.Data
{
    public class DynamicListUtil
    {

        /// <summary>
        /// Returns the first row whose dataKeyPath text equals keyValue, using an ordinal,
        /// case-sensitive comparison. Rows whose valuePath field is empty are skipped. A null or
        /// empty source, a blank keyValue, or a row lacking either field throws internally and ends
        /// in null. A key that is not found also gives null.
        /// </summary>
        public static ExpandoObject FindBuildItemByKey(List<ExpandoObject> dataSource, string keyValue, string dataKeyPath = "WdKey", string valuePath = "WdKey")
        {
            try
            {

                if (dataSource == null || dataSource.Count == 0 || string.IsNullOrWhiteSpace(keyValue))
                {
                    throw new Exception("数据源为空");
                }

                return (ExpandoObject)((IEnumerable<IDictionary<string, object>>)dataSource).FirstOrDefault(a =>
                {
                    if (!string.IsNullOrWhiteSpace(a[valuePath]?.ToString()))
                    {
                        return string.Equals(a[dataKeyPath]?.ToString(), keyValue);
                    }
                    return false;
                });
            }
            catch (Exception)
            {
                return null;
            }

        }

        /// <summary>
        /// 构建客户端组件以first开头的数据源
        /// </summary>
        public static List<ExpandoObject> BuildWithFirst(List<ExpandoObject> dbDataSource, string dbValuePath, string dbDisplayPath, object firstValue = null, string firstText = "全部")
        {
            // A null firstValue becomes "", so a first entry is always inserted unless firstText
            // is null or empty.
            return Build(dbDataSource, dbValuePath, dbDisplayPath, firstValue ?? "", firstText, valuePath: "WdKey", displayPath: "WdText");
        }

        /// <summary>
        /// 构建标准化组建数据源 valuePath, displayPath
        /// </summary>
        public static List<ExpandoObject> Build(List<ExpandoObject> dbDataSource, string dbValuePath, string dbDisplayPath, object firstValue = null, String firstText = "全部", string valuePath = "WdKey", string displayPath = "WdText")
        {

            // A null source is treated as an empty list.
            List<ExpandoObject> dataSource = dbDataSource ?? (new List<ExpandoObject>());
            List<ExpandoObject> dictlist = new List<ExpandoObject>();
            foreach (IDictionary<String, object> data in dataSource)
            {
                IDictionary<string, object> result = new ExpandoObject();
                foreach (var key in data.Keys)
                {
                    result[key] = data[key];
                }
                // Each row must contain dbValuePath and dbDisplayPath, or the indexer throws. The
                // standard fields are written after the copy, so they replace any source fields
                // with the same names.
                result[valuePath] = data[dbValuePath];
                result[displayPath] = data[dbDisplayPath];
                dictlist.Add((ExpandoObject)result);
            }


            // With firstValue null, which is Build's default, no first entry is added. For
            // example, BuildWithFirst(rows, "id", "name") puts {WdKey: "", WdText: the default
            // text} at index 0.
            if (firstValue != null)
            {
                if (!String.Equals("", firstText ?? ""))
                {
                    IDictionary<String, object> first = new ExpandoObject();
                    first.Add(valuePath, firstValue);
                    first.Add(displayPath, firstText);
                    dictlist.Insert(0, (ExpandoObject)first);
                }

            }
            return dictlist;
        }




    }





}
