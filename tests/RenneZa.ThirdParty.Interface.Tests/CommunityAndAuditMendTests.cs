using RenneZa.ThirdParty.Interface.SmartAudit.Interface;
using Xunit;

namespace RenneZa.ThirdParty.Interface.Tests
{
    public class CommunityAndAuditMendTests
    {
        private class KeptPlug : SmartAuditBase
        {
            public override void Init() { }
            public string Level(string code) => GetHilistLv(code);
        }

        [Fact]
        public void TheSanJiALevelCodeGivesItsOwnLevel()
        {
            Assert.Equal("Ⅲ", new KeptPlug().Level("31"));
        }
    }
}
