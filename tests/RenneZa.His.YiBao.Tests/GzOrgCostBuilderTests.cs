using System;
using System.Collections.Generic;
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
    /// The Guizhou cost builder (GzOrgYbCostUpload): the outpatient upload record built from the API
    /// server's settlement, property, cost and disease rows, against a listener on loopback. (The
    /// inpatient builders ask the user through a WPF message box, so Mono can't run them.)
    /// </summary>
    [Collection("yb hosts")]
    public class GzOrgCostBuilderTests
    {
        private readonly Host api;

        public GzOrgCostBuilderTests(HostsFixture hosts)
        {
            api = hosts.Api;
        }

        /// <summary>
        /// The builder without its constructor: the constructor reads the upload settings page's
        /// defaults (a view model holding a WPF page, which Mono can't load); the outpatient builders
        /// don't read them.
        /// </summary>
        private static GzOrgYbCostUpload NewBuilder()
        {
            return (GzOrgYbCostUpload)System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof(GzOrgYbCostUpload));
        }

        /// <summary>
        /// Runs one of the outpatient builders. UploadYbCostDetail, which picks them, asks the cost
        /// upload page's view model whether the patient is an outpatient, and that class can't be
        /// loaded under Mono (WPF), so the builder is called directly.
        /// </summary>
        private static Task<YBUploadCostDetail> Build(string builder, object patient)
        {
            var method = typeof(GzOrgYbCostUpload).GetMethod(builder, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
            return (Task<YBUploadCostDetail>)method.Invoke(NewBuilder(), new[] { patient });
        }

        private static dynamic Patient(string islocal)
        {
            dynamic p = new ExpandoObject();
            p.patientkind = "MZ";
            p.islocal = islocal;
            p.RegisterId = "R100";
            p.SettleId = 55;
            p.PatientId = 9;
            return p;
        }

        private void Serve(object settlement)
        {
            api.Routes["GetYBSettleAllInfo"] = Host.Ok(JsonConvert.SerializeObject(settlement));
            api.Routes["yb_mz_jsxx02/query/listAll"] = Host.Ok(JsonConvert.SerializeObject(new object[]
            {
                new { code = "c1", valueCode = "v1" },
                new { code = "c2", valueCode = "x" },
                new { code = "c1", valueCode = "v2" },
            }));
            api.Routes["GetYbCostDetail"] = Host.Ok(JsonConvert.SerializeObject(new object[] { new { ITEM_CODE = "A1", ITEM_AMT = 2 } }));
            api.Routes["GetDiseInfo"] = Host.Ok(JsonConvert.SerializeObject(new object[]
            {
                new { OutDiag_Type = "", OutDiag_Name = "", InHosDiag_Name = "感冒", OutDiag_ICD = "J00", InHosDiag_ICD = "J06",
                      MedicalClinic_ID = "1", Out_Dept_XB_Code = "2", Out_Hosp_Date = new DateTime(2024, 3, 1, 10, 0, 0) },
            }));
            api.Routes["GetCostCategoryList"] = Host.Ok(JsonConvert.SerializeObject(new object[] { new { name = "西药费", amt = 12.5 } }));
        }

        [Fact]
        public async Task AnOutpatientRecordIsBuiltFromTheSettlementAndItsRows()
        {
            Serve(new { Id = "S1", YLLB = "11", XM = "张 三", DZ = "贵阳<市>", JZID = "J1", YBXT = "x" });
            YBUploadCostDetail detail = await Build("BuildMzInfo", Patient("1"));

            Assert.Equal("张三", (string)detail.CaseInfo.XM);
            Assert.Equal("贵阳市", (string)detail.CaseInfo.DZ);
            Assert.Equal("tester", (string)detail.CaseInfo.YBPlatform);
            Assert.Equal("", (string)detail.CaseInfo.YBXT);
            Assert.Equal("11", detail.YBProperties["YLLB"]);
            // A later row with the same code wins.
            Assert.Equal("v2", detail.YBCostProperties["c1"]);
            Assert.Equal("x", detail.YBCostProperties["c2"]);
            Assert.Equal(3, detail.MzYBJieSuanProperties.Count);
            Assert.Single(detail.CostList);
            Assert.Empty(detail.Surgeries);
            Assert.Empty(detail.ZhongZhengJianHu);

            // The disease row's blank discharge name falls back to the admission one; its own code is kept.
            var diagnosis = Assert.Single(detail.Diagnoses);
            Assert.Equal("感冒", diagnosis.Name);
            Assert.Equal("J00", diagnosis.ICDCode);
            Assert.Equal(new DateTime(2024, 3, 1, 10, 0, 0), diagnosis.Date);

            // The rows are asked for by the patient's registration and settlement, the cost detail by the record's id.
            Assert.Contains("settleId=55", api.To("listAll").Last().Query);
            Assert.Contains("registerId=R100", api.To("GetYBSettleAllInfo").Last().Query);
            Assert.Contains("id=S1", api.To("GetYbCostDetail").Last().Query);
        }

        [Fact]
        public async Task ANonLocalOutpatientGetsTheSameRecord()
        {
            Serve(new { Id = "S2", YLLB = "14", XM = "李四", DZ = "", JZID = "J2" });

            YBUploadCostDetail detail = await Build("BuildMzInfoYd", Patient("0"));

            Assert.Equal("14", detail.YBProperties["YLLB"]);
            Assert.Equal("李四", (string)detail.CaseInfo.XM);
            Assert.Single(detail.Diagnoses);
        }

        [Fact]
        public async Task ASettlementWithoutVisitIdIsRefusedBeforeTheDiseasesAreRead()
        {
            Serve(new { Id = "S3", YLLB = "11", XM = "王五", DZ = "", JZID = "" });
            int diseaseCalls = api.To("GetDiseInfo").Count;

            var ex = await Assert.ThrowsAsync<Exception>(() => Build("BuildMzInfo", Patient("1")));

            Assert.Equal("结算信息不完整，无法上传", ex.Message);
            Assert.Equal(diseaseCalls, api.To("GetDiseInfo").Count);
        }
    }
}
