using System.Linq;
using RenneZa.His.MenZhen.Util;
using Xunit;

namespace RenneZa.His.MenZhen.Tests
{
    public class CaseDiagnosisTests
    {
        [Fact]
        public void CaseDiagnoses_AnExtraNameWithoutItsCode_StillBuildsTheList()
        {
            // A case record with a main diagnosis and one extra diagnosis name whose code was never stored.
            var list = CommUtil.DiagToList("J06.9", "上呼吸道感染", null, "咳嗽");
            Assert.Equal(new[] { "J06.9:上呼吸道感染", ":咳嗽" }, list.Select(d => d.Icd + ":" + d.IcdName));
        }
    }
}
