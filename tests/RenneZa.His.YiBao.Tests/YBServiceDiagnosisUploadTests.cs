using System.Linq;
using System.Threading.Tasks;
using RenneZa.His.YiBao.Model;
using RenneZa.His.YiBao.Service;
using Xunit;

namespace RenneZa.His.YiBao.Tests
{
    [Collection("yb hosts")]
    public class YBServiceDiagnosisUploadTests
    {
        private readonly Host api;

        public YBServiceDiagnosisUploadTests(HostsFixture hosts)
        {
            api = hosts.Api;
        }

        [Fact]
        public async Task AStayWithADrgEntryGetsItsDiagnosesFetchedBeforeTheyAreFlagged()
        {
            // A stay whose diagnoses are not loaded yet, with a DRG entry (type 0): the upload
            // fetches them, flags the fetched ones and goes on to the plug-in (none serves 9999).
            api.Routes["his_patient_yb_type_scxx_property"] = Host.Ok("[{\"HisProperty\":\"I10-E11\",\"XmType\":\"0\"}]");
            api.Routes["yb_patient_diag/list"] = Host.Ok("{\"data\":[{\"DiagCode\":\"I10\",\"DiagName\":\"高血压\"}]}");
            YBCallbackObject told = null;
            var patient = new YBZhuYuanPatient { ZhuYuanNo = "Z47", PatientCostType = "9999", PatientId = "5" };

            await YBService.UploadDiagnosisAsync(new YBCommandParameter { YBId = 9999, Data = patient, Callback = o => told = o });

            Assert.Equal("I10", patient.DiagnosisList.Single().ICDCode);
            Assert.Contains("9999", told.Exception.Message);
        }
    }
}
