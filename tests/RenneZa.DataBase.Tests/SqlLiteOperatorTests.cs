using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.IO;
using RenneZa.DataBase.Base;
using RenneZa.DataBase.SqlDb;
using Xunit;

namespace RenneZa.DataBase.Tests
{
    public class SqlLiteOperatorTests : IDisposable
    {
        private readonly string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".db");
        private readonly SqlLiteOperator db;

        public SqlLiteOperatorTests()
        {
            db = new SqlLiteOperator(file, true);
            db.Open();
            db.ExeSql("create table t(id integer primary key autoincrement, name text, age integer)");
        }

        public void Dispose()
        {
            db.Close();
            File.Delete(file);
        }

        private long Count() => (long)db.ExeSqlForDataSet("select count(1) from t").Rows[0][0];

        [Fact]
        public void InsertsWithParametersAndQueriesTablesAndDynamicRows()
        {
            Assert.True(File.Exists(file));
            BaseDb baseDb = db;
            Assert.Equal(1, baseDb.ExeSql("insert into t(name, age) values(@name, @age)", new Dictionary<string, object> { { "name", "Ann" }, { "age", 30 } }));
            Assert.Equal(1, baseDb.ExeSql("insert into t(name, age) values(@name, @age)", new Dictionary<string, object> { { "name", "Bob" }, { "age", 40 } }));

            DataTable table = baseDb.ExeSqlForDataSet("select name, age from t order by id");
            Assert.Equal(new object[] { "Ann", 30L }, table.Rows[0].ItemArray);
            Assert.Equal(new object[] { "Bob", 40L }, table.Rows[1].ItemArray);
            Assert.Equal(2L, Count());

            List<dynamic> rows = baseDb.ExeSqlForDynamic("select name, age from t where age > @age", new Dictionary<string, object> { { "age", 35 } });
            Assert.Single(rows);
            Assert.Equal("Bob", (string)rows[0].name);
        }

        [Fact]
        public void RollbackDropsTheRowsOfTheTransactionAndCommitKeepsThem()
        {
            db.BeginTrans();
            db.ExeSql("insert into t(name) values('x')");
            db.RollbackTrans();
            Assert.Equal(0L, Count());

            db.BeginTrans();
            db.ExeSql("insert into t(name) values('y')");
            db.CommitTrans();
            Assert.Equal(1L, Count());
        }

        [Fact]
        public void BadSqlRaises()
        {
            Assert.Throws<SQLiteException>(() => db.ExeSql("insert into missing(name) values(1)"));
            Assert.Throws<SQLiteException>(() => db.ExeSqlForDataSet("selec * from t"));
        }

        [Fact]
        public void PlaceholdersBecomeParametersInOrder()
        {
            db.ExeSql("insert into t(name, age) values('Ann', 30), ('Bob', 40), ('', 10)");

            List<dynamic> rows = db.ExeSqlForDynamicByParams("select name from t where age > {} and name <> {}", 20, "Ann");
            Assert.Single(rows);
            Assert.Equal("Bob", (string)rows[0].name);

            // With no values every placeholder takes the empty string.
            rows = db.ExeSqlForDynamicByParams("select age from t where name = {}");
            Assert.Equal(10L, (long)rows[0].age);
        }

        [Fact]
        public void PlainFileNamesGoIntoTheDatabaseFolderOfTheApplication()
        {
            string name = Guid.NewGuid().ToString("N") + ".db";
            string expected = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SqLite数据库", name);
            new SqlLiteOperator(name);
            Assert.True(File.Exists(expected));
            File.Delete(expected);
        }
    }
}
