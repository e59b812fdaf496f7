using RenneZa.DB.SQLite;
using RenneZa.His.MenZhen.Util;
using Xunit;

namespace RenneZa.His.MenZhen.Tests
{
    public class PrintSlipTests
    {
        [Fact]
        public void SlipTypeOfAnOrdersRoute_ReadsTheFoundRouteRow_AnUnknownRouteThrows()
        {
            // The outpatient route rows as 011's LoadHowGiveData reads them (cHowId, cHowName, cShowName, ...).
            LocalDbCacheHelper.ExecutSql("DROP TABLE IF EXISTS WD_How_Give");
            LocalDbCacheHelper.ExecutSql("CREATE TABLE WD_How_Give (cHowId TEXT, cHowName TEXT, cShowName TEXT, nSort INTEGER, nApplyType INTEGER)");
            LocalDbCacheHelper.ExecutSql("INSERT INTO WD_How_Give VALUES ('01','口服','口服',1,1), ('02','静脉滴入','静滴',2,1)");

            // The 服药单/治疗单 tabs ask the slip type of each order's route: the found row carries none (LoadHowGiveData
            // selects no jsonData), so it reads as empty; a route no row lists throws, as the first commit's First() does.
            Assert.Equal("", ChuFangUtil.GetDanJuTypeByGytj("02"));
            Assert.Throws<System.InvalidOperationException>(() => ChuFangUtil.GetDanJuTypeByGytj("99"));
        }
    }
}
