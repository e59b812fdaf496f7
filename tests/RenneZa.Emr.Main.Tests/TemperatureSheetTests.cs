using RenneZa.Emr.Main.Fragments.BingLi;
using RenneZa.Emr.Models.Model;
using Xunit;

namespace RenneZa.Emr.Main.Tests
{
    /// <summary>Temperature sheet: blood pressure entry and the event times written in words.</summary>
    public class TemperatureSheetTests
    {
        [Fact]
        public void BloodPressureSplitsAtTheSlash()
        {
            var reading = new PatientBtModel();
            SanCeSheetFgmVM.SetBloodPressure(reading, "120/80");
            Assert.Equal("120", reading.BPLower);
            Assert.Equal("80", reading.BPHigh);

            // Half a pressure (no slash) leaves the second part empty, so validation can reject it.
            SanCeSheetFgmVM.SetBloodPressure(reading, "120");
            Assert.Equal("120", reading.BPLower);
            Assert.Equal("", reading.BPHigh);
        }

        [Fact]
        public void EventTimeInWordsReadsBackToTheSameNumber()
        {
            Assert.Equal("九", SanCeSheetFgmVM.IntToDx(9));
            for (int minute = 0; minute < 60; minute++)
            {
                Assert.Equal(minute, SanCeSheetFgmVM.DxToInt(SanCeSheetFgmVM.IntToDx(minute)));
            }
            // Words the sheet never writes read as 0.
            Assert.Equal(0, SanCeSheetFgmVM.DxToInt("几点"));
        }

        [Fact]
        public void EventTimeInWordsEndsWithItsLastDigit()
        {
            Assert.Equal("十五", SanCeSheetFgmVM.IntToDx(15));
            Assert.Equal("三十", SanCeSheetFgmVM.IntToDx(30));
        }

        [Fact]
        public void BloodPressureIsSavedInTheOrderItWasRead()
        {
            var reading = new PatientBtModel { TestStatus = "正常", EventName = "" };
            SanCeSheetFgmVM.SetBloodPressure(reading, "120/80");
            Assert.Equal("120/80", SanCeSheetFgmVM.BuildTestData(reading).Bp);

            // Half a pressure is saved as none.
            SanCeSheetFgmVM.SetBloodPressure(reading, "120");
            Assert.Equal("", SanCeSheetFgmVM.BuildTestData(reading).Bp);
        }
    }
}
