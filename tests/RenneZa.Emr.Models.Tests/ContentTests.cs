using RenneZa.Emr.Models.Db;
using Xunit;

namespace RenneZa.Emr.Models.Tests
{
    public class ContentTests
    {
        [Fact]
        public void Record_content_is_read_back_from_base64_utf8()
        {
            Assert.Equal("病历 ok", new CaseContent { Content = "55eF5Y6GIG9r" }.GetContent());
            Assert.Equal("", new CaseContent().GetContent());
        }
    }
}
