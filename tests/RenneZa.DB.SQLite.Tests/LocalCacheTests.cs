using System.Collections.Generic;
using System.Data.SQLite;
using System.Dynamic;
using System.Linq;
using RenneZa.DB.SQLite;
using Xunit;

namespace RenneZa.DB.SQLite.Tests
{
    // One class: the jobs share the process-wide cache database and maps, so they run in turn.
    public class LocalCacheTests
    {
        private static object Row(params (string Key, object Value)[] cells)
        {
            IDictionary<string, object> row = new ExpandoObject();
            foreach (var c in cells) row[c.Key] = c.Value;
            return row;
        }

        private static void NewTable(string name, string columns)
        {
            LocalDbCacheHelper.ExecutSql("DROP TABLE IF EXISTS " + name);
            LocalDbCacheHelper.ExecutSql("CREATE TABLE " + name + " (" + columns + ")");
        }

        private static long Count(string table)
        {
            return (long)((dynamic)LocalDbCacheHelper.QueryDatas("select count(1) as n from " + table, null)[0]).n;
        }

        [Fact]
        public void OfflineLoginUserTable_RowsWrittenAreFoundByAccount_UnknownAccountFindsNone()
        {
            NewTable("t_user", "Id INTEGER PRIMARY KEY AUTOINCREMENT, user_account TEXT, browser_seq TEXT, bopen INTEGER");
            LocalDbCacheHelper.InsertDatas("t_user", new List<object>
            {
                Row(("Id", 70), ("user_account", "a1"), ("browser_seq", "p1"), ("bopen", 1)),
                Row(("Id", 71), ("user_account", "a2"), ("browser_seq", "p2"), ("bopen", 1)),
            });

            var found = LocalDbCacheHelper.QueryTableDatas("t_user", new Dictionary<string, object> { { "user_account", "a2" }, { "bopen", 1 } });
            dynamic user = Assert.Single(found);
            Assert.Equal("p2", user.browser_seq);
            Assert.Equal(2L, user.Id); // the Id sent is left to the table's own key
            Assert.Empty(LocalDbCacheHelper.QueryTableDatas("t_user", new Dictionary<string, object> { { "user_account", "nobody" } }));
        }

        [Fact]
        public void Insert_BadRowsAreSkipped_AllBadBatchWritesNothing()
        {
            NewTable("t_batch", "code TEXT");
            LocalDbCacheHelper.InsertDatas("t_batch", new List<object> { Row(("code", "x")), Row(("nope", "y")), Row(("code", "z")) });
            Assert.Equal(new[] { "x", "z" }, LocalDbCacheHelper.QueryTableDatas("t_batch", null).Select(r => (string)((dynamic)r).code));

            LocalDbCacheHelper.InsertDatas("t_batch", new List<object> { Row(("nope", "y")) });
            Assert.Equal(2L, Count("t_batch"));
        }

        [Fact]
        public void Queries_OnMissingTable_FailQuietly()
        {
            Assert.Null(LocalDbCacheHelper.QueryTableDatas("no_such_table"));
            Assert.Empty(LocalDbCacheHelper.QueryDatas("select * from no_such_table", null));
            Assert.Equal(0, LocalDbCacheHelper.ExecutSql("delete from no_such_table"));
            Assert.False(LocalDbCacheHelper.TableExist("no_such_table"));
        }

        [Fact]
        public void StoredSql_IsFoundById_AndRunWithPlaceholderValues()
        {
            NewTable("EXECUTE_SQL_ALL", "id TEXT, ALIAS TEXT, EXECUTE_SQL TEXT");
            NewTable("t_dict", "code TEXT, name TEXT");
            LocalDbCacheHelper.InsertDatas("EXECUTE_SQL_ALL", new List<object> { Row(("id", "QryDict"), ("ALIAS", "d"), ("EXECUTE_SQL", "select name from t_dict where code={}")) });
            LocalDbCacheHelper.InsertDatas("t_dict", new List<object> { Row(("code", "01"), ("name", "one")), Row(("code", "02"), ("name", "two")) });

            Assert.Equal("", LocalDbCacheHelper.FindExecuteSqlById("NoSuchId"));
            dynamic hit = Assert.Single(LocalDbCacheHelper.QueryDataByParams("QryDict", "02"));
            Assert.Equal("two", hit.name);
        }

        [Fact]
        public void InitializeDb_RebuildsCachedTables_KeepsOrCreatesStructTables_StoresNonLocalDefinitions()
        {
            // "2378"/"2422" are this part's stable texts for its hidden "allow local" and table-type keys.
            object Def(string table, string type, string allowLocal = "2378") =>
                Row(("AllowLocal", allowLocal), ("DbTableType", "2422"), ("TableName", table), ("DtoType", table), ("Type", type));
            NewTable("TablesStruct", "name TEXT");
            NewTable("t_cached", "name TEXT");
            LocalDbCacheHelper.ExecutSql("DROP TABLE IF EXISTS TablesStructExt");
            LocalDbCacheHelper.ExecutSql("insert into TablesStruct(name) values('kept')");
            LocalDbCacheHelper.ExecutSql("insert into t_cached(name) values('lost')");

            LocalDbCacheHelper.InitializeDb(new List<object>
            {
                Def("LocalDB", "CREATE TABLE LocalDB (TableName TEXT, Type TEXT, Attr1 TEXT, Attr2 TEXT, Attr3 TEXT, Attr4 TEXT, Attr5 TEXT)"),
                Def("TablesStruct", "CREATE TABLE TablesStruct (name TEXT)"),
                Def("TablesStructExt", "CREATE TABLE TablesStructExt (name TEXT)"),
                Def("t_cached", "CREATE TABLE t_cached (name TEXT)"),
                Def("t_remote", "-", "0"),
            }, true);

            Assert.True(LocalDbCacheHelper.IsAllowLocalOutLine);
            Assert.Equal(1L, Count("TablesStruct"));
            Assert.True(LocalDbCacheHelper.TableExist("TablesStructExt"));
            Assert.Equal(0L, Count("t_cached"));
            dynamic stored = Assert.Single(LocalDbCacheHelper.QueryTableDatas("LocalDB"));
            Assert.Equal("t_remote", stored.TableName);
        }

        [Fact]
        public void SettingsStore_WriteReadBack_MissingKey_Rollback()
        {
            using (var conn = new SQLiteConnection("Data Source=:memory:"))
            {
                conn.Open();
                var helper = new SQLiteHelper(new SQLiteCommand { Connection = conn });
                helper.Execute("CREATE TABLE IF NOT EXISTS config (key VARCHAR(50) NOT NULL, val TEXT, save_time TEXT, group_id VARCHAR(50), UNIQUE(key, group_id) ON CONFLICT IGNORE)");
                helper.BeginTransaction();
                helper.Insert("config", new Dictionary<string, object> { { "key", "theme" }, { "val", "it's dark" }, { "save_time", null }, { "group_id", "his" } });
                helper.Commit();

                Assert.Equal("it's dark", helper.ExecuteScalar<string>("SELECT val FROM config WHERE key = 'theme' AND group_id = 'his'"));
                Assert.Null(helper.ExecuteScalar<string>("SELECT val FROM config WHERE key = 'none' AND group_id = 'his'"));

                helper.BeginTransaction();
                helper.Execute("DELETE FROM config WHERE key = 'theme'");
                helper.Rollback();
                helper.Rollback(); // nothing open: a caller's catch may still call it
                Assert.Equal(1, helper.ExecuteScalar<int>("SELECT count(*) FROM config"));
            }
        }
    }
}
