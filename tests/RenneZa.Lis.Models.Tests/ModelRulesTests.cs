using RenneZa.Lis.Models.Db;
using Xunit;

namespace RenneZa.Lis.Models.Tests
{
    public class ModelRulesTests
    {
        [Fact]
        public void Validate_fills_blank_int_type_strings_with_zero_only()
        {
            var project = new DbExamineProject { Charge = "", Precision = " ", MaxValue = "12", Unit = "" };

            Assert.True(project.Validate());

            Assert.Equal("0", project.Charge);
            Assert.Equal("0", project.Precision);
            Assert.Equal("12", project.MaxValue);
            Assert.Equal("", project.Unit);
        }

        [Fact]
        public void Validate_fills_unset_int_type_strings_with_zero()
        {
            var project = new DbExamineProject { MaxValue = "12" };

            Assert.True(project.Validate());

            Assert.Equal("0", project.Charge);
            Assert.Equal("12", project.MaxValue);
            Assert.Null(project.Unit);
        }

        [Fact]
        public void Reference_range_fills_min_and_max_only_while_they_are_empty()
        {
            var project = new DbExamineProject { MaxValue = "9" };

            project.RefMinValue = "3.5";
            project.RefMinValue = "4";
            project.RefMaxValue = "10";

            Assert.Equal("3.5", project.MinValue);
            Assert.Equal("9", project.MaxValue);
            Assert.Equal("4", project.RefMinValue);
        }
    }
}
