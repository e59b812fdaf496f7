using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Threading.Tasks;
using RenneZa.DB.SQLite;
using RenneZa.His.Common.HisCache;
using RenneZa.His.YiBao.Fragments;
using RenneZa.His.YiBao.Model;
using Xunit;

namespace RenneZa.His.YiBao.Tests
{
    /// <summary>
    /// The LiaoNing cost builder (HuaXinYbCostUpload) building an outpatient visit's upload record from the visit, the
    /// department's doctors in the local cache and the insurance costs the API server (a listener on loopback) answers.
    /// </summary>
    [Collection("yb hosts")]
    public class HuaXinCostUploadTests
    {
        private readonly Host api;

        public HuaXinCostUploadTests(HostsFixture hosts)
        {
            api = hosts.Api;
        }

        private static dynamic Visit()
        {
            dynamic patient = new ExpandoObject();
            patient.RegNo = "R100";
            patient.MedEffno = "M1";
            patient.InsuBillno = "P1";
            patient.LayoutID = "310";
            patient.RegDate = "2024-05-01 08:00:00";
            patient.SettleInfo = null;
            patient.YbMedtype = "11";
            patient.HealthLevel = "VR05";
            patient.MedUI = null;
            patient.RegAttends = "12";
            patient.DocId = "12";
            patient.OidClinic = "C9";
            dynamic zd = new ExpandoObject();
            zd.Code = "J00";
            zd.Coding = "x01";
            zd.Name = "感冒";
            zd.Type = "1";
            patient.Diagnoses = new List<object> { zd };
            return patient;
        }

        /// <summary>
        /// The builder without its constructor, which reads the cost settings through the settings page's module id
        /// (a WPF page type that does not load under Mono); the settings are not read by these records.
        /// </summary>
        private static HuaXinYbCostUpload Builder()
        {
            return (HuaXinYbCostUpload)System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof(HuaXinYbCostUpload));
        }

        private static void Doctors()
        {
            RenneZa.His.Common.His.his.DepartmentIdInt = 5;
            string table = HisLocalCacheUtil.Doctor_Info;
            LocalDbCacheHelper.ExecutSql("DROP TABLE IF EXISTS " + table);
            LocalDbCacheHelper.ExecutSql("CREATE TABLE " + table + " (Id INTEGER, Name TEXT, DeptCode INTEGER, DepartmentId TEXT, IsDoctor INTEGER, WorkType TEXT, HospitalCode TEXT, bopen INTEGER)");
            LocalDbCacheHelper.ExecutSql("INSERT INTO " + table + " VALUES (11, 'Wang', 5, '5', 1, '08', 'H01', 1), (12, 'Zhao', 5, '5', 1, '09', 'H01', 1), (13, 'Qian', 6, '6', 1, '09', 'H01', 1)");
        }

        [Fact]
        public async Task TheUploadRecordCarriesTheVisitItsDoctorDiagnosesAndFeeLines()
        {
            Doctors();
            api.Routes["GetDrYbUploadCostV2"] = Host.Ok(
                "{\"List\":[{\"DT_WORK\":\"2024-05-01\",\"FIXMEDINS_CODE_NAME\":\"甲类药\",\"DRORD_TYPE_NAME\":\"药品\",\"IPOR_FEE_CODE\":\"X1\",\"NAME\":\"阿莫西林\"," +
                "\"DPNM_ID\":\"5\",\"DPNM_NAME\":\"内科\",\"RVDC_DEPT_ID\":\"5\",\"RVDC_DEPT_NAME\":\"内科\",\"DRORD_CREATEDR_ID\":\"12\",\"DRORD_CREATEDR_NAME\":\"Zhao\"," +
                "\"MLFL_CODE\":\"09\",\"PRIC\":12.5,\"AMOUNT\":3,\"MEDFEE_SUMAMT\":37.5}," +
                "{\"DT_WORK\":\"2024-05-01\",\"FIXMEDINS_CODE_NAME\":\"部分自费\",\"DRORD_TYPE_NAME\":\"检查\",\"IPOR_FEE_CODE\":\"X2\",\"NAME\":\"血常规\"," +
                "\"DPNM_ID\":\"5\",\"DPNM_NAME\":\"内科\",\"RVDC_DEPT_ID\":\"7\",\"RVDC_DEPT_NAME\":\"检验科\",\"DRORD_CREATEDR_ID\":\"12\",\"DRORD_CREATEDR_NAME\":\"Zhao\"," +
                "\"MLFL_CODE\":\"03\",\"PRIC\":1.333,\"AMOUNT\":2.5,\"MEDFEE_SUMAMT\":3.3325}]}");

            YBUploadCostDetail detail = await Builder().GetUploadCostDetail(new YBContext(), Visit());

            Assert.Contains(api.To("GetDrYbUploadCostV2"), r => r.Query.Contains("registerId=R100"));
            Assert.Equal("R100", detail.lsh);
            Assert.Equal("102", detail.otp_reg_recel_bcyy);
            Assert.Equal("01", detail.otp_reg_mgt_cost);
            // The visit's doctor from the department's doctors, with the qualification of the title code.
            var doctor = Assert.Single(detail.clinic_doctor_list);
            Assert.Equal("12", doctor.dr_code);
            Assert.Equal("Zhao", doctor.dr_name);
            Assert.Equal("221", doctor.dr_qlfc);
            var diag = Assert.Single(detail.diagnose_list);
            Assert.Equal("J00(x01)", diag.diag_code);
            Assert.Equal("1", diag.diag_srt_no);
            Assert.Equal(2, detail.fee_list.Count);
            OrderInfo drug = detail.fee_list[0], test = detail.fee_list[1];
            // A three-character insurance class name is level "1"/"21".
            Assert.Equal(new[] { "1", "21", "1" }, new[] { drug.med_chrgitm_lv, drug.chrgitm_lv, drug.list_type });
            Assert.Equal(new object[] { "3.00", "37.50", "1", "37.50" }, new[] { drug.cnt, drug.det_item_fee_sumamt, drug.feedetl_sn, drug.medfee_sumamt });
            // A self-pay name that is not three characters long is level "0"/"31"; the line total is the unrounded product.
            Assert.Equal(new[] { "0", "31", "3" }, new[] { test.med_chrgitm_lv, test.chrgitm_lv, test.list_type });
            Assert.Equal(new object[] { "2.50", "3.33", "2" }, new[] { test.cnt, test.det_item_fee_sumamt, test.feedetl_sn });
        }

        [Fact]
        public async Task TheQueryRecordReadsTheClinicFeeDetailOfTheVisit()
        {
            Doctors();
            api.Routes["qry_clinic_fee_detl"] = Host.Ok(
                "{\"mxcf_result\":[{\"dt_work\":\"2024-05-01\",\"fixmedins_code_name\":\"丙类中成药\",\"drord_type_name\":\"治疗\",\"ybmlfl_code\":\"Y1\",\"ipor_fee_code\":\"F1\"," +
                "\"name\":\"针灸\",\"dpnm_id\":\"5\",\"dpnm_name\":\"内科\",\"bilg_dr_codg\":\"12\",\"rvdc_dept_id\":\"5\",\"rvdc_dept_name\":\"内科\",\"drord_createdr_id\":\"12\"," +
                "\"drord_createdr_name\":\"Zhao\",\"ybrwxm_code\":\"T1\",\"ybrwxm_name\":\"针灸\",\"kyc10_lssj\":20,\"kyc10_sysl\":1,\"kyc10_lszj\":20,\"mxxh\":\"7\",\"mxcf_xj\":20}]}");

            YBUploadCostDetail detail = await Builder().GetUploadQueryCostDetail(new YBContext(), Visit());

            Assert.Contains(api.To("qry_clinic_fee_detl"), r => r.Query.Contains("oid_clinic=C9"));
            var line = Assert.Single(detail.fee_list);
            // A five-character insurance name is class "3"/"23"; the line number is the source's own.
            Assert.Equal(new[] { "3", "23", "3" }, new[] { line.med_chrgitm_lv, line.chrgitm_lv, line.list_type });
            Assert.Equal("7", line.feedetl_sn);
            Assert.Equal("Y1", line.med_list_codg);
            Assert.Equal("J00", detail.diagnose_list.Single().diag_code);
        }
    }
}
