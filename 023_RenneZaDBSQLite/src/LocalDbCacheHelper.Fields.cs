/*
 * Holds static state shared by the other parts of this partial class: a logger, two string-keyed
 * maps, a public flag and three fixed table names.
 */
using System.Collections.Generic;
using RenneZa.DataBase.Base;
using log4net;
using Renneza.Service.Client;
namespace RenneZa.DB.SQLite
{
   /// <summary>
    /// 本地数据库的缓存
    /// </summary>
    public partial class LocalDbCacheHelper
    {
        private static readonly ILog log =LogManager. GetLogger("comfun");

        /// <summary>
        /// Static, so one map serves the whole process and every caller.
        /// </summary>
        private static readonly Dictionary<string, dynamic> cacheMap = new Dictionary<string, dynamic>();
        private static readonly Dictionary<string, dynamic> emptyDataLoadMap = new Dictionary<string, dynamic>();
    

        /// <summary>
        /// Public and writable from anywhere; starts false.
        /// </summary>
        public static bool IsAllowLocalOutLine = false;
        private static readonly List<string> NotDropTables = new List<string>()
        {
            "TablesStruct",
            "TablesStructExt",
            "ClassProColumn"
        };
    }
}
