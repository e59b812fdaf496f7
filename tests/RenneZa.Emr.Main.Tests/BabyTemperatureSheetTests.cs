using RenneZa.Emr.Main.Fragments.BingLi;
using RenneZa.Emr.Models.Model;
using Xunit;

namespace RenneZa.Emr.Main.Tests
{
    /// <summary>Newborn temperature sheet: what a saved check keeps.</summary>
    public class BabyTemperatureSheetTests
    {
        [Fact]
        public void NotMeasuredCheckKeepsItsStatusAndDropsTheReadings()
        {
            var check = new BabyBtModel { TestStatus = "外出", Temperate = 36.5m };
            var saved = BabySanCeSheetFgmVM.BuildTestData(check);
            Assert.Equal("外出", saved.TestStatus);
            Assert.Null(saved.Temperate);
        }
    }
}
