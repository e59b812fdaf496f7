using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Dynamic;
using System.IO;
using System.Text;
using BribeFen.TDataWork;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RenneZa.Common.Util;
using RenneZa.ThirdParty.Interface.ElectronicInvoice.Plug.LiaoNing;
using RenneZa.ThirdParty.Interface.GxDip;
using RenneZa.ThirdParty.Interface.Pay;
using RenneZa.ThirdParty.Interface.Pay.Model;
using SqlSugar;
using Xunit;

namespace RenneZa.ThirdParty.Interface.Tests
{
    public class ServerFixture : IDisposable
    {
        public LoopbackServer Server { get; } = new LoopbackServer();
        public void Dispose() => Server.Dispose();
    }

    [CollectionDefinition("loopback")]
    public class LoopbackCollection : ICollectionFixture<ServerFixture> { }

    [Collection("loopback")]
    public class InterfaceTests
    {
        private readonly LoopbackServer server;

        public InterfaceTests(ServerFixture fixture)
        {
            server = fixture.Server;
            // The API server is the ApiUrl setting; every outside service is pointed at the same
            // listener through its own address setting.
            RenneZa.Common.Model.AppConfig.Config.ApiUrl = server.Url;
            Renneza.Service.Client.Network.NetUtils.SetApiUrl("");
            RenneZa.His.Common.His.his.HospitalCode = "H01";
            RenneZa.His.Common.His.his.UserId = 7;
            RenneZa.His.Common.His.his.UserName = "张三";
        }

        private static string Api(object result) =>
            JsonConvert.SerializeObject(new { status = 200, code = 200, message = "ok", result });

        private static string Meb(object message) => JsonConvert.SerializeObject(new
        {
            data = Convert.ToBase64String(Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(new
            {
                Result = "S0000",
                Message = Convert.ToBase64String(Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(message)))
            })))
        });

        [Fact]
        public void ElectronicInvoiceIsIssuedSavedAndVoidedOnThePlatform()
        {
            RenneZa.His.Common.His.his.SysParam = new Dictionary<string, object> { { "100071", "GZ;x;" + server.Url + "/meb;app1;key1;MZ01;ZY01" } };
            var row = new Dictionary<string, object>
            {
                { "p_code", "5" }, { "p_name", "西药费" }, { "f_money", "12.50" }, { "f_spec", "" },
                { "序号", "1" }, { "费用类别代码", "5" }, { "费用类别名称", "西药费" }, { "项目代码", "Y1" }, { "项目名称", "阿莫西林" },
                { "规格描述", "0.25g" }, { "计价单位", "盒" }, { "单价", "12.50" }, { "数量", "1" }, { "合计金额", "12.50" }
            };
            var settlement = new Dictionary<string, object>
            {
                { "JieSuanID", "JS1" }, { "Collect", "李四" }, { "DateTime", "2024-03-05 10:00:00" }, { "KpOption", "王五" }, { "Operator", "王五" },
                { "JsTotalFeesAmt", "12.50" }, { "OwnPay", "12.50" }, { "ReimbursementAmt", "0" }, { "Sex", "男" }, { "Age", "30" },
                { "CardType", "1" }, { "CardNo", "C1" }, { "PatientNo", "P1" }, { "ConsultationDateTime", "2024-03-05 09:00:00" }
            };
            server.Handler = (path, body) =>
                path == "/10192" ? Api(new { data = new[] { new { HisFylxbm = 5, BuiType = 0, DssFylxbm = "02", DssName = "西药" } } })
                : path == "/10188" ? Api(new Dictionary<string, object> { { "结算信息", settlement }, { "详细", new[] { row } } })
                : path == "/10191" || path == "/10190" ? Api(new { data = new { BatchCode = "B1", No = "N1" } })
                : path.EndsWith("/services/BelviVexMEBWriteOffEBillRequest") || path.Contains("WriteOff") ? Meb(new { EScarletBillBatchCode = "RB1", EScarletBillNo = "RN1", EScarletRandom = "R9" })
                : path.StartsWith("/meb/services/") ? Meb(new { BillBatchCode = "B1", BillNo = "N1", Random = "R1", CreateTime = "2024-03-05 10:00:01", BillQRCode = "QR" })
                : Api(true);
            var plug = new RenneZa.ThirdParty.Interface.ElectronicInvoice.Plug.GuiZhou.GzElectronicInvoicePlug();

            Assert.True(plug.Init());
            var table = plug.MzJieSuanKaiPiao(new RenneZa.ThirdParty.Interface.ElectronicInvoice.Model.InvoiceInfo { JieSuanID = "JS1" });
            Assert.True(RenneZa.ThirdParty.Interface.ElectronicInvoice.Dao.ElectronicInvoiceDao.SaveMzInvoiceToService(table));
            var voided = plug.MzJieSuanUndo(new RenneZa.ThirdParty.Interface.ElectronicInvoice.Model.ReturnInvoiceInfo { JieSuanID = "JS1", InvoiceTable = table, Reason = "退费" });

            Assert.Equal("N1", table.No);
            Assert.Equal("1", table.Status);
            var bill = JObject.Parse(Encoding.UTF8.GetString(Convert.FromBase64String(JObject.Parse(server.Bodies[System.Linq.Enumerable.First(server.Bodies.Keys, k => k.Contains("Outpatient"))]).Value<string>("data"))));
            Assert.All(bill.SelectTokens("$..chargeCode"), t => Assert.Equal("02", t.ToString()));
            Assert.Contains("\"No\":\"N1\"", server.Bodies["/10193"]);
            Assert.Equal("RN1", voided.No);
            Assert.Equal("4", voided.Status);

            // The issued bill goes on to the insurance platform through the upload service.
            var upload = RenneZa.ThirdParty.Interface.EInvoiceUpload.EInvoiceUploadService.New();
            Assert.True(upload.MzUploadInvoice(new RenneZa.ThirdParty.Interface.ElectronicInvoice.Model.InvoiceInfo { JieSuanID = "JS1", InvoiceTable = table }));
            var sentUpload = JObject.Parse(Encoding.UTF8.GetString(Convert.FromBase64String(JObject.Parse(server.Bodies["/meb/services/uploadEBill"]).Value<string>("data"))));
            Assert.Equal("N1", sentUpload.Value<string>("BillNo"));
            Assert.Equal("02", sentUpload.Value<string>("BusType"));
            Assert.True(upload.ZyQueryUploadResult(new RenneZa.ThirdParty.Interface.ElectronicInvoice.Model.InvoiceInfo { JieSuanID = "JS1" }));

            RenneZa.His.Common.His.his.SysParam = new Dictionary<string, object> { { "100071", "GZ;x" } };
            Assert.Equal("请检查大数据电子发票收费参数设置", Assert.Throws<Exception>(() => plug.Init()).Message);
        }

        [Fact]
        public void PaymentPlugOrdersPaysQueriesAndRefundsThroughTheApiServer()
        {
            server.Handler = (path, body) =>
                path.EndsWith("/CreateOrder") ? Api(new { No = "O1", Info = "qr" })
                : path.EndsWith("/Pay") ? Api(true)
                : path.EndsWith("/Refund") ? Api(new { PaySuccess = true, OrderNo = "O1" })
                : Api(false);
            var plug = PayInterfaceFactory.Create(1011);
            plug.RequestUrl = server.Url + "/wx";
            dynamic order = new ExpandoObject();
            order.Fee = 1234;
            dynamic pay = new ExpandoObject();
            pay.OrderNo = "O1";
            pay.PayCode = "1346";

            OrderModel created = plug.CreateOrder(order);
            PayResultModel paid = plug.Pay(pay);
            bool queried = plug.ResultQuery(pay);
            PayResultModel refunded = plug.Refund(pay);

            Assert.Equal("O1", created.No);
            Assert.Contains("1234", server.Bodies["/wx/CreateOrder"]);
            Assert.True(paid.PaySuccess);
            Assert.Equal("O1", paid.OrderNo);
            Assert.False(queried);
            Assert.True(refunded.PaySuccess);
            Assert.Null(PayInterfaceFactory.Create(9999));
        }

        [Fact]
        public void DrugCodeUploadCallsTheServiceAndTheEngineWorkersFillTheForm()
        {
            GxDipApi.user_id = "u1";
            GxDipApi.token = "t1";
            GxDipApi.api_url = server.Url + "/gxdip";
            // InitApi (which shows message boxes) cannot run under Mono; its success state is set here.
            typeof(GxDipApi).GetField("authStatus", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, (bool?)true);
            server.Handler = (path, body) => "{\"code\":\"5203\",\"desc\":\"ok\",\"result\":{\"id\":\"9\"}}";

            var result = GxDipApi.CallService("5203", new { drug = "86900001" });

            var sent = JObject.Parse(server.Bodies["/gxdip"]);
            Assert.Equal("5203", sent.Value<string>("service_id"));
            Assert.Equal("u1", sent.Value<string>("user_id"));
            Assert.Contains("86900001", sent.Value<string>("content"));
            Assert.Equal("5203", result.code);

            var form = new Dictionary<string, object> { { "EXAMINE_ITEM_ZDMC", "" }, { "EXAMINE_ITEM_REVIEWER", "" }, { "HIS_OPERATE_DOCTOR_ID", "D1" }, { "HIS_HOS_RESPONSIBLE_DOCTOR_ID", "" } };
            var items = new List<object> { Item("1", "诊断A", "王", "1", "X1", "甲"), Item("3", "", "", "v3", "X3", "丙"), Item("4", "", "", "v4", "X4", "丁") };
            var context = new TDataWorkContext(null);
            context["MAIN_VALUES"] = form;
            context["SAVE_DATA"] = items;
            new MedicalCaseWorker().Run(context);

            Assert.Equal("诊断A", form["EXAMINE_ITEM_ZDMC"]);
            Assert.Equal("1", form["EXAMINE_ITEM_OPERATOR"]);
            Assert.Equal("丙", form["ITEM_NAME_1"]);
            Assert.Equal("v3", form["MAIN_ITEM_NAME"]);
            Assert.Equal("X4", form["WEI_ITEM_CODE_1"]);
            Assert.Equal("D1", form["HIS_OPERATE_DOCTOR_ID"]);
            Assert.Equal(GxDipApi.bmi_code, form["HIS_HOS_RESPONSIBLE_DOCTOR_ID"]);

            dynamic row = new ExpandoObject();
            foreach (var k in new[] { "sfzbh", "patientno", "his_patient_id", "cardno", "cardtype", "patientname", "sex", "sfzh", "birthdate" })
                ((IDictionary<string, object>)row)[k] = k;
            row.drug = "86900001";
            context["Param_List"] = new List<object> { row };
            new OperationListWorker().Run(context);
            Assert.False(((IDictionary<string, object>)row).ContainsKey("sfzbh"));
            Assert.Equal("sfzbh", ((dynamic)((List<object>)row.MedicalTest)[0]).sfzbh);
        }

        private static object Item(string yzbj, string zdmc, string operater, string value, string code, string name)
        {
            dynamic d = new ExpandoObject();
            d.YZBJ = yzbj; d.ZDMC = zdmc; d.OPERATER = operater; d.ITEM_VALUE = value; d.ITEM_CODE = code; d.ITEM_NAME = name;
            return d;
        }

        [Fact]
        public void SmartAuditChoosesThePlugFromTheSettingAllowsThroughItAndStopsWithoutOne()
        {
            var fees = new List<object> { new { ItemCode = "Y1", Money = 12.5m } };

            RenneZa.His.Common.His.his.SysParam = new Dictionary<string, object> { { "100250", "523001;1;" + server.Url + ";k" } };
            Assert.True(RenneZa.ThirdParty.Interface.SmartAudit.SmartAuditService.IsUse());
            var audit = RenneZa.ThirdParty.Interface.SmartAudit.SmartAuditService.New();
            Assert.True(audit.ZyShouFeiRegister(null, fees).Result);
            Assert.True(audit.ZyYuJieSuan(null).Result);
            Assert.True(audit.CheckAggregationNew(new System.Dynamic.ExpandoObject(), fees).Result);

            // The HeiLongJiang and LiaoNing insurance plug-ins' ids choose the plugs that audit through their centres.
            RenneZa.His.Common.His.his.SysParam = new Dictionary<string, object> { { "100250", "2306;1" } };
            Assert.IsType<RenneZa.ThirdParty.Interface.SmartAudit.Pulg.HeiLongJiang.HljSmartAuditPlug>(RenneZa.ThirdParty.Interface.SmartAudit.SmartAuditInterfaceFactory.Create());
            RenneZa.His.Common.His.his.SysParam = new Dictionary<string, object> { { "100250", "2106;1" } };
            Assert.Equal("LnDlSmartAuditPlug", RenneZa.ThirdParty.Interface.SmartAudit.SmartAuditInterfaceFactory.Create().GetType().Name);

            // A setting that names no plug stops the audit before anything is sent; "0" switches it off.
            RenneZa.His.Common.His.his.SysParam = new Dictionary<string, object> { { "100250", "X;0" } };
            Assert.False(RenneZa.ThirdParty.Interface.SmartAudit.SmartAuditService.IsUse());
            Assert.Equal("获取智能审方配置接口失败！", Assert.Throws<Exception>(() => RenneZa.ThirdParty.Interface.SmartAudit.SmartAuditService.New()).Message);
            Assert.Null(RenneZa.ThirdParty.Interface.SmartAudit.SmartAuditInterfaceFactory.Create());
        }

        [Fact]
        public void InfectionReportGoesToTheConfiguredIdrsServerWithItsOwnFieldsAndARefusalThrows()
        {
            server.Handler = (path, body) =>
                path == "/IdrsSystemConfig/FindByHospitalCode/H01" ? Api(new { Postprocess_url_custom_header = server.Url + "/idrs", Hospital_code = "ORG1", Hospital_name = "一院", Outp_standardid = "S1", Outpobs_standardid = "", Adm_standardid = "S3", Firco_standardid = "", Daico_standardid = "", Dis_standardid = "", Death_standardid = "" })
                : path == "/idrs/emr/patient/info/" ? "{\"result\":true,\"desc\":\"ok\",\"id\":\"1\"}"
                : "{\"result\":false,\"desc\":\"拒收\"}";
            var api = new RenneZa.ThirdParty.Interface.IDRS.Api.IDRSApi();
            api.Init().GetAwaiter().GetResult();
            var patient = new Dictionary<string, object> { { "patientUid", "P1" }, { "name", "张三" }, { "ward", "3病区" } };

            var sent = api.CallPostService(RenneZa.ThirdParty.Interface.IDRS.Api.IDRSServiceId.emr_patient_info, patient);

            Assert.Equal("1", sent.id);
            Assert.Equal("ORG1", RenneZa.ThirdParty.Interface.IDRS.Api.IDRSApi.OrgCode);
            Assert.Equal("S1,S3", RenneZa.ThirdParty.Interface.IDRS.Api.IDRSApi.CaseStandardIds);
            Assert.Equal("emr_outpatient_record", RenneZa.ThirdParty.Interface.IDRS.Api.IDRSApi.CaseStandardIdToCaseTypeMap["S1"]);
            // Keys the service's table does not hold are left out of what is sent.
            Assert.Equal("{\"patientUid\":\"P1\",\"name\":\"张三\"}", server.Bodies["/idrs/emr/patient/info/"]);
            Assert.Contains("拒收", Assert.Throws<RenneZa.ThirdParty.Interface.IDRS.Api.IDRSException>(() =>
                api.CallPostService(RenneZa.ThirdParty.Interface.IDRS.Api.IDRSServiceId.emr_inf_report, new Dictionary<string, object>())).Message);
        }

        [Fact]
        public void TraceCodesAreUploadedOneByOneAndOnlyThoseThePlatformRecordsCountAsDone()
        {
            var sent = new System.Collections.Concurrent.ConcurrentBag<Dictionary<string, string>>();
            server.Handler = (path, body) =>
            {
                var form = System.Linq.Enumerable.ToDictionary(body.Split('&'), kv => Uri.UnescapeDataString(kv.Split('=')[0]), kv => Uri.UnescapeDataString(kv.Split('=')[1].Replace('+', ' ')));
                sent.Add(form);
                return form["method"].EndsWith("uploadretail") ? "{\"alibaba_alihealth_drugtrace_top_yljg_uploadretail_response\":{\"response_success\":true}}"
                    : JsonConvert.SerializeObject(new { alibaba_alihealth_drugtrace_top_yljg_query_billstatus_response = new { result = new { response_success = true, msg_info = "ok", model = new { result_list = new[] { new { result_type = form["bill_code"].EndsWith("TC1") ? "0" : "1" } } } } } });
            };
            RenneZa.ThirdParty.Interface.Soldevex.AliSoldevexApiUtil.ApiUrl = server.Url + "/top";
            RenneZa.ThirdParty.Interface.Soldevex.AliSoldevexApiUtil.Init("REF1", "ENT1", "ak", "as");
            dynamic patient = new ExpandoObject();
            patient.IdCardNo = "110101199001011234";
            patient.Name = "李四";
            dynamic rec = new ExpandoObject();
            rec.BillName = "阿莫西林";
            rec.FeeBillType = 1;
            rec.BillNo = "B1";
            rec.BillDate = "2024-03-05 10:00:00";
            rec.Doctor = "王医生";
            rec.Operator = "赵药师";

            RenneZa.ThirdParty.Interface.Soldevex.UploadTracingCodeResult result = RenneZa.ThirdParty.Interface.Soldevex.AliSoldevexApiUtil.UploadTracingCodeToSoldevex(patient, rec, new List<string> { "TC1", "TC2" }, false).GetAwaiter().GetResult();

            Assert.True(result.CallSuccess);
            Assert.False(result.NoError);
            Assert.Equal(new[] { "TC1" }, result.SuccessList);
            Assert.Contains("TC2 上传失败", result.ShowMsg);
            var retail = System.Linq.Enumerable.Single(sent, f => f["method"].EndsWith("uploadretail") && f["trace_codes"] == "TC1");
            Assert.Equal("B1EA3103TC1", retail["bill_code"]);
            Assert.Equal("323", retail["bill_type"]);
            Assert.Equal("REF1", retail["ref_user_id"]);
            Assert.Equal(Top.Api.DefaultTopClient.Sign(System.Linq.Enumerable.ToDictionary(System.Linq.Enumerable.Where(retail, kv => kv.Key != "sign"), kv => kv.Key, kv => kv.Value), "as"), retail["sign"]);
        }

        [Fact]
        public void HealthReportRequestGoesEncryptedToTheReportSystemAndItsAddressComesBack()
        {
            server.Handler = (path, body) => "{\"code\":\"200\",\"data\":\"" + server.Url + "/r/1\"}";
            RenneZa.His.Common.His.his.SysParam = new Dictionary<string, object> { { "100362", "1;" + server.Url + "/jw/;0123456789abcdef;ORG9" } };
            RenneZa.ThirdParty.Interface.JWSys.JWSysPlug.Init();

            dynamic report = RenneZa.ThirdParty.Interface.JWSys.JWSysPlug.GetJWReportUrl(new Dictionary<string, object> { { "id_card", "110" } }).GetAwaiter().GetResult();
            RenneZa.ThirdParty.Interface.JWSys.JWSysPlug.GetJWReportUrl(new Dictionary<string, object> { { "report_type", "1" } }).GetAwaiter().GetResult();
            dynamic empty = RenneZa.ThirdParty.Interface.JWSys.JWSysPlug.GetJWReportUrl(null).GetAwaiter().GetResult();

            Assert.Equal("200", report.Code);
            Assert.Equal(server.Url + "/r/1", report.JwUrl);
            var sent = JObject.Parse(RenneZa.His.Common.Util.AesUtil.DecryptFromHex(server.Bodies["/jw/data/lr_report"], "0123456789abcdef"));
            Assert.Equal("110", sent.Value<string>("id_card"));
            Assert.Equal("ORG9", sent.Value<string>("inst_id"));
            // A retrospective report goes to the report system's own page instead.
            Assert.True(server.Bodies.ContainsKey("/jw/retros/index.action"));
            Assert.Equal("参数为空", empty.Error);
        }

        [Fact]
        public void PrescriptionReviewBodyIsBuiltFromTheDrugRowsOfTheDataId()
        {
            server.Handler = (path, body) => path.EndsWith("/IFlytek_GetDrugMessage")
                ? Api(new[] { new { drug_id = "D1", create_time = "2024-05-06 07:08:09", name = "李四", birthday = "", height = 170 } })
                : Api(new object[0]);

            var list = RenneZa.ThirdParty.Interface.IntelligentAssistant.IFlytekPlug.GetDrunMessage("A1");

            Assert.Single(list);
            Assert.Equal("D1", list[0]["drug_id"].ToString());
            Assert.Equal("李四", list[0]["name"].ToString());
            // Dates go as "yyyy-MM-dd HH:mm:ss"; an empty date and a missing field go as null.
            Assert.Equal("2024-05-06 07:08:09", list[0]["create_time"]);
            Assert.Null(list[0]["birthday"]);
            Assert.Null(list[0]["drug_date"]);
            Assert.Null(list[0]["weight"]);
            Assert.Contains("AppId=A1", server.Queries[System.Linq.Enumerable.First(server.Queries.Keys, k => k.EndsWith("/IFlytek_GetDrugMessage"))]);
        }

        [Fact]
        public void StockInBillIsUploadedAsBill102AndARefusalIsToldFromAFailedCall()
        {
            var sent = new System.Collections.Concurrent.ConcurrentBag<Dictionary<string, string>>();
            server.Handler = (path, body) =>
            {
                var form = System.Linq.Enumerable.ToDictionary(body.Split('&'), kv => Uri.UnescapeDataString(kv.Split('=')[0]), kv => Uri.UnescapeDataString(kv.Split('=')[1].Replace('+', ' ')));
                sent.Add(form);
                return form["trace_codes"] == "ERR" ? "{\"error_response\":{\"code\":\"15\",\"msg\":\"签名错误\"}}"
                    : JsonConvert.SerializeObject(new { alibaba_alihealth_drugtrace_top_yljg_uploadinoutbill_response = new { response_success = form["trace_codes"] != "TC9", msg_code = "M1", msg_info = form["trace_codes"] == "TC9" ? "码已入库" : "ok" } });
            };
            RenneZa.ThirdParty.Interface.Soldevex.AliSoldevexApiUtil.ApiUrl = server.Url + "/top";
            RenneZa.ThirdParty.Interface.Soldevex.AliSoldevexApiUtil.Init("REF1", "ENT1", "ak", "as");
            string json = "", url = "", err = "";
            System.Data.DataView view = null;
            Func<string, List<string>> upload = codes => RenneZa.ThirdParty.Interface.Soldevex.AliSoldevexApiUtil.UploadRuKuBill("RK1", new DateTime(2024, 3, 5), "SEND1", "供货员", "FROM1", codes, ref json, ref url, ref err, ref view, "甲地", "乙地", "FROMREF1");

            var ok = upload("TC1");
            var refused = upload("TC9");
            var failed = upload("ERR");

            Assert.Equal(new List<string> { "0", "ok", "M1", "RK1", "" }, ok);
            Assert.Equal("1", refused[(int)RenneZa.ThirdParty.Interface.Soldevex.CodeQueryReturn.RESULT_CODE]);
            Assert.Equal("码已入库", refused[(int)RenneZa.ThirdParty.Interface.Soldevex.CodeQueryReturn.RESULT_MSG]);
            Assert.Null(failed);
            Assert.Equal("签名错误", RenneZa.ThirdParty.Interface.Soldevex.AliSoldevexApiUtil.LastErrorMsg);
            var bill = System.Linq.Enumerable.Single(sent, f => f["trace_codes"] == "TC1");
            Assert.Equal("alibaba.alihealth.drugtrace.top.yljg.uploadinoutbill", bill["method"]);
            Assert.Equal("102", bill["bill_type"]);
            Assert.Equal("ENT1", bill["to_user_id"]);
            Assert.Equal("FROM1", bill["dis_ent_id"]);
            Assert.Equal("张三", bill["to_person"]);
            Assert.Contains("\"FromBillCode\":\"SEND1\"", json);
        }

        [Fact]
        public void SqlSugarStandInWritesAndReadsTheSfxxTablesOnSqlite()
        {
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".db");
            using (var conn = new SQLiteConnection("Data Source=" + file))
            {
                conn.Open();
                new SQLiteCommand("CREATE TABLE sfxx (XH INTEGER PRIMARY KEY AUTOINCREMENT, SXH INT, YWLSH TEXT, SFXM TEXT, YY INT, MM INT, RI INT, BM TEXT, DWMC TEXT, YHMC TEXT, YHZH TEXT, SL NUMERIC, JXJE NUMERIC, SSJE NUMERIC, SSSL NUMERIC, JFBZ TEXT, JFFS TEXT, SKR TEXT, KPR TEXT, BZ TEXT, SFBZ NUMERIC, DWBM TEXT, CZBS TEXT, JFRQ TEXT, HBSXH INT, PCH TEXT);" +
                    "CREATE TABLE sfxx_mx (XH INTEGER PRIMARY KEY AUTOINCREMENT, SXH INT, XMBM TEXT, XMMC TEXT, GG TEXT, JLDW TEXT, DJ NUMERIC, SL NUMERIC, JE NUMERIC, XM1 TEXT, XM2 TEXT, XM3 TEXT)", conn).ExecuteNonQuery();
            }
            var db = new SqlSugarClient(new ConnectionConfig { DbType = DbType.Sqlite, ConnectionString = "Data Source=" + file, IsAutoCloseConnection = true });
            string busNo = "JZ001";

            db.BeginTran();
            int main = db.Insertable(new List<sfxx> { new sfxx { SXH = 6000001, YWLSH = busNo, SFXM = "A04", JXJE = 25m, XH = 99 } }).ExecuteCommand();
            int detail = db.Insertable(new List<sfxx_mx> { new sfxx_mx { SXH = 6000001, XMBM = "Y1", DJ = 10m, SL = 2m, JE = 20m, XM1 = "A04" }, new sfxx_mx { SXH = 6000001, XMBM = "Y2", DJ = 5m, JE = 5m } }).ExecuteCommand();
            db.CommitTran();
            db.BeginTran();
            db.Insertable(new List<sfxx> { new sfxx { SXH = 6000002, YWLSH = "JZ002" } }).ExecuteCommand();
            db.RollbackTran();

            Assert.Equal(1, main);
            Assert.Equal(2, detail);
            Assert.True(db.Queryable<sfxx>().Any(e => string.Equals(e.YWLSH, busNo)));
            Assert.True(db.Queryable<sfxx_mx>().Any(e => e.XMBM.Equals("Y2") && e.XM1 == null));
            Assert.False(db.Queryable<sfxx>().Any(s => s.YWLSH.Equals("JZ002")));
            using (var conn = new SQLiteConnection("Data Source=" + file))
            {
                conn.Open();
                Assert.Equal(1L, new SQLiteCommand("SELECT XH FROM sfxx WHERE YWLSH = 'JZ001'", conn).ExecuteScalar());
                Assert.Equal(20.0, Convert.ToDouble(new SQLiteCommand("SELECT JE FROM sfxx_mx WHERE XMBM = 'Y1'", conn).ExecuteScalar()));
            }
            Assert.Throws<NotSupportedException>(() => db.Queryable<sfxx>().Any(e => e.YWLSH.StartsWith("J")));
            db.Dispose();
            SQLiteConnection.ClearAllPools();
            File.Delete(file);
        }
    }
}
