using System.Data;
using RenneZa.Emr.Main.Fragments.BingLi;
using Xunit;

namespace RenneZa.Emr.Main.Tests
{
    /// <summary>Nursing record sheets: wrapping record text into sheet lines and printing on from a row.</summary>
    public class NursingRecordTests
    {
        [Fact]
        public void RecordTextWrapsByWidthWithAsciiAtHalfWidth()
        {
            // Width 2: four ASCII characters or two Chinese characters to a line.
            Assert.Equal(new[] { "abcd", "体温", "正常", "ok" }, HuLiUtil.SplitString("abcd体温正常ok", 2));
            Assert.Empty(HuLiUtil.SplitString("", 2));
        }

        [Fact]
        public void PrintingOnFromARowDropsTheFullPagesBeforeIt()
        {
            var table = new DataTable();
            table.Columns.Add("No", typeof(int));
            for (int i = 0; i < 50; i++)
            {
                table.Rows.Add(i);
            }

            Assert.Equal(0, HuLiUtil.GetPageNo(5, 20));
            Assert.Equal(2, HuLiUtil.GetPageNo(45, 20));
            DataTable rest = HuLiUtil.BuildCaldabexData(table, 20, 45);
            Assert.Equal(10, rest.Rows.Count);
            Assert.Equal(40, rest.Rows[0]["No"]);
            // On the first page nothing is dropped.
            Assert.Equal(10, HuLiUtil.BuildCaldabexData(rest, 20, 5).Rows.Count);
        }
    }
}
