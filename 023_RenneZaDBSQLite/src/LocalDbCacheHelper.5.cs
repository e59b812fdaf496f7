using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;
using System.Runtime.CompilerServices;
using log4net;

namespace RenneZa.DB.SQLite
{
    public partial class LocalDbCacheHelper
    {
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public static string FindExecuteSqlById(string id)
        {
            var pars = new Dictionary<string, object>()
            {
                ["id"] = id
            };
            var list = QueryTableDatas("select * from EXECUTE_SQL_ALL where id=@id", pars, "", "");
            // A missing record returns an empty string, never null.
            if (list == null || list.Count == 0)
            {
                return "";
            }
            // Only the first row is used when several share the id.
            dynamic temp = list[0];
            // Null fields after ALIAS become empty segments, so the dots stay in place:
            // "A..S.T.C.Q".
            string result = temp.ALIAS.ToString() + "." + temp.DATABASE_NAME?.ToString() + "." + temp.SCHEMA_NAME?.ToString() + "." + temp.TABLE_NAME?.ToString() + "." + temp.COLUMN_NAME?.ToString() + "." + temp.EXECUTE_SQL?.ToString();
            log.Info(id);
            return result;
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public static void PrintLog(string str)
        {
            log.Info(str);
        }
    }
}
