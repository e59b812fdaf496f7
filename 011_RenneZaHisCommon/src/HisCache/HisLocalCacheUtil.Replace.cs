using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using RenneZa.DB.SQLite;

namespace RenneZa.His.Common.HisCache
{
    public partial class HisLocalCacheUtil
    {
        /// <summary>
        /// 替换本地缓存表中符合条件的数据: the rows matching where (column = value) are deleted and the given rows inserted.
        /// </summary>
        public static async Task ReplaceTableDataABCER(string table, List<dynamic> rows, Dictionary<string, object> where)
        {
            await Task.Run(() =>
            {
                var condition = string.Join(" and ", where.Keys.Select(k => k + " =@" + k));
                LocalDbCacheHelper.ExecutSql("delete from " + table + (condition.Length > 0 ? " where " + condition : ""), where);
                LocalDbCacheHelper.InsertDatas(table, rows?.Cast<object>().ToList());
            });
        }
    }
}
