using System;
using RenneZa.Emr.Main.Commons;
using RenneZa.Emr.Main.Fragments.HuanZhe;
using Xunit;

namespace RenneZa.Emr.Main.Tests
{
    /// <summary>Days in hospital and the one-year rule the record pages (and 012's patient lists) count with; the patient search's month spans.</summary>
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

        [Fact]
        public void TheMonthSpansOfThePatientSearchRunToTheEndOfTheirLastDay()
        {
            var search = new HuanZheAdvancedSearchVM { SelectDateSpanType = DateSpanType.本月 };
            var first = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);
            Assert.Equal(first, search.BeginTime);
            Assert.Equal(first.AddMonths(1).AddSeconds(-1), search.EndTime);
            search.SelectDateSpanType = DateSpanType.上月;
            Assert.Equal(first.AddMonths(-1), search.BeginTime);
            Assert.Equal(first.AddSeconds(-1), search.EndTime);
        }
    }
}
