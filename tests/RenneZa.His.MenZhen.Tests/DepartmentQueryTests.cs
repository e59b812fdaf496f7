using System.Linq;
using RenneZa.DB.SQLite;
using RenneZa.His.Common.HisCache;
using Xunit;

namespace RenneZa.His.MenZhen.Tests
{
    public class DepartmentQueryTests
    {
        [Fact]
        public void RegistrationDepartments_AreThisHospitalsValidRowsWithTheAttribute_UnderDepartmentIdAndName()
        {
            His.Common.His.his.HospitalCode = "H01";
            LocalDbCacheHelper.ExecutSql("DROP TABLE IF EXISTS CIS_S_Department");
            LocalDbCacheHelper.ExecutSql("CREATE TABLE CIS_S_Department (DepartmentId INTEGER, DepartmentName TEXT, DepartmentAttrs TEXT, HospitalCode TEXT, IsValid TEXT)");
            LocalDbCacheHelper.ExecutSql("INSERT INTO CIS_S_Department VALUES (1,'内科','OUTPNT_ATTR,CLINIC,','H01','1'), (2,'外科','CLINIC,OUTPNT_ATTR,','H01','1'), "
                + "(3,'病区','INPNT_ATTR,','H01','1'), (4,'旧科','OUTPNT_ATTR,','H01','0'), (5,'分院','OUTPNT_ATTR,','H02','1')");

            // The registration page's list: the rows are read as DepartmentId / DepartmentName.
            var rows = HisLocalCacheUtil.HospitalDeptsByAttr("OUTPNT_ATTR").Cast<dynamic>().ToList();
            Assert.Equal(new[] { "内科", "外科" }, rows.Select(r => (string)r.DepartmentName));
            Assert.Equal(1L, (long)rows[0].DepartmentId);

            // Items joined by '-' are alternatives.
            Assert.Equal(new long[] { 1, 2, 3 }, HisLocalCacheUtil.HospitalDeptsByAttr("INPNT_ATTR-OUTPNT_ATTR").Select(r => (long)((dynamic)r).DepartmentId));
        }

        [Fact]
        public void OutpatientRoutesAndFrequencies_AreTheCacheRowsUnderTheNamesTheOrderEntryAndNurseStationRead()
        {
            LocalDbCacheHelper.ExecutSql("DROP TABLE IF EXISTS WD_How_Give");
            LocalDbCacheHelper.ExecutSql("CREATE TABLE WD_How_Give (cHowId TEXT, cHowName TEXT, cShowName TEXT, nSort INTEGER, nApplyType INTEGER)");
            LocalDbCacheHelper.ExecutSql("INSERT INTO WD_How_Give VALUES ('01','口服','口服',1,1), ('02','静脉滴入','静滴',2,1), ('03','静脉推注','静推',3,2)");
            LocalDbCacheHelper.ExecutSql("DROP TABLE IF EXISTS WD_Give_Rate");
            LocalDbCacheHelper.ExecutSql("CREATE TABLE WD_Give_Rate (cGiveCode TEXT, cGiveName TEXT, dRate REAL, nApplyType INTEGER, nType INTEGER, bEmergency INTEGER, nSort INTEGER)");
            LocalDbCacheHelper.ExecutSql("INSERT INTO WD_Give_Rate VALUES ('bid','每日两次',2,1,0,0,1), ('qd','每日一次',1,2,0,0,1)");
            MenZhen.Util.CommDataCache.FrequenceList = null;

            // The outpatient rows only: the order entry keys its maps and boxes by cHowId/cHowName and
            // cGiveCode/cGiveName, the nurse station picks its infusion routes by cHowName and sends their cHowId.
            var routes = MenZhen.Util.CommDataCache.DrugWayList;
            Assert.Equal(new[] { "01:口服", "02:静脉滴入" }, routes.Select(r => (string)r.cHowId + ":" + (string)r.cHowName));
            var rates = MenZhen.Util.CommDataCache.FrequenceList;
            Assert.Equal("bid:每日两次", rates.Select(r => (string)r.cGiveCode + ":" + (string)r.cGiveName).Single());
        }
    }
}
