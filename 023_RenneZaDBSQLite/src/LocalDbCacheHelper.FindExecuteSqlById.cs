/*
 * Fetches the text of a stored SQL statement by id from EXECUTE_SQL_ALL and logs through the
 * class's shared log field.
 */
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
            // The id goes in as the @id parameter rather than into the query text.
            var list = QueryDatas("select * from EXECUTE_SQL_ALL where id=@id", pars, "");
            if (list == null || list.Count == 0)
            {
                // A missing row yields "", so the method never returns null.
                return "";
            }
            // Only the first matching row is read, and a null EXECUTE_SQL column also yields "".
            dynamic temp = list[0];
            // Callers run the result as SQL, so only the statement text is returned.
            string result = temp.EXECUTE_SQL?.ToString() ?? "";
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
