using RenneZa.Common.Util;
using Xunit;

namespace RenneZa.Common.Tests
{
    public class PyWbCodeTests
    {
        [Fact]
        public void Codes_ComeFromTheEmbeddedTables()
        {
            Assert.Equal("ZSB1", PyWbCode.getPyCode("张三b1"));
            Assert.Equal("ZhangSan", PyWbCode.getQpCode("张三"));
            Assert.Equal("XD", PyWbCode.getWbCode("张三"));
            // A character outside the table adds nothing; a limit cuts the code to that length.
            Assert.Equal("ZS", PyWbCode.getPyCode("张、三"));
            Assert.Equal("ZS", PyWbCode.getPyCode("张三李四", 2));
        }
    }
}
