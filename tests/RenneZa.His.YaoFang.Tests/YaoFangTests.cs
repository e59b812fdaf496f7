using System.Collections.Generic;
using RenneZa.His.Models.Model;
using RenneZa.His.YaoFang.Fragments;
using Xunit;

namespace RenneZa.His.YaoFang.Tests
{
    // Windows do not load under Mono (the list pages' view models need them): the trace-code dialog's rules are driven here.
    public class YaoFangTests
    {
        private static YfTracingCode Row(string itemCode, string code) => new YfTracingCode { ItemCode = itemCode, TracingCode = code };

        [Fact]
        public void MovingOn_AcceptsTheNoCodeMarkAndACodeWithTheDrugsIdentificationPrefix()
        {
            var kept = Row("Y1", "WM");
            var scanned = Row("Y2", "69012345678901");
            var empty = Row("Y3", "");
            var modal = new YfSendDrugBindTracingModal
            {
                TracingDatas = new List<YfTracingCode> { kept, scanned, empty },
                ItemTypeMap = new Dictionary<object, object> { { "Y1", "0" }, { "Y2", "0" }, { "Y3", "0" } },
                IdentificationCodeMap = new Dictionary<object, object> { { "Y1", "" }, { "Y2", "8888|6901" }, { "Y3", "" } },
            };

            modal.TracingRow = kept;
            Assert.Equal(1, modal.MoveToNext(null));
            Assert.Same(scanned, modal.TracingRow);
            Assert.False(kept.IsTracingFocus);
            Assert.True(scanned.IsTracingFocus);

            Assert.Equal(2, modal.MoveToNext(null));
            Assert.Equal(0, modal.MoveToNext(null));
            Assert.Same(kept, modal.TracingRow);
            Assert.Equal("69012345678901", scanned.TracingCode);
        }
    }
}
