using System.Collections.Generic;
using System.Reflection;
using RenneZa.His.YiBao.Model;
using RenneZa.His.YiBao.Plug.HeiLongJiang;
using Xunit;

namespace RenneZa.His.YiBao.Tests
{
    /// <summary>
    /// The HeiLongJiang plug-in's inpatient information (BuildPatientInfo, which registration and the
    /// patient edit send to the centre).
    /// </summary>
    [Collection("yb hosts")]
    public class RaldaVioPatientInfoTests
    {
        [Fact]
        public void WithoutTheDepartmentListTheAdmissionDepartmentIsThePatientsNotTheUsersId()
        {
            var saved = RaldaVioYbPlug.DEPT_LIST;
            RaldaVioYbPlug.DEPT_LIST = null;
            try
            {
                var build = typeof(RaldaVioYbPlug).GetMethod("BuildPatientInfo", BindingFlags.Instance | BindingFlags.NonPublic);
                var patient = new YBZhuYuanPatient { RuYuanKeShi = "12", RuYuanKeShiName = "内科" };
                patient["INO"] = "Z1";
                patient["PWTFlag"] = "0";

                var info = (Dictionary<string, object>)build.Invoke(new RaldaVioYbPlug(), new object[] { patient, false });

                Assert.Equal("12", ((Dictionary<string, object>)info["mdtrtinfo"])["adm_dept_code"]);
            }
            finally
            {
                RaldaVioYbPlug.DEPT_LIST = saved;
            }
        }
    }
}
