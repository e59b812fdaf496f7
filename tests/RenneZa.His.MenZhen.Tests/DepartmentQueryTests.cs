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
    }
}
