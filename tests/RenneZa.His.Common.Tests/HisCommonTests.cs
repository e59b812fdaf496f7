using System;
using System.Collections.Generic;
using System.Dynamic;
using System.IO;
using System.Threading.Tasks;
using RenneZa.Common.Model;
using RenneZa.Common.Network;
using RenneZa.Common.Util;
using RenneZa.DB.SQLite;
using RenneZa.His.Common.Helper;
using RenneZa.His.Common.HisCache;
using RenneZa.His.Common.Util;
using ICSharpCode.SharpZipLib.Zip;
using Renneza.Service.Client;
using Renneza.Service.Client.Network;
using Xunit;

namespace RenneZa.His.Common.Tests
{
    // One class: the jobs share the session (His.his), the local databases and the server line,
    // so they run in turn. Windows (alerts) do not load under Mono, so only logic is driven here.
    public class HisCommonTests : IDisposable
    {
        private readonly LoopbackServer server = new LoopbackServer();

        public HisCommonTests()
        {
            AppConfig.Config.ApiUrl = server.Url;
            NetUtils.SetApiUrl("");
            His.his.HospitalCode = "H01";
            His.his.HospitalName = "Test Hospital";
            His.his.SysParam = new Dictionary<string, object>();
            HisConfiguration.InitializeConfig("his_test");
        }

        public void Dispose() => server.Dispose();

        private static string Ok(string result) => "{\"status\":200,\"code\":200,\"message\":\"ok\",\"result\":" + result + "}";

        [Fact]
        public void Settings_SetReadBackTypedAndDelete_RaiseChangeOnlyOnChange()
        {
            foreach (var key in new[] { "printer", "copies", "preview" }) HisConfiguration.DelConfig(key);
            var changes = new List<string>();
            HisConfiguration.OnHisConfigurationChanged = a => changes.Add(a.Mode + ":" + a.Key + "=" + a.NewValue);
            try
            {
                HisConfiguration.SetConfig("printer", "it's A4");
                HisConfiguration.SetConfig("printer", "it's A4");
                HisConfiguration.SetConfig("copies", 3);
                HisConfiguration.SetConfig("preview", true);

                Assert.Equal("it's A4", HisConfiguration.GetConfig("printer", ""));
                Assert.Equal(3, HisConfiguration.GetIntConfig("copies"));
                Assert.True(HisConfiguration.GetBoolConfig("preview"));
                Assert.Equal(10, HisConfiguration.GetIntConfig("missing"));

                HisConfiguration.DelConfig("printer");
                Assert.Equal("none", HisConfiguration.GetConfig("printer", "none"));
                Assert.Equal(new[] { "Set:printer=it's A4", "Set:copies=3", "Set:preview=True", "Delete:printer=" }, changes);
            }
            finally
            {
                HisConfiguration.OnHisConfigurationChanged = null;
            }
        }

        [Fact]
        public void Parameters_EncryptedValueIsStoredHiddenAndReadBack_SwitchDefaultsToOne()
        {
            HisModule.SetHisParam(HisSysParam.SYS_PA_100069, "http://pacs/apply", true);
            HisModule.SetHisParam(HisSysParam.SYS_PA_100228, "1");

            Assert.NotEqual("http://pacs/apply", His.his.SysParam[HisSysParam.SYS_PA_100069.ToString()]);
            Assert.Equal("http://pacs/apply", HisModule.HisParam(102000, HisSysParam.SYS_PA_100069, "", true));
            Assert.True(HisModule.HaveHisParam(102000, HisSysParam.SYS_PA_100069, "http://pacs/apply", "", true));
            Assert.True(HisModule.HaveHisParam(990000L, HisSysParam.SYS_PA_100228));
            Assert.Equal("dflt", HisModule.HisParam(102000, HisSysParam.SYS_PA_100241, "dflt"));
            Assert.False(HisModule.HaveHisParam(102000, HisSysParam.SYS_PA_100241));
            Assert.Equal(1, HisModule.HisParam<int>(990000L, HisSysParam.SYS_PA_100228, 0));
            Assert.Equal(7, HisModule.HisParam<int>(990000L, HisSysParam.SYS_PA_100241, 7));
            Assert.Equal(7, HisModule.HisParam<int>(102000, HisSysParam.SYS_PA_100069, 7)); // not a number
        }

        [Fact]
        public async Task DictionaryTable_FilledFromServer_QueriedWithLocalCachedQuery()
        {
            // "2378"/"2422"/"2518" are 023's stable texts for its hidden definition keys: a local,
            // cached table whose rows are downloaded under its key.
            IDictionary<string, object> def = new ExpandoObject();
            def["AllowLocal"] = "2378"; def["DbTableType"] = "2422"; def["2518"] = "1";
            def["TableName"] = HisLocalCacheUtil.Department; def["DtoType"] = "dept"; def["Type"] = "-";
            LocalDbCacheHelper.InitializeDb(new List<object> { def });
            LocalDbCacheHelper.ExecutSql("DROP TABLE IF EXISTS " + HisLocalCacheUtil.Department);
            LocalDbCacheHelper.ExecutSql("CREATE TABLE " + HisLocalCacheUtil.Department + " (Id INTEGER PRIMARY KEY AUTOINCREMENT, Name TEXT, ParentId INTEGER, bopen INTEGER)");
            server.Routes["/QUERY_DATA_V2_BYENTITY_ASYNCdept"] = Ok("[{\"Id\":11,\"Name\":\"内科\",\"ParentId\":1,\"bopen\":1},"
                + "{\"Id\":12,\"Name\":\"外科\",\"ParentId\":1,\"bopen\":1},{\"Id\":13,\"Name\":\"停用科\",\"ParentId\":1,\"bopen\":0}]");

            Assert.Equal(2, await HisLocalCacheUtil.CheckDateAndDown(HisLocalCacheUtil.Department));

            var open = LocalCachedQuery<CachedDepartment>.New().Query();
            Assert.Equal(new[] { "内科", "外科" }, open.ConvertAll(d => d.Name));
            // the local table keys the rows itself (1, 2, 3 in download order)
            Assert.Equal("外科", LocalCachedQuery<CachedDepartment>.New().Where("Id", 2).QueryOne().Name);
            Assert.Equal("内科", HisUtils.FindDeptName("1"));
        }

        [Fact]
        public async Task OnlineStart_FillsEveryRegisteredTable_AndStaysOnline()
        {
            var defs = new List<object>();
            foreach (var t in new[] { (HisLocalCacheUtil.YaoPin_Info, "drug"), (HisLocalCacheUtil.Department, "dept"), (HisLocalCacheUtil.Dict_Group, "group") })
            {
                IDictionary<string, object> def = new ExpandoObject();
                def["AllowLocal"] = "2378"; def["DbTableType"] = "2422"; def["2518"] = "1";
                def["TableName"] = t.Item1; def["DtoType"] = t.Item2; def["Type"] = "-";
                defs.Add(def);
                LocalDbCacheHelper.ExecutSql("DROP TABLE IF EXISTS " + t.Item1);
                LocalDbCacheHelper.ExecutSql("CREATE TABLE " + t.Item1 + " (Id INTEGER PRIMARY KEY AUTOINCREMENT, Name TEXT)");
            }
            LocalDbCacheHelper.InitializeDb(defs);
            server.Routes["/QUERY_DATA_V2_BYENTITY_ASYNCdrug"] = Ok("[{\"Name\":\"阿莫西林\"}]");
            server.Routes["/QUERY_DATA_V2_BYENTITY_ASYNCdept"] = Ok("[{\"Name\":\"内科\"},{\"Name\":\"外科\"}]");
            server.Routes["/QUERY_DATA_V2_BYENTITY_ASYNCgroup"] = Ok("[{\"Name\":\"一组\"}]");
            HisLocalCacheUtil.IsOutLineRuning = false;

            await HisLocalCacheUtil.LoadCacheDatas(true, false, null);

            Assert.Equal(2, LocalDbCacheHelper.QueryDatas("select Name from " + HisLocalCacheUtil.Department, null).Count);
            Assert.Single(LocalDbCacheHelper.QueryDatas("select Name from " + HisLocalCacheUtil.Dict_Group, null));
            Assert.False(HisLocalCacheUtil.IsOutLineRuning);
            Assert.True(HisLocalCacheUtil.IsInitComplete);
        }

        [Fact]
        public void DrugList_OfAnEmptyDrugTable_ComesBackEmptyInsteadOfWaitingForever()
        {
            LocalDbCacheHelper.ExecutSql("DROP TABLE IF EXISTS " + HisLocalCacheUtil.YaoPin_Info);
            LocalDbCacheHelper.ExecutSql("CREATE TABLE " + HisLocalCacheUtil.YaoPin_Info + " (Id INTEGER PRIMARY KEY AUTOINCREMENT, Name TEXT)");
            HisLocalCacheUtil.ResetYaoPinDatas();

            var load = Task.Run(() => HisLocalCacheUtil.YaoPinDatas());

            Assert.True(load.Wait(TimeSpan.FromSeconds(10)));
            Assert.Empty(load.Result);
        }

        [Fact]
        public async Task OfflineFallback_OfAnEmptyDrugDownload_LeavesNoRefreshToWaitFor()
        {
            IDictionary<string, object> def = new ExpandoObject();
            def["AllowLocal"] = "2378"; def["DbTableType"] = "2422"; def["2518"] = "1";
            def["TableName"] = HisLocalCacheUtil.YaoPin_Info; def["DtoType"] = "drug"; def["Type"] = "-";
            LocalDbCacheHelper.InitializeDb(new List<object> { def });
            LocalDbCacheHelper.ExecutSql("DROP TABLE IF EXISTS " + HisLocalCacheUtil.YaoPin_Info);
            LocalDbCacheHelper.ExecutSql("CREATE TABLE " + HisLocalCacheUtil.YaoPin_Info + " (Id INTEGER PRIMARY KEY AUTOINCREMENT, Name TEXT)");
            server.Routes["/QUERY_DATA_V2_BYENTITY_ASYNCdrug"] = Ok("[]");

            Assert.Equal(0, await HisLocalCacheUtil.LoadCacheDatas(true, false, null));

            Assert.True(HisLocalCacheUtil.WaitRefreshed().Wait(TimeSpan.FromSeconds(5)));
        }

        [Theory]
        [InlineData(-1, false)]  // client clock before the stored server time
        [InlineData(4, false)]   // more than three days past it
        [InlineData(2, true)]
        public async Task LeaseCheck_RefusesClocksOutsideThreeDaysAfterServerTime(int daysSinceServerTime, bool passes)
        {
            server.Routes["/His/Cache/TableDatas"] = Ok("[]");
            LocalDbCacheHelper.ExecutSql("DROP TABLE IF EXISTS Option");
            LocalDbCacheHelper.ExecutSql("CREATE TABLE Option (HisID TEXT, HisValue TEXT)");
            LocalDbCacheHelper.ExecutSql("insert into Option(HisID, HisValue) values('SERVER_TIME', @t)",
                new Dictionary<string, object> { { "t", DateTimeUtil.DateTimeToLongTimeStamp(DateTime.Now.AddDays(-daysSinceServerTime)).ToString() } });
            HisLocalCacheUtil.IsOutLineRuning = true;

            try { await HisLocalCacheUtil.CacheInitData("all"); }
            catch (Exception) { } // the refusal is shown in a window, which Mono cannot load

            Assert.Equal(passes, HisLocalCacheUtil.IsInitComplete);
        }

        [Fact]
        public async Task AuditToken_PassesOnlyWhenTheServerAcceptsTheTokenForTheModule()
        {
            ServiceRequestV2.Token = "t1";
            server.Routes["/appCommon/decodeTokenNew"] = Ok("{}");
            Assert.Equal(0, await HisModule.AuditToken(APIModule.Lis));
            Assert.Equal("module=Lis", server.Query);
            Assert.Equal("Bearer t1", server.Headers["token"]);

            server.Routes["/appCommon/decodeTokenNew"] = "{\"status\":401,\"message\":\"expired\"}";
            int refused;
            try { refused = await HisModule.AuditToken(APIModule.Lis); }
            catch (Exception) { refused = 1; } // the refusal is shown in a window, which Mono cannot load
            Assert.NotEqual(0, refused);
        }

        [Fact]
        public void AmountInCapitals_UnitsPerDigit_ZeroInsideWrittenOnce_WholeEndsInZheng()
        {
            var builder = new ReportBuilder();
            Assert.Equal("壹拾贰元叁角整", builder.ToDaXie(12.30m));
            Assert.Equal("壹拾元零伍分", builder.ToDaXie(10.05m));
            Assert.Equal("零圆整", builder.ToDaXie(0m));
        }

        [Fact]
        public void Gzip_ChineseText_ComesBackAsWritten_WithTheDefaultEncodings()
        {
            Assert.Equal("门诊处方：阿莫西林", GzipUtils.DecompressString(GzipUtils.CompressString("门诊处方：阿莫西林")));
        }

        [Fact]
        public void Fzzb_NameFromTheDictionary_ElseTheCode_EmptyWithoutCode()
        {
            LocalDbCacheHelper.ExecutSql("DROP TABLE IF EXISTS " + HisLocalCacheUtil.Dict_Group);
            LocalDbCacheHelper.ExecutSql("CREATE TABLE " + HisLocalCacheUtil.Dict_Group + " (cGroupId TEXT, Id TEXT, Name TEXT, NLEVEL INTEGER, SORT INTEGER)");
            LocalDbCacheHelper.ExecutSql("insert into " + HisLocalCacheUtil.Dict_Group + " values('FZZB', '1', '一组', 1, 1), ('XINGBIE', '2', '女', 1, 1)");

            Assert.Equal("一组", HisUtils.GetFzzb("1"));
            Assert.Equal("2", HisUtils.GetFzzb("2"));
            Assert.Equal("", HisUtils.GetFzzb(null));
        }

        [Fact]
        public void PacsData_OfTheRequestUnpackedIntoThePatientsFolder_WhichNamesThePacsPatient()
        {
            string root = Path.Combine(Path.GetTempPath(), "pacs_" + Guid.NewGuid().ToString("N"));
            PacsConstant.ZipSavePath = Path.Combine(root, "zip");
            PacsConstant.PacsFilmOnlyView = Path.Combine(root, "view");
            PacsConstant.ServerIpAddr = new Uri(server.Url).Host;
            PacsConstant.WebServerPort = new Uri(server.Url).Port;
            var zip = new MemoryStream();
            using (var zs = new ZipOutputStream(zip))
            {
                zs.PutNextEntry(new ZipEntry("A1.tgl"));
                zs.Write(new byte[] { 1, 2, 3 }, 0, 3);
            }
            server.Files["/P1/A1.zip"] = zip.ToArray();
            PacsUtils.IsZipOperating = true;

            PacsUtils.RevertData("Zhang", "A1", "P1");

            Assert.False(PacsUtils.IsZipOperating);
            Assert.Equal(3, new FileInfo(Path.Combine(PacsUtils.GetPatID("P1"), "A1.tgl")).Length);
            Assert.Equal("P1", PacsUtils.GetPatIDByApplyNo("A1", "P1"));
            Assert.Equal("P1", PacsUtils.GetPatIDByApplyNo("A1", "P2"));
            Assert.Equal("P3", PacsUtils.GetPatIDByApplyNo("B9", "P3"));
            Directory.Delete(root, true);
        }

        [Fact]
        public void ReportData_BuiltFromItsSqlThroughTheServer()
        {
            // ReportHelper itself holds a WPF window and cannot load under Mono; these are the
            // steps its BuildReportData runs: the report's script, its SQL run by the server, the XML.
            server.Routes["/api/v1/BaseReport/FindScriptById/42"] = Ok("{\"records\":\"<report><dataSource/></report>\"}");
            server.Routes["/api/persistent/find"] = Ok("{\"Data\":[{\"name\":\"阿莫西林\",\"qty\":3},{\"name\":\"A&B\",\"qty\":1.5}]}");

            Assert.Equal("<report><dataSource/></report>", RenneZa.His.Common.Api.BaseReportApi.GetScript(42));
            var table = new DataAccessor().Find("select name, qty from drug where dept = @dept", null,
                new Dictionary<string, object> { { "dept", "11" }, { "at", new DateTime(2024, 3, 5) } });
            var report = new ReportBuilder();
            report.FillData(table);
            report.AddParam("title", "<药品清单>");
            var xml = report.BuildReportDataXml();

            Assert.Contains("\"sql\":\"select name, qty from drug where dept = @dept\"", server.RequestBody);
            Assert.Contains("\"dept\":\"11\"", server.RequestBody);
            Assert.Contains("\"at\":\"Date(", server.RequestBody);
            Assert.Equal("<?xml version=\"1.0\" encoding=\"utf-8\"?><NewDataSet><Xml><Data><root><result><name>阿莫西林</name><qty>3</qty></result>"
                + "<result><name>A&amp;B</name><qty>1.5</qty></result></root></Data><title><![CDATA[<药品清单>]]></title></Xml></NewDataSet>", xml);
        }

        [Fact]
        public void Parameter_by_name_compares_the_stored_text_or_the_default()
        {
            His.his.SysParam["YYSF_CF"] = "2";

            Assert.True(HisModule.HaveHisParam("3012", "YYSF_CF", "2", "1"));
            Assert.False(HisModule.HaveHisParam("3012", "YYSF_CF", "1", "1"));
            Assert.True(HisModule.HaveHisParam("3005", "SYS_179", "1", "1"));
            Assert.False(HisModule.HaveHisParam("3005", "SYS_179", "1"));
        }

        [Fact]
        public async Task Data_cache_loads_once_keeps_no_null_and_reloads_after_removal()
        {
            int calls = 0;
            Func<Task<List<object>>> loader = () => { calls++; return Task.FromResult(new List<object> { calls }); };
            Func<Task<List<object>>> nothing = () => { calls++; return Task.FromResult<List<object>>(null); };

            var first = await HisLocalCacheUtil.LoadDataCacheAsync("test-items", loader);
            var second = await HisLocalCacheUtil.LoadDataCacheAsync("test-items", loader);
            Assert.Same(first, second);
            Assert.Null(await HisLocalCacheUtil.LoadDataCacheAsync("test-none", nothing));
            Assert.Null(await HisLocalCacheUtil.LoadDataCacheAsync("test-none", nothing));
            HisLocalCacheUtil.RemoveCache("test-items");
            var third = await HisLocalCacheUtil.LoadDataCacheAsync("test-items", loader);

            Assert.Equal(4, calls);
            Assert.Equal(4, third[0]);
        }

        [Fact]
        public void Id_number_of_18_or_15_digits_passes_with_its_birth_date_and_a_bad_date_is_refused()
        {
            var result = HisUtils.CheckIdentityCardNumber("110105200002290027");
            Assert.True(result.IsSuccess);
            Assert.Equal("2000-02-29", result.BirthDate);
            Assert.False(HisUtils.CheckIdentityCardNumber("110105200002300027").IsSuccess);
            // 2001 is no leap year: the date check refuses it.
            Assert.False(HisUtils.CheckIdentityCardNumber("110105200102290027").IsSuccess);

            // The 15-digit form: a two-digit year read as 19xx, the last digit gives the sex.
            var old = HisUtils.CheckIdentityCardNumber("410101851231101");
            Assert.True(old.IsSuccess);
            Assert.Equal("1985-12-31", old.BirthDate);
            Assert.Equal("男", old.Sex);
            Assert.False(HisUtils.CheckIdentityCardNumber("410101850230101").IsSuccess);
        }

        [Fact]
        public void Insurance_match_lookups_send_their_own_code_and_ybcode_in_the_query()
        {
            server.Reply(Ok("{\"item\":{\"ZflxCode\":\"甲\",\"ZflxName\":\"甲类\"}}"));
            dynamic first = new ExpandoObject(), second = new ExpandoObject();

            HisUtils.GetYbMatchItemByCode("Y001", first, true);
            Assert.Equal("orgCode=H01&code=Y001&ybcode=60", server.Query);
            // a patient insured under 61... is looked up under CaiyuanCode
            HisUtils.GetYbMatchItemByCode("Y002", second, true, false, 610001);
            Assert.Equal("orgCode=H01&code=Y002&ybcode=61", server.Query);
            Assert.Equal("甲", (string)second.YbCode);
        }
    }
}
