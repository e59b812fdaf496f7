using System.Collections.Generic;
using System.Data;
using Xunit;

namespace RenneZa.DataBase.Tests
{
    public class DataTableToDynamicTests
    {
        [Fact]
        public void FilterDropsOrKeepsTheNamedColumns()
        {
            var table = new DataTable();
            table.Columns.Add("Id", typeof(int));
            table.Columns.Add("Pwd", typeof(string));
            table.Rows.Add(1, "secret");

            var all = (IDictionary<string, object>)table.ToDynamicList()[0];
            var dropped = (IDictionary<string, object>)table.ToDynamicList(true, "Pwd")[0];
            var kept = (IDictionary<string, object>)table.ToDynamicList(false, "Pwd")[0];

            Assert.Equal(new[] { "Id", "Pwd" }, all.Keys);
            Assert.Equal(new[] { "Id" }, dropped.Keys);
            Assert.Equal("secret", kept["Pwd"]);
            Assert.Single(kept);
        }
    }
}
