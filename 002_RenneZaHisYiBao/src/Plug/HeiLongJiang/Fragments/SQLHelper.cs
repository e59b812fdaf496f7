using System.Collections.Generic;
using System.Text;
using RenneZa.DB.SQLite;

namespace RenneZa.His.YiBao.Plug.HeiLongJiang.Fragments
{
    /// <summary>
    /// Runs a statement with positional (?) parameters on the program's local database
    /// (LocalDbCacheHelper): each ? outside a quoted text becomes a named parameter bound to the
    /// argument in the same place.
    /// </summary>
    public static class SQLHelper
    {
        public static int Excute(string sql, params object[] args)
        {
            var map = new Dictionary<string, object>();
            var text = new StringBuilder();
            bool quoted = false;
            int index = 0;
            foreach (char c in sql ?? "")
            {
                if (c == '\'')
                {
                    quoted = !quoted;
                }
                if (c == '?' && !quoted)
                {
                    string name = "@p" + index;
                    map[name] = args != null && index < args.Length ? args[index] : null;
                    index++;
                    text.Append(name);
                    continue;
                }
                text.Append(c);
            }
            return LocalDbCacheHelper.ExecutSql(text.ToString(), map);
        }
    }
}
