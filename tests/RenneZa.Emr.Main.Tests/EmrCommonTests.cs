using System;
using RenneZa.Emr.Main.Commons;
using Xunit;

namespace RenneZa.Emr.Main.Tests
{
    /// <summary>Days in hospital and the one-year rule the record pages (and 012's patient lists) count with.</summary>
    public class EmrCommonTests
    {
        [Fact]
        public void DaysInHospitalCountWholeDaysWithTheSameMomentAsOne()
        {
            var admitted = new DateTime(2024, 3, 1, 8, 0, 0);
            Assert.Equal(1, EmrCommon.BuildRuYuanDays(admitted, admitted.AddMilliseconds(300)));
            Assert.Equal(1, EmrCommon.BuildRuYuanDays(admitted, new DateTime(2024, 3, 3, 7, 0, 0)));
            Assert.Equal(2, EmrCommon.BuildRuYuanDays("2024-03-01 08:00:00", "2024-03-03 08:00:00"));
            Assert.True(EmrCommon.IsLessThanOneYear(new DateTime(2020, 3, 15), new DateTime(2021, 3, 14)));
            Assert.False(EmrCommon.IsLessThanOneYear(new DateTime(2020, 3, 15), new DateTime(2021, 3, 15, 0, 0, 1)));
        }
    }
}
