using RenneZa.Common.Util;
using Xunit;

namespace RenneZa.Common.Tests
{
    public class NumberUtilTests
    {
        [Fact]
        public void UnparsableText_GivesTheCallersDefault()
        {
            // As a drug's meter factor or a dose count defaulting to 1 is read.
            Assert.Equal(1m, NumberUtil.ToDecimal("abc", 1m));
            Assert.Equal(3, NumberUtil.ToInt("abc", 3));
            Assert.Equal(5L, NumberUtil.ToLong("abc", 5L));
            Assert.Equal(2.5, NumberUtil.ToDouble("abc", 2.5));
        }
    }
}
