using System;
using System.Dynamic;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;
using RenneZa.His.YiBao.Fragments;
using RenneZa.His.YiBao.Model;
using Xunit;

namespace RenneZa.His.YiBao.Tests
{
    /// <summary>
    /// The HeiLongJiang cost builder (RaldaVioYbCostUpload): the outpatient upload record built from the API
    /// server's upload record, settlement rows, matched costs, diagnoses and cost categories, against a
    /// listener on loopback. (The inpatient builder asks the user through a WPF message box, so Mono can't
    /// run it.)
    /// </summary>
    [Collection("yb hosts")]
    public class RaldaVioCostBuilderTests
    {
        private readonly Host api;

        public RaldaVioCostBuilderTests(HostsFixture hosts)
        {
            api = hosts.Api;
        }

        /// <summary>
        /// The builder without its constructor: the constructor reads the upload settings page's defaults
        /// (a view model holding a WPF page, which Mono can't load); the outpatient builder doesn't read them.
        /// </summary>
        private static RaldaVioYbCostUpload NewBuilder()
        {
            return (RaldaVioYbCostUpload)System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof(RaldaVioYbCostUpload));
        }

        private static dynamic Patient()
        {
            dynamic p = new ExpandoObject();
            p.mz_hao = "M100";
            p.yb_type = 2306;
            p.jz_id = "J1";
            return p;
        }

        private void Serve(string centerCode)
        {
            api.Routes["GetDrYbUploadCost"] = Host.Ok(JsonConvert.SerializeObject(new
            {
                han_id = "H9", reg_id = "G1", old_mz_hao = "M0", cy_date = 20240305, cy_time = 93015,
                PERSON_CODE = "P 1", PERSON_NAME = "张 三", MED_CASE_NO = "C<1>", center_code = centerCode, OVERALL_FLAG = "1"
            }));
            api.Routes["yb_mz_jsxx02/query/patientYbCostProperties"] = Host.Ok(JsonConvert.SerializeObject(new object[]
            {
                new { CENTRAL_MEDICAL_CODE = "A" },
                new { CENTRAL_MEDICAL_CODE = "B" },
            }));
            api.Routes["ListDrMzYbCost"] = Host.Ok(JsonConvert.SerializeObject(new object[] { new { ITEM_CODE = "X1" } }));
            api.Routes["ListDrMzYbDiag"] = Host.Ok(JsonConvert.SerializeObject(new object[] { new { dise_code = "J00" } }));
            api.Routes["GetCostCategoryList"] = Host.Ok(JsonConvert.SerializeObject(new object[] { new { 编码 = "01", 总金额 = 12.5 } }));
        }

        [Fact]
        public async Task AnOutpatientRecordIsBuiltFromTheUploadRecordAndItsRows()
        {
            var his = RenneZa.His.Common.His.his;
            his.PointOrgName = "定点医院";
            his.PointOrgCode = "P01";
            try
            {
                Serve("ZX");
                YBUploadCostDetail detail = await NewBuilder().SendChargeToCompanyObject((object)Patient());

                Assert.Equal("H9", detail.YBProperties["BASIC_CODE"]);
                // The last settlement row's centre code wins.
                Assert.Equal("B", detail.YBCostProperties["BASIC_CODE"]);
                Assert.Equal("M0", (string)detail.CaseInfo.ORI_CASE_NO);
                Assert.Equal("定点医院", (string)detail.CaseInfo.ORG_NAME);
                Assert.Equal("P01", (string)detail.CaseInfo.ORG_ID);
                // No insurance operator or code configured: the user's name and id stand in.
                Assert.Equal("tester", (string)detail.CaseInfo.OPERATOR_NO);
                Assert.Equal("7", (string)detail.CaseInfo.OPERATOR_ID);
                Assert.Equal(new DateTime(2024, 3, 5, 9, 30, 15), (DateTime)detail.CaseInfo.BILL_TIME);
                // Characters the centre refuses are dropped; the overall-planning fields are blanked.
                Assert.Equal("张三", (string)detail.CaseInfo.PERSON_NAME);
                Assert.Equal("C1", (string)detail.CaseInfo.MED_CASE_NO);
                Assert.Equal("", (string)detail.CaseInfo.OVERALL_FLAG);
                Assert.Equal(2, detail.MzYBJieSuanProperties.Count);
                Assert.Single(detail.YbCostList);
                Assert.Single(detail.OpspDiseInfo);
                Assert.Single(detail.CostList);
                Assert.Empty(detail.Diagnoses);
                Assert.Empty(detail.Surgeries);

                // The record is read for the visit as an outpatient; the matched costs by its settlement,
                // the diagnoses by the visit.
                Assert.Contains("registerId=M100", api.To("GetDrYbUploadCost").Last().Query);
                Assert.Contains("ybId=2306", api.To("patientYbCostProperties").Last().Query);
                Assert.Contains("registerId=G1", api.To("ListDrMzYbCost").Last().Query);
                Assert.Contains("registerId=J1", api.To("ListDrMzYbDiag").Last().Query);
            }
            finally
            {
                his.PointOrgName = null;
                his.PointOrgCode = null;
            }
        }

        [Fact]
        public async Task ARecordWithoutCentreCodeIsRefusedBeforeTheDiagnosesAreRead()
        {
            var his = RenneZa.His.Common.His.his;
            his.PointOrgName = "定点医院";
            his.PointOrgCode = "P01";
            try
            {
                Serve("");
                int diagnosisCalls = api.To("ListDrMzYbDiag").Count;

                var ex = await Assert.ThrowsAsync<Exception>(() => NewBuilder().SendChargeToCompanyObject((object)Patient()));

                Assert.Equal("没有维护中心医保编码！", ex.Message);
                Assert.Equal(diagnosisCalls, api.To("ListDrMzYbDiag").Count);
            }
            finally
            {
                his.PointOrgName = null;
                his.PointOrgCode = null;
            }
        }
    }
}
